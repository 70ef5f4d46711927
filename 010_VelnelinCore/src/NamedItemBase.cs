namespace Velnelin.Core
{
    /// <summary>
    /// Base for items that carry a name and a description.
    /// </summary>
    public abstract class NamedItemBase : INamedItem
    {
        protected NamedItemBase(string name, string description)
        {
            name_ = name;
            description_ = description;
        }

        public virtual string Name
        {
            get { return name_; }
            set { name_ = value; }
        }

        public virtual string Description
        {
            get { return description_; }
            set { description_ = value; }
        }

        string name_;
        string description_;
    }
}
