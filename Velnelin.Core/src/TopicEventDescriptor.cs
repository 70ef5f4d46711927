/*
 * Describes one kind of timeline event: its type, icon, optional message settings and an owned
 * collection of item descriptors. Setting Image or MessageDescriptor adds a dirty flag, and any
 * non-zero flag value marks the object Dirty. A collection-changed handler keeps each item's
 * EventDescriptor back reference in step with membership. Serialize writes eight children in a
 * fixed order; Deserialize reads them back by position and rebuilds the message descriptor and
 * each item descriptor.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using Classifier;
using Velnelin.Core.Topics;

namespace Velnelin.Core
{
	public class TopicEventDescriptor : NamedPersistentContentBase, ITopicEventDescriptor
	{
		TopicEventDescriptorType type_;
		Image image_;
		TopicEventItemDescriptorCollection itemDescriptors_;
		ITopic topic_;
		TopicEventMessageDescriptor messageDesc_;
		TopicEventDescriptorDirtyFlags dirtyFlags_;

		public TopicEventDescriptor()
			: this(null)
		{
		}

		public TopicEventDescriptor(string name)
			: this(name, null, TopicEventDescriptorType.TimeSpan)
		{
		}

		public TopicEventDescriptor(string name, string description)
			: this(name, description, TopicEventDescriptorType.TimeSpan)
		{
		}

		/// <summary>
		/// The shorter constructors pass TimeSpan as the type. The handler is attached at once, so
		/// every item added later gets its back reference set.
		/// </summary>
		public TopicEventDescriptor(string name, string description, TopicEventDescriptorType type)
			: base(DataItemKind.TopicEventDescriptor,
				   VelnelinContentTypes.TopicEventDescriptor,
				   name, description)
		{
			this.type_ = type;
			itemDescriptors_ = new TopicEventItemDescriptorCollection();
			itemDescriptors_.CollectionChanged += new CollectionChangedEventHandler(OnDescriptorCollectionChanged);
		}

		#region Public Properties

		public TopicEventDescriptorType Type
		{
			get
			{
				return type_;
			}
			set
			{
				type_ = value;
			}
		}

		public Image Image
		{
			get
			{
				return image_;
			}
			set
			{
				// Only a custom image that differs from the current one is kept and raises the
				// Image flag. Any built-in default (the message images or the note image) stores
				// null instead, so Serialize writes an empty string for it.
				if (value != TopicEventMessageDescriptor.DefaultUnreadImage &&
					value != TopicEventMessageDescriptor.DefaultReadImage &&
					value != TopicEventMessageDescriptor.DefaultRepliedImage &&
					value != TopicEventMessageDescriptor.DefaultForwardedImage &&
					value != TopicEventMessageDescriptor.DefaultSentImage &&
					value != RichTopic.NoteImage && value != image_)
				{
					image_ = value;
					this.DirtyFlags |= TopicEventDescriptorDirtyFlags.Image;
				}
				else if (value != image_)
				{
					image_ = null;
				}
			}
		}

		public ITopic Topic
		{
			get
			{
				return topic_;
			}
			set
			{
				topic_ = value;
			}
		}

		public TopicEventMessageDescriptor MessageDescriptor
		{
			get
			{
				// Each read runs SetMissingImages, so the caller gets a descriptor with its
				// missing images filled in.
				if (messageDesc_ != null)
				{
					messageDesc_.SetMissingImages();
				}
				return messageDesc_;
			}
			set
			{
				messageDesc_ = value;
				// Any assignment raises the flag, including null.
				this.DirtyFlags |= TopicEventDescriptorDirtyFlags.MessageDescriptor;
			}
		}

		public TopicEventDescriptorDirtyFlags DirtyFlags
		{
			get
			{
				return dirtyFlags_;
			}
			set
			{
				dirtyFlags_ = value;
				// Assigning zero does not clear Dirty; only a non-zero value sets it.
				if (dirtyFlags_ != 0)
				{
					this.Dirty = true;
				}
			}
		}

		#endregion

		#region ITopicEventDescriptor Members

		ITopicEventItemDescriptorCollection ITopicEventDescriptor.ItemDescriptors
		{
			get
			{
				return itemDescriptors_;
			}
		}

		public TopicEventItemDescriptorCollection ItemDescriptors
		{
			get
			{
				return itemDescriptors_;
			}
		}

		#endregion

		#region ISupportXmlImportExport Members

		/// <summary>
		/// Children are read by index in the order Serialize writes them: id, name, description,
		/// content-type, type, image, message-descriptor and item-descriptors.
		/// </summary>
		public void Deserialize(IProperty state)
		{
			IProperty id = state.Values[0] as IProperty;
			IProperty name = state.Values[1] as IProperty;
			IProperty description = state.Values[2] as IProperty;
			IProperty ct = state.Values[3] as IProperty;
			IProperty tp = state.Values[4] as IProperty;
			IProperty img = state.Values[5] as IProperty;
			IProperty msgl = state.Values[6] as IProperty;
			IProperty itl = state.Values[7] as IProperty;

			this.DataId = Utility.StringToId((string)id.Values[0]);
			this.Name = (string)name.Values[0];
			this.Description = (string)description.Values[0];
			this.Type = (TopicEventDescriptorType)Enum.Parse(typeof(TopicEventDescriptorType), (string)tp.Values[0]);
			// An empty string leaves the current image unchanged. A non-empty one goes through the
			// Image setter, so a custom image raises the Image dirty flag.
			string image = (string)img.Values[0];
			if (image.Length > 0)
			{
				this.Image = Utility.StringToImage(image);
			}
			// An empty message-descriptor node means none was saved. Assigning the field directly,
			// rather than the property, avoids setting the MessageDescriptor flag.
			if (!msgl.Values.Empty)
			{
				messageDesc_ = new TopicEventMessageDescriptor();
				messageDesc_.Deserialize(msgl);
			}
			// The first child holds the count, and the items follow it. For example, a count of 2
			// reads items from positions 1 and 2.
			IProperty itemsCount = itl.Values[0] as IProperty;
			int cnt = int.Parse((string)itemsCount.Values[0]);
			for (int i = 0; i < cnt; i++)
			{
				IProperty item = itl.Values[i + 1] as IProperty;
				IProperty tid = item.Values[0] as IProperty;
				IProperty stid = item.Values[1] as IProperty;
				string tnam = (string)tid.Values[0];
				Type typ = System.Type.GetType(tnam, true);
				// Rejects a resolved type that does not implement ITopicEventItemDescriptor before
				// an instance is created.
				if (typ != null && !typeof(ITopicEventItemDescriptor).IsAssignableFrom(typ))
				{
					throw new InvalidCastException(string.Format("Type '{0}' does not implement ITopicEventItemDescriptor.", tnam));
				}
				ITopicEventItemDescriptor ted = (ITopicEventItemDescriptor)Activator.CreateInstance(typ);
				ted.Deserialize(stid);
				// Adding raises CollectionChanged, which sets the item's back reference to this
				// descriptor.
				this.ItemDescriptors.Add(ted);
			}
		}

		public void Serialize(IProperty state)
		{
			IProperty id = new Property("id", Utility.IdToString(this.DataId));
			IProperty name = new Property("name", this.Name);
			IProperty description = new Property("description", (this.Description != null) ? this.Description : string.Empty);
			Property ct = new Property("content-type");
			ct.Values.Add(new Property("type", this.ContentType.Type));
			ct.Values.Add(new Property("name", this.ContentType.Name));
			ct.Values.Add(new Property("description", this.ContentType.Description));

			// Stored as the enum name and read back by Enum.Parse.
			IProperty tp = new Property("type", type_.ToString());
			IProperty img = new Property("image", (this.Image != null) ? Utility.ImageGifToString(this.Image) : string.Empty);
			IProperty msgl = new Property("message-descriptor");
			if (messageDesc_ != null)
			{
				messageDesc_.Serialize(msgl);
			}
			IProperty itl = new Property("item-descriptors");
			// The count is written ahead of the items so that Deserialize knows how many item
			// nodes follow.
			IProperty itemsCount = new Property("count", itemDescriptors_.Count.ToString(System.Globalization.CultureInfo.InvariantCulture));
			itl.Values.Add(itemsCount);
			for (int i = 0; i < itemDescriptors_.Count; i++)
			{
				IProperty item = new Property("item-descriptor");
				// The assembly-qualified name lets Type.GetType locate the concrete type when
				// loading.
				item.Values.Add(new Property("type", itemDescriptors_[i].GetType().AssemblyQualifiedName));
				IProperty stid = new Property("state");
				itemDescriptors_[i].Serialize(stid);
				item.Values.Add(stid);
				itl.Values.Add(item);
			}
			state.Values.Add(id);
			state.Values.Add(name);
			state.Values.Add(description);
			state.Values.Add(ct);
			state.Values.Add(tp);
			state.Values.Add(img);
			state.Values.Add(msgl);
			state.Values.Add(itl);
		}

		#endregion

		#region Private Methods

		/// <summary>
		/// Only elements of the concrete TopicEventItemDescriptor class get their back reference
		/// changed; other ITopicEventItemDescriptor implementations are left untouched.
		/// </summary>
		private void OnDescriptorCollectionChanged(object sender, CollectionChangedEventArgs e)
		{
			TopicEventItemDescriptor descriptor = e.Element as TopicEventItemDescriptor;
			switch (e.Action)
			{
				case CollectionChangedAction.Add:
					if (descriptor != null)
					{
						descriptor.EventDescriptor = this;
					}
					break;

				case CollectionChangedAction.Remove:
					if (descriptor != null)
					{
						descriptor.EventDescriptor = null;
					}
					break;

				// Clears the back reference of every item still in the sender collection.
				case CollectionChangedAction.BeforeRefresh:
					TopicEventItemDescriptorCollection tmp = (TopicEventItemDescriptorCollection)sender;
					foreach (object o in tmp)
					{
						TopicEventItemDescriptor d = o as TopicEventItemDescriptor;
						if (d != null)
						{
							d.EventDescriptor = null;
						}
					}
					break;
			}
		}

		#endregion
	}

}
