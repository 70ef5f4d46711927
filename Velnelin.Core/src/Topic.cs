/*
 * Holds a topic's core data (name and description from the base class, creation date, image, type
 * flags, a transient tag and a link to a contact) and tracks which parts changed. Every mutating
 * setter feeds DirtyFlags, whose setter also raises the item's Dirty flag, so saving code can ask
 * both whether and what changed. The linked contact is kept both as an id string and as a lazily
 * resolved object, and the two setters keep them consistent. Serialize and Deserialize exchange
 * eight child properties by position, and CopyFrom produces a fresh, unsaved duplicate.
 */
using System;
using System.Drawing;

namespace Velnelin.Core {
    /// <summary>
    /// Represents a topic.
    /// </summary>
    /// <remarks>
    /// <para>
    /// Ultimately, a topic is a meaningful composition of
    /// various content, such as documents, notes, etc., that
    /// represent a unit. For example, the topic of '<b>Math</b>' would
    /// refer to documents, notes, events, etc., about <i>math</i>.
    /// This could be the notion of the topic 'math' in general
    /// or 'math' in the context of a specific domain or scenario.
    /// Within the <b>Velnelin Framework</b> the two situations are
    /// handled differently; in the first instance a topic
    /// would refer to a top-level topic, while for a specific
    /// context the topic would be related to another (parent)
    /// topic.
    /// </para>
    /// </remarks>
    public class Topic : NamedPersistentContentBase, ITopic {

        /// <summary>
        /// Initializes a new instance of <see cref="Topic"/>.
        /// </summary>
        public Topic() : this(null) {
        }

        /// <summary>
        /// Initializes a new instance of <see cref="Topic"/>.
        /// </summary>
        /// <param name="name">
        /// The name of the topic.
        /// </param>
        public Topic(string name) : this(name, null) {
        }

        /// <summary>
        /// Initializes a new instance of <see cref="Topic"/>.
        /// </summary>
        /// <param name="name">
        /// The name of the topic.
        /// </param>
        /// <param name="description">
        /// The description of the topic.
        /// </param>
        public Topic(string name, string description) : this(name, description, DateTime.Now) {
        }

        /// <summary>
        /// Initializes a new instance of <see cref="Topic"/>.
        /// </summary>
        /// <param name="name">
        /// The name of the topic.
        /// </param>
        /// <param name="description">
        /// The description of the topic.
        /// </param>
        /// <param name="dateCreated">
        /// The date that the topic was created.
        /// </param>
        public Topic(string name, string description, DateTime dateCreated) : base(DataItemKind.Topic, VelnelinContentTypes.Topic, name, description) {
            // Only the constructors, CopyFrom and Deserialize set the creation date, since
            // DateCreated has no setter.
            dateCreated_ = dateCreated;
        }

        /// <summary>
        /// The <see cref="Topic"/>'s dirty state flags.
        /// </summary>
        public TopicDirtyFlags DirtyFlags {
            get {
                return dirtyFlags_;
            }
            set {
                dirtyFlags_ = value;
                // Assigning None clears the recorded parts but leaves DataItemFlags.Dirty as it
                // was; any non-empty value sets it, so this setter can raise the item's dirty
                // state but never lower it.
                if (dirtyFlags_ != TopicDirtyFlags.None) {
                    this.Flags |= DataItemFlags.Dirty;
                }
            }
        }

        /// <summary>
        /// Type specific topic flags.
        /// </summary>
        public virtual TopicFlags TopicFlags {
            get { return topicFlags_; }
            set {
                topicFlags_ = value;
                // Goes through the DirtyFlags setter, so changing the flags also sets
                // DataItemFlags.Dirty.
                DirtyFlags |= TopicDirtyFlags.Flags;
            }
        }

        /// <summary>
        /// The <see cref="Topic"/>'s parent category or
        /// <b>null</b> if not part of a category.
        /// </summary>
        public ICategory Category {
            get { return category_; }
            // Internal, so only code in this assembly attaches a topic to a category; CopyFrom
            // clears it on the copy.
            internal set {
                category_ = value;
            }
        }

        /// <summary>
        /// Returns the date that the <see cref="Topic"/>
        /// was created.
        /// </summary>
        public DateTime DateCreated {
            get { return dateCreated_; }
        }

        /// <summary>
        /// Gets or sets the id of the linked contact.
        /// </summary>
        public string LinkedContactId {
            get { return linkedContactId_; }
            set {
                linkedContactId_ = value;
                // The cached contact is kept only while its id still matches the new string. A
                // null id or a different id drops it, so the LinkedContact getter resolves it
                // again on the next read.
                if (value == null ||
                    (contact_ != null &&
                    Utility.IdToString(contact_.DataId) != linkedContactId_)) {
                    contact_ = null;
                }
                OnCoreChanged();
            }
        }

        /// <summary>
        /// Gets or sets the linked contact.
        /// </summary>
        public Contacts.IContact LinkedContact {
            get {
                // Resolves the contact lazily through ContactManager on first read and caches it.
                // A null or empty id returns null without a lookup, which covers the empty string
                // that Serialize writes for a topic without a contact.
                if (contact_ == null &&
                    linkedContactId_ != null &&
                    linkedContactId_.Length > 0) {
                    contact_ = ContactManager.Instance.GetContact(
                        Utility.StringToId(linkedContactId_));
                }
                return contact_;
            }
            set {
                contact_ = value;
                // Keeps the id string in step with the object, so Serialize writes the contact's
                // id; assigning null clears both.
                if (contact_ == null) {
                    linkedContactId_ = null;
                } else {
                    linkedContactId_ = Utility.IdToString(contact_.DataId);
                }
                OnCoreChanged();
            }
        }

        /// <summary>
        /// Called when a persistent content's name or description changes
        /// so it can update external state
        /// </summary>
        protected override void OnNameDescriptionChanged() {
            // Routes name and description changes into the same Core part that the contact setters
            // mark.
            OnCoreChanged();
        }

        /// <summary>
        /// Shared by the name, description and contact setters: marks the item dirty and records
        /// the Core part as changed.
        /// </summary>
        private void OnCoreChanged() {
            Dirty = true;
            DirtyFlags |= TopicDirtyFlags.Core;
        }

        /// <summary>
        /// The <see cref="Topic"/>'s image.
        /// </summary>
        /// <remarks>
        /// This would typically be a black and white image similar 
        /// to icons in a toolbar and not a photo, etc.
        /// </remarks>
        public Image Image {
            get { return image_; }
            set {
                image_ = value;
                // Image changes are recorded under their own flag, so saving code can tell them
                // apart from core changes.
                Dirty = true;
                DirtyFlags |= TopicDirtyFlags.Image;
            }
        }

        /// <summary>
        /// User data associated with <see cref="Topic"/>.
        /// </summary>
        /// <remarks>
        /// <para>
        /// This value is transient and never persisted.
        /// </para>
        /// </remarks>
        public object Tag {
            get { return tag_; }
            set { tag_ = value; }
        }

        /// <summary>
        /// Copies the properties of another <see cref="Topic"/>.
        /// </summary>
        /// <param name="topic">
        /// The <see cref="Topic"/> to copy.
        /// </param>
        public virtual void CopyFrom(Topic topic) {
            // The copy gets a new id and the New flag, so it is stored as a separate topic rather
            // than over the source.
            DataId = Utility.NewId();
            Flags = DataItemFlags.New;
            Name = topic.Name;
            Description = topic.Description;
            this.category_ = null;
            // The image is cloned so the two topics don't share one Image object, while the
            // contact object and its id below are shared as references.
            image_ = topic.image_ != null ? topic.image_.Clone() as Image : null;
            topicFlags_ = topic.topicFlags_;
            // A copy counts as created now and starts without the source's transient tag or
            // category.
            dateCreated_ = DateTime.Now;
            tag_ = null;
            contact_ = topic.contact_;
            linkedContactId_ = topic.linkedContactId_;
            // Marks all three parts as changed by writing the field directly, bypassing the
            // DirtyFlags setter; the item state was already set to New above.
            dirtyFlags_ = TopicDirtyFlags.Flags |
                TopicDirtyFlags.Core | TopicDirtyFlags.Image;
        }

        /// <summary>
        /// Returns the name used to represent this object.
        /// </summary>
        /// <returns>
        /// The <see cref="Topic"/>'s name.
        /// </returns>
        public override string ToString() {
            return this.Name;
        }

        /// <summary>
        /// Deserializes the <see cref="Topic"/>'s state from an XML property
        /// structure.
        /// </summary>
        /// <param name="state">
        /// The property that contains the serialized state to
        /// restore.
        /// </param>
        public virtual void Deserialize(IProperty state) {
            // Children are read by position, in the order Serialize adds them: id, name,
            // description, date, content type, image, flags, contact id. Child names are not
            // checked, so only the order matters.
            IProperty idProperty =
                state.Values[0] as IProperty;
            IProperty nameProperty =
                state.Values[1] as IProperty;
            IProperty descProperty =
                state.Values[2] as IProperty;
            IProperty dateProperty =
                state.Values[3] as IProperty;
            IProperty typeProperty =
                state.Values[4] as IProperty;
            IProperty imageProperty =
                state.Values[5] as IProperty;
            IProperty flagsProperty =
                state.Values[6] as IProperty;
            IProperty contactProperty =
                state.Values[7] as IProperty;
            DataId = Utility.StringToId(
                    (string)idProperty.Values[0]);
            Name = (string)nameProperty.Values[0];
            Description = (string)descProperty.Values[0];
            dateCreated_ =
                Utility.DateTimeFromString(
                (string)dateProperty.Values[0]);
            string image = (string)imageProperty.Values[0];
            // An empty string stands for "no image", matching Serialize, and leaves the current
            // image as it is.
            if (image.Length != 0) {
                Image = Utility.StringToImage(image);
            }
            // Enum.Parse reads the names ToString wrote, case-insensitively, including
            // comma-separated lists for combined flags. Loading through the property setters marks
            // the topic's Flags and Core parts, and Image when one is present, as dirty.
            this.TopicFlags = (TopicFlags)Enum.Parse(typeof(TopicFlags),
                (string)flagsProperty.Values[0], true);
            LinkedContactId = (string)contactProperty.Values[0];
        }

        /// <summary>
        /// Serializes the <see cref="Topic"/>'s basic state to 
        /// an XML property structure.
        /// </summary>
        /// <param name="state">
        /// An existing <see cref="IProperty"/> instance into which the
        /// serialized state is written.
        /// </param>
        /// <remarks>
        /// This contains a partially serialized objects state
        /// that is meant to be used for derived classes to write
        /// additional state into.
        /// </remarks>
        public virtual void Serialize(IProperty state) {
            IProperty idProperty =
                new Property("id", Utility.IdToString(DataId));
            IProperty nameProperty =
                new Property("name", Name);
            IProperty descProperty =
                new Property("description",
                Description != null ? Description : string.Empty);
            // Nulls are written as empty strings here and for the image and contact id, so after a
            // round trip a null description or contact id comes back as an empty string.
            IProperty dateProperty =
                new Property("date-created",
                Utility.DateTimeToString(dateCreated_));
            // The content type is written as a nested property with type, name and description
            // children.
            Property typeProperty = new Property("content-type");
            typeProperty.Values.Add(
                new Property("type", this.ContentType.Type));
            typeProperty.Values.Add(
                new Property("name", this.ContentType.Name));
            typeProperty.Values.Add(
                new Property("description",
                this.ContentType.Description));
            // The image is encoded to a string by Utility.ImageGifToString; Deserialize turns it
            // back with Utility.StringToImage.
            IProperty imageProperty =
                new Property("image",
                Image != null ? Utility.ImageGifToString(Image) :
                string.Empty);
            IProperty flagsProperty =
                new Property("topic-flags", topicFlags_.ToString());
            IProperty contactProperty = new Property("contact-id",
                linkedContactId_ == null ? string.Empty : linkedContactId_);
            // Appended after anything already in state. This order is the positional layout
            // Deserialize relies on, and RichTopic appends its own block after these eight
            // children.
            state.Values.Add(idProperty);
            state.Values.Add(nameProperty);
            state.Values.Add(descProperty);
            state.Values.Add(dateProperty);
            state.Values.Add(typeProperty);
            state.Values.Add(imageProperty);
            state.Values.Add(flagsProperty);
            state.Values.Add(contactProperty);
        }

        /// <summary>
        /// Represents the parent category.
        /// </summary>
        protected ICategory category_;
        /// <summary>
        /// Represents the image.
        /// </summary>
        protected Image image_;
        /// <summary>
        /// The dirty flags.
        /// </summary>
        protected TopicDirtyFlags dirtyFlags_;
        /// <summary>
        /// Type-specific flags, read and written through TopicFlags, which RichTopic overrides so
        /// that a shallow copy forwards to its original.
        /// </summary>
        protected TopicFlags topicFlags_;
        /// <summary>
        /// The date created.
        /// </summary>
        protected DateTime dateCreated_;
        /// <summary>
        /// The transient state.
        /// </summary>
        protected object tag_;
        /// <summary>
        /// Represents the contact.
        /// </summary>
        protected Velnelin.Core.Contacts.IContact contact_;
        /// <summary>
        /// Represents the id of the contact.
        /// </summary>
        protected string linkedContactId_;
    }
}
