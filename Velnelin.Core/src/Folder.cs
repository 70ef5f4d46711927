/*
 * Holds a folder's data as named properties in the inherited property container, exposing name,
 * creation date, kind, read and unread counts and the item collection as typed accessors. Getters
 * read a property by name and cast it to its interface, setters reach it through Access, and
 * CreateProperty supplies the object for each known name. Changing either count raises
 * FolderChanged, while nested BeginUpdate and EndUpdate pairs raise their own events only at the
 * outermost level. ClearChilden and ClearMessages filter Items by clearing the collection and
 * adding back the kept items.
 */
namespace Velnelin.Core {
	using System;
	using System.Collections.Generic;

	#region Folder

	/// <summary>
	/// Represents the core data associated with a Folder.
	/// </summary>
	public sealed class Folder : PropertyContainer, IFolder {
		#region Ctor & Dtor

		/// <summary>
		/// Initializes a new instance of the <see cref="Folder"/> class.
		/// </summary>
		public Folder()
			: base(DataItemKind.Folder) {
			this.Name = "New Folder";
			this.DateCreated = DateTime.Now;
			this.mutex_ = new FolderMutex(this);
			// Field initializers run before this body, so this overrides the false default of
			// expanded_ and a new folder starts expanded.
			this.expanded_ = true;
	  }

		/// <summary>
		/// Initializes a new instance of the <see cref="Folder"/> class.
		/// </summary>
		/// <param name="name">An initial name for the folder.</param>
		public Folder(string name)
			: this() {
			this.Name = name;
	  }

		/// <summary>
		/// Initializes a new instance of the <see cref="Folder"/> class.
		/// </summary>
		/// <param name="name">An initial name for the folder.</param>
		/// <param name="kind">An initial kind for the folder.</param>
		/// <seealso cref="Kind"/>
		public Folder(string name, FolderKind kind)
			: this(name) {
			this.Name = name;
			this.Kind = kind;
	  }

		#endregion

		#region IFolder members

		public string Name {
			get { return (this["folder.name"] as IFolderNameProperty).FolderName; }
			set {
				FolderNameProperty p = Access("folder.name") as FolderNameProperty;
				p.FolderName = value;
			}
		}

		public DateTime DateCreated {
			get { return (this["folder.date.created"] as IFolderDateProperty).Date; }
			set {
				FolderDateProperty p = Access("folder.date.created") as FolderDateProperty;
				p.Date = value;
			}
		}

		public int ReadItems {
			get { return (this["folder.items.read"] as IFolderItemCountProperty).Count; }
			set {
				IFolderItemCountProperty p = Access("folder.items.read") as IFolderItemCountProperty;
				p.Count = value;
				// Each count change raises FolderChanged, so SetReadUnreadItems raises it twice,
				// once per count.
				this.OnFolderChanged();
			}
		}

		public int UnreadItems {
			get { return (this["folder.items.unread"] as IFolderItemCountProperty).Count; }
			set {
				IFolderItemCountProperty p = Access("folder.items.unread") as IFolderItemCountProperty;
				p.Count = value;
				this.OnFolderChanged();
			}
		}
   
		public void GetReadUnreadItems(ref int read, ref int unread) {
			read = this.ReadItems;
			unread = this.UnreadItems;
		}
		
		public void SetReadUnreadItems(int read, int unread) {
			this.ReadItems = read;
			this.UnreadItems = unread;
		}

		public object Tag {
			get { return this.tag_; }
			set { this.tag_ = value; }
		}

		public bool Expanded {
			get { return this.expanded_; }
			set { this.expanded_ = value; }
		}

		/// <summary>
		/// Update calls nest: only the call that lifts the counter from 0 raises BeginFolderUpdate,
		/// and the event fires after the lock is released.
		/// </summary>
		public void BeginUpdate() {
			bool raise = false;
			lock(this.update_lock_) {
				if (this.update_count_++ == 0)
					raise = true;
			}
			if (raise && this.BeginFolderUpdate != null)
				this.BeginFolderUpdate(this, null);
		}

		public void EndUpdate() {
			bool raise = false;
			lock(this.update_lock_) {
				// An EndUpdate with no matching BeginUpdate is ignored, which keeps the counter
				// from going negative.
				if (this.update_count_ <= 0)
					return;
				// Example: Begin, Begin, End, End raises BeginFolderUpdate on the first call and
				// EndFolderUpdate only on the fourth.
				if (--this.update_count_ == 0)
					raise = true;
			}
			if (raise && this.EndFolderUpdate != null)
				this.EndFolderUpdate(this, null);
		}

		public event EventHandler BeginFolderUpdate;
		public event EventHandler EndFolderUpdate;

		private void OnFolderChanged() {
			if (this.FolderChanged != null)
				this.FolderChanged(this, new FolderChangedEventArgs(this));
		}

		public IDataItemCollection Items {
			get {
				FolderItemsProperty p = Access("folder.items") as FolderItemsProperty;
				return p.Items;
			}
		}

		/// <summary>
		/// Removes every item whose runtime type is assignable to childItemType, such as a subclass
		/// of it, and keeps the rest in enumeration order.
		/// </summary>
		public void ClearChilden(Type childItemType) {
			Utility.EnsureNotNull(childItemType, "childItemType");
			IDataItemCollection items = this.Items;
			if (items.Empty)
				return;
			List<IDataItem> l = null;
			foreach (IDataItem item in items) {
				if (!childItemType.IsAssignableFrom(item.GetType())) {
					if (l == null)
						l = new List<IDataItem>();
					l.Add(item);
				}
			}
			// Kept items were gathered first so the collection is not changed while the loop above
			// enumerates it.
			items.Clear();
			if (l != null)
				items.AddRange(l);
		}

		/// <summary>
		/// Removes messages whose DateFirstSaved lies within startDate to endDate, both ends
		/// inclusive; non-message items and messages outside the range stay.
		/// </summary>
		public void ClearMessages(DateTime startDate, DateTime endDate) {
			IDataItemCollection items = this.Items;
			if (items.Empty)
				return;
			int ir = 0;
			int ie = 0;
			List<IDataItem> l = null;
			foreach (IDataItem item in items) {
				IMessage msg = item as IMessage;
				if (msg == null || !IsBetween(msg.DateFirstSaved, startDate, endDate)) {
					if (l == null)
						l = new List<IDataItem>();
					// Only kept messages are counted, by their Read flag, so the counters are
					// rebuilt from what remains. Example: three messages, one inside the range and
					// one read and one unread outside it, leave ReadItems 1 and UnreadItems 1.
					if (msg != null) {
						if ((msg.MessageFlags & MessageFlags.Read) != 0)
							ir++;
						else
							ie++;
					}
					l.Add(item);
				}
			}
			items.Clear();
			if (l != null)
				items.AddRange(l);
			// Both setters raise FolderChanged, so a call on a non-empty folder fires it twice; an
			// empty folder returns above with its counts untouched.
			this.ReadItems = ir;
			this.UnreadItems = ie;
		}

		private static bool IsBetween(DateTime date, DateTime start, DateTime end) {
			return start <= date && date <= end;
		}

		public FolderKind Kind {
			get { return (this["folder.kind"] as IFolderKindProperty).Kind; }
			set {
				FolderKindProperty p = Access("folder.kind") as FolderKindProperty;
				p.Kind = value;
			}
		}

		public bool Selected {
			get { return this.selected_; }
			set { this.selected_ = value; }
		}

		public IFolderMutex Mutex {
			get { return this.mutex_; }
		}

		#endregion

		#region Overrides

		/// <summary>
		/// Maps each known property name to a new property object, the creation date defaulting to
		/// now and the items property bound to this folder; any other name yields null.
		/// </summary>
		protected override IProperty CreateProperty(string propertyName) {
			string pname = propertyName;
			switch (pname) {
				case "folder.name":
					return new FolderNameProperty();
				case "folder.date.created":
					return new FolderDateCreatedProperty(DateTime.Now);
				case "folder.items":
					return new FolderItemsProperty(this);
				case "folder.kind":
					return new FolderKindProperty();
				case "folder.items.read":
					return new FolderItemsReadProperty();
				case "folder.items.unread":
					return new FolderItemsUnreadProperty();
			}
			return null;
	  }
		
		#endregion

		#region Events

		public event EventHandler<FolderChangedEventArgs> FolderChanged;

		#endregion

		#region Private Data

		private int update_count_ = 0;
		private bool selected_ = false;
		private object tag_ = null;
		private bool expanded_ = false;
		private FolderMutex mutex_;
		private object update_lock_ = new object();

		#endregion

		#region Folder IDs

		public static readonly Guid NoFolderId = Guid.Empty;
		/// <summary>
		/// Fixed identifiers for the well-known folders, the same on every run.
		/// </summary>
		public static readonly Guid RootFolderId = new Guid("{228ff3b1-6f4a-4e4b-ad7a-00ad4669d284}");
		public static readonly Guid PersonalFolderId = new Guid("{1bb708b2-dd28-4cdf-bc36-f6965a00cadf}");
		public static readonly Guid DeletedItemsFolderId = new Guid("{195ec21f-1c32-4dde-be97-9c6e16173d0a}");
	  
		public static readonly Guid DraftsFolderId = new Guid("{2d7964ba-03f1-4b2f-9243-afac9d058127}");
		public static readonly Guid InboxFolderId = new Guid("{544687eb-a3cd-4fbc-8aa7-b3c6762ac84d}");
		public static readonly Guid OutboxFolderId = new Guid("{8e9750ab-ef9d-4958-a571-f8df26dbf942}");
		public static readonly Guid SentItemsFolderId = new Guid("{d54307a9-9f39-432d-b9a7-5ae106620550}");
		public static readonly Guid GoAwayFolderId = new Guid("{6849e43b-7a0a-4fd6-ad30-258a1a2f3256}");
		public static readonly Guid JunkFolderId = new Guid("{86715020-8528-44df-abda-21cf97602c43}");

		public static readonly Guid SearchFolderId = new Guid("{1b482fb8-195a-4022-bd7c-84e4479e1c40}");
		public static readonly Guid RssFeedsFolderId = new Guid("{e48465a0-0bbd-41d2-ae5f-f7ca886d0209}");

		#endregion
	}

	#endregion
}
