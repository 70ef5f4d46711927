namespace Velnelin.Core {
	/// <summary>
	/// Represents the method that will handle the CategoryReceived event of a Category instance.
	/// </summary> 
	public delegate void CategoryReceivedEventHandler(object sender, ICategory category);
}
