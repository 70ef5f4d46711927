/*
 * Decorator that pairs an existing transport account description with a caller-supplied cookie.
 * Identity, AccountTypeId, Description, Serialize and Deserialize all forward to the wrapped
 * description; the cookie is the only state added.
 */
using System;

namespace Velnelin.Providers.Transport.RSS 
{
	/// <summary>
	/// Wraps a transport account description together with a caller-supplied cookie.
	/// </summary>
	internal class RSSTransportAccountDescription : Velnelin.Core.ITransportAccountDescription
	{
		private Velnelin.Core.ITransportAccountDescription description_;
		private object cookie_;

		public RSSTransportAccountDescription(Velnelin.Core.ITransportAccountDescription description, object cookie)
		{
			// Not checked for null; a null description makes each forwarding member throw a
			// NullReferenceException.
			description_ = description;
			cookie_ = cookie;
		}


		#region ITransportAccountDescription Members

		public Core.ITransportAccountDescription Identity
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
				// Returned exactly as given; this class never reads or changes it.
				return cookie_;
			}
		}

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

		public void Deserialize(Velnelin.Core.IPropertyCollection collection)
		{
			description_.Deserialize(collection); // default implementation.
		}

		public Velnelin.Core.IPropertyCollection Serialize()
		{
			return description_.Serialize();
		}

		#endregion
	}

}
