using System.Windows.Forms;
using Velnelin.Core;
using Velnelin.Core.Rules;
using Velnelin.Application.UI.Controls;

namespace Velnelin.Plugins.Rules.RulePartControllers
{
    /// <summary>
    /// Picks the target folder of the rule parts that move or copy a message, with the folder
    /// picker the rule creation view uses; it starts on the part's folder, else on Inbox.
    /// </summary>
    internal class FolderController : IStatefulRulePartController
    {
        public bool Execute(IStatefulRulePart rulePart, IWin32Window parentWindow)
        {
            IFolder folder = rulePart.State as IFolder;
            SelectFolderController ctrl = new SelectFolderController(parentWindow,
                folder != null ? folder : FolderManager.Instance.GetFolder(FolderKind.Inbox));
            if (!ctrl.Execute())
                return false;

            rulePart.State = ctrl.SelectedFolder;
            return true;
        }
    }
}
