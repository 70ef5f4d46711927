namespace Velnelin.Core
{
	/// <summary>
	/// Represents a variable field in item being executed.
	/// </summary>
	public class TopicEventItemField : DataItem, ITopicEventItemField
	{
		/// <see cref="Velnelin.Core.ITopicEventItemField"/>
		public ITopicEventItemFieldDescriptor Descriptor
		{
			get { return descriptor_; }
		}//Descriptor

		/// <see cref="Velnelin.Core.ITopicEventItemField"/>
		public string Value
		{
			get { return value_; }
			set {
				// Null is rejected, but the field starts null, so the getter can return null until
				// the first set.
				Utility.EnsureNotNull(value, "value");
				value_ = value;
			}
		}//Value

		//--------------------------------------------------------------------
		public TopicEventItemField(ITopicEventItemFieldDescriptor descriptor)
			: base(DataItemKind.TopicEventItemField)
		{
			// A descriptor is required and cannot be replaced later.
			Utility.EnsureNotNull(descriptor, "descriptor");

			descriptor_ = descriptor;
		}//ctor

		//--------------------------------------------------------------------
		private ITopicEventItemFieldDescriptor descriptor_;
		private string value_;
	}//class TopicEventItemField
}//namespace Velnelin.Core
