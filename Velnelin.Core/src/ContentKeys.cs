namespace Velnelin.Core {
	/// <summary>
	/// List of strings that represent keys for IContentContainer objects that share content.
	/// </summary>
	public static class ContentKeys {
		/// <summary>
		/// String representing a topic item name.
		/// </summary>
		public const string TopicItemName			= "TopicItemName";
		
		/// <summary>
		/// String representing a topic item description.
		/// </summary>
		public const string TopicItemDesc			= "TopicItemDescription";
		
		/// <summary>
		/// String representing a topic item group key.
		/// </summary>
		public const string TopicItemGroupKey		= "TopicItemGroupKey";
		
		/// <summary>
		/// String representing a topic item group name.
		/// </summary>
		public const string TopicItemGroupName		= "TopicItemGroupName";
		
		/// <summary>
		/// String representing a topic item group description.
		/// </summary>
		public const string TopicItemGroupDesc		= "TopicItemGroupDesc";
	}
}
