/*
 * Gives wizard pages a UserControl base with default behaviour. Initialize stores the wizard so
 * subclasses can reach it through Wizard, and Activate and Reset do nothing. AllowNext always lets
 * the wizard move on, with no culprit. Header and Description turn null into an empty string, so
 * the wizard's labels always receive a string.
 */
using System.Windows.Forms;

namespace Velnelin.Application.UI.Controls
{
    /// <summary>
    /// Base of wizard pages: a user control that remembers its wizard, header and description.
    /// </summary>
    public class WizardPageBase : UserControl, IWizardPage
    {
        private IWizard wizard_;
        private string header_ = string.Empty;
        private string description_ = string.Empty;

        public string Header
        {
            get { return header_; }
            set { header_ = value == null ? string.Empty : value; }
        }

        public string Description
        {
            get { return description_; }
            set { description_ = value == null ? string.Empty : value; }
        }

        protected IWizard Wizard
        {
            get { return wizard_; }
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
