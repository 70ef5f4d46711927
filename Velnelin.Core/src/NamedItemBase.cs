/*
 * Base for items that carry a name and a description but no identifier of their own. Both are
 * virtual and settable; Description reads back as an empty string when it is null.
 */
namespace Velnelin.Core
{
	public abstract class NamedItemBase : INamedItem
	{
		protected NamedItemBase()
			: this(null, null)
		{
		}

		protected NamedItemBase(string name, string description)
		{
			Name = name;
			Description = description;
		}


		public virtual string Name
		{
			get { return name_; }
			set { name_ = value; }
		}

		public virtual string Description
		{
			get { return (desc_ == null) ? string.Empty : desc_; }
			set { desc_ = value; }
		}


		string name_;
		string desc_;
	}
}
