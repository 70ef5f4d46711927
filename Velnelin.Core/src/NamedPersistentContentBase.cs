/*
 * Adds a name and a description to persistent content, with a change hook that runs on every
 * assignment of either one. Each setter stores the value and then calls OnNameDescriptionChanged,
 * which does nothing here, so a derived class can react, for example by marking itself changed.
 * The constructor assigns both values through the setters, so the hook already runs while the base
 * part of the object is being built, before any derived constructor body.
 */
using System;


namespace Velnelin.Core
{
    /// <summary>
    /// Represents a kind of content that can be stored persistently, and is <see cref="INamedItem">named</see>.
    /// </summary>
    public abstract class NamedPersistentContentBase : PersistentContentBase, INamedPersistentContent
    {
		/// <summary>Initializes a new instance of this class.</summary>
		/// <param name="dataKind">The <see cref="DataItemKind"/> of this content.</param>
		/// <param name="contentType">The value to be returned by the <see cref="PersistentContentBase.ContentType"/> property.</param>
		/// <param name="name">The name of this instance.</param>
		/// <param name="description">The description of this instance.</param>
		/// <exception cref="ArgumentNullException"><paramref name="contentType"/> is <see langword="null"/>.</exception>
        protected NamedPersistentContentBase(DataItemKind dataKind, IContentType contentType, string name, string description)
            : base(dataKind, contentType)
        {
            Name = name;
            Description = description;
        }

        /// <summary>Gets or sets the name of this item.</summary>
        public virtual string Name
        {
            get
            {
                return name_;
            }
            set
            {
                name_ = value;
                // Runs even when the new value equals the old one or is null, and the hook is not
                // told which of the two properties changed.
                OnNameDescriptionChanged();
            }
        }

        /// <summary>Gets or sets the description of this item.</summary>
        public virtual string Description
        {
            get
            {
                // A null description reads back as an empty string, while a null Name stays null.
                return (description_ == null) ? string.Empty : description_;
            }
            set
            {
                description_ = value;
                OnNameDescriptionChanged();
            }
        }


        /// <summary>Indicates to descendant classes that the item's name and/or description have changed.</summary>
        /// <remarks>The default implementation does nothing.</remarks>
        protected virtual void OnNameDescriptionChanged()
        {
        }


        string name_;
        string description_;
    }
}
