/*
 * Extends the basic topic with event descriptors, events kept in a local content collection, and
 * document events, plus a built-in Note descriptor for creating and reading note events. The
 * constructor attaches a handler to each collection, so added or removed elements get their
 * back-reference to this topic set or cleared and the matching RichDirtyFlags bit raised. The note
 * helpers use cached Note descriptors that only AccessNoteEventDescriptor or
 * AddNoteEventDescriptor fill in. CopyFrom builds a deep, unsaved copy with remapped references,
 * while ShallowCopy shares the descriptor collection and forwards TopicFlags to its source.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using Velnelin.Core.Topics;

namespace Velnelin.Core {
    /// <summary>
    /// Represents a '<b>rich</b>' topic.
    /// </summary>
    /// <remarks>
    /// <para>
    /// <i>RichTopic</i> is the base implementation of
    /// an <i>IRichTopic</i>.
    /// </para>
    /// <para>
    /// A <i>RichTopic</i> contains topic events, local
    /// contents, etc. that are specific to a topic.
    /// </para>
    /// <para>
    /// <see cref="RichTopic"/> is typically created via
    /// deserialization from XML.
    /// </para>
    /// </remarks>
    public sealed class RichTopic : Topic, IRichTopic {

        /// <summary>
        /// Initializes a new instance of <see cref="RichTopic"/>.
        /// </summary>
        public RichTopic() : this(null) {
        }

        /// <summary>
        /// Initializes a new instance of <see cref="RichTopic"/>.
        /// </summary>
        /// <param name="name">
        /// The name of the topic.
        /// </param>
        public RichTopic(string name) : this(name, null) {
        }

        /// <summary>
        /// Initializes a new instance of <see cref="RichTopic"/>.
        /// </summary>
        /// <param name="name">
        /// The name of the topic.
        /// </param>
        /// <param name="description">
        /// The description of the topic.
        /// </param>
        public RichTopic(string name, string description) : this(name, description, DateTime.Now) {
        }

        /// <summary>
        /// Initializes a new instance of <see cref="RichTopic"/>.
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
        public RichTopic(string name, string description, DateTime dateCreated) : base(name, description, dateCreated) {
            // Runs after the base constructor and goes through the override, which writes to this
            // topic because originalTopic_ is still null. It raises the Flags dirty bit, so a new
            // RichTopic starts out marked dirty.
            this.TopicFlags = TopicFlags.None;
            contents_ = new ContentCollection();
            documentEvents_ =
                new TopicDocumentEventCollection();
            documentEvents_.CollectionChanged +=
                new CollectionChangedEventHandler(
                OnDocumentEventsChanged);
            eventDescriptors_ =
                new TopicEventDescriptorCollection();
            eventDescriptors_.CollectionChanged +=
                new CollectionChangedEventHandler(
                OnDescriptorCollectionChanged);
            // Events are built over Contents, so the events handler is attached to contents_ below
            // rather than to events_; any change to Contents runs it.
            events_ = new TopicEventCollection(
                this.Contents);
            contents_.CollectionChanged +=
                new CollectionChangedEventHandler(
                OnEventsCollectionChanged);
        }

        /// <summary>
        /// The <see cref="Topic"/>'s dirty state flags.
        /// </summary>
        public RichTopicDirtyFlags RichDirtyFlags {
            get {
                return richDirtyFlags_;
            }
            set {
                richDirtyFlags_ = value;
                // As with DirtyFlags, a non-empty value raises DataItemFlags.Dirty and None never
                // lowers it.
                if (richDirtyFlags_ != RichTopicDirtyFlags.None) {
                    this.Flags |= DataItemFlags.Dirty;
                }
            }
        }

        /// <summary>
        /// The collection contents that are local to
        /// the <see cref="Topic"/>.
        /// </summary>
        public IContentCollection Contents {
            get { return contents_; }
        }

        /// <summary>
        /// The collection of event descriptors that 
        /// the topic contains.
        /// </summary>
        ITopicEventDescriptorCollection IRichTopic.EventDescriptors {
            // The explicit interface members return the same collection objects as the public
            // typed properties below.
            get { return eventDescriptors_; }
        }

        /// <summary>
        /// The collection of events that are local to
        /// this topic.
        /// </summary>
        ITopicEventCollection IRichTopic.Events {
            get { return events_; }
        }

        /// <summary>
        /// The collection of document events that are local to
        /// this topic.
        /// </summary>
        ITopicDocumentEventCollection IRichTopic.DocumentEvents {
            get { return documentEvents_; }
        }

        /// <summary>
        /// The collection of event descriptors that 
        /// the topic contains.
        /// </summary>
        public TopicEventDescriptorCollection EventDescriptors {
            get { return eventDescriptors_; }
        }

        /// <summary>
        /// The collection of events that are local to
        /// this topic.
        /// </summary>
        public TopicEventCollection Events {
            get { return events_; }
        }

        /// <summary>
        /// The collection of document events that are local to
        /// this topic.
        /// </summary>
        public TopicDocumentEventCollection DocumentEvents {
            get { return documentEvents_; }
        }

        /// <summary>
        /// Deserializes the <see cref="RichTopic"/>'s state from an XML property
        /// structure.
        /// </summary>
        /// <param name="state">
        /// The property that contains the serialized state to
        /// restore.
        /// </param>
        public override void Deserialize(IProperty state) {
            // The base reads the first eight children by position. The descriptor block is taken
            // from the last child, because Serialize appends it after them.
            base.Deserialize(state);
            IProperty eventDescApProperty =
                state.Values[state.Values.Count - 1] as IProperty;
            IProperty eventDescProperty =
                eventDescApProperty.Values[0] as IProperty;
            // The block's first child holds the descriptor count, and children 1 to count each
            // hold a type name followed by a state property; for two descriptors the block
            // therefore has three children.
            int count =
                Int32.Parse((string)eventDescProperty.Values[0]);
            for (int i = 0; i < count; i++) {
                IProperty descriptorProperty =
                    eventDescApProperty.Values[i + 1] as IProperty;
                string type = (string)(descriptorProperty.Values[0]
                    as IProperty).Values[0];
                IProperty state_ = descriptorProperty.Values[1] as IProperty;
                // The type name is the assembly-qualified name Serialize writes, so the
                // descriptor's assembly must be loadable here. A resolved type that does not
                // implement ITopicEventDescriptor throws InvalidCastException.
                Type type_ = Type.GetType(type, true);
                if (type_ != null &&
                    !typeof(ITopicEventDescriptor).IsAssignableFrom(type_)) {
                    throw new InvalidCastException();
                }
                ITopicEventDescriptor descriptor = 
                    (ITopicEventDescriptor)Activator.CreateInstance(type_);
                descriptor.Deserialize(state_);
                this.EventDescriptors.Add(descriptor);
            }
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
        public override void Serialize(IProperty state) {
            // The block is appended after the base's eight children so it ends up last, which is
            // where Deserialize looks for it. The built-in Note descriptor sits in the collection
            // and is written like any other.
            base.Serialize(state);
            IProperty eventDescApProperty =
                new Property("event-descriptors");
            IProperty countProperty =
                new Property("count", eventDescriptors_.Count.ToString(System.Globalization.CultureInfo.InvariantCulture));
            eventDescApProperty.Values.Add(countProperty);
            for (int i = 0; i < eventDescriptors_.Count; i++) {
                IProperty descriptorProperty =
                    new Property("event-descriptor");
                descriptorProperty.Values.Add(
                    new Property("type",
                    eventDescriptors_[i].GetType().AssemblyQualifiedName));
                IProperty state_ = new Property("state");
                eventDescriptors_[i].Serialize(state_);
                descriptorProperty.Values.Add(state_);
                eventDescApProperty.Values.Add(descriptorProperty);
            }
            state.Values.Add(eventDescApProperty);
        }

        private void OnDescriptorCollectionChanged(object sender, CollectionChangedEventArgs e) {
            // Only TopicEventDescriptor instances carry the Topic back-reference; other
            // ITopicEventDescriptor implementations are added without one.
            TopicEventDescriptor descriptor = e.Element as TopicEventDescriptor;
            switch (e.Action) {
                case CollectionChangedAction.Add:
                    if (descriptor != null) {
                        descriptor.Topic = this;
                    }
                    break;
                case CollectionChangedAction.Remove:
                    if (descriptor != null) {
                        descriptor.Topic = null;
                    }
                    break;
                // Detaches every current descriptor before a refresh, so none keeps pointing at
                // this topic afterwards.
                case CollectionChangedAction.BeforeRefresh:
                    foreach (TopicEventDescriptor d in (TopicEventDescriptorCollection)sender) {
                        d.Topic = null;
                    }
                    break;
            }
            // Every action, including ones not listed above, marks the descriptors as changed.
            this.RichDirtyFlags |= RichTopicDirtyFlags.EventDescriptors;
        }

        private void OnEventsCollectionChanged(object sender, CollectionChangedEventArgs e) {
            // Dirty is raised before the type check, so a change involving any element of Contents
            // counts as an event change.
            this.RichDirtyFlags |= RichTopicDirtyFlags.Events;
            TopicEvent event_ = e.Element as TopicEvent;
            if (event_ == null) {
                return;
            }
            switch (e.Action) {
                case CollectionChangedAction.Add:
                    event_.TransientParent = this;
                    break;
                case CollectionChangedAction.Remove:
                    // The parent is cleared only if it still points here, so an event already
                    // taken over by another topic keeps its newer parent.
                    if (event_.TransientParent == this) {
                        event_.TransientParent = null;
                    }
                    break;
                case CollectionChangedAction.BeforeRefresh:
                    foreach (ITopicEvent event__ in (TopicEventCollection)sender) {
                        TopicEvent e_ = (TopicEvent)event__;
                        if (e_.TransientParent == this) {
                            e_.TransientParent = null;
                        }
                    }
                    break;
            }
        }

        private void OnDocumentEventsChanged(object sender, CollectionChangedEventArgs e) {
            // Same pattern as for descriptors: any action marks document events dirty, and the
            // Topic back-reference follows adds, removes and refreshes.
            this.RichDirtyFlags |= RichTopicDirtyFlags.DocumentEvents;
            TopicDocumentEvent event_ = e.Element as TopicDocumentEvent;
            switch (e.Action) {
                case CollectionChangedAction.Add:
                    if (event_ != null) {
                        event_.Topic = this;
                    }
                    break;
                case CollectionChangedAction.Remove:
                    if (event_ != null) {
                        event_.Topic = null;
                    }
                    break;
                case CollectionChangedAction.BeforeRefresh:
                    foreach (TopicDocumentEvent d in (TopicDocumentEventCollection)sender) {
                        d.Topic = null;
                    }
                    break;
            }
        }

        /// <summary>
        /// Copies the properties of another <see cref="Topic"/>.
        /// </summary>
        /// <param name="topic">
        /// The <see cref="Topic"/> to copy.
        /// </param>
        public override void CopyFrom(Topic topic) {
            // Only another RichTopic can be the source. The check runs before base.CopyFrom, so a
            // wrong type throws InvalidOperationException without altering this topic.
            RichTopic richTopic = topic as RichTopic;
            if (richTopic == null) {
                throw new InvalidOperationException();
            }
            base.CopyFrom(topic);
            // Reset before anything is copied, so only bits raised by the collection handlers
            // while the copies are added below remain set. Clearing originalTopic_ makes
            // TopicFlags act on this topic itself.
            this.richDirtyFlags_ = RichTopicDirtyFlags.None;
            this.originalTopic_ = null;
            // These maps go from a source object's id to its copy, so references between
            // descriptors, item descriptors, rules, events, items and field values can be pointed
            // at the new objects instead of the source's.
            Dictionary<Guid, TopicEventDescriptor> d_map =
                new Dictionary<Guid, TopicEventDescriptor>();
            Dictionary<Guid, TopicEventItemDescriptor> id_map =
                new Dictionary<Guid, TopicEventItemDescriptor>();
            Dictionary<Guid, Rule> r_map =
                new Dictionary<Guid, Rule>();
            Dictionary<Guid, TopicEventItemFieldDescriptor> ifd_map =
                new Dictionary<Guid, TopicEventItemFieldDescriptor>();
            // Gives the copy its own Note descriptor and caches it for the note helpers; the
            // source's descriptors are copied after it.
            AddNoteEventDescriptor();
            foreach (TopicEventDescriptor descriptor in richTopic.EventDescriptors) {
                TopicEventDescriptor descriptor_ =
                    new TopicEventDescriptor(descriptor.Name,
                    descriptor.Description,
                    descriptor.Type);
                // Keyed by the source's id before the copy is given its own new id.
                d_map.Add(descriptor.DataId, descriptor_);
                descriptor_.DataId = Utility.NewId();
                descriptor_.MessageDescriptor =
                    descriptor.MessageDescriptor != null ?
                    new TopicEventMessageDescriptor(descriptor.MessageDescriptor) :
                    new TopicEventMessageDescriptor();
                // The descriptor image is shared by reference, unlike the topic image, which
                // base.CopyFrom clones.
                descriptor_.Image = descriptor.Image;
                descriptor_.Topic = this;
                descriptor_.DirtyFlags =
                    TopicEventDescriptorDirtyFlags.Image |
                    TopicEventDescriptorDirtyFlags.MessageDescriptor |
                    TopicEventDescriptorDirtyFlags.ItemDescriptors;
                this.eventDescriptors_.Add(descriptor_);
                foreach (TopicEventItemDescriptor itemDescriptor in
                    descriptor.ItemDescriptors) {
                    TopicEventItemDescriptor itemDescriptor_ =
                        new TopicEventItemDescriptor(itemDescriptor.Name,
                        itemDescriptor.Description);
                    // Registered before the rules are copied, so a rule action that names this
                    // item descriptor already finds its copy.
                    id_map.Add(itemDescriptor.DataId, itemDescriptor_);
                    itemDescriptor_.EventDescriptor = descriptor_;
                    itemDescriptor_.Image = itemDescriptor.Image;
                    foreach (Rule rule in itemDescriptor.Rules) {
                        Rule rule_ = rule.Copy() as Rule;
                        r_map.Add(rule.DataId, rule_);
                        rule_.DataId = Utility.NewId();
                        rule_.Flags = DataItemFlags.New;
                        // Each copied action is paired with the source action at the same index,
                        // and its references are pointed at the copies through the maps.
                        for (int i = 0; i < rule_.Actions.Count; i++) {
                            RuleActionBase action_ = rule_.Actions[i] as RuleActionBase;
                            if (action_ is MessageActionCreateCorrelationRules) {
                                MessageActionCreateCorrelationRules action =
                                    rule.Actions[i] as MessageActionCreateCorrelationRules;
                                MessageActionCreateCorrelationRules action_2 =
                                    action_ as MessageActionCreateCorrelationRules;
                                // The lookup finds only descriptors copied earlier in this loop,
                                // the current one included; any other descriptor throws
                                // KeyNotFoundException.
                                action_2.EventDescriptor = d_map[action.EventDescriptor.DataId];
                            } else if (action_ is MessageActionGenerateEmailTopicEvents) {
                                MessageActionGenerateEmailTopicEvents action =
                                    rule.Actions[i] as MessageActionGenerateEmailTopicEvents;
                                MessageActionGenerateEmailTopicEvents action_2 =
                                    action_ as MessageActionGenerateEmailTopicEvents;
                                // The item descriptor is referenced by an id string. It is parsed
                                // to an id, mapped to the copied item descriptor, and that copy's
                                // id is turned back into a string; null stays null.
                                action_2.TopicEventItemDescriptorId = action.TopicEventItemDescriptorId != null ?
                                    Utility.IdToString(id_map[Utility.StringToId(action.TopicEventItemDescriptorId)].DataId) : null;
                            } else if (action_ is MessageActionGenerateTopicEvents) {
                                MessageActionGenerateTopicEvents action =
                                    rule.Actions[i] as MessageActionGenerateTopicEvents;
                                MessageActionGenerateTopicEvents action_2 =
                                    action_ as MessageActionGenerateTopicEvents;
                                action_2.TopicEventItemDescriptorId = action.TopicEventItemDescriptorId != null ?
                                    Utility.IdToString(id_map[Utility.StringToId(action.TopicEventItemDescriptorId)].DataId) : null;
                            }
                        }
                        itemDescriptor_.Rules.Add(rule_);
                    }
                    foreach (TopicEventItemFieldDescriptor fieldDescriptor in itemDescriptor.FieldDescriptors) {
                        TopicEventItemFieldDescriptor fieldDescriptor_ =
                            new TopicEventItemFieldDescriptor(fieldDescriptor.Name,
                            fieldDescriptor.Description);
                        ifd_map.Add(fieldDescriptor.DataId, fieldDescriptor_);
                        itemDescriptor_.FieldDescriptors.Add(fieldDescriptor_);
                    }
                    descriptor_.ItemDescriptors.Add(itemDescriptor_);
                }
            }
            // The foreach casts every element of the source's contents to TopicEvent, and each
            // event's descriptor must be among those copied above.
            foreach (TopicEvent event_ in richTopic.contents_) {
                TopicEvent event__ =
                    new TopicEvent(event_.EventFlags,
                    event_.Name,
                    event_.Description,
                    event_.GroupKey);
                event__.Descriptor = d_map[event_.Descriptor.DataId];
                event__.DataId = Utility.NewId();
                event__.Flags = DataItemFlags.New;
                event__.MessageState = event_.MessageState;
                // A new Period is built from start and end, so the copy does not share the
                // source's Period object.
                event__.Period =
                    new Period(event_.Period.Start, event_.Period.End);
                event__.SourceMessageId = event_.SourceMessageId;
                event__.DirtyFlags =
                    TopicEventDirtyFlags.Core |
                    TopicEventDirtyFlags.MessageState |
                    TopicEventDirtyFlags.Items;
                foreach (TopicEventItem item in event_.Items) {
                    TopicEventItem item_ =
                        new TopicEventItem(id_map[item.Descriptor.DataId],
                        item.Name,
                        item.Description);
                    item_.Date = item.Date;
                    item_.GroupKey = item.GroupKey;
                    item_.SourceMessageId = item.SourceMessageId;
                    foreach (TopicEventItemField fieldValue in item.FieldValues) {
                        item_.FieldValues[ifd_map[fieldValue.Descriptor.DataId]] =
                            fieldValue.Value;
                    }
                    event__.Items.Add(item_);
                }
                this.events_.Add(event__);
            }
            foreach (TopicDocumentEvent docEvent in richTopic.documentEvents_) {
                TopicDocumentEvent docEvent_ =
                    new TopicDocumentEvent(docEvent.DocumentKind, 
                    docEvent.FilePath,
                    docEvent.EventDate,
                    docEvent.Name, docEvent.Description);
                // Topic is set here, and the collection handler sets it again when the event is
                // added.
                docEvent_.Topic = this;
                this.documentEvents_.Add(docEvent_);
            }
        }

        /// <summary>
        /// Creates a shallow copy of this instance.
        /// </summary>
        /// <returns>
        /// The newly created copy.
        /// </returns>
        public RichTopic ShallowCopy() {
            // The copy gets its own empty contents and document events but shares this topic's
            // descriptor collection object. Descriptor changes made through either topic are
            // therefore seen by both, and they run this topic's handler, not the copy's.
            RichTopic copy = new RichTopic();
            copy.eventDescriptors_ = eventDescriptors_;
            // Finds the Note descriptor in the shared collection, or adds one to it, and caches it
            // for the copy's note helpers.
            copy.AccessNoteEventDescriptor();
            copy.category_ = category_;
            copy.image_ = image_;
            copy.dateCreated_ = dateCreated_;
            copy.tag_ = tag_;
            copy.contact_ = contact_;
            copy.linkedContactId_ = linkedContactId_;
            copy.Name = Name;
            copy.Description = Description;
            // The copy keeps the same DataId, so it identifies itself as the same stored topic.
            copy.DataId = DataId;
            // Going through the setters marks the copy Dirty whenever the source had any part
            // recorded as changed.
            copy.DirtyFlags = dirtyFlags_;
            copy.RichDirtyFlags = richDirtyFlags_;
            // From here on TopicFlags and Original forward to this topic.
            copy.originalTopic_ = this;
            return copy;
        }

        /// <summary>
        /// Type specific topic flags.
        /// </summary>
        public override TopicFlags TopicFlags {
            get {
                // On a shallow copy, reads and writes go to the topic it was copied from, so both
                // see one set of flags and only that topic records the Flags dirty bit.
                if (originalTopic_ == null) {
                    return base.TopicFlags;
                }
                return originalTopic_.TopicFlags;
            }
            set {
                if (originalTopic_ == null) {
                    base.TopicFlags = value;
                } else {
                    originalTopic_.TopicFlags = value;
                }
            }
        }

        /// <summary>
        /// Returns the original topic that was shallow copied.
        /// </summary>
        /// <remarks>
        /// <para>
        /// This is not something anybody but Velnelin should use.
        /// </para>
        /// </remarks>
        public RichTopic Original {
            get {
                // A topic that is not a shallow copy returns itself, so callers always reach the
                // topic that holds the flags.
                if (originalTopic_ == null) {
                    return this;
                }
                return originalTopic_;
            }
        }

        /// <summary>
        /// Reuses the first descriptor named Note and expects the shape AddNoteEventDescriptor
        /// builds: at least one item descriptor whose first field descriptor holds the note body.
        /// Its images are reset to NoteImage. When no descriptor matches, a new Note descriptor is
        /// added.
        /// </summary>
        public void AccessNoteEventDescriptor() {
            foreach (ITopicEventDescriptor eventDescriptor in eventDescriptors_) {
                if (eventDescriptor.Name == "Note") {
                    noteEventDesc_ = eventDescriptor;
                    noteEventDesc_.Image = NoteImage;
                    noteEventItemDesc_ = noteEventDesc_.ItemDescriptors[0];
                    noteEventItemDesc_.Image = NoteImage;
                    noteEventItemFieldDesc_ =
                        ((IReadOnlyCollection<ITopicEventItemFieldDescriptor>)noteEventItemDesc_.FieldDescriptors)[0];
                    return;
                }
            }
            AddNoteEventDescriptor();
        }

        /// <summary>
        /// Builds the chain Note descriptor, Note item descriptor, Content field. The three are
        /// cached before the descriptor is added last, and that add runs the handler that sets its
        /// Topic and marks the descriptors dirty.
        /// </summary>
        private void AddNoteEventDescriptor() {
            TopicEventDescriptor eventDescriptor_ =
                new TopicEventDescriptor("Note", "Note",
                TopicEventDescriptorType.PointInTime);
            eventDescriptor_.Image = NoteImage;
            TopicEventItemDescriptor itemDescriptor =
                new TopicEventItemDescriptor("Note", "Note");
            itemDescriptor.Image = eventDescriptor_.Image;
            TopicEventItemFieldDescriptor fieldDescriptor =
                new TopicEventItemFieldDescriptor("Content");
            itemDescriptor.FieldDescriptors.Add(fieldDescriptor);
            noteEventDesc_ = eventDescriptor_;
            noteEventItemDesc_ = itemDescriptor;
            noteEventItemFieldDesc_ = fieldDescriptor;
            eventDescriptor_.ItemDescriptors.Add(itemDescriptor);
            eventDescriptors_.Add(eventDescriptor_);
        }

        /// <summary>
        /// Builds a note event but does not add it to any collection; the caller decides where it
        /// goes.
        /// </summary>
        public TopicEvent CreateNote(string subject, string body, DateTime date) {
            if (subject == null) {
                subject = string.Empty;
            }
            if (body == null) {
                body = string.Empty;
            }
            // One new id string serves as the event's name suffix, the event's group key and the
            // item's group key, so the event and its single item share a group key.
            string guid = Utility.NewIdString();
            string name = string.Format("Note_{0}", guid);
            // The Note event flag is what IsNote checks later.
            TopicEvent event_ = new TopicEvent(TopicEventFlags.Note,
                name,
                string.Empty, guid);
            // Notes start as Read and cover a zero-length period from date to date.
            event_.MessageState = MessageState.Read;
            event_.Descriptor = noteEventDesc_;
            TopicEventItem item =
                new TopicEventItem(noteEventItemDesc_, name, subject);
            item.FieldValues[noteEventItemFieldDesc_] = body;
            item.Date = date;
            item.GroupKey = guid;
            event_.Items.Add(item);
            event_.Period = new Period(date, date);
            return event_;
        }

        public void UpdateNote(ITopicEvent note, string subject,
            string body, DateTime date) {
            // A non-note throws InvalidOperationException before anything is changed.
            if (!IsNote(note)) {
                throw new InvalidOperationException();
            }
            note.DirtyFlags |= TopicEventDirtyFlags.Items;
            // Works on the first item, the one CreateNote builds.
            TopicEventItem item = note.Items[0] as TopicEventItem;
            // A null subject or body keeps the existing value, while the date is always applied to
            // both the period and the item.
            if (subject != null) {
                item.Description = subject;
            }
            if (body != null) {
                item.FieldValues[noteEventItemFieldDesc_] = body;
            }
            item.DirtyFlags |= TopicEventItemDirtyFlags.Core |
                TopicEventItemDirtyFlags.FieldValues;
            note.Period = new Period(date, date);
            item.Date = date;
        }

        /// <summary>
        /// Returns an empty string for non-notes instead of throwing.
        /// </summary>
        public string GetNoteSubject(ITopicEvent note) {
            if (!IsNote(note)) {
                return string.Empty;
            }
            return note.Items[0].Description;
        }

        /// <summary>
        /// Reads the body through the cached Content field descriptor, the same key CreateNote and
        /// UpdateNote write with.
        /// </summary>
        public string GetNoteBody(ITopicEvent note) {
            if (!IsNote(note)) {
                return string.Empty;
            }
            return note.Items[0].FieldValues[noteEventItemFieldDesc_];
        }

        private bool IsNote(ITopicEvent note) {
            Utility.EnsureNotNull(note, "note");
            // A note is recognized only by the Note bit in its event flags, not by its descriptor.
            return (note.EventFlags & TopicEventFlags.Note) != 0;
        }

        public static Image NoteImage {
            get {
                // Double-checked lock: the image is loaded once through Utility.GetEmbeddedImage,
                // and the same Image instance is shared by every RichTopic and its Note
                // descriptors.
                if (noteImage_ == null) {
                    lock (mx_) {
                        if (noteImage_ == null) {
                            noteImage_ = Utility.GetEmbeddedImage("notepad_write_16.png");
                        }
                    }
                }
                return noteImage_;
            }
        }

        private ContentCollection contents_;
        private TopicEventDescriptorCollection eventDescriptors_;
        private TopicEventCollection events_;
        private RichTopicDirtyFlags richDirtyFlags_;
        private TopicDocumentEventCollection documentEvents_;
        /// <summary>
        /// Non-null only on a copy made by ShallowCopy; CopyFrom clears it.
        /// </summary>
        private RichTopic originalTopic_;
        /// <summary>
        /// Together with the next two fields, filled in only by AccessNoteEventDescriptor or
        /// AddNoteEventDescriptor and used by the note helpers.
        /// </summary>
        private ITopicEventDescriptor noteEventDesc_;
        private ITopicEventItemDescriptor noteEventItemDesc_;
        private ITopicEventItemFieldDescriptor noteEventItemFieldDesc_;
        private static Image noteImage_;
        /// <summary>
        /// Lock object for the one-time load in NoteImage.
        /// </summary>
        private static object mx_ = new object();
    }
}
