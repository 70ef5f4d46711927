/*
 * Tags any code element with a developer's name, several per target and inherited; every name, the
 * constructor's included, passes Utility.EnsureNotNull before being stored.
 */
using System;

namespace Velnelin.Core
{
    [AttributeUsage(AttributeTargets.All, AllowMultiple = true, Inherited = true)]
    public sealed class DeveloperAttribute : Attribute
    {
        private string name_;

        public DeveloperAttribute(string name)
        {
            Name = name;
        }

        public string Name
        {
            get { return name_; }
            set
            {
                Utility.EnsureNotNull(value, "name");
                name_ = value;
            }
        }
    }
}
