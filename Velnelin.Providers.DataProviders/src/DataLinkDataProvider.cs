/*
 * Exposes link items by checking each argument for null and forwarding saves, loads and deletes to
 * the inherited Provider together with Context.CurrentUser, while Refresh forwards without a user.
 * Initialize registers the link property descriptors after the base setup.
 */
namespace Velnelin.Providers.DataProviders
{
    using System;
    using Velnelin.Core;

    public sealed class DataLinkDataProvider : DataProviderBase<IDataLink, IDataLinkCollection>, IDataLinkDataProvider
    {
        public DataLinkDataProvider() : base(new Guid("c70f6ccc-efb4-4ff0-8887-b47b7d81cb90"), "DataLinkDataProvider", "Links data provider")
        {
            SupportedKind = DataItemKind.Link;
        }

        public override void Save(IDataLink item)
        {
            Utility.EnsureNotNull(item, "item");

            Provider.Save(Context.CurrentUser, item);
        }

        public override void Save(IDataLinkCollection items)
        {
            Utility.EnsureNotNull(items, "items");

            Provider.Save(Context.CurrentUser, items);
        }


        public override IDataLinkCollection Load(IDataFilter filter)
        {
            // Passes null as the collection to update, so the filter check and the provider call
            // happen only in the two-argument overload.
            return Load(filter, null);
        }

        public override IDataLinkCollection Load(IDataFilter filter, IDataLinkCollection collectionToUpdate)
        {
            Utility.EnsureNotNull(filter, "filter");

            return Provider.Load(Context.CurrentUser, filter, collectionToUpdate);
        }

        public override void Delete(IDataLink item)
        {
            Utility.EnsureNotNull(item, "item");

            Provider.Delete(Context.CurrentUser, item);
        }

        public override void Refresh(IDataLink item, IDataFilter filter)
        {
            Utility.EnsureNotNull(item, "item");
            Utility.EnsureNotNull(filter, "filter");

            // Unlike the other calls, no user is passed here; the item and filter go to the
            // provider as they are.
            Provider.Refresh(item, filter);
        }

        protected override void Initialize()
        {
            // The base setup runs first, and the three link descriptors are then added to the
            // Descriptors collection it exposes.
            base.Initialize();


            IPropertyDescriptorCollection oDescriptors = this.Descriptors;

            oDescriptors.Add(this.NewDescriptor("datalink.name", typeof(string)));
            oDescriptors.Add(this.NewDescriptor("datalink.uri", typeof(Uri), false));
            oDescriptors.Add(this.NewDescriptor("datalink.date.created", typeof(DateTime)));
        }
    }

}
