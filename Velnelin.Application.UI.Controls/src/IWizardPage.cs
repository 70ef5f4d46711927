namespace Velnelin.Application.UI.Controls
{
    /// <summary>
    /// A page of an <see cref="IWizard"/>.
    /// </summary>
    public interface IWizardPage
    {
        string Header { get; }

        string Description { get; }

        /// <summary>
        /// Called once, when the page is added to the wizard.
        /// </summary>
        void Initialize(IWizard wizard);

        /// <summary>
        /// Called each time the page is shown.
        /// </summary>
        void Activate();

        void Reset();

        /// <summary>
        /// Whether the wizard may leave the page forward; if not, culprit tells what is wrong.
        /// </summary>
        bool AllowNext(out object culprit);
    }
}
