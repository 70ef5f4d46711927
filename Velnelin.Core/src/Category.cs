/*
 * Defines a category: a named group of topics that records which of its parts changed and can save
 * itself to, or rebuild itself from, a property tree. Every setter that changes state marks the
 * item dirty and ORs in a CategoryDirtyFlags bit, so callers can tell what needs saving. Topics
 * live in a TopicCollection built over the base Contents, and its change event keeps each topic's
 * Category back-reference in step with membership. Serialize writes seven child properties in a
 * fixed order and Deserialize reads them back by position, so the two must always change together.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;

namespace Velnelin.Core
{
	public sealed class Category : NamedPersistentContentGroupBase, ICategory
	{
		#region Private Fields

		/// <summary>
		/// Bits naming which parts changed; assigning any value other than None through DirtyFlags
		/// also raises the base Dirty flag.
		/// </summary>
		private CategoryDirtyFlags dirtyFlags_;
		private CategoryFlags catFlags_;
		private DateTime dateCreated_;
		private Image image_;
		private TopicCollection topics_;
		private string keywords_;

		#endregion

		#region Standard System Categories

		#region Classic Default Categories

		/// <summary>
		/// Fixed, hard-coded identifiers for the built-in categories, the same on every run.
		/// </summary>
		public static readonly Guid ClassicMailId = new Guid("03346e2d-1658-4acb-aa15-bad1dde6665b");
		public static readonly Guid CompassId = new Guid("3f9c331b-3554-45e6-94e9-b9c5e74ac85f");
		public static readonly Guid VipId = new Guid("03cf30d6-cfce-4383-97bd-f5f32c23bca9");

		public static readonly Guid MeetingsId = new Guid("6a9563b7-b8ed-4ba7-b42d-10704aeb4130");
		public static readonly Guid ProjectsId = new Guid("6aebb0a9-f798-4d79-8207-5a8df4df9ce0");
		public static readonly Guid NewsId = new Guid("40448817-5d89-4c76-ab50-383da521a307");

		public static readonly Guid FinanceId = new Guid("5a8e1d3f-e9d2-443a-8ad0-98d3f96df4fd");
		public static readonly Guid MedicalId = new Guid("622aae7a-38e2-40fb-85dd-bb612901f7b3");

		public static readonly Guid LegalId = new Guid("479ab88a-5968-498f-b376-ef9ea9bcfc51");
		public static readonly Guid BillsId = new Guid("951d887f-655f-4457-9543-fa74555ba9cf");

		public static readonly Guid TravelId = new Guid("4d6782e9-5207-49b1-bf88-8be1a2b12491");
		public static readonly Guid ShoppingId = new Guid("2822f54b-bb47-406b-b216-740f9f921692");
		public static readonly Guid SportsId = new Guid("a198c6df-60ba-4390-bf75-1dd63c2a683b");

		public static readonly Guid MoviesId = new Guid("5a02af38-4d3f-4d0a-b343-d563034ade27");
		public static readonly Guid MusicId = new Guid("7af69fe3-ad37-498a-9fa8-066579da9669");
		public static readonly Guid PhotosId = new Guid("c70d1e99-b39c-4248-b596-c0cff70415d5");

		public static readonly Guid BooksId = new Guid("9c6b9fb0-029f-4010-be29-14fdb93cb51d");

		public static readonly Guid PasswordsId = new Guid("5640b08f-ba4b-481b-9ec2-fd6ce1e50f01");

		public static readonly Guid HotTopicsId = new Guid("afc9bf94-6b9f-47fb-adcf-b8699451e2b8");
		public static readonly Guid IdeasId = new Guid("755fdc1d-3379-4d2d-a78d-05752a83153e");

		public static readonly Guid GreatDealsId = new Guid("c0e6d6c1-8c8d-4561-8bb7-757711e32a6b");
		public static readonly Guid GoAwayId = new Guid("0599eab2-67c6-4061-abf6-ad6743dfbe3e");
		public static readonly Guid RecycleBinId = new Guid("11611778-8dd9-4398-96ba-097cb313e4d6");
		#endregion Classic Default Categories

		#region Velnelin Default Categories

		// Contacts-related
		public static readonly Guid FriendsId = new Guid("15484168-628d-4ee4-92af-7e5dfcb832ac");
		public static readonly Guid ColleaguesId = new Guid("b4dc3ddd-4320-4b93-aeaf-4949d888cc8b");
		public static readonly Guid EmployeesId = new Guid("8effa745-a058-471c-b8a3-eea0bf0a48ce");
		public static readonly Guid ProfessionalsId = new Guid("e5da48ac-e229-4a32-9537-e1338f86bf56");
		public static readonly Guid TeachersId = new Guid("dbd8135b-d548-4ab4-91cb-e06489589c39");
		public static readonly Guid StudentsId = new Guid("8f0f2ac7-d847-4b06-b689-6bbd45aa34d7");
		public static readonly Guid CustomersId = new Guid("3f0b8014-9947-49ae-a269-e1ab2a4db2cb");
		public static readonly Guid ConsultantsId = new Guid("8a83c63c-84bf-4098-8d6a-6d0e8cd3607a");

		public static readonly Guid JournalId = new Guid("7255dae1-a0a5-4436-8c5b-e6dad12071b0");
		public static readonly Guid HomeId = new Guid("5553df98-a6c8-4cf0-802f-77f3848467e3");
		public static readonly Guid WorkId = new Guid("f4432516-f38e-4690-b054-fd27dffb8ccb");
		public static readonly Guid ClassesId = new Guid("89d81dbc-2919-4ed3-add8-28f11f9168bd");
		public static readonly Guid HospitalsId = new Guid("8506eb23-ba33-4cc7-ab91-3ee43c118253");
		public static readonly Guid DestinationsId = new Guid("a4b63627-90df-418c-86e0-ca42dd5cb98d");
		public static readonly Guid ClubsId = new Guid("3d62c212-767d-4119-874e-05197f23690f");
		public static readonly Guid ToolsId = new Guid("14f6b586-7480-4094-9ef7-aec03c96896e");
		public static readonly Guid HobbiesId = new Guid("96b103e7-a653-42d3-8210-29c26d3f202c");

		public static readonly Guid ShipReceiveId = new Guid("17667106-02b7-426c-bf79-492256c0b28f");
		public static readonly Guid AccountingId = new Guid("ab73a3ba-7944-41bb-bbd1-1084be37a6c5");
		public static readonly Guid ExpensesId = new Guid("501eac53-bf3e-447f-8551-bdb319b438e4");

		public static readonly Guid ReligionId = new Guid("cd247f05-7947-4dec-b5b2-cff73b38046c");
		public static readonly Guid FamilyId = new Guid("d7f14e19-2ff7-4f5d-bef6-5fb220c42ebf");

		#endregion Velnelin Default Categories


		#endregion Standard System Categories
		#region Public Constructors

		/// <summary>
		/// Every constructor ends in the four-argument form; when no creation date is given, the
		/// local time at construction is used.
		/// </summary>
		public Category()
			: this(null)
		{
		}

		public Category(string name)
			: this(name, null)
		{
		}

		public Category(string name, string description)
			: this(name, description, DateTime.Now)
		{
		}

		public Category(string name, string description, DateTime dateCreated)
			: base(DataItemKind.Category, VelnelinContentTypes.Category, name, description)
		{
			dirtyFlags_ = CategoryDirtyFlags.None;
			dateCreated_ = dateCreated;
			// Subscribing here means every later add, remove or refresh of topics updates
			// back-references and marks the topic list dirty.
			topics_ = new TopicCollection(Contents);
			topics_.CollectionChanged += new CollectionChangedEventHandler(OnCollectionChanged);
		}

		#endregion

		#region ICategory Members

		public DateTime DateCreated
		{
			get { return dateCreated_; }
		}

		public CategoryDirtyFlags DirtyFlags
		{
			get { return dirtyFlags_; }
			// Assigning None clears only these flags and leaves the base Dirty flag as it was; any
			// other value also sets Dirty in the base Flags, e.g. setting Image sets both the
			// Image bit and Dirty.
			set
			{
				dirtyFlags_ = value;
				if (dirtyFlags_ != CategoryDirtyFlags.None)
				{
					Flags |= DataItemFlags.Dirty;
				}
			}
		}

		public CategoryFlags CategoryFlags
		{
			get { return catFlags_; }
			set
			{
				// Replacing the flags records a Flags change, and since the DirtyFlags setter then
				// sees a non-None value, the base Dirty flag is raised too.
				catFlags_ = value;
				DirtyFlags |= CategoryDirtyFlags.Flags;
			}
		}

		public Image Image
		{
			get { return image_; }
			set
			{
				Dirty = true;
				DirtyFlags |= CategoryDirtyFlags.Image;
				image_ = value;
			}
		}

		/// <summary>
		/// Called from the base class when the name or description changes; such edits are recorded
		/// as Core changes.
		/// </summary>
		protected override void OnNameDescriptionChanged()
		{
			Dirty = true;
			DirtyFlags |= CategoryDirtyFlags.Core;
		}

		public string Keywords
		{
			// Never returns null: an unset value reads as an empty string.
			get { return keywords_ == null ? string.Empty : keywords_; }
			set
			{
				keywords_ = value;
				Dirty = true;
				// Keywords are saved with the core part of the category.
				DirtyFlags |= CategoryDirtyFlags.Core;
			}
		}

		public ITopicCollection Topics
		{
			get { return topics_; }
		}

		/// <summary>
		/// Builds a new system, documents-only topic named after this category, e.g. a category
		/// named Work gives "Work's documents". The topic is not added to Topics here, so the
		/// caller decides whether to add it.
		/// </summary>
		public IRichTopic CreateDocumentTopic()
		{
			string name = string.Format("{0}'s documents", Name);
			RichTopic topic = new RichTopic(name, string.Empty);
			topic.AccessNoteEventDescriptor();
			topic.TopicFlags |= TopicFlags.System | TopicFlags.DocsOnly;
			topic.Image = Utility.GetEmbeddedImage("Topic_Documents.png");
			return topic;
		}

		#endregion

		#region ISupportXmlExportImport Members

		/// <summary>
		/// Reads the seven children by index in the order Serialize writes them: id, name,
		/// description, creation date, content type, image, topics. The content-type entry is
		/// fetched but never applied. Topics are appended to the existing collection, not replacing
		/// it.
		/// </summary>
		public void Deserialize(IProperty state)
		{
			IProperty prop;
			IProperty id = state.Values[0] as IProperty;
			IProperty name = state.Values[1] as IProperty;
			IProperty desc = state.Values[2] as IProperty;
			IProperty dateCreated = state.Values[3] as IProperty;
			IProperty contentType = state.Values[4] as IProperty;
			IProperty image = state.Values[5] as IProperty;
			IProperty topics = state.Values[6] as IProperty;

			DataId = Utility.StringToId((string)id.Values[0]);
			Name = (string)name.Values[0];
			Description = (string)desc.Values[0];
			dateCreated_ = Utility.DateTimeFromString((string)dateCreated.Values[0]);
			string encodedImage = (string)image.Values[0];
			// An empty image string, as Serialize writes for a missing image, leaves Image unset;
			// a non-empty one goes through the Image setter and so marks the category dirty.
			if (encodedImage.Length != 0)
			{
				Image = Utility.StringToImage(encodedImage);
			}
			
			prop = topics.Values[0] as IProperty;
			// The first child of topics holds the count as text, so topic i sits at index i + 1;
			// with a count of 2 the topics are children 1 and 2.
			int count = int.Parse((string)prop.Values[0]);
			for (int i = 0; i < count; ++i)
			{
				prop = topics.Values[i + 1] as IProperty;
				string typeName = (string)(prop.Values[0] as IProperty).Values[0];
				IProperty data = prop.Values[1] as IProperty;
				Type type = Type.GetType(typeName, true);
				// A resolved type that does not implement ITopic is rejected before any instance
				// is created.
				if (type != null && !typeof(ITopic).IsAssignableFrom(type))
					throw new InvalidCastException(string.Format(
						"Type '{0}' is not a topic type", typeName));
				// The topic class needs a public parameterless constructor, since
				// Activator.CreateInstance is called without arguments.
				ITopic topic = (ITopic)Activator.CreateInstance(type);
				topic.Deserialize(data);
				this.Topics.Add((ITopic)topic);
			}
		}

		/// <summary>
		/// Appends children to the given state rather than replacing its contents, so it expects an
		/// empty property. A null Description and a missing image are both written as empty
		/// strings.
		/// </summary>
		public void Serialize(IProperty state)
		{
			IProperty id = new Property("id", Utility.IdToString(DataId));
			IProperty name = new Property("name", Name);
			IProperty desc = new Property("description",
				Description == null ? string.Empty : Description);
			IProperty dateCreated = new Property("date-created",
				Utility.DateTimeToString(dateCreated_));

			Property contentType = new Property("content-type");
			contentType.Values.Add(new Property("type", ContentType.Type));
			contentType.Values.Add(new Property("name", ContentType.Name));
			contentType.Values.Add(new Property("description", ContentType.Description));

			IProperty image = new Property("image", Image == null
				? string.Empty : Utility.ImageGifToString(Image));
			IProperty topics = new Property("topics");
			// The count goes first so Deserialize knows how many topic entries follow.
			IProperty count = new Property("count", topics_.Count.ToString(System.Globalization.CultureInfo.InvariantCulture));
			topics.Values.Add(count);
			for (int i = 0; i < topics_.Count; ++i)
			{
				IProperty topic = new Property("topic");
				// The assembly-qualified name lets Deserialize recreate the exact topic class
				// through Type.GetType.
				topic.Values.Add(new Property("type", topics_[i].GetType().AssemblyQualifiedName));
				IProperty topicPersisted = new Property("state");
				topics_[i].Serialize(topicPersisted);
				topic.Values.Add(topicPersisted);
				topics.Values.Add(topic);
			}

			// This order is the index order Deserialize relies on; inserting or moving an entry
			// breaks loading of previously saved data.
			state.Values.Add(id);
			state.Values.Add(name);
			state.Values.Add(desc);
			state.Values.Add(dateCreated);
			state.Values.Add(contentType);
			state.Values.Add(image);
			state.Values.Add(topics);
		}

		#endregion

		#region Private Methods

		/// <summary>
		/// Keeps each Topic's Category back-reference matched to membership: set on add, cleared on
		/// remove, and cleared for every current member before a refresh. Elements that are not the
		/// concrete Topic class get no back-reference, but any change, whatever its action, still
		/// marks the topic list dirty.
		/// </summary>
		private void OnCollectionChanged(object sender,
			CollectionChangedEventArgs e)
		{
			Topic topic = e.Element as Topic;

			switch (e.Action)
			{
			case CollectionChangedAction.Add:
				if (topic != null)
					topic.Category = this;
				break;
			case CollectionChangedAction.Remove:
				if (topic != null)
					topic.Category = null;
				break;
			case CollectionChangedAction.BeforeRefresh:
				// Detaches every topic currently held by the sending collection.
				foreach (Topic itopic in (TopicCollection)sender)
					itopic.Category = null;
				break;
			}
			Dirty = true;
			DirtyFlags |= CategoryDirtyFlags.Topics;
		}
		#endregion

		#region Object Overrides

		public override string ToString()
		{
			return Name;
		}
		#endregion
	}
}
