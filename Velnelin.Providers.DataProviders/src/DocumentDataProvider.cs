/*
 * Stores documents for the current user through the base class's persistence provider with no
 * extra bookkeeping: each method null-checks its arguments and forwards them. Initialize adds
 * three document property descriptors after the base class has set up its own.
 */
using System;

using Velnelin.Core;

namespace Velnelin.Providers.DataProviders
{
	public sealed class DocumentDataProvider : DataProviderBase<IDocument, IDocumentCollection>, IDocumentDataProvider
	{
		public DocumentDataProvider() 
			: base(new Guid("{54eea915-51b4-4715-8d1d-7875379a983b}"), 
				   "DocumentDataProvider", "Documents data provider")
		{
			this.SupportedKind = DataItemKind.Document;
		}

		public override void Save(IDocument item)
		{
			Utility.EnsureNotNull(item, "item");

			this.Provider.Save(this.Context.CurrentUser, item);
		}

		public override void Save(IDocumentCollection items)
		{
			Utility.EnsureNotNull(items, "items");

			this.Provider.Save(this.Context.CurrentUser, items);
		}

		public override IDocumentCollection Load(IDataFilter filter)
		{
			// The one-argument load passes null as the collection to update, which the
			// two-argument overload accepts; only the filter must be non-null.
			return this.Load(filter, null);
		}

		public override IDocumentCollection Load(IDataFilter filter, IDocumentCollection collectionToUpdate)
		{
			Utility.EnsureNotNull(filter, "filter");

			return this.Provider.Load(this.Context.CurrentUser, filter, collectionToUpdate);
		}

		public override void Delete(IDocument item)
		{
			Utility.EnsureNotNull(item, "item");

			this.Provider.Delete(this.Context.CurrentUser, item);
		}

		public override void Refresh(IDocument item, IDataFilter filter)
		{
			Utility.EnsureNotNull(item, "item");
			Utility.EnsureNotNull(filter, "filter");

			this.Provider.Refresh(item, filter);
		}

		protected override void Initialize()
		{
			base.Initialize();

			IPropertyDescriptorCollection descriptors = this.Descriptors;

			// The first two descriptors use the overload without the boolean argument, while the
			// MIME type passes false explicitly, as all the contact descriptors do.
			descriptors.Add(this.NewDescriptor("document.date.created", typeof(DateTime)));
			descriptors.Add(this.NewDescriptor("document.name", typeof(string)));
			descriptors.Add(this.NewDescriptor("document.mimetype", typeof(string), false));
		}
	}
}
