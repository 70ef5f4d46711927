/*
 * Internal contract whose only member gives implementers access to a folder manager.
 */
using Velnelin.Core;
using Velnelin.Core.Rules;
using Velnelin.Application.ObjectModel;

namespace Velnelin.Plugins.Rules.Shared
{
    interface IRuleViewFactory
    {
        IFolderManager FolderManager { get; }
    }
}
