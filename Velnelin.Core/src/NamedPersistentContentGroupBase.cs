/*
 * Named persistent content that also contains other content. The contained objects live in a
 * content collection created empty by the constructor; derived classes build typed views over it.
 */
namespace Velnelin.Core
{
	public abstract class NamedPersistentContentGroupBase : NamedPersistentContentBase, INamedPersistentContentGroup
	{
		protected NamedPersistentContentGroupBase(DataItemKind dataKind, IContentType contentType, string name, string description)
			: base(dataKind, contentType, name, description)
		{
			contents_ = new ContentCollection();
		}


		public virtual IContentCollection Contents
		{
			get { return contents_; }
		}


		ContentCollection contents_;
	}
}
