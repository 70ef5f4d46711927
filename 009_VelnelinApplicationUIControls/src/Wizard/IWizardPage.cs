namespace Velnelin.Application.UI.Controls
{
    public interface IWizardPage
    {
        string Header { get; }
        string Description { get; }

        void Initialize(IWizard wizard);
        void Activate();
        void Reset();
        bool AllowNext(out object culprit);
    }
}
