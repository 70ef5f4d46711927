using System;
using DataItemCore = Velnelin.Core;
using Velnelin.Core;

namespace Velnelin.Core.Contacts {
    /// <summary>
    /// Represents the <see cref="PropertyDescriptor.Tag" /> value of
    /// a <see cref="PropertyDescriptor"/> that represents an <see cref="IContact"/> element.
    /// </summary>
    ///
    public sealed class ContactPropertyDescriptorTag {
        /// <summary>
        /// The name of the contact field this tag refers to. It is never null.
        /// </summary>
        private string fieldName_;

        /// <summary> Initializes a new instance of the <see cref="ContactPropertyDescriptorTag" /> class. </summary>
        ///
        /// <param name="contactFieldName"> The <see cref="IProperty.Name"> IProperty.Name</see> value of the <see cref="IContactField"/>
        /// 
        /// this instance represents. </param>
        /// 
        public ContactPropertyDescriptorTag(string contactFieldName) {
            fieldName_ = Velnelin.Core.Utility.NotNull<String>(contactFieldName, "contactFieldName");
        }

        /// <summary>
        /// <para> Gets the <see cref="IProperty.Name"> IProperty.Name</see> value of the <see cref="IContactField"/>
        /// 
        /// that this instance represents. </para>
        /// </summary>
        ///
        /// <value> A string. </value>
        /// 
        public string ContactFieldName {
            get {
                return fieldName_;
            }
        }
    }
}
