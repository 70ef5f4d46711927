using System;

namespace Velnelin.Application.UI.Controls
{
    /// <summary>
    /// Raised when a page refuses to be left (AllowNext returned false); Culprit is what the page
    /// named as the reason.
    /// </summary>
    public class WizardTransitionCanceledEventArgs : EventArgs
    {
        private IWizardPage page_;
        private object culprit_;

        public WizardTransitionCanceledEventArgs(IWizardPage page, object culprit)
        {
            page_ = page;
            culprit_ = culprit;
        }

        public IWizardPage Page
        {
            get { return page_; }
        }

        public object Culprit
        {
            get { return culprit_; }
        }
    }
}
