/*
 * Typed list of categories that also presents itself as content. Its content type is always the
 * categories type, its flags are always None, and its content is the collection itself.
 */
namespace Velnelin.Core
{
	/// <summary>Represents a typed collection of category instances.</summary>
	public class CategoryCollection : TypedCollection<ICategory>, ICategoryCollection
	{
		/// <summary>Gets the content type for this kind of content.</summary>
		public IContentType ContentType
		{
			get { return VelnelinContentTypes.Categories; }
		}

		/// <summary>Gets the flags describing this content.</summary>
		public ContentFlags ContentFlags
		{
			get { return Velnelin.Core.ContentFlags.None; }
		}

		/// <summary>Gets the actual content of this instance.</summary>
		public object Content
		{
			get { return this; }
		}
	}
}
