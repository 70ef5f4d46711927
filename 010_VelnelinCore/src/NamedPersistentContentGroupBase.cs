namespace Velnelin.Core
{
    /// <summary>
    /// Base for named persistent content that holds other content objects in <see cref="Contents"/>.
    /// </summary>
    public abstract class NamedPersistentContentGroupBase : NamedPersistentContentBase, INamedPersistentContentGroup
    {
        protected NamedPersistentContentGroupBase(DataItemKind dataKind, IContentType contentType, string name, string description)
            : base(dataKind, contentType, name, description)
        {
        }

        public IContentCollection Contents
        {
            get { return contents_; }
        }

        readonly ContentCollection contents_ = new ContentCollection();
    }
}
