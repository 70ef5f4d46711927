namespace Velnelin.Application.UI.Controls
{
    /// <summary>
    /// What the user asked a wizard to do; raised through IWizard.Action.
    /// </summary>
    public enum WizardAction
    {
        Back,
        Next,
        Finish,
        Cancel
    }
}
