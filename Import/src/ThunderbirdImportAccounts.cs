/*
 * Declares the account kinds and authentication modes of imported accounts, the shared IAccount
 * contract and a POP3 account. The interfaces expose getters only, so Pop3Account is filled in
 * through its setters after being built with just a name. Until then it holds defaults: ports 110
 * and 25, no SSL, no outgoing authentication and empty strings. Its string setters store an empty
 * string in place of null, so its string getters never return null.
 */
using System;

namespace Import
{
	public enum AuthenticationType
	{
		UseIncoming,
		UserPass,
		IncomingFirst,
		None,

		// the names the mail transport reads
		ReuseOther = UseIncoming,
		DedicatedUser = UserPass,
		PopBeforeSmtp = IncomingFirst
	}

	public enum AccountType
	{
		Pop3,
		Imap,
		Rss,
		Nntp,
		AddressBook,
		MoveMail,
		Local,
		Invalid
	}

	/// <summary>
	/// Only a name and a kind are common to all accounts; the POP3 interface adds its server and
	/// identity settings.
	/// </summary>
	public interface IAccount
	{
		string Name { get;}
		AccountType Type { get;}
	}

	public interface IPop3Account : IAccount
	{
		string HumanReadableName { get;}
		AuthenticationType OutgoingAuthentication { get;}
		string Email { get;}
		string Organization { get;}
		string ReplyEmail { get;}
		
		string IncomingServer { get;}
		string IncomingUser { get;}
		bool IncomingUsesSSL { get;}
		int IncomingPort { get;}

		string OutgoingServer { get;}
		int OutgoingPort { get;}
		bool OutgoingUsesSSL { get;}
		string OutgoingUser { get;}

		bool LeaveOnServer { get;}
	}

	internal class Pop3Account : IPop3Account
	{
		string account_name_;
		string human_name_ = "";
		/// <summary>
		/// Stays None until a caller sets OutgoingAuthentication.
		/// </summary>
		AuthenticationType authentication_type_ = AuthenticationType.None;
		string email_ = "";
		string organization_ = "";
		string reply_email_ = "";
		
		string incoming_server_ = "";
		string incoming_user_ = "";
		bool incoming_uses_ssl_ = false;
		/// <summary>
		/// 110 and 25 are the standard POP3 and SMTP ports, kept unless a caller overrides them.
		/// </summary>
		int incoming_port_ = 110;
		string outgoing_server_ = "";
		int outgoing_port_ = 25;
		bool outgoing_uses_ssl_ = false;
		string outgoing_user_ = "";

		bool leave_on_server_ = false;

		/// <summary>
		/// Only the name is fixed here; every other setting keeps its default until set.
		/// </summary>
		public Pop3Account(string account_name)
		{
			account_name_ = account_name;
		}

		public string Name
		{
			get
			{
				return account_name_;
			}
		}

		public string HumanReadableName
		{
			get
			{
				return human_name_;
			}
			set
			{
				// A null value becomes an empty string; the other string setters follow the same
				// rule.
				if (value == null)
				{
					human_name_ = "";
				}
				else
				{
					human_name_ = value;
				}
			}
		}

		public AuthenticationType OutgoingAuthentication
		{
			get
			{
				return authentication_type_;
			}
			set
			{
				authentication_type_ = value;
			}
		}

		public string Email
		{
			get
			{
				return email_;
			}
			set
			{
				if (value == null)
				{
					email_ = "";
				}
				else
				{
					email_ = value;
				}
			}
		}

		public string Organization
		{
			get
			{
				return organization_;
			}
			set
			{
				if (value == null)
				{
					organization_ = "";
				}
				else
				{
					organization_ = value;
				}
			}
		}

		public string ReplyEmail
		{
			get
			{
				return reply_email_;
			}
			set
			{
				if (value == null)
				{
					reply_email_ = "";
				}
				else
				{
					reply_email_ = value;
				}
			}
		}

		public string IncomingServer
		{
			get
			{
				return incoming_server_;
			}
			set
			{
				if (value == null)
				{
					incoming_server_ = "";
				}
				else
				{
					incoming_server_ = value;
				}
			}
		}

		public string IncomingUser
		{
			get
			{
				return incoming_user_;
			}
			set
			{
				if (value == null)
				{
					incoming_user_ = "";
				}
				else
				{
					incoming_user_ = value;
				}
			}
		}

		public bool IncomingUsesSSL
		{
			get
			{
				return incoming_uses_ssl_;
			}
			set
			{
				incoming_uses_ssl_ = value;
			}
		}

		public int IncomingPort
		{
			get
			{
				return incoming_port_;
			}
			set
			{
				incoming_port_ = value;
			}
		}

		public string OutgoingServer
		{
			get
			{
				return outgoing_server_;
			}
			set
			{
				if (value == null)
				{
					outgoing_server_ = "";
				}
				else
				{
					outgoing_server_ = value;
				}
			}
		}

		public int OutgoingPort
		{
			get
			{
				return outgoing_port_;
			}
			set
			{
				outgoing_port_ = value;
			}
		}

		public bool OutgoingUsesSSL
		{
			get
			{
				return outgoing_uses_ssl_;
			}
			set
			{
				outgoing_uses_ssl_ = value;
			}
		}

		public string OutgoingUser
		{
			get
			{
				return outgoing_user_;
			}
			set
			{
				if (value == null)
				{
					outgoing_user_ = "";
				}
				else
				{
					outgoing_user_ = value;
				}
			}
		}

		/// <summary>
		/// Always Pop3, whatever the settings hold.
		/// </summary>
		public AccountType Type
		{
			get
			{
				return AccountType.Pop3;
			}
		}

		public bool LeaveOnServer
		{
			get
			{
				return leave_on_server_;
			}
			set
			{
				leave_on_server_ = value;
			}
		}

	}

	
}
