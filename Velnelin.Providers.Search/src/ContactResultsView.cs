/*
 * A view listing contacts (name, e-mail address, company), as a contact search found them.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using Velnelin.Application.ObjectModel;
using Velnelin.Core;
using Velnelin.Core.Contacts;

namespace Velnelin.Providers.Search
{
	/// <summary>
	/// Lists contacts in a three-column details view under a title label and reports the selected
	/// ones as data items; each row's Tag holds its contact.
	/// </summary>
	internal sealed class ContactResultsView : UserControlViewBase, ISupportDataItemSelection
	{
		public ContactResultsView()
		{
			title_ = new Label();
			title_.Dock = DockStyle.Top;
			title_.Height = 24;
			title_.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;

			list_ = new ListView();
			list_.Dock = DockStyle.Fill;
			list_.View = View.Details;
			list_.FullRowSelect = true;
			list_.HideSelection = false;
			list_.Columns.Add("Name", 200);
			list_.Columns.Add("E-mail", 200);
			list_.Columns.Add("Company", 150);

			// The list is added before the title, so docking lays out the later-added Top label
			// first and the Fill list takes the rest.
			Controls.Add(list_);
			Controls.Add(title_);
		}

		public void ShowContacts(string title, IContactCollection contacts)
		{
			title_.Text = title;
			list_.BeginUpdate();
			try
			{
				list_.Items.Clear();
				// A null collection leaves an empty list with the new title, and the finally block
				// still ends the update.
				if (contacts == null)
					return;
				foreach (IContact contact in Utility.Enumerate<IContact>(contacts))
				{
					Contact known = contact as Contact;
					string name = string.Empty;
					string company = string.Empty;
					// Contacts of another IContact type are always asked; a Contact is asked only
					// when its Has flags say the data is there.
					if (known == null || known.HasPersonalInfo)
					{
						name = contact.PersonalInfo.FullName;
						if (string.IsNullOrEmpty(name))
							name = contact.PersonalInfo.FileNameAs;
						company = contact.PersonalInfo.Company;
					}
					string email = string.Empty;
					if (known == null || known.HasEmails)
					{
						// Only the first e-mail address is shown.
						foreach (IEmailAddress address in contact.EmailAddresses)
						{
							email = address.EmailAddress;
							break;
						}
					}
					ListViewItem item = new ListViewItem(new string[] { name, email, company });
					item.Tag = contact;
					list_.Items.Add(item);
				}
			}
			finally
			{
				list_.EndUpdate();
			}
		}

		public IDataItem[] SelectedDataItems
		{
			get
			{
				List<IDataItem> items = new List<IDataItem>();
				foreach (ListViewItem item in list_.SelectedItems)
				{
					// The cast relies on every Tag holding the contact that ShowContacts stored.
					items.Add((IDataItem)item.Tag);
				}
				return items.ToArray();
			}
		}

		private readonly Label title_;
		private readonly ListView list_;
	}
}
