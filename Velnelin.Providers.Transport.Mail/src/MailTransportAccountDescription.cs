/*
 * Wraps another account description and adds a cookie. Identity, AccountTypeId, Description,
 * Serialize and Deserialize all forward to the wrapped object, so the serialized form is exactly
 * the wrapped description's. Cookie returns only the value given to the constructor. The wrapped
 * description must be non-null, because every forwarding member dereferences it.
 */
using System;
using Velnelin.Core;

namespace Velnelin.Providers.Transport.Mail
{
	internal class MailTransportAccountDescription : ITransportAccountDescription
	{
	    public MailTransportAccountDescription(ITransportAccountDescription description, object cookie)
		{
			description_ = description;
			cookie_ = cookie;
		}

		#region ITransportAccountDescription Members

		public ITransportAccountDescription Identity
		{
			get
			{
				return description_.Identity;
			}
		}

		public object Cookie
		{
			get
			{
				return cookie_;
			}
		}

		#endregion

		#region ITransportAccountDescription Members

		public Guid AccountTypeId
		{
			get
			{
			    return description_.AccountTypeId;
			}
		}

		public string Description
		{
			get
			{
			    return description_.Description;
			}
		}

		#endregion

		#region IPropertySerializable Members

		public void Deserialize(IPropertyCollection collection)
		{
			description_.Deserialize(collection);
		}

		public IPropertyCollection Serialize()
		{
			return description_.Serialize();

		}

		#endregion

		private ITransportAccountDescription description_;
		private object cookie_;

	}
}
