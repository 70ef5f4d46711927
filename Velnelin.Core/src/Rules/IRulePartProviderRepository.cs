namespace Velnelin.Core.Rules
{
	/// <summary>
	/// Provides services for getting rule parts by it's identifier
	/// </summary>
	public interface IRulePartProviderRepository : IPlugin
	{
		/// <summary>
		/// Gets a list of supported content types
		/// </summary>
		IContentType[] ContentTypes { get; }

		/// <summary>
		/// Gets content directions supported by specified content type
		/// </summary>
		/// <param name="contentType">Content contentType</param>
		ContentDirection GetContentDirections(IContentType contentType);

		/// <summary>
		/// Gets rule part
		/// </summary>
		/// <param name="contentType">Content contentType</param>
		/// <param name="contentDirection">Content's direction</param>
		IRulePartProvider GetRulePartProvider(IContentType contentType, ContentDirection contentDirection);
	}
}
