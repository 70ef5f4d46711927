using System;
using System.Collections.Generic;
using Microsoft.Win32;

namespace Import.Outlook
{
	/// <summary>
	/// The POP3 accounts Outlook keeps in the registry: those of the Outlook 2002/2003 mail
	/// profiles, then those of the Internet Account Manager. Where there are no such registry keys
	/// (no Outlook) the list is empty.
	/// </summary>
	public static class AccountManager
	{
		const string AccountsKey = @"Software\Microsoft\Internet Account Manager\Accounts";
		const string ProfilesKey = @"Software\Microsoft\Windows NT\CurrentVersion\Windows Messaging Subsystem\Profiles";
		// the subkey of a mail profile that holds its Internet e-mail accounts
		const string MailAccountsSubkey = "9375CFF0413111d3B88A00104B2A6676";

		public static Import.IAccount[] Accounts
		{
			get
			{
				List<Import.IAccount> result = new List<Import.IAccount>();
				ReadMailProfiles(result);
				try
				{
					using (RegistryKey accounts = Registry.CurrentUser.OpenSubKey(AccountsKey))
					{
						if (accounts == null)
							return result.ToArray();
						foreach (string name in accounts.GetSubKeyNames())
						{
							using (RegistryKey key = accounts.OpenSubKey(name))
							{
								string server = key.GetValue("POP3 Server") as string;
								if (string.IsNullOrEmpty(server))
									continue;
								Pop3Account pop = new Pop3Account(key.GetValue("Account Name") as string ?? name);
								pop.HumanReadableName = key.GetValue("SMTP Display Name") as string;
								pop.Email = key.GetValue("SMTP Email Address") as string;
								pop.ReplyEmail = key.GetValue("SMTP Reply To Email Address") as string;
								pop.Organization = key.GetValue("SMTP Organization Name") as string;
								pop.IncomingServer = server;
								pop.IncomingUser = key.GetValue("POP3 User Name") as string;
								pop.IncomingUsesSSL = Convert.ToInt32(key.GetValue("POP3 Secure Connection", 0)) != 0;
								pop.IncomingPort = Convert.ToInt32(key.GetValue("POP3 Port", pop.IncomingUsesSSL ? 995 : 110));
								pop.LeaveOnServer = Convert.ToInt32(key.GetValue("Leave Mail On Server", 0)) != 0;
								pop.OutgoingServer = key.GetValue("SMTP Server") as string;
								pop.OutgoingUsesSSL = Convert.ToInt32(key.GetValue("SMTP Secure Connection", 0)) != 0;
								pop.OutgoingPort = Convert.ToInt32(key.GetValue("SMTP Port", 25));
								pop.OutgoingUser = key.GetValue("SMTP User Name") as string;
								// a user name of its own, else the incoming login when SMTP needs one at all
								if (pop.OutgoingUser.Length > 0)
									pop.OutgoingAuthentication = AuthenticationType.UserPass;
								else if (Convert.ToInt32(key.GetValue("SMTP Use Sicily", 0)) != 0)
									pop.OutgoingAuthentication = AuthenticationType.UseIncoming;
								else
									pop.OutgoingAuthentication = AuthenticationType.None;
								result.Add(pop);
							}
						}
					}
				}
				catch (Exception ex)
				{
					Velnelin.Core.BugTracker.Logger.ErrorFormat("Cannot read Outlook accounts: {0}", ex);
				}
				return result.ToArray();
			}
		}

		/// <summary>
		/// The POP3 accounts of every Outlook mail profile. Outlook keeps their texts as
		/// UTF-16 binary values; "SMTP Auth Method" tells how the outgoing login is made when
		/// "SMTP Use Auth" is set (0 the incoming login, 1 a user of its own, 2 logging on to the
		/// incoming server first).
		/// </summary>
		static void ReadMailProfiles(List<Import.IAccount> result)
		{
			try
			{
				using (RegistryKey profiles = Registry.CurrentUser.OpenSubKey(ProfilesKey))
				{
					if (profiles == null)
						return;
					foreach (string profile in profiles.GetSubKeyNames())
					{
						using (RegistryKey accounts = profiles.OpenSubKey(profile + "\\" + MailAccountsSubkey))
						{
							if (accounts == null)
								continue;
							foreach (string name in accounts.GetSubKeyNames())
							{
								using (RegistryKey key = accounts.OpenSubKey(name))
								{
									string server = Text(key, "POP3 Server");
									if (server.Length == 0)
										continue;
									string accountName = Text(key, "Account Name");
									Pop3Account pop = new Pop3Account(accountName.Length > 0 ? accountName : server);
									pop.HumanReadableName = Text(key, "Display Name");
									pop.Email = Text(key, "Email");
									pop.ReplyEmail = Text(key, "Reply To Email");
									pop.Organization = Text(key, "Organization");
									pop.IncomingServer = server;
									pop.IncomingUser = Text(key, "POP3 User");
									pop.IncomingUsesSSL = Convert.ToInt32(key.GetValue("POP3 Use SSL", 0)) != 0;
									pop.IncomingPort = Convert.ToInt32(key.GetValue("POP3 Port", pop.IncomingUsesSSL ? 995 : 110));
									pop.LeaveOnServer = Convert.ToInt32(key.GetValue("Leave on Server", 0)) != 0;
									pop.OutgoingServer = Text(key, "SMTP Server");
									pop.OutgoingUsesSSL = Convert.ToInt32(key.GetValue("SMTP Use SSL", 0)) != 0;
									pop.OutgoingPort = Convert.ToInt32(key.GetValue("SMTP Port", 25));
									pop.OutgoingUser = Text(key, "SMTP User");
									if (Convert.ToInt32(key.GetValue("SMTP Use Auth", 0)) == 0)
										pop.OutgoingAuthentication = AuthenticationType.None;
									else
									{
										switch (Convert.ToInt32(key.GetValue("SMTP Auth Method", 0)))
										{
											case 1:
												pop.OutgoingAuthentication = AuthenticationType.UserPass;
												break;
											case 2:
												pop.OutgoingAuthentication = AuthenticationType.IncomingFirst;
												break;
											default:
												pop.OutgoingAuthentication = AuthenticationType.UseIncoming;
												break;
										}
									}
									result.Add(pop);
								}
							}
						}
					}
				}
			}
			catch (Exception ex)
			{
				Velnelin.Core.BugTracker.Logger.ErrorFormat("Cannot read Outlook profile accounts: {0}", ex);
			}
		}

		/// <summary>
		/// A text value: UTF-16 bytes up to the terminating zero, or a plain string; "" when absent.
		/// </summary>
		static string Text(RegistryKey key, string name)
		{
			object value = key.GetValue(name);
			byte[] bytes = value as byte[];
			if (bytes != null)
				return System.Text.Encoding.Unicode.GetString(bytes).TrimEnd('\0');
			return value as string ?? "";
		}
	}
}
