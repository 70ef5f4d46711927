/*
 * An email recipient with a required address and a name that is never null; equality compares both
 * exactly.
 */
namespace Velnelin.Core
{
	public sealed class MessageRecipient : DataItem, IMessageRecipient
	{
		#region Ctors/Dtor

		public MessageRecipient(string emailAddress)
			: this(emailAddress, string.Empty)
		{
		}

		public MessageRecipient(string emailAddress, string recipientName)
			: base(DataItemKind.Internal)
		{
			EmailAddress = Utility.NotNull(emailAddress, "emailAddress");
			Name = recipientName;
		}

		#endregion

		#region IMessageRecipient Members

		/// <inheritdoc/>
		public string EmailAddress
		{
			get {return email_;}
			set {email_ = Utility.NotNull(value, "value");}
		}

		/// <inheritdoc/>
		public string Name
		{
			get {return name_;}
			set {name_ = value != null ? value : string.Empty;}
		}

		/// <inheritdoc/>
		public override bool Equals(object obj)
		{
			IMessageRecipient recipient = obj as IMessageRecipient;
			if (recipient == null)
				return false;

			// Any IMessageRecipient can compare equal, not only this class; the comparison is
			// ordinal and case-sensitive, so "A@x" and "a@x" differ.
			return email_ == recipient.EmailAddress && name_ == recipient.Name;
		}

		/// <inheritdoc/>
		public override int GetHashCode()
		{
			// Hashing on the address alone stays consistent with Equals, since equal recipients
			// share an address: ("a@x","Ann") and ("a@x","Bob") hash alike but are unequal. An
			// empty address falls back to the name.
			if (email_ != null && email_.Length > 0)
				return email_.GetHashCode();
			if (name_ != null && name_.Length > 0)
				return name_.GetHashCode();
			return base.GetHashCode();
		}

		#endregion

		#region Private Members

		private string email_; //< the email address of this recipient
		private string name_; //< the recipient's name (not guaranteed to be unique so don't rely on it)

		#endregion
	}
}
