/*
 * Represents a POP3/SMTP account holding its address fields, an incoming POP3 server, an outgoing
 * SMTP server and a delete-messages flag. Serialize appends these values to the base collection as
 * one nested collection, keyed by the account type id string. Deserialize reads that nested
 * collection back, using defaults for anything missing. Clone copies an account by round-tripping
 * it through the two methods, so only serialized state carries over.
 */
using Velnelin.Core;

namespace Velnelin.Providers.Transport.Mail
{
	/// <summary>
	/// Summary description for POP3TransportAccount.
	/// </summary>
	internal class POP3TransportAccount : TransportAccountBase, IPOP3TransportAccount
	{
		/// <summary>
		/// These are keys inside the nested collection, and renaming one stops previously saved
		/// values from being read.
		/// </summary>
		private const string EmailProperty = "email";
		private const string ReplyProperty = "reply";
		private const string OrganizationProperty = "organization";
		private const string IncomingProperty = "incoming";
		private const string OutgoingProperty = "outgoing";
		private const string DeleteMessagesProperty = "delete_messages";

		private string emailAddress_;
		private string replyAddress_;
		private string organization_;
		private SMTPMailServer outgoingServer_;
		private POP3MailServer incomingServer_;
		private bool deleteMessages_;

		/// <summary>
		/// The strings start as "" rather than null, and both servers use the shared authentication
		/// provider instances.
		/// </summary>
		public POP3TransportAccount()
		{
			emailAddress_ = "";
			replyAddress_ = "";
			organization_ = "";
			outgoingServer_ = new SMTPMailServer(SmtpAuthenticationProvider.Instance);
			incomingServer_ = new POP3MailServer(PopAuthenticationProvider.Instance);
		}

		public string EmailAddress
		{
			get
			{
				return emailAddress_;
			}
			set
			{
				emailAddress_ = value;
			}
		}
		
		public string ReplyAddress
		{
			get
			{
				return replyAddress_;
			}
			set
			{
				replyAddress_ = value;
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
				organization_ = value;
			}
		}
		
		public ISMTPMailServer OutgoingServer
		{
			get { return outgoingServer_; }
		}
		
		public IPOP3MailServer IncomingServer
		{
			get { return incomingServer_; }
		}

		// IMailTransportAccount
		IOutgoingMailServer IMailTransportAccount.OutgoingServer
		{
			get { return outgoingServer_; }
		}

		IIncomingMailServer IMailTransportAccount.IncomingServer
		{
			get { return incomingServer_; }
		}

		public bool DeleteMessages
		{
			get
			{
				return deleteMessages_;
			}
			set
			{
				deleteMessages_ = value;
			}
		}
		
		public override ITransportAccount Clone()
		{
			POP3TransportAccount result = new POP3TransportAccount();

			IPropertyCollection props = Serialize();
			result.Deserialize(props);
			return result;
		}

		/// <summary>
		/// The base state is read first, then the nested collection under the same key that
		/// Serialize writes. Both servers are rebuilt fresh before their saved settings are loaded.
		/// </summary>
		public override void Deserialize(IPropertyCollection collection)
		{
			base.Deserialize(collection);

			// deserialize POP3 specific stuff
			IPropertyCollection props = (IPropertyCollection)collection[Description.AccountTypeId.ToString()].Values[0];
			if(props != null)
			{
				emailAddress_ = (string)GetPropertyValue(props, EmailProperty, "");
				replyAddress_ = (string)GetPropertyValue(props, ReplyProperty, "");
				organization_ = (string)GetPropertyValue(props, OrganizationProperty, "");
				deleteMessages_ = (bool)GetPropertyValue(props, DeleteMessagesProperty, false);
				
				incomingServer_ = new POP3MailServer(PopAuthenticationProvider.Instance);
				incomingServer_.Deserialize((IPropertyCollection)GetPropertyValue(
					props, IncomingProperty, null));
				outgoingServer_ = new SMTPMailServer(SmtpAuthenticationProvider.Instance);
				outgoingServer_.Deserialize((IPropertyCollection)GetPropertyValue(
					props, OutgoingProperty, null));
			}
		}

		/// <summary>
		/// The default is returned when the collection is null, the name is empty, the key is
		/// absent, or the property has no values; otherwise the first value is returned. For
		/// example, a delete_messages entry with no values yields false.
		/// </summary>
		private object GetPropertyValue(IPropertyCollection props, string propertyName, object def)
		{
			if(props == null || string.IsNullOrEmpty(propertyName))
			{
				// reset to default.
				return def;
			}
			else
			{
				IProperty prop = null;
				if(props.TryGetValue(propertyName, out prop))
				{
					if(prop.Values.Count == 0)
					{
						// property was empty. reset to def.
						return def;
					}

					return prop.Values[0];
				}
				else
				{
					// property missing. default
					return def;
				}
			}
		}

		/// <summary>
		/// The nested values are added after the base collection is built. Their key must match the
		/// one Deserialize looks up.
		/// </summary>
		public override IPropertyCollection Serialize()
		{
			IPropertyCollection collection = base.Serialize();

			// append ours, now
			PropertyCollection props = new PropertyCollection();			
			
			props.Add(new Property(EmailProperty, emailAddress_));
			props.Add(new Property(ReplyProperty, replyAddress_));
			props.Add(new Property(OrganizationProperty, organization_));
			props.Add(new Property(DeleteMessagesProperty, deleteMessages_));
			
			props.Add(new Property(IncomingProperty, incomingServer_.Serialize()));
			props.Add(new Property(OutgoingProperty, outgoingServer_.Serialize()));
			
			collection.Add(new Property(Description.AccountTypeId.ToString(), props));
			
			return collection;
		}

		/// <summary>
		/// Plain POP3 accounts describe themselves with the non-predefined description.
		/// </summary>
		protected override ITransportAccountDescription CreateDescription()
		{
			return new POP3AccountDescription();
		}
	}
}
