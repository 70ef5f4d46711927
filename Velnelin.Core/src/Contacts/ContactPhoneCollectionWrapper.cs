using DataItemCore = Velnelin.Core;
using System.Drawing;

namespace Velnelin.Core.Contacts {
    /// <summary>
    /// Provides a <see cref="IPhoneCollection"/> implementation that can be used to access and manage the phones of a contact
    /// inside the <see cref="PropertyValues"/> of a property.
    /// </summary>
    ///
    public sealed class ContactPhoneCollectionWrapper : BaseToDerivedCollectionWrapper<object, IPhone>, IPhoneCollection {
        /// <summary> Initializes a new instance of the <see cref="ContactPhoneCollectionWrapper" /> class. </summary>
        ///
        /// <param name="values"> The underlying <see cref="PropertyValues" /> instance. </param>
        /// 
        public ContactPhoneCollectionWrapper(PropertyValues values) : base(values) {
            
        }
    #region BaseToDerivedCollectionWrapper
        public Image Icon {
            get {
                return Utility.GetEmbeddedImage("ContactParts.Phones.png");
            }
        }
    #endregion
    #region Accessors
        /// <summary>
        /// These accessors always return a phone. A missing type is created and added on first
        /// access, so reading can grow the collection.
        /// </summary>
        public IPhone Home {
            get {
                return Access(ContactPartType.Home);
            }
        }

        public IPhone Business {
            get {
                return Access(ContactPartType.Business);
            }
        }

        public IPhone Other {
            get {
                return Access(ContactPartType.Other);
            }
        }

        /// <summary>
        /// Returns the first phone of the given type, so any later duplicates of that type are
        /// never reached here.
        /// </summary>
        private IPhone Access(ContactPartType type) {
            foreach (IPhone item in Utility.Enumerate<IPhone>(this)) {
                if (item.Type == type) {
                    return item;
                }
            }

            IPhone newItem = new ContactPhone(type);
            // The readable type defaults to the enum name, for example "Business".
            newItem.HumanReadableType = type.ToString();
            Add(newItem);

            return newItem;
        }
    #endregion
    }
}
