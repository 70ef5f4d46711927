/*
 * Integer contact field, used by ContactAddress for its address flags; the two-argument
 * constructor starts the value at 0.
 */
namespace Velnelin.Core.Contacts {
	public class SimpleIntContactField : SimpleContactFieldImpl<int> {
		public SimpleIntContactField(string fieldName, string propertyName) :
			this(fieldName, propertyName, 0) {			
		}

		public SimpleIntContactField(string fieldName, string propertyName, int value) :
			base(fieldName, propertyName, value) {			
		}
	}
}
