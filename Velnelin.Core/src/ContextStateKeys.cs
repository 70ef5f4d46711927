namespace Velnelin.Core {
	/// <summary>
	/// Defines well-known string constants that identify keys for ContextState objects. ContextState
	/// objects are used by command instances to allow for an external state to rendezvous with the command state.
	/// </summary>
	public static class ContextStateKeys {
		/// <summary>
		/// String representing the preferred folder used to persist data.
		/// </summary>
		public const string PreferredPersistenceFolder		= "PreferredPersistenceFolder";

		/// <summary>
		/// String representing a common parse state.
		/// </summary>
		public const string ParseKey						= "ParseKey";

		/// <summary>
		/// String representation of a flag configuing a certain behaviour when matching contacts to topics.
		/// </summary>
		public const string CreateTopicForContact			= "CreateTopicForContact";

		/// <summary>
		/// String representation of a state that encapsulates a list of contact-category mappings.
		/// </summary>
		public const string ContactCategoryMappings			= "ContactCategoryMappings";
	}
}
