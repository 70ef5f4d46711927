/*
 * Carries which step, Back, Next, Finish or Cancel, a wizard reports when it raises its Action
 * event.
 */
using System;

namespace Velnelin.Application.UI.Controls
{
    public class WizardActionEventArgs : EventArgs
    {
        private readonly WizardAction action_;

        public WizardActionEventArgs(WizardAction action)
        {
            action_ = action;
        }

        public WizardAction Action
        {
            get { return action_; }
        }
    }
}
