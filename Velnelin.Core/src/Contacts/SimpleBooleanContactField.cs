/*
 * A contact field whose value is a boolean, passing name and property straight to the generic
 * base.
 */
namespace Velnelin.Core.Contacts
{
	/// <summary>
	/// Simple class to encapsulate a contact field of type boolean.
	/// </summary>
	public class SimpleBooleanContactField : SimpleContactFieldImpl<bool>
	{
		/// <summary>
		/// The value starts as false unless one is given.
		/// </summary>
		public SimpleBooleanContactField(string fieldName, string propertyName) : this(fieldName, propertyName, false)
		{
		}


		public SimpleBooleanContactField(string fieldName, string propertyName, bool value) : base(fieldName, propertyName, value)
		{
		}
	}
}
