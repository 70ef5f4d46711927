namespace Velnelin.Core
{
    /// <summary>
    /// A string property; see <see cref="SimplePropertyImpl{T}"/>.
    /// </summary>
    public class SimpleStringProperty : SimplePropertyImpl<string>
    {
        public SimpleStringProperty(string propertyName, string value) : base(propertyName, value)
        {
        }
    }
}
