/*
 * Manages folders on top of the inherited Provider. Save, load and refresh calls are checked and
 * forwarded with the current user. Moves and recursive deletes keep the in-memory Items
 * collections and the read and unread counters in step with the store. Expanded state is stored
 * under the "FolderOptions" key, and a junk purge clears old messages from the junk folder tree.
 * Item moves, deletes and the purge take FolderMutex update locks around their work, and
 * enumeration locks are used only to read a folder's items.
 */
namespace Velnelin.Providers.DataProviders
{
    using System;
    using System.Collections.Generic;
    using Velnelin.Core;
    using Velnelin.Core.Configuration;

    public sealed class FolderDataProvider : DataProviderBase<IFolder, IFolderCollection>, IFolderDataProvider
    {
        public FolderDataProvider() : base(new Guid("fe349306-8d2d-4453-96a8-e93334f9c7c7"), "FolderDataProvider", "Folders data provider")
        {
            SupportedKind = DataItemKind.Folder;
        }

        public override void Save(IFolder item)
        {
            Utility.EnsureNotNull(item, "item");

            Provider.Save(Context.CurrentUser, item);
        }

        public override void Save(IFolderCollection items)
        {
            Utility.EnsureNotNull(items, "items");

            Provider.Save(Context.CurrentUser, items);
        }

        public override IFolderCollection Load(IDataFilter filter)
        {
            return Load(filter, null);
        }


        public override IFolderCollection Load(IDataFilter filter, IFolderCollection collectionToUpdate)
        {
            Utility.EnsureNotNull(filter, "filter");

            return Provider.Load(Context.CurrentUser, filter, collectionToUpdate);

        }

        /// <summary>
        /// Takes the folder out of its current parent's Items before the store move and adds it to
        /// the target's Items only after Provider.Move returns. On any exception it puts the folder
        /// back in the old parent before rethrowing. No folder lock is taken here.
        /// </summary>
        public void Move(IFolder source, IFolder target)
        {
            Utility.EnsureNotNull(source, "source");
            Utility.EnsureNotNull(target, "target");

            // The parent may be null; the assert below accepts that only when the folder carries
            // the DataHasBeenQueried flag.
            IFolder parent = FolderManager.Instance.Folders.GetParentFolder(source);

            System.Diagnostics.Debug.Assert(source.Flags.Has(DataItemFlags.DataHasBeenQueried) || (null != parent));
            if (null != parent)
            {
                parent.Items.Remove(source);
            }

            try
            {
                Provider.Move(Context.CurrentUser, source, target);

                target.Items.Add(source);
            }
            catch
            {
                // On failure the folder is restored to its old parent and the exception is
                // rethrown to the caller.
                if (null != parent)
                {
                    parent.Items.Add(source);
                }

                throw;
            }
        }

        /// <summary>
        /// Moves a data item where either folder may be null but not both; the locks taken depend
        /// on which folders are present, and MoveImpl does the work while they are held.
        /// </summary>
        public void Move(IFolder source, IFolder target, IDataItem dataItem)
        {
            System.Diagnostics.Debug.Assert((null != source) || (null != target));

            if ((null != source) && (null != target))
            {
                // Locks are always taken in folder id order, so concurrent moves between
                // the same two folders acquire them in one order.
                IFolder first = target;
                IFolder second = source;
                // Example: if source's id sorts before target's, source is locked first;
                // otherwise, including equal ids, target is locked first.
                if (source.DataId.CompareTo(target.DataId) < 0)
                {
                    first = source;
                    second = target;
                }

                using (new FolderMutex.ScopedUpdate(first.Mutex))
                using (new FolderMutex.ScopedUpdate(second.Mutex))
                {
                    MoveImpl(source, target, dataItem);
                }
            }
            else if (null != source)
            {
                using (new FolderMutex.ScopedUpdate(source.Mutex))
                {
                    MoveImpl(source, target, dataItem);
                }
            }
            else
            {
                System.Diagnostics.Debug.Assert(null != target);
                using (new FolderMutex.ScopedUpdate(target.Mutex))
                {
                    MoveImpl(source, target, dataItem);
                }
            }
        }

        /// <summary>
        /// Requires at least one folder and the item to be non-null. It records whether a message
        /// is read or unread before the store move and adjusts the counters only after
        /// Provider.Move returns, so a failed move leaves the counters unchanged.
        /// </summary>
        private void MoveImpl(IFolder source, IFolder target, IDataItem dataItem)
        {
            if (null == target)
            {
                // Reached with both folders null, this throws for "source".
                Utility.EnsureNotNull(source, "source");
            }

            if (null == source)
            {
                Utility.EnsureNotNull(target, "target");
            }

            Utility.EnsureNotNull(dataItem, "dataItem");

            //If message moved then we check the read status and update folders accordingly.
            int readItems = 0, unreadItems = 0;
            IMessage message = dataItem as IMessage;
            if (null != message)
            {
                if (message.MessageFlags.Has(MessageFlags.Read))
                {
                    readItems = 1;
                }
                else
                {
                    unreadItems = 1;
                }
            }

            Provider.Move(Context.CurrentUser, source, target, dataItem);

            // Example: moving an unread message from A to B lowers A.UnreadItems by 1 and raises
            // B.UnreadItems by 1, leaving both ReadItems counts alone; a null side is skipped, and
            // items that are not messages change no counter.
            if (null != message)
            {
                if (readItems != 0)
                {
                    if (null != source)
                    {
                        source.ReadItems -= readItems;
                    }

                    if (null != target)
                    {
                        target.ReadItems += readItems;
                    }
                }

                if (unreadItems != 0)
                {
                    if (null != source)
                    {
                        source.UnreadItems -= unreadItems;
                    }

                    if (null != target)
                    {
                        target.UnreadItems += unreadItems;
                    }
                }
            }
        }

        /// <summary>
        /// The parent's update lock is held for the whole recursive delete, which starts at level
        /// 0.
        /// </summary>
        public override void Delete(IFolder item)
        {
            Utility.EnsureNotNull(item, "item");

            IUser user = Context.CurrentUser;
            IFolderManager folderManager = FolderManager.Instance;
            IFolderCollection folders = folderManager.Folders;
            ITransactionalPersistenceProvider provider = Provider;
            IFolder parent = folders.GetParentFolder(item);
            using (new FolderMutex.ScopedUpdate(parent.Mutex))
            {
                DeleteImpl(provider, user, item, folders, parent, 0);
            }
        }

        /// <summary>
        /// Deletes depth first. Subfolders are collected under an enumeration lock. Then, under an
        /// update lock on this folder, each subfolder is deleted by a recursive call before this
        /// folder is deleted from the store and removed from the parent's Items.
        /// </summary>
        private void DeleteImpl(ITransactionalPersistenceProvider provider, IUser owner, IFolder folder, IFolderCollection folders, IFolder parent, int level)
        {
            List<IFolder> subfolders = new List<IFolder>(2);
            using (new FolderMutex.ScopedEnumeration(folder.Mutex))
            {
                foreach (IDataItem item in folder.Items)
                {
                    IFolder subfolder = item as IFolder;
                    if (null != subfolder)
                    {
                        //don't remove subfolders while enumerating
                        subfolders.Add(subfolder);
                    }
                }
            }

            // This update lock stays held while the recursive calls run, so every folder on the
            // path from the deleted folder down to the current one is locked at once.
            using (new FolderMutex.ScopedUpdate(folder.Mutex))
            {
                ++level;
                foreach (IFolder subfolder in subfolders)
                {
                    DeleteImpl(provider, owner, subfolder, folders, parent, level);
                }

                --level;

                // The store delete comes before the in-memory removal, so if it throws, the folder
                // stays in the parent's Items.
                provider.Delete(owner, folder);

                parent.Items.Remove(folder);
            }
        }

        public override void Refresh(IFolder item, IDataFilter filter)
        {
            Utility.EnsureNotNull(item, "item");
            Utility.EnsureNotNull(filter, "filter");

            Provider.Refresh(item, filter);
        }

        /// <summary>
        /// Refreshes metadata for the flattened collection, then reads the "FolderOptions"
        /// properties and sets Expanded on each folder whose id string has an entry. Folders
        /// without an entry keep their current value, and an empty property set changes nothing.
        /// </summary>
        public void RefreshMetadata(IFolderCollection folders)
        {
            Utility.EnsureNotNull(folders, "folders");

            IFolderCollection flatFolders = folders.Flatten();

            Provider.RefreshMetadata(flatFolders);

            IPropertyCollection metadata = Provider.Load(Context.CurrentUser, "FolderOptions");
            if (metadata.Count > 0)
            {
                foreach (IFolder folder in flatFolders.Enumerate())
                {
                    IProperty element = null;

                    if (metadata.TryGetValue(Utility.IdToString(folder.DataId), out element))
                    {
                        // Values[0] is cast to bool to match the Expanded value that SaveMetadata
                        // stores for each folder.
                        bool expanded = (bool)element.Values[0];
                        folder.Expanded = expanded;
                    }
                }
            }
        }

        /// <summary>
        /// Writes one property per folder, keyed by Utility.IdToString of its DataId and holding
        /// its Expanded value, under "FolderOptions". RefreshMetadata reads them back with the same
        /// key and id conversion, so the two must change together.
        /// </summary>
        public void SaveMetadata(IFolderCollection folders)
        {
            Utility.EnsureNotNull(folders, "folders");

            IFolderCollection flatFolders = folders.Flatten();

            PropertyCollection metadata = new PropertyCollection();
            foreach (IFolder folder in flatFolders.Enumerate())
            {
                Property element = new Property(Utility.IdToString(folder.DataId), folder.Expanded);
                metadata.Add(element);
            }

            Provider.Save(Context.CurrentUser, "FolderOptions", metadata);
        }

        protected override void Initialize()
        {
            base.Initialize();

            //folder relevant properties
            IPropertyDescriptorCollection oDescriptors = this.Descriptors;

			oDescriptors.Add(this.NewDescriptor("folder.date.created", typeof(DateTime)));
			oDescriptors.Add(this.NewDescriptor("folder.name", typeof(string)));
			oDescriptors.Add(this.NewDescriptor("folder.items", typeof(FolderItemsProperty), false));
            oDescriptors.Add(this.NewDescriptor("folder.items.read", typeof(int)));
            oDescriptors.Add(this.NewDescriptor("folder.items.unread", typeof(int)));
        }

        /// <summary>
        /// Reads the junk settings and asks the provider to purge the junk folder for the current
        /// user. Then, holding the junk folder's update lock, it clears messages up to the
        /// configured cutoff from that folder and every folder below it.
        /// </summary>
        public void PurgeGoAwayFolder()
        {
            JunkMailSettings junkMailSettings = ConfigurationManager.Instance.JunkSettings;

            Provider.PurgeJunkFolder(Context.CurrentUser);

            IFolder folder = FolderManager.Instance.GetFolder(FolderKind.Junk); 
            
            using(new FolderMutex.ScopedUpdate(folder.Mutex))
            {
                ClearFolderMessagesOlderThan(folder, junkMailSettings);
            }

        }

        /// <summary>
        /// The cutoff is today minus the configured units: Days subtracts Units days, Weeks
        /// subtracts 7 times Units days, and Months subtracts Units calendar months. Any other unit
        /// kind leaves the cutoff at today. The range runs from the fixed start date to the end of
        /// the cutoff day; for example, Weeks with Units 2 ends 14 days before today at 23:59:59.
        /// </summary>
        private void ClearFolderMessagesOlderThan(IFolder folder, JunkMailSettings settings)
        {
            DateTime currentDate = DateTime.Today;
            DateTime settingsDate = currentDate;

            switch (settings.UnitKind)
            {
                case DateRangeUnitKind.Days:
                    settingsDate = currentDate.AddDays(-settings.Units);
                    break;
                case DateRangeUnitKind.Weeks:
                    settingsDate = currentDate.AddDays(-7 * settings.Units);
                    break;
                case DateRangeUnitKind.Months:
                    settingsDate = currentDate.AddMonths(-settings.Units);
                    break;
            }
            
            DateTime startDate = new DateTime(1970,1,1);
            DateTime endDate =  settingsDate.Date.AddHours(23).AddMinutes(59).AddSeconds(59);

            ClearFolderMessagesOlderThan(folder, startDate, endDate);
        }

        /// <summary>
        /// Clears this folder's messages in the range, then recurses into each subfolder in its
        /// Items, so the tree is processed top down.
        /// </summary>
        private void ClearFolderMessagesOlderThan(IFolder folder, DateTime startDate, DateTime endDate)
        {
            folder.ClearMessages(startDate, endDate);
            
            foreach(IDataItem item in folder.Items)
            {
                 IFolder subFolder = item as IFolder;
                 if(subFolder != null)
                 {
                    ClearFolderMessagesOlderThan(subFolder, startDate, endDate);
                 }
                    
            }
        }

    }

}
