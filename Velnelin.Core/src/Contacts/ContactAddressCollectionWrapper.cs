using DataItemCore = Velnelin.Core;
using System.Drawing;

namespace Velnelin.Core.Contacts {
    /// <summary>
    /// Provides a <see cref="IAddressCollection"/> implementation that can be used to access and manage the phones of a contact
    /// inside the <see cref="PropertyValues"/> of a property.
    /// </summary>
    ///
    public sealed class ContactAddressCollectionWrapper : BaseToDerivedCollectionWrapper<object, IAddress>, IAddressCollection {
        /// <summary> Initializes a new instance of the <see cref="ContactAddressCollectionWrapper" /> class. </summary>
        ///
        /// <param name="values"> The underlying <see cref="PropertyValues" /> instance. </param>
        /// 
        public ContactAddressCollectionWrapper(PropertyValues values) : base(values) {
            
        }
    #region BaseToDerivedCollectionWrapper
        public Image Icon {
            get {
                return Utility.GetEmbeddedImage("ContactParts.Addresses.png");
            }
        }
    #endregion
    #region Accessors
        /// <summary>
        /// These accessors always return a phone. A missing type is created and added on first
        /// access, so reading can grow the collection.
        /// </summary>
        public IAddress Home {
            get {
                return Access(ContactPartType.Home);
            }
        }

        public IAddress Business {
            get {
                return Access(ContactPartType.Business);
            }
        }

        public IAddress Other {
            get {
                return Access(ContactPartType.Other);
            }
        }

        /// <summary>
        /// Returns the first phone of the given type, so any later duplicates of that type are
        /// never reached here.
        /// </summary>
        private IAddress Access(ContactPartType type) {
            foreach (IAddress item in Utility.Enumerate<IAddress>(this)) {
                if (item.Type == type) {
                    return item;
                }
            }

            IAddress newItem = new ContactAddress(type);
            // The readable type defaults to the enum name, for example "Business".
            newItem.HumanReadableType = type.ToString();
            Add(newItem);

            return newItem;
        }
    #endregion
    }
}
