/*
 * A simple property that stores a bool value, false unless a value is given.
 */
namespace Velnelin.Core
{
    public class SimpleBooleanProperty : SimplePropertyImpl<bool>
    {
        public SimpleBooleanProperty(string propertyName) : base(propertyName, false)
        {
        }

        public SimpleBooleanProperty(string propertyName, bool value) : base(propertyName, value)
        {
        }
    }
}
