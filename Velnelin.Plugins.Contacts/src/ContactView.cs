/*
 * Shows one contact in a ContactMiniControl that fills the view. Initialize(IShell) creates the
 * shell's request handler for that control, Initialize(IContact) sets the contact shown, and
 * Dispose releases the handler.
 */
using System;
using System.Windows.Forms;

using Velnelin.Core.Contacts;
using Velnelin.Application.ObjectModel;
using Velnelin.Plugins.Rules.Views;

namespace Velnelin.Plugins.Contacts {

    /// <summary>
    /// One contact shown in the compact contact control (ContactMiniControl). Its buttons (e-mail,
    /// phone, map, IM, web link) reach the shell's contact part request handler.
    /// </summary>
    public class ContactView : UserControlViewBase, IContactView {

        private ContactMiniControl contact_;
        private IContactPartRequestHandler requestHandler_;

        public ContactView() {
            contact_ = new ContactMiniControl();
            contact_.InRuntime();
            contact_.Dock = DockStyle.Fill;
            Controls.Add(contact_);
            Size = contact_.MinimumSize;
        }

        public override void Initialize(IShell shell) {
            base.Initialize(shell);
            // A null shell leaves no handler, and a repeated call keeps the first handler instead
            // of creating another.
            if(shell != null && requestHandler_ == null) {
                requestHandler_ = shell.CreateContactPartRequestHandler(contact_, this);
            }
        }

        public void Initialize(IContact contact) {
            contact_.Contact = contact;
        }

        protected override void Dispose(bool disposing) {
            if(disposing && requestHandler_ != null) {
                requestHandler_.Dispose();
                // Clearing the field keeps a second Dispose call from disposing the handler again.
                requestHandler_ = null;
            }
            base.Dispose(disposing);
        }
    }
}
