namespace Velnelin.Application.UI
{
    /// <summary>
    /// A call without arguments that is marshalled to the UI thread.
    /// </summary>
    public delegate void DeferredCall();
}
