namespace Velnelin.Application.UI.Controls
{
    /// <summary>
    /// A step taken in an <see cref="IWizard"/>.
    /// </summary>
    public enum WizardAction
    {
        Back,
        Next,
        Finish,
        Cancel
    }
}
