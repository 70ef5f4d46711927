using System.Windows.Forms;

namespace Velnelin.Application.UI.Controls
{
    /// <summary>
    /// Base of the pages a WizardForm shows; the form reads Header and Description into its
    /// caption area.
    /// </summary>
    public class WizardPageBase : UserControl, IWizardPage
    {
        private IWizard wizard_;
        private string header_ = string.Empty;
        private string description_ = string.Empty;

        protected IWizard Wizard
        {
            get { return wizard_; }
        }

        public string Header
        {
            get { return header_; }
            set { header_ = value; }
        }

        public string Description
        {
            get { return description_; }
            set { description_ = value; }
        }

        public virtual void Initialize(IWizard wizard)
        {
            wizard_ = wizard;
        }

        public virtual void Activate()
        {
        }

        public virtual void Reset()
        {
        }

        public virtual bool AllowNext(out object culprit)
        {
            culprit = null;
            return true;
        }
    }
}
