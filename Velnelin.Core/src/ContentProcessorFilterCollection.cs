namespace Velnelin.Core
{
    /// <summary>
    /// Provides a strongly-typed collection of <see cref="T:Velnelin.Core.IContentProcessorFilter"/>
    /// objects.
    /// </summary>
    public sealed class ContentProcessorFilterCollection : TypedCollection<IContentProcessorFilter>, IContentProcessorFilterCollection
    {
		#region Initialization
		/// <summary>
		/// Initializes a new instance of the <see cref="ContentProcessorFilterCollection"/> class.
		/// </summary>
		public ContentProcessorFilterCollection() : base()
		{
		}
		#endregion
	}
}
