/*
 * Stores the top-level folders and treats each one as the root of a tree, whose subfolders are the
 * IFolder entries among its Items. Every search is a depth-first walk in pre-order: a folder is
 * checked, then its whole subtree, then its next sibling. The first match is returned, so when
 * kinds or ids are duplicated, the earlier branch wins. The public find methods lock the
 * collection for the whole walk.
 */
using System;


namespace Velnelin.Core
{
	public sealed class FolderCollection : TypedDataItemCollection<IFolder>, IFolderCollection
	{
		public FolderCollection()
		{
		}


		public IFolderCollection Flatten()
		{
			// Returns a new collection and leaves this one unchanged. For top-level folders A
			// (with child A1) and B, the result is A, A1, B.
			FolderCollection result = new FolderCollection();
			foreach(IFolder folder in Utility.Enumerate<IFolder>(this))
			{
				Flatten(folder, result);
			}
			return result;
		}


		private void Flatten(IFolder parent, FolderCollection result)
		{
			// The parent is added before its children, which gives pre-order. Items that are not
			// folders are skipped.
			result.Add(parent);
			foreach(IDataItem child in parent.Items)
			{
				IFolder childFolder = child as IFolder;
				if(childFolder != null)
				{
					Flatten(childFolder, result);
				}
			}
		}


		public IFolder FindFolder(FolderKind kind)
		{
			lock(this)
			{
				return FindFolderImpl(null, kind);
			}
		}


		// This method simply walks the collection as if it's a tree
		// until it finds a folder with the given kind
		private IFolder FindFolderImpl(IFolder parent, FolderKind kind)
		{
			if(parent == null)
			{
				foreach(IFolder folder in Utility.Enumerate<IFolder>(this))
				{
					if(folder.Kind == kind)
					{
						return folder;
					}
					else
					{
						IFolder result = FindFolderImpl(folder, kind);
						if(result != null)
						{
							return result;
						}
					}
				}
			}
			else
			{
				foreach(IDataItem child in parent.Items)
				{
					if(child is IFolder)
					{
						IFolder childFolder = (IFolder) child;
						if(childFolder.Kind == kind)
						{
							return childFolder;
						}
						else
						{
							IFolder result = FindFolderImpl(childFolder, kind);
							if(result != null)
							{
								return result;
							}
						}
					}
				}
			}

			return null;
		}


		public IFolder FindFolder(Guid folderId)
		{
			// The no-folder id short-circuits to null without walking the tree.
			if(folderId == Folder.NoFolderId)
			{
				return null;
			}
			lock(this)
			{
				return FindFolderImpl(null, folderId);
			}
		}


		// This method simply walks the collection as if it's a tree
		// until it finds a folder with the given id
		private IFolder FindFolderImpl(IFolder parent, Guid folderId)
		{
			if(parent == null)
			{
				foreach(IFolder folder in Utility.Enumerate<IFolder>(this))
				{
					if(folder.DataId == folderId)
					{
						return folder;
					}
					else
					{
						IFolder result = FindFolderImpl(folder, folderId);
						if(result != null)
						{
							return result;
						}
					}
				}
			}
			else
			{
				foreach(IDataItem child in parent.Items)
				{
					if(child is IFolder)
					{
						IFolder childFolder = (IFolder) child;
						if(childFolder.DataId == folderId)
						{
							return childFolder;
						}
						else
						{
							IFolder result = FindFolderImpl(childFolder, folderId);
							if(result != null)
							{
								return result;
							}
						}
					}
				}
			}

			return null;
		}


		public IFolder GetParentFolder(IFolder child)
		{
			lock(this)
			{
				Utility.EnsureNotNull(child, "child");
				foreach(IFolder folder in Utility.Enumerate<IFolder>(this))
				{
					// A top-level folder has no parent, so a match at this level stops the search
					// with null. Folders listed before it have already had their subtrees
					// searched.
					if(folder.DataId == child.DataId)
					{
						break;
					}
					IFolder result = GetParentFolder(folder, child);
					if(result != null)
					{
						return result;
					}
				}
			}
			return null;
		}


		/// <summary>
		/// Looks only at the direct folder children of parent before it descends, so the folder
		/// returned is the immediate parent of child. Matching is by DataId, not by reference.
		/// </summary>
		private IFolder GetParentFolder(IFolder parent, IFolder child)
		{
			foreach(IDataItem dataItem in parent.Items)
			{
				if(dataItem is IFolder)
				{
					IFolder folder = dataItem as IFolder;
					if(folder.DataId == child.DataId)
					{
						return parent;
					}
					IFolder result = GetParentFolder(folder, child);
					if(result != null)
					{
						return result;
					}
				}
			}
			return null;
		}
	} // End class
} // End namespace
