/*
 * Presents a contact's web-address values as a typed collection. Personal, business and other
 * addresses are each reached through one lookup that creates the address when it is missing.
 */
using System.Drawing;
namespace Velnelin.Core.Contacts {
	public sealed class ContactWebAddressCollectionWrapper : BaseToDerivedCollectionWrapper<object,IWebAddress>,IWebAddressCollection {
		public ContactWebAddressCollectionWrapper( PropertyValues values) : base( values) {
		}
		
		public Image Icon {
			get { return Utility.GetEmbeddedImage( "ContactParts.Links.png" ); }
		}

		public IWebAddress Personal {
			get { return Access( ContactPartType.Home ); }
		}

		public IWebAddress Business {
			get { return Access( ContactPartType.Business ); }
		}

		public IWebAddress Other {
			get { return Access( ContactPartType.Other ); }
		}

		/// <summary>
		/// Returns the first item of the requested type. If there is none, it creates one, labels
		/// Home as "Personal" and other types by their enum name, then adds it. A later call
		/// therefore finds the same item.
		/// </summary>
		private IWebAddress Access( ContactPartType type ) {
            foreach (IWebAddress item in Utility.Enumerate<IWebAddress>(this))
            {
				if( item.Type == type ) {
					return item;
				}
			}
			IWebAddress result = new ContactWebAddress( type );
			switch( type ) {
				case ContactPartType.Home: {
					result.HumanReadableType = "Personal";
					break;
				}
				default: {
					result.HumanReadableType = type.ToString();
					break;
				}
			}
			this.Add( result );
			return result;
		}
	}
}
