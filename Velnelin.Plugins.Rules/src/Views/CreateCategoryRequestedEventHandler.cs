/*
 * Delegate for CreateCategoryRequested; it passes only the sender and carries no event data.
 */
namespace Velnelin.Plugins.Rules.Views
{
    public delegate void CreateCategoryRequestedEventHandler(object sender);
}
