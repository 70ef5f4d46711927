/*
 * A named group of contact fields, with both members read through get-only properties.
 */
namespace Velnelin.Core.Contacts {
	public interface IContactFieldGroup {
		string Name { get; }
		
		IContactFieldCollection Fields { get; }
	}
}
