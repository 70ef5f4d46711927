/*
 * Holds a named field descriptor (id, name, description) and converts it to and from a property
 * tree. Serialize appends four children in a fixed order: id, name, description and a content-type
 * node. Deserialize reads those children back by position, so it needs a tree in that same order.
 */
using System;
using Classifier;

namespace Velnelin.Core
{
	public sealed class TopicEventItemFieldDescriptor : NamedPersistentContentBase, ITopicEventItemFieldDescriptor
	{
		public TopicEventItemFieldDescriptor()
			: this(null)
		{
		}

		public TopicEventItemFieldDescriptor(string name)
			: this(name, null)
		{
		}

		public TopicEventItemFieldDescriptor(string name, string description)
			: base(DataItemKind.TopicEventItemFieldDescriptor,
				   VelnelinContentTypes.TopicEventItemFieldDescriptor,
				   name, description)
		{
		}

		#region ISupportXmlImportExport Members

		/// <summary>
		/// Children are read by index, not by name, so the state must list id, name, description
		/// and content-type in that order; the content-type node at index 3 is not applied to this
		/// object.
		/// </summary>
		public void Deserialize(IProperty state)
		{
			IProperty id = state.Values[0] as IProperty;
			IProperty name = state.Values[1] as IProperty;
			IProperty description = state.Values[2] as IProperty;
			IProperty ct = state.Values[3] as IProperty;

			this.DataId = Utility.StringToId((string)id.Values[0]);
			this.Name = (string)name.Values[0];
			this.Description = (string)description.Values[0];
		}

		public void Serialize(IProperty state)
		{
			IProperty id = new Property("id", Utility.IdToString(this.DataId));
			IProperty name = new Property("name", this.Name);
			// A null description is written as an empty string, so after a save and load
			// Description is empty rather than null.
			IProperty description = new Property("description", (this.Description != null)?this.Description : string.Empty);
			Property ct = new Property("content-type");
			ct.Values.Add(new Property("type", this.ContentType.Type));
			ct.Values.Add(new Property("name", this.ContentType.Name));
			ct.Values.Add(new Property("description", this.ContentType.Description));

			state.Values.Add(id);
			state.Values.Add(name);
			state.Values.Add(description);
			state.Values.Add(ct);
		}

		#endregion
	}
}
