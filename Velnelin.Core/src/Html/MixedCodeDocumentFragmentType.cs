namespace Velnelin.Core.Html
{
	#region enum MixedCodeDocumentFragmentType
	/// <summary>MixedCodeDocumentFragmentType</summary>
	public enum MixedCodeDocumentFragmentType
	{
		/// <summary>the fragment is embedded code</summary>
		Code,

		/// <summary>the fragment is text</summary>
		Text
	}
	#endregion
}
