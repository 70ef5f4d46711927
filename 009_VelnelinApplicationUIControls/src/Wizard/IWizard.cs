using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Velnelin.Application.UI.Controls
{
    /// <summary>
    /// A sequence of pages sharing one State object (what the pages build) and one Context object
    /// (the host the pages report to).
    /// </summary>
    public interface IWizard
    {
        IList<IWizardPage> Pages { get; }

        object State { get; set; }
        object Context { get; set; }

        T TypedState<T>();
        T TypedContext<T>();

        Control UserInterface { get; }

        /// <summary>
        /// Shows the first page.
        /// </summary>
        void Start();

        event EventHandler<WizardActionEventArgs> Action;
        event EventHandler<WizardTransitionCanceledEventArgs> TransitionCanceled;
    }
}
