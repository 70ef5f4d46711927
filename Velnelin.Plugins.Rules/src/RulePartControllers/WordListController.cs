/*
 * Lets the user edit a rule part's word list in a modal dialog, seeding it from the part's current
 * state and storing the edited list back only when the user confirms with OK.
 */
using System.Windows.Forms;
using Velnelin.Core;
using Velnelin.Core.Rules;
using Velnelin.Plugins.Rules.Views;

namespace Velnelin.Plugins.Rules.RulePartControllers
{
    internal class WordListController : IStatefulRulePartController
    {
        #region IRulePartController 成员

        public WordListController()
        {
        }

        public bool Execute(IStatefulRulePart rulePart, IWin32Window parentWindow)
        {
            // The cast yields null when State is null or not a string collection, and the dialog
            // then starts from its own default list.
            IStringCollection words = rulePart.State as IStringCollection;
            UIWordList dlgWords = new UIWordList();

            if (words != null)
                dlgWords.WordList = words;

            bool ret = dlgWords.ShowDialog(parentWindow) == DialogResult.OK;

            // On any result other than OK the rule part's state stays unchanged.
            if (ret)
                rulePart.State = dlgWords.WordList;

            // Disposed only after the edited list has been read back.
            dlgWords.Dispose();
            return ret;
        }

        #endregion 
    }
}
