using System;

namespace Velnelin.Application.UI.Controls
{
    /// <summary>
    /// The page that refused to be left, and what it found wrong.
    /// </summary>
    public class WizardTransitionCanceledEventArgs : EventArgs
    {
        private readonly IWizardPage page_;
        private readonly object culprit_;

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
