using System;
using System.Collections.Generic;

namespace Velnelin.Application.UI.Controls
{
    /// <summary>
    /// A sequence of pages walked with Back/Next, ending in Finish or Cancel. The wizard carries a
    /// state object its pages share and a context object of its host.
    /// </summary>
    public interface IWizard
    {
        IList<IWizardPage> Pages { get; }

        object State { get; set; }

        object Context { get; set; }

        T TypedState<T>();

        T TypedContext<T>();

        /// <summary>
        /// Raised after each step the user takes.
        /// </summary>
        event EventHandler<WizardActionEventArgs> Action;

        /// <summary>
        /// Raised when the current page does not let the wizard go on.
        /// </summary>
        event EventHandler<WizardTransitionCanceledEventArgs> TransitionCanceled;
    }
}
