/*
 * Stores properties keyed by name and numbers those added without an index.
 */
namespace Velnelin.Core {
	using System;
	using System.Collections.Generic;
	using System.Runtime.Serialization;

	[Serializable]
	public sealed class PropertyCollection : Dictionary<string,IProperty>, IPropertyCollection, ISerializable {
		public PropertyCollection() {
		}

		protected PropertyCollection(SerializationInfo info, StreamingContext context)
			: base(info, context) {
		}

		#region ISerializable members

		public void GetObjectData(SerializationInfo info, StreamingContext context) {
			base.GetObjectData (info, context);
		}

		#endregion

		public void Add(IProperty property) {
			Utility.EnsureNotNull(property, "property");
			// An unindexed property gets one above the highest index seen, though only a Property
			// instance takes it; an explicit index raises that floor. Example: adding index 5,
			// then an unindexed one, gives it 6.
			if (property.Index == -1) {
				int index = ++nextIndex_;
				Property p = property as Property;
				if (p != null)
					p.Index = index;
			}
			else if (nextIndex_ < property.Index)
				nextIndex_ = property.Index;
			base.Add(property.Name, property);
		}

		private int nextIndex_ = -1;
	}
}
