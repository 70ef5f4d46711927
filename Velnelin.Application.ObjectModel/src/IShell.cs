using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Velnelin.Core;
using Velnelin.Core.Configuration;
using Velnelin.Core.Contacts;
using Velnelin.Core.Messages;
using Velnelin.Core.Search;
using Velnelin.Core.Topics;

namespace Velnelin.Application.ObjectModel
{
	/// <summary>
	/// This is the only interface through which views are allowed to 
	/// access the outside world.
	/// 
	/// Every time a view wants to effect any change or get any information
	/// he will do this through the interface in this interface. It allows
	/// views to trigger certain actions such as Exit or MailImport. It also
	/// allows views to retrieve certain managers such as the FolderManager.
	/// 
	/// Views need to implement a <see cref="IWin32Window"/> interface to be 
	/// able to show message boxes.
	/// </summary>
	public interface IShell : IShellShim
	{
		#region Managers

		/// <summary>
		/// Get the configuration manager, which allows access to application-wide
		/// configuration settings.
		/// </summary>
		IConfigurationManager ConfigurationManager{ get; }
		
		/// <summary>
		/// Get the folder manager, which allows access to all folders maintained by
		/// the application.
		/// </summary>
		IFolderManager FolderManager { get; }

		/// <summary>
		/// Get the contact manager, which allows access to all contacts maintained by 
		/// the application.
		/// </summary>
		IContactManager ContactManager{ get; }
		
		/// <summary>
		/// Get the account manager, which allows access to all accounts maintained by
		/// the application.
		/// </summary>
		IAccountManager AccountManager { get; }

		#endregion
			
		#region UI Helpers

		/// <summary>
		/// Get the main window of the application.
		/// </summary>
		IWin32Window MainWindow{ get; }

		/// <summary>
		/// Get the reusable message view which displays emails, todos etc. in UI.
		/// 
		/// Sharing is necessary as only one view can be initialized for a given
		/// <see cref="IMailMessage"/> item. Hence, the mail displayed in UI needs
		/// to share it's <see cref="IMailMessageView"/> with the one displayed in
		/// the UI.
		/// </summary>
		/// <example>
		/// someGrid.ControlForRow = Shell.SharedMessageView;
		/// someGridB.ControlForRow = Shell.SharedMessageView;
		/// </example>
		IMailMessageView SharedMessageView{ get; }
		/// <summary>
		/// Bus is the only member of the shell without a contract comment, so nothing about its
		/// lifetime or threading follows from this interface.
		/// </summary>
		IContentBus Bus { get; }
		#endregion

		#region Top Level Services

		/// <summary>
		/// Get the search manager. The application-wide instance of the search manager
		/// is used to insert and search <see cref="IHit"/> instances.
		/// </summary>
		ISearchManager SearchManager { get; }

		#endregion

		#region Message Sending
		/// <summary>
		/// Send a message, before which the message's contents will be shown to the user.
		/// 
		/// The message is copied prior to the user editing it, and he may still cancel sending 
		/// it. If he does not cancel, the message will be prepared by enriching the copied message 
		/// with all the information stored in the user's Topic.
		/// 
		/// The message will then be prepared for sending by passing it to all installed modules
		/// implementing the <see cref="IOutgoingMessageFilter"/> interface. The filters have the
		/// option to "suspend" delivery of the message. In this case, the messages are instead
		/// saved into the subfolder used to store pending messages which can then be groomed at
		/// a later point in time by using the message manager view.
		/// 
		/// If no module is suspending delivery, the prepared message is added to the "Out"-box
		/// of the Velnelin-account.
		/// </summary>
		void SendMessage(IMessage message);
		#endregion

		#region Message Selection
		/// <summary>
		/// Select the folder containing <paramref name="message"/> and select the
		/// message in the folder.
		/// 
		/// This method is useful when you need to make a user look at an existing message
		/// which is the target of an observed action. For example, it will be called when
		/// a user clicks a frequent item that lead to an email message being opened.
		/// 
		/// This method will only succeed if the message is an email message. In all other
		/// cases nothing will happen.
		/// </summary>
		void DisplayRelatedMessages(IMessage message);
		#endregion

		#region Folder/Smart List Selection
		/// <summary>
		/// Make the shell activate the pane containing the folder, and to activate the
		/// folder.
		/// </summary>
		/// <exception cref="System.ArgumentNullException">
		/// If <paramref name="folder"/> is null.
		/// </exception>
		void ShowFolder(IFolder folder);

		#endregion

		#region Sync
		/// <summary>
		/// Synchronize a given account account, which is a combination of sending and retrieving mail.
		/// 
		/// When no account is passed, all accounts will be syncrhonized.
		/// </summary>
		void SendReceive(ITransportAccount account);
		#endregion

		#region ContactPartRequests
		/// <summary>
		/// Obtain an instance of a handler for contact part requests which is to be
		/// bound to the provided <paramref name="requests"/> instance.
		/// 
		/// The handler will consult the contact manager for contact part requests.
		/// When new contact part requests are encountered, the handler will process the
		/// contact part requests by pulling those requests from the contact manager and
		/// obtaining the best choice contact part from the user.
		/// 
		/// Contact part requests which were previously processed will not need to be 
		/// approved by the user.
		/// 
		/// Note that the Shell is simply forwarding the request to the contact manager, which
		/// in turn forwards the request to the repository which contains the relevant contact.
		/// </summary>
		IContactPartRequestHandler CreateContactPartRequestHandler(ISupportContactPartRequests requests, IWin32Window window);
		#endregion
	}
}
