namespace Velnelin.Core
{
    /// <summary>
    /// A hint handed to the content processors through the context.
    /// </summary>
    public interface IContentProcessorHint
    {
    }
}
