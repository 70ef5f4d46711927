namespace Velnelin.Core {
	using System;

	public sealed class PropertyDescriptor : IPropertyDescriptor {
		public PropertyDescriptor(string name, Type type, string description)
			: this(name, type, description, false) {
		}

		public PropertyDescriptor(string name, Type type, string description, bool presentable)
			: this(name, type, description, presentable ? PropertyDescriptorFlags.Presentable : 0) {
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="PropertyDescriptor"/> class.
		/// </summary>
		/// <param name="name">Name of the property.</param>
		/// <param name="type">Type of the property.</param>
		/// <param name="description">Description of the property.</param>
		/// <param name="flags">Flags set for the property descriptor.</param>
		public PropertyDescriptor(string name, Type type, string description, PropertyDescriptorFlags flags) {
			this.name_ = Utility.NotNull(name, "name");
			this.type_ = Utility.NotNull(type, "type");
			// A null description falls back to the property name, so Description only returns
			// empty when the name is empty.
			this.description_ = description != null ? description : name;
			this.flags_ = flags;
		}

		#region IPropertyDescriptor members

		public string Name {
			get { return this.name_; }
		}

		public string Description {
			get {
				// The constructor never stores null here, so this check only matters if the field
				// is set some other way.
				if (this.description_ == null)
					return string.Empty;
				return this.description_;
			}
		}

		public Type Type {
			get { return this.type_; }
		}

		public PropertyDescriptorFlags Flags {
			get { return this.flags_; }
		}

		public object Tag {
			get { return this.tag_; }
			set { this.tag_ = value; }
		}

		#endregion

		#region Private Data

		private string name_;
		private string description_;
		private Type type_;
		private PropertyDescriptorFlags flags_;
		private object tag_;

		#endregion
	}
}
