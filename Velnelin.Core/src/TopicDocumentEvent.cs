/*
 * Records a dated event that a document produces for a topic, holding the document kind, the file
 * path, a name and a description. All constructor overloads funnel into the five-argument one,
 * which fills in the current local time and empty strings for any values that are left out. Any
 * change to the name, description, path or date marks the item dirty; name and description do this
 * through the OnNameDescriptionChanged override.
 */
using System;


namespace Velnelin.Core
{
	/// <summary>
	/// Represents an event that results from a document.
	/// </summary>
	public class TopicDocumentEvent : NamedPersistentContentBase, ITopicDocumentEvent
	{
		public TopicDocumentEvent(DocumentKind kind, string filePath)
			: this(kind, filePath, string.Empty)
		{
		}
		public TopicDocumentEvent(DocumentKind kind, string filePath, string eventName)
			: this(kind, filePath, eventName, string.Empty)
		{
		}
		/// <summary>
		/// When no date is given, the event is stamped with DateTime.Now, the local time at
		/// construction.
		/// </summary>
		public TopicDocumentEvent(DocumentKind kind, string filePath, string eventName, string eventDescription)
			: this(kind, filePath, DateTime.Now, eventName, eventDescription)
		{
		}
		public TopicDocumentEvent(DocumentKind kind, string filePath, DateTime eventDate)
			: this(kind, filePath, eventDate, string.Empty)
		{
		}
		public TopicDocumentEvent(DocumentKind kind, string filePath, DateTime eventDate, string eventName)
			: this(kind, filePath, eventDate, eventName, string.Empty)
		{
		}
		public TopicDocumentEvent(DocumentKind kind, string filePath, DateTime eventDate, string eventName, string eventDescription)
            : base(DataItemKind.TopicDocumentEvent, VelnelinContentTypes.TopicDocumentEvent, eventName, eventDescription)
		{
			// By this point the base constructor has already assigned the name and description
			// and, through the override below, has set Dirty to true.
			docKind_ = kind;
			FilePath = filePath;
			EventDate = eventDate;
            // A null name or description passes through the base constructor, but it is rejected
            // here with ArgumentNullException before the values are assigned a second time.
            Utility.EnsureNotNull(eventName, "eventName");
            Utility.EnsureNotNull(eventDescription, "eventDescription");
            
            Name = eventName;
            Description = eventDescription;
        }

        /// <summary>Gets the kind of document that started the event.</summary>
		public DocumentKind DocumentKind
		{
			get { return docKind_; }
		}
		/// <summary>Gets or sets the <see cref="ITopic">topic</see> that owns this event instance.</summary>
		public ITopic Topic
		{
            get
            {
                return topic_;
            }
            set
            {
                // Assigning the owning topic does not change Dirty.
                topic_ = value;
            }
		}
		/// <summary>Gets or sets the file that represents the event instance.</summary>
		/// <exception cref="System.ArgumentNullException">Attempted to set to <see langword="null"/>.</exception>
		public string FilePath
		{
			get { return path_; }
			set
			{
                Utility.EnsureNotNull(value, "filePath");
				path_ = value;
				Dirty = true;
			}
		}
		/// <summary>Gets the date corresponding with the event instance.</summary>
		public DateTime EventDate
		{
			get { return date_; }
			// The setter is private, so the date can only be set by the constructor.
			private set
			{
				date_ = value;
                Dirty = true;
			}
		}


		/// <summary>Overriden method to mark dirty status for this persistent item.</summary>
		protected override void OnNameDescriptionChanged()
		{
			base.OnNameDescriptionChanged ();
			Dirty = true;
		}


		DocumentKind docKind_;
		ITopic topic_;
		string path_;
		DateTime date_;
	}
}
