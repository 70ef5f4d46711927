namespace Velnelin.Core {
	using System.Collections.Generic;

	public interface ISenderList : IEnumerable<string> {
		string[] ToArray();

		// Copy this instance to a new instance
		ISenderList Copy();

		/// <summary>
		/// Indexed access sits next to pattern matching, so entries can be read and replaced by
		/// position.
		/// </summary>
		string this[int index] { get; set; }
		int Count { get; }

		// Adds pattern to this sender list
		bool Add(string pattern);

		// Removes pattern from this sender list
		bool Remove(string pattern);

		// Returns true if this sender list contains the specified pattern
		bool Exists(string pattern);

		// Returns true if pattern text matches any pattern in the sender list
		bool IsMatch(string text);
	}
}
