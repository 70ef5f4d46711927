/*
 * Base class for message properties that hold one string in the first slot of Values; subclasses
 * supply only the property name. The parameterless path stores an empty string. The Value setter
 * appends on the first call and replaces element 0 after that, so the list keeps a single string.
 */
using System.Collections.Generic;

namespace Velnelin.Core
{
    public abstract class MessageStringProperty : Property
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="MessageStringProperty"/> class.
        /// </summary>
        public MessageStringProperty(string name) : this(name, string.Empty)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MessageStringProperty"/> class.
        /// </summary>
        public MessageStringProperty(string name, string value) : base(name)
        {
            // Runs the setter so the empty list gets its element before any read of Value.
            Value = value;
        }
        
        /// <summary>
        /// Gets or sets the value of the property.
        /// </summary>
        public string Value
        {
            get
            {
                // The setter does no null check, so this getter can return null if null was
                // assigned.
                return (string) Values[0];
            }
            set
            {
                if (Values.Empty)
                {
                    Values.Add(value);
                }
                else
                {
                    ((IList<object>) Values)[0] = value;
                }
            }
        }
    }
}
