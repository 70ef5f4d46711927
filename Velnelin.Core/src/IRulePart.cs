#region SVN $Header: // Velnelin/app/dev/Velnelin.Core/Velnelin.Core/Velnelin.Core/IRulePart.cs#3 $

namespace Velnelin.Core {
	using System;

	
	// Predicates ////////////////////////////////////////////////
	/// <summary>
	///		Discriminates predicates.
	/// </summary>
	public enum RulePartKind {
		Condition,
		Action,
		Exception
	}



	/// <summary>
	///		Represents a message rule test.
	/// </summary>
	public interface IRulePart : IUniqueNamedItem, ISupportXmlImportExport, IPrototype {
		/// <summary>
		/// Tells which of Conditions, Actions or Exceptions the part belongs in; Exception is a
		/// separate kind from Condition.
		/// </summary>
		RulePartKind	Kind { get; }

		ContentDirection SupportedDirections { get; }
		/// <summary>
		/// An array, so a single part can apply to several content types.
		/// </summary>
		IContentType[]	SupportedContentTypes { get; }
	}
}
#endregion
