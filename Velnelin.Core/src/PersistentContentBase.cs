/*
 * Base for persistent data items that also act as content. It holds a required content type and a
 * set of content flags, and it returns itself as the content object. Derived classes fix the data
 * kind and the content type through the constructor, and they can change either one later through
 * the protected setters.
 */
namespace Velnelin.Core
{
	using System;



	/// <summary>Represents a kind of content that can be stored persistently.</summary>
	public abstract class PersistentContentBase : DataItem, IPersistentContent
	{
		/// <summary>Initializes a new instance of this class.</summary>
		/// <param name="dataKind">The <see cref="DataItemKind"/> of this content.</param>
		/// <param name="contentType">The value to be returned by the <see cref="ContentType"/> property.</param>
		/// <exception cref="ArgumentNullException"><paramref name="contentType"/> is <see langword="null"/>.</exception>
		protected PersistentContentBase(DataItemKind dataKind, IContentType contentType)
			: base(dataKind)
		{
			// Assigned through the property setter, so a null content type makes construction
			// throw ArgumentNullException.
			this.ContentType = contentType;
		}


		/// <summary>Gets the content type for this kind of content.</summary>
		public virtual IContentType ContentType
		{
			get
			{
				return contentType_;
			}
			protected set
			{
				Utility.EnsureNotNull(value, "contentType");
				contentType_ = value;
			}
		}

		/// <summary>Gets the flags describing this content.</summary>
		public virtual ContentFlags ContentFlags
		{
			get
			{
				// Holds the enum's default value until a derived class assigns flags.
				return contentFlags_;
			}
			protected set
			{
				contentFlags_ = value;
			}
		}

		/// <summary>Gets the actual content of this instance.</summary>
		/// <remarks>
		/// Is implemented to return <see langword="this"/> instance.
		/// </remarks>
		public virtual object Content
		{
			// Returns the instance itself, so Content and the object it is read from are the same
			// reference.
			get { return this; }
		}


		IContentType contentType_;
		ContentFlags contentFlags_;
	}
}
