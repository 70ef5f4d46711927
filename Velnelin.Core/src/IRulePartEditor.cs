namespace Velnelin.Core {
	using System;

	/// <summary>
	///		Edits rule parts of a supported type.
	/// </summary>
	public interface IRulePartEditor {
		/// <summary>
		/// Editors are matched to parts by this Type.
		/// </summary>
		Type SupportedRulePartType { get; }
		void Edit(IRulePart rulePart);
	}
}
