/*
 * Describes one kind of item in a topic event: an optional custom image, the rules attached to it,
 * and its field descriptors. The rule and field descriptor collections are exposed both as
 * concrete types and through the interface, and both views share the same objects. Serialize
 * writes the state as a positional property tree, storing each rule and field descriptor with its
 * assembly-qualified type name. Deserialize reads the tree back and rebuilds each nested object by
 * reflection. Only a custom image is stored, as a JPEG string; the built-in message and note
 * images are never stored.
 */
using System;
using System.Drawing;

using Velnelin.Core.Topics;

namespace Velnelin.Core
{
	/// <summary>
	/// Represents a topic event item descriptor.
	/// </summary>
	public sealed class TopicEventItemDescriptor : NamedPersistentContentBase, ITopicEventItemDescriptor
	{
		#region Constructors

		/// <summary>
		/// Constructs a <see cref="TopicEventItemDescriptor"/>.
		/// </summary>
		public TopicEventItemDescriptor() : this(null)
		{
		}

		/// <summary>
		/// Constructs a <see cref="TopicEventItemDescriptor"/> with the specified name.
		/// </summary>
		/// <param name="name">The name to assign to the <see cref="TopicEventItemDescriptor"/>.</param>
		public TopicEventItemDescriptor(string name) : this(name, null)
		{
		}

		/// <summary>
		/// Constructs a <see cref="TopicEventItemDescriptor"/> with the specified name and description.
		/// </summary>
		/// <param name="name">The name to assign to the <see cref="TopicEventItemDescriptor"/>.</param>
		/// <param name="description">The description to assign to the <see cref="TopicEventItemDescriptor"/>.</param>
		public TopicEventItemDescriptor(string name, string description) : base(DataItemKind.TopicEventItemDescriptor, VelnelinContentTypes.TopicEventItemDescriptor, name, description)
		{
			// default properties
			rules_ = new RuleCollection();
			// Both collections start empty and are created only here; the concrete and interface
			// properties return these same instances.
			descriptors_ = new TopicEventItemFieldDescriptorCollection();
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// Gets or sets the image associated with the <see cref="TopicEventItemDescriptor"/>.
		/// </summary>
		public Image Image
		{
			get { return image_; }

			set
			{
				// The built-in message and note images are never stored, so only a custom image is
				// saved and serialized. Assigning the image that is already held keeps it.
				if (value == TopicEventMessageDescriptor.DefaultUnreadImage ||
					value == TopicEventMessageDescriptor.DefaultReadImage ||
					value == TopicEventMessageDescriptor.DefaultRepliedImage ||
					value == TopicEventMessageDescriptor.DefaultForwardedImage ||
					value == TopicEventMessageDescriptor.DefaultSentImage ||
					value == RichTopic.NoteImage)
				{
					// A null image_ is serialized as an empty string and means no custom image.
					image_ = null;
				}
				else
				{
					image_ = value;
				}
			}
		}

		/// <summary>
		/// Gets the <see cref="TopicEventDescriptor"/> associated with the <see cref="TopicEventItemDescriptor"/>, if any.
		/// </summary>
		public ITopicEventDescriptor EventDescriptor
		{
			get { return eventDescriptor_; }
			// Only code in the same assembly can set the owning event descriptor.
			internal set { eventDescriptor_ = value; }
		}

		/// <summary>
		/// Gets the collection of <see cref="IRule"/>s associated with the <see cref="TopicEventItemDescriptor"/>.
		/// </summary>
		IRuleCollection ITopicEventItemDescriptor.Rules
		{
			// The explicit interface members return the same collections as the public strongly
			// typed properties below.
			get { return rules_; }
		}

		/// <summary>
		/// Gets the collection of <see cref="ITopicEventItemFieldDescriptorCollection"/> instances
		/// associated with the <see cref="ITopicEventItemDescriptor"/>.
		/// </summary>
		ITopicEventItemFieldDescriptorCollection ITopicEventItemDescriptor.FieldDescriptors
		{
			get { return descriptors_; }
		}

		/// <summary>
		/// Gets the collection of <see cref="Rule"/>s associated with the <see cref="TopicEventItemDescriptor"/>.
		/// </summary>
		public RuleCollection Rules
		{
			get { return rules_; }
		}

		/// <summary>
		/// Gets the collection of <see cref="TopicEventItemFieldDescriptor"/> instances
		/// associated with the <see cref="TopicEventItemDescriptor"/>.
		/// </summary>
		public TopicEventItemFieldDescriptorCollection FieldDescriptors
		{
			get { return descriptors_; }
		}

		#endregion

		#region ISupportXmlImportExport Implementation

		/// <summary>
		/// Deserializes the data of the item from the supplied <see cref="IProperty"/>.
		/// </summary>
		/// <param name="state">The state to deserialize from.</param>
		public void Deserialize(IProperty state)
		{
			// Positions match the order Serialize appends its entries; position 3 holds the fixed
			// content type and is not read back.
			IProperty idProperty = state.Values[0] as IProperty;
			IProperty nameProperty = state.Values[1] as IProperty;
			IProperty descProperty = state.Values[2] as IProperty;
            IProperty imageProperty = state.Values[4] as IProperty;
			IProperty rulesProperty = state.Values[5] as IProperty;
			IProperty fieldDescriptorsProperty = state.Values[6] as IProperty;

            DataId = Utility.StringToId((string)idProperty.Values[0]);
            Name = (string)nameProperty.Values[0];
            Description = (string)descProperty.Values[0];
			// An empty string means no custom image, so image_ keeps its current value. It is
			// written to the field directly, bypassing the setter's default-image filtering.
			string imageString = (string)imageProperty.Values[0];
			if (imageString.Length > 0) 
				image_ = Utility.StringToImage(imageString);

			// get the rule count, then walk the serialized rules and instantiate and deserialize them
			int count = int.Parse((string)((IProperty)rulesProperty.Values[0]).Values[0]);

			// Values[0] holds the count, so rule n is read from Values[n + 1]. Restored rules are
			// appended to Rules without clearing it first.
			for (int index = 0; index < count; index++)
			{
				IProperty conditionEntry = rulesProperty.Values[index + 1] as IProperty;
                string type = (string)(conditionEntry.Values[0] as IProperty).Values[0];
                IProperty state_ = conditionEntry.Values[1] as IProperty;

                // Each rule is created through its parameterless constructor before Deserialize
                // runs, which is the state a Rule needs for its one-shot direction and
                // content-type setters.
                IRule rule = CreateSerializedInstance<IRule>(type);
                rule.Deserialize(state_);
                Rules.Add(rule);
			}

			// get the field descriptor count, then walk the serialized field descriptors and instantiate and deserialize
			count = int.Parse((string)((IProperty)fieldDescriptorsProperty.Values[0]).Values[0]);

			// Field descriptors follow the same layout: the count at position 0, then entries
			// holding a type name and a state subtree.
			for (int index = 0; index < count; index++)
			{
				IProperty fieldDescriptorEntry = fieldDescriptorsProperty.Values[index + 1] as IProperty;
                string type = (string)(fieldDescriptorEntry.Values[0] as IProperty).Values[0];
                IProperty state_ = fieldDescriptorEntry.Values[1] as IProperty;

                ITopicEventItemFieldDescriptor fieldDescriptor = CreateSerializedInstance<ITopicEventItemFieldDescriptor>(type);
                fieldDescriptor.Deserialize(state_);
                FieldDescriptors.Add(fieldDescriptor);
			}
		}

		/// <summary>
		/// Serialize the data of the item into the supplied <see cref="IProperty"/>.
		/// </summary>
		/// <param name="state">The state to serialize into.</param>
		public void Serialize(IProperty state)
		{
			// The trailing numbers give each entry's position in state.Values. The image entry is
			// appended at position 4 even though its line carries no number.
			IProperty rootIdProperty = new Property("id", Utility.IdToString(DataId)); // 0
			IProperty rootNameProperty = new Property("name", Name); // 1
			IProperty rootDescriptionProperty = new Property("description", (Description != null ? Description : string.Empty)); // 2

			Property rootContentTypeProperty = new Property("content-type"); // 3
			rootContentTypeProperty.Values.Add(new Property("type", ContentType.Type));
			rootContentTypeProperty.Values.Add(new Property("name", ContentType.Name));
			rootContentTypeProperty.Values.Add(new Property("description", ContentType.Description));

			// The image is encoded with Utility.ImageJpgToString; when no custom image is set, an
			// empty string is written instead.
			string imageProperty = string.Empty;
			if (this.image_ != null)
				imageProperty = Utility.ImageJpgToString(this.image_);
			IProperty rootImageProperty = new Property("image", imageProperty);

			IProperty rootRulesProperty = new Property("rules"); // 5
			// The count is written as a separate first child, so the entries start at position 1.
			IProperty countProperty = new Property("count", rules_.Count.ToString(System.Globalization.CultureInfo.InvariantCulture));
			rootRulesProperty.Values.Add(countProperty);
            int index;
            for (index = 0; index < rules_.Count; index++)
			{
				IProperty ruleContainerProperty = new Property("rule");
				// The assembly-qualified type name lets CreateSerializedInstance rebuild the rule
				// when it is read back.
				ruleContainerProperty.Values.Add(new Property("type", rules_[index].GetType().AssemblyQualifiedName));

				IProperty ruleProperty = new Property("state");
                rules_[index].Serialize(ruleProperty);

				ruleContainerProperty.Values.Add(ruleProperty);
				rootRulesProperty.Values.Add(ruleContainerProperty);
			}

			IProperty rootFieldDescriptorsProperty = new Property("field-descriptors"); // 6
			IProperty fieldDescriptorsCountProperty = new Property("count", descriptors_.Count.ToString(System.Globalization.CultureInfo.InvariantCulture));
			rootFieldDescriptorsProperty.Values.Add(fieldDescriptorsCountProperty);
            for (index = 0; index < descriptors_.Count; index++)
			{
				IProperty fieldDescriptorContainerProperty = new Property("field-descriptor");
				fieldDescriptorContainerProperty.Values.Add(new Property("type", descriptors_[index].GetType().AssemblyQualifiedName));

				IProperty fieldDescriptorProperty = new Property("state");
				descriptors_[index].Serialize(fieldDescriptorProperty);

				fieldDescriptorContainerProperty.Values.Add(fieldDescriptorProperty);
				rootFieldDescriptorsProperty.Values.Add(fieldDescriptorContainerProperty);
			}

			// The entries are appended in this fixed order to give the positions 0 to 6 that
			// Deserialize reads by index.
			state.Values.Add(rootIdProperty);
			state.Values.Add(rootNameProperty);
			state.Values.Add(rootDescriptionProperty);
			state.Values.Add(rootContentTypeProperty);
			state.Values.Add(rootImageProperty);
			state.Values.Add(rootRulesProperty);
			state.Values.Add(rootFieldDescriptorsProperty);
		}

		/// <summary>
		/// Creates an instance of the named type, which must implement <typeparamref name="T"/>.
		/// </summary>
		private static T CreateSerializedInstance<T>(string typeName)
		{
			// Type.GetType returns null for a name it cannot resolve; that case, and a type that
			// does not implement T, both throw. Activator then needs a public parameterless
			// constructor.
			Type type = Type.GetType(typeName);
			if (type == null || !typeof(T).IsAssignableFrom(type))
				throw new InvalidOperationException();

			return (T)Activator.CreateInstance(type);
		}

		#endregion

		#region Private Data Members

		private Image						image_;
		private ITopicEventDescriptor	eventDescriptor_;
		private RuleCollection				rules_;
		private TopicEventItemFieldDescriptorCollection	descriptors_;

		#endregion
	}
}
