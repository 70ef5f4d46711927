/*
 * Property carrying a link name string for a data link.
 */
namespace Velnelin.Core
{
    public interface IDataLinkNameProperty : IProperty
    {
        string LinkName { get; set;}
    }
}
