using System.Collections.Generic;

namespace Velnelin.Core
{
    /// <summary>
    /// A property holding one value of type T in the first slot of its Values. The setter adds
    /// that slot while Values is empty and replaces it afterwards.
    /// </summary>
    public class SimplePropertyImpl<T> : Property, ISimpleProperty<T>
    {
        public SimplePropertyImpl(string propertyName, T value)
            : base(propertyName)
        {
            this.Value = value;
        }

        public T Value
        {
            get { return (T)Values[0]; }
            set
            {
                if (Values.Empty)
                {
                    Values.Add(value);
                }
                else
                {
                    ((IList<object>)Values)[0] = value;
                }
            }
        }
    }
}
