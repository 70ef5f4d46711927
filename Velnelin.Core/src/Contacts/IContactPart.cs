/*
 * One home, business or other part of a contact, with its display name and preferred mark.
 */
namespace Velnelin.Core.Contacts {
	using System;

	public interface IContactPart {
		ContactPartType Type {get;}
		string HumanReadableType {get;set;}

		bool IsPreferred {get;set;}
		string DisplayName {get;set;}
	}
}
