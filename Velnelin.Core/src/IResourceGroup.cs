/*
 * Group of localized strings, read by full key or by partial key for captions, tooltips and
 * command variants.
 */
namespace Velnelin.Core
{
    public interface IResourceGroup
    {
        string this[string resourceKey] { get; }

        string Caption(string partialResourceKey);
        string ToolTip(string partialResourceKey);

        string CommandCaption(string partialResourceKey);
        string CommandToolTip(string partialResourceKey);
    }
}
