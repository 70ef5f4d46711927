/*
 * Describes the plain POP3/SMTP account type and the quick-set provider variants built on it. The
 * predefined descriptions inherit DoGetId, so they report the same TransportAccountId.POP3 type id
 * as the plain one. They differ in a replaced label and in ProviderTypeId, which is what separates
 * one quick-set provider from another.
 */
using System;
using Velnelin.Core;

namespace Velnelin.Providers.Transport.Mail
{
	/// <summary>
	/// Summary description for POP3AccountDescription.
	/// </summary>
	internal class POP3AccountDescription :
		TransportAccountDescription
	{
		protected override Guid DoGetId()
		{
			return TransportAccountId.POP3;
		}

		protected override string DoGetDescription()
		{
			return "POP3/SMTP E-mail Account";
		}

		/// <summary>
		/// Holds no state of its own, so nothing is read from the collection.
		/// </summary>
		public override void Deserialize(IPropertyCollection collection)
		{
		}

		public override IPropertyCollection Serialize()
		{
			return null;
		}
	}

	internal abstract class PredefinedAccountDescriptionBase : 
		POP3AccountDescription,
		IPredefinedTransportAccountDescription
	{
		private Guid providerTypeId_;
		private string preferredDescription_;

		/// <summary>
		/// The provider type id is kept for the lifetime of the description and is exposed as
		/// ProviderTypeId.
		/// </summary>
		protected PredefinedAccountDescriptionBase(Guid providerTypeId,
			string description)
		{
			providerTypeId_ = providerTypeId;
			preferredDescription_ = description;
		}

		/// <summary>
		/// MailTransportProvider.CreateAccount compares this value to choose among descriptions
		/// that share the POP3 account type id.
		/// </summary>
		public Guid ProviderTypeId
		{
			get { return providerTypeId_; }
		}

		/// <summary>
		/// Replaces the fixed POP3/SMTP label with the label given by the subclass.
		/// </summary>
		protected override string DoGetDescription()
		{
			return preferredDescription_;
		}
	}

	internal class LycosAccountDescription :
		PredefinedAccountDescriptionBase
	{
		public LycosAccountDescription() :
			base(new Guid("48f7976f-ee86-4bf9-a155-ec07c7afed5d"),
				 "[QuickSet] Lycos E-mail Account")
		{
		}
	}

	internal class MailAccountDescription :
		PredefinedAccountDescriptionBase
	{
		public MailAccountDescription() :
			base(new Guid("f9a93877-3b76-46c3-b7b6-0485572adc2a"),
				 "[QuickSet] Mail.com E-mail Account (local SMTP)")
		{
		}
	}

	internal class TiscaliAccountDescription :
		PredefinedAccountDescriptionBase
	{
		public TiscaliAccountDescription() :
			base(new Guid("f98af4d6-09f4-48b9-8ecd-035392c82023"),
				 "[QuickSet] Tiscali E-mail Account (local SMTP)")
		{
		}
	}
}
