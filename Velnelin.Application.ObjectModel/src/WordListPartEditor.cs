/*
 * Editor for word list rule parts. OnEdit is empty, so Edit only checks the part and creates an
 * IWordListView.
 */
using System.Windows.Forms;

using Velnelin.Core;	

namespace Velnelin.Application.ObjectModel
{
	/// <summary>
	/// Edits WordList rule parts
	/// </summary>
	public sealed class WordListPartEditor
		:
		RulePartEditorBase<IRulePartWithWordList, IWordListView>
	{
		protected override void OnEdit(IRulePartWithWordList rulePart)
		{
		}
	}
}
