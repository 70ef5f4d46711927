/*
 * Enumerates four association choices with fixed values 0 through 3.
 */
namespace Velnelin.Application.ObjectModel
{
    public enum ContactAssociationKind
    {
        MergeOrCreateNewTopic   = 0,
        CreateNewTopic          = 1,
        MergeOrReplace          = 2,
        MergeOrDontAssociate    = 3
    }
}
