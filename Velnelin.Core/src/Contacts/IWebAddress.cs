namespace Velnelin.Core.Contacts
{
	/// <summary>
	/// Kind of web adresses
	/// </summary>
	public enum WebAddressKind
	{
		/// <summary>
		/// Standard web page.
		/// </summary>
		WebPage,

		/// <summary>
		/// Web link for an RSS feed.
		/// </summary>
		RSS
	};

	/// <summary>
	/// Represents a single web address.
	/// </summary>
	public interface IWebAddress : IContactFieldContainer, IContactPart
	{
		/// <summary>
		/// Kind of web adresses.
		/// </summary>
		WebAddressKind Kind { get; set;	}

		/// <summary>
		/// Web address.
		/// </summary>
		string Url { get; set; }

		/// <summary>
		/// Indicates whether the web address contact part is subscribed to something.
		/// </summary>
		bool IsSubscribed { get; set; }
	}
}
