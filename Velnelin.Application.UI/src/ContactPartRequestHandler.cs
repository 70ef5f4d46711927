/*
 * Connects an object that raises contact-part requests (phone, e-mail, IM, web and address) to the
 * application shell, and answers each request with a UI action or a message box owned by the given
 * window. The constructor subscribes one private handler per event, and Dispose removes the same
 * handlers. E-mail requests open a new message in the shell's editor, address requests show a map
 * search in the shared message view, and web links either open in that view or become RSS
 * subscriptions. Skype requests go through a chain of COM checks before a chat or call is started.
 * The shell, account manager, content bus and shared view are looked up again from the
 * configuration singleton on every use.
 */
using System;
using System.Windows.Forms;

using DevExpress.XtraEditors;

using Rss = nsoftware.IPWorks.Rss;

using Velnelin.Core;
using Velnelin.Core.Configuration;
using Velnelin.Core.Contacts;

using Velnelin.Plugins.Rules;

using Velnelin.Application.ObjectModel;
using Velnelin.Application.UI.Controls;

namespace Velnelin.Application.UI
{
    /// <summary>
    /// Routes contact-part events to shell actions, with every message box owned by the window
    /// passed to the constructor.
    /// </summary>
    public class ContactPartRequestHandler : IContactPartRequestHandler, IDisposable
    {
        /// <summary>
        /// Event source given to the constructor. When it is null, subscribing and unsubscribing
        /// both return at once and no request is ever handled.
        /// </summary>
        ISupportContactPartRequests     requests_ = null;
        IMailMessageView                sharedView_ = null;
        /// <summary>
        /// Owner window for every message box this class shows.
        /// </summary>
        IWin32Window                    window_ = null;

        /// <summary>
        /// This class handles contact request events after a call to SubscribeContactPartRequests.
        /// When the handler is disposed (UnsubscribeContactPartRequests) all subscriptions
        /// to contact requests are unsubscribed as well.
        /// </summary>
        /// <param name="requests">a reference to an object that issues ContactPartRequests</param>
        /// <param name="window">a window owner for all visual objects that may appear after an event is processed</param>
        public ContactPartRequestHandler(ISupportContactPartRequests requests, IWin32Window window)
        {
            this.requests_ = requests;
            this.window_ = window;
            SubscribeContactPartRequests();
        }

        /// <summary>
        /// Unsubscribes from contact part requests by calling UnsubscribeContactPartRequests.
        /// </summary>
        public void Dispose()
        {
            UnsubscribeContactPartRequests();
        }

        /// <summary>
        /// Public entry for an RSS subscription, also used by OnWebRequest for links that are not
        /// web pages. Any exception from SubscribeToRssFeedEx is logged and turned into a warning
        /// box, so it is never rethrown to the caller.
        /// </summary>
        public void SubscribeToRssFeed(string url, string title)
        {
            try
            {
                SubscribeToRssFeedEx(url, title);
            }
            catch (Exception e)
            {
                BugTracker.Logger.ErrorFormat("Exception caught: {0}", e.ToString());
                XtraMessageBox.Show(
                    window_,
                    "Error occurred while subscribing to RSS feed",
                    "Velnelin - Information",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Warning);
            }
        }

        private void SubscribeContactPartRequests()
        {
            if (requests_ == null)
                return;
            requests_.PhoneRequest += new PhoneRequestEventHandler(OnPhoneRequest);
            requests_.EmailRequest += new EmailRequestEventHandler(OnEmailRequest);
            requests_.ImRequest += new ImRequestEventHandler(OnImRequest);
            requests_.WebRequest += new WebRequestEventHandler(OnWebRequest);
            requests_.AddressRequest += new AddressRequestEventHandler(OnAddressRequest);
        }

        private void UnsubscribeContactPartRequests()
        {
            if (requests_ == null)
                return;
            // Removing with fresh delegate instances works because delegates compare equal when
            // target and method match, so these lines undo the additions made in
            // SubscribeContactPartRequests.
            requests_.PhoneRequest -= new PhoneRequestEventHandler(OnPhoneRequest);
            requests_.EmailRequest -= new EmailRequestEventHandler(OnEmailRequest);
            requests_.ImRequest -= new ImRequestEventHandler(OnImRequest);
            requests_.WebRequest -= new WebRequestEventHandler(OnWebRequest);
            requests_.AddressRequest -= new AddressRequestEventHandler(OnAddressRequest);
        }

        private void OnPhoneRequest(object sender, PhoneRequestEventArgs eventArgs)
        {
            // Phone requests are never carried out; the user only sees the not-implemented notice.
            FeatureNotImplemented("Making phone calls");
        }

        private void OnEmailRequest(object sender, EmailRequestEventArgs eventArgs)
        {
            // Trimming first means an address of only spaces, such as "   ", reaches length 0 and
            // is refused like an empty one.
            string emailAddress = eventArgs.Email.EmailAddress.Trim();
            if (emailAddress.Length == 0)
            {
                CannotExecuteRequest("compose a new e-mail message", "the e-mail address is missing");
                return;
            }
            // Picks the first POP3 account in the manager's enumeration order. If there is none,
            // the message keeps its default account id.
            ITransportAccount ta = null;
            IAccountManager am = this.AccountManager;
            foreach (ITransportAccount a in am.Accounts)
                if (a.Description.AccountTypeId == TransportAccountId.POP3)
                {
                    ta = a;
                    break;
                }
            Velnelin.Core.Message message = new Velnelin.Core.Message();
            if (ta != null)
                message.AccountId = ta.Id;
            IMessageRecipientCollection to = message.To;
            // The recipient keeps the contact's display name next to the address.
            to.Add(new MessageRecipient(emailAddress, eventArgs.Email.DisplayName));
            // Only opens the message in the shell's editor; nothing is sent from here.
            new MessageViewHelper(Shell).EditMessage(message);
        }

        private void OnImRequest(object sender, ImRequestEventArgs eventArgs)
        {
            // Only Skype addresses are handled. A null address or any other IM kind gets the
            // not-implemented notice.
            if (eventArgs.Address == null || eventArgs.Address.Kind != ImAddressKind.Skype)
            {
                FeatureNotImplemented("Making an IM call/chat with this IM client");
                return;
            }
            // Exceptions from the Skype COM objects, for example when they cannot be created, end
            // up here and are logged before the user is told Skype could not be reached.
            try
            {
                HandleSkypeRequest(eventArgs.Address, eventArgs.Action);
            }
            catch (Exception e)
            {
                BugTracker.Logger.ErrorFormat("Exception caught: {0}", e.ToString());
                XtraMessageBox.Show(window_, "Velnelin could not reach Skype; it may not be installed on this computer.",
                    "Velnelin - Information", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }

        public void OnAddressRequest(object sender, AddressRequestEventArgs eventArgs)
        {
            IAddress a = eventArgs.Address;

            // GetMap is the only address action carried out; every other action gets the
            // not-implemented notice before the address is even checked.
            if (eventArgs.Action != AddressRequestAction.GetMap)
            {
                FeatureNotImplemented("This address-related feature");
                return;
            } 
            // Both a missing address and one whose mappable text is null or empty are refused,
            // because no map query can be built from them.
            if ((a == null) || string.IsNullOrEmpty(a.ToMappableString()))
            {
                string text = "The selected address is empty and Velnelin cannot get a map for it.";
                XtraMessageBox.Show(window_, text, "Velnelin - Information", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }
            // The address text is escaped with Uri.EscapeDataString so that spaces and commas stay
            // inside the single query parameter; "1 Main St" becomes "1%20Main%20St".
            String url = String.Format("http://maps.google.com/maps?f=q&btnG=Search%20Maps&q={0}", Uri.EscapeDataString(a.ToMappableString()));
            SharedMessageView.ShowWebMaximized(url);
        }

        private void OnWebRequest(object sender, WebRequestEventArgs eventArgs)
        {
            IWebAddress wa = eventArgs.Link;
            // The URL is trimmed so that a link holding only whitespace counts as missing.
            string url = wa.Url.Trim();

            if (url.Length == 0)
            {
                // Only the error text depends on the kind here. WebPage links would be opened, and
                // any other kind is treated as a feed below.
                string type = (eventArgs.Link.Kind == WebAddressKind.WebPage) ? "open" : "subscribe to";
                CannotExecuteRequest(String.Format("{0} the web page", type), "it's URL is missing");
                return;
            }

            if (wa.Kind == WebAddressKind.WebPage)
            {
                SharedMessageView.InTimeGrid = false;
                SharedMessageView.ShowWeb(url, false);
            }
            else
            {
                string title = wa.DisplayName;
                // The display name is used only when it is non-null and non-empty. A name of only
                // spaces still has length above 0, so it is kept as the title.
                title = ((title != null) && (title.Length > 0)) ? title : url;
                SubscribeToRssFeed(url, title);
            }
        }

        /// <summary>
        /// Creates, saves and announces a new RSS account for the URL, unless an account for that
        /// URL already exists, in which case the user is only told its name. A failed first
        /// download still leaves the account and its move rule in place.
        /// </summary>
        private void SubscribeToRssFeedEx(string url, string title)
        {
            IRSSTransportAccount rssAccount = AccountManager.FindRssAccount(url);
            if (rssAccount == null)
            {
                // The name starts as the title, or the URL when the title is empty. It is replaced
                // below if the feed supplies a channel title or description.
                rssAccount = AccountManager.CreateAccount(TransportAccountId.RSS) as IRSSTransportAccount;

                rssAccount.Name = ((title != null) && (title.Length > 0)) ? title : url;
                rssAccount.Server = url;

                // Set only after GetFeed returns. It decides the final message and whether
                // SendReceive runs.
                bool finished = false;
                Shim.ShowProgressMessage("Downloading RSS feed, please wait...");
                try
                {
                    using (Rss rss = new Rss())
                    {
                        // The download runs while the progress message is shown. GetFeed may
                        // throw, and that exception is caught below.
                        rss.Timeout = 30;
                        rss.FollowRedirects = nsoftware.IPWorks.RssFollowRedirects.frSameScheme;
                        rss.GetFeed(url);

                        // Name order: the trimmed channel title, otherwise the trimmed channel
                        // description, otherwise the title or URL from above. A feed whose title
                        // is "  News " is named "News".
                        if ((rss.ChannelTitle != null) && (rss.ChannelTitle.Trim().Length > 0))
                            rssAccount.Name = rss.ChannelTitle.Trim();
                        else if ((rss.ChannelDescription != null) && (rss.ChannelDescription.Trim().Length > 0))
                            rssAccount.Name = rss.ChannelDescription.Trim();
                        
                        finished = true;

                        // The account is marked active only after a successful download.
                        rssAccount.Active = true;
                    }
                }
                catch (Exception)
                {
                    // Any download exception is swallowed here; the account is still saved and the
                    // rule created below.
                    finished = false;
                }
                finally
                {
                    // Hiding the progress message in finally removes it whether or not the
                    // download threw.
                    Shim.HideProgressMessage();
                } 

                // Saving happens for both outcomes, before the account list in the shell is
                // refreshed.
                AccountManager.SaveAccounts();
                Shim.RefreshAccounts();

                // Save a rule

                Rule r = new Rule(string.Format("RSS_Move_To_Rule_{0}", Velnelin.Core.Utility.IdToString(rssAccount.Id)),
                        string.Format("Move RSS feed '{0}' messages to 'RSS Feeds/{0}'", rssAccount.Name, rssAccount.Name));
                // The rule is inbound, enabled and user-defined. It matches messages whose sender
                // is the feed URL stored in Server and moves them to the folder path "RSS Feeds" /
                // account name, so a feed named "News" files into RSS Feeds > News.
                r.Direction = ContentDirection.Inbound;
                r.Enabled = r.IsUserDefined = true;
                r.SupportedContentType = VelnelinContentTypes.Message;
                string[] targetFolder = { "RSS Feeds", rssAccount.Name };
                r.Add(new MessageSenderCondition(new string[] { rssAccount.Server }));
                r.Add(new MessageActionDelayedMoveToFolder(targetFolder));
                
                Bus.ProcessInboundContent(r, Bus.CreateContext(ContentDirection.Inbound));

                // On failure the user is told the subscription exists and will be retried on a
                // manual sync. On success, a send/receive for the new account starts right after
                // the confirmation box.
                if (finished == false)
                {
                    string text = string.Format("You have subscribed to RSS feed '{0}'.\r\nHowever, Velnelin was not able to download it now but will try again\r\nwhen you synchronize the RSS account from the Send/Receive menu.", 
                        rssAccount.Name);
                    XtraMessageBox.Show(window_, text, "Velnelin - Information", MessageBoxButtons.OK);
                }
                else
                {
                    string text = string.Format("You have successfully subscribed to RSS feed '{0}'", rssAccount.Name);
                    XtraMessageBox.Show(window_, text, "Velnelin - Information", MessageBoxButtons.OK);
                    Shell.SendReceive(rssAccount);
                }
            }
            else
            {
                // An existing account for the URL leaves everything unchanged and only reports its
                // name.
                string text = string.Format("RSS subscription for {0}\r\nalready exists - {1}", url, rssAccount.Name);
                XtraMessageBox.Show(window_, text, "Velnelin - Information", MessageBoxButtons.OK);
            }
        }

        /// <summary>
        /// Walks through the Skype checks in order: the client is running, the local user is logged
        /// on, the target user exists and is online, and the requested action suits that contact.
        /// It then opens a chat or places a call. Every refusal shows a message box and returns.
        /// </summary>
        private void HandleSkypeRequest(IImAddress im, ImRequestAction action)
        {
            DialogResult answer = DialogResult.Cancel;
            SKYPE4COMLib.Skype skype = new SKYPE4COMLib.Skype();

            // Loops until Skype reports running. It returns only when the user answers anything
            // but Yes to the start prompt.
            for (;;)
            {
                if (!skype.Client.IsRunning)
                {
                    answer = XtraMessageBox.Show(window_, "Skype is not currently running.\r\nDo you want Velnelin to try and start it?\r\n\r\nNote: Skype might ask you whether you want to permit Velnelin to access it.\r\n",
                        "Velnelin - Confirmation",
                        MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                    if (answer != DialogResult.Yes)
                        return;
                    skype.Client.Start(false, true);
                    // Waits up to about 301 polls of 200 ms, roughly one minute, pumping UI
                    // messages so the window stays responsive.
                    int tries = 300;
                    bool started = true;
                    while (!skype.Client.IsRunning)
                    {
                        System.Threading.Thread.Sleep(200);
                        System.Windows.Forms.Application.DoEvents();
                        if (tries-- == 0)
                        {
                            started = false;
                            break;
                        }
                    }
                    // If the client did not come up in time, the loop goes back and asks the user
                    // again.
                    if (!started)
                        continue;
                }
                break;
            }

            SKYPE4COMLib.User currentUser = null;
            // Reading CurrentUser can throw; the exception is ignored and a null user then leads
            // to the log-on prompt.
            try
            {
                currentUser = skype.CurrentUser;
            }
            catch
            {
            }
            if ((currentUser == null) || !LoggedOnToSkype(skype.CurrentUserStatus))
            {
                // The OK box only pauses so the user can log on; the state is read again below
                // whatever button is pressed.
                answer = XtraMessageBox.Show(window_, "Please, log on to Skype and click OK, when you are ready.\r\n\r\nNote: Skype might ask you whether you want to permit Velnelin to access it.",
                    "Velnelin - Information",
                    MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            bool loggedOn = false;
            // This second read decides. Any exception leaves loggedOn false, and the request is
            // refused.
            try
            {
                currentUser = skype.CurrentUser;
                loggedOn = LoggedOnToSkype(skype.CurrentUserStatus);
            }
            catch 
            {
            }
            if (!loggedOn)
            {
                answer = XtraMessageBox.Show(window_, "You haven't logged on to Skype.\r\nVelnelin is not able to perform the requested operation.",
                    "Velnelin - Information",
                    MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }
            // Looks up the contact by the IM address id. A null result stops the request with a
            // message.
            SKYPE4COMLib.User user = skype.get_User(im.Id);
            if (user == null)
            {
                answer = XtraMessageBox.Show(window_, "There is no user with Skype Id " + im.Id + ".\r\nVelnelin is not able to perform the requested operation.",
                    "Velnelin - Information",
                    MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }
            // An offline or unknown contact status stops the request here, before any chat or call
            // is tried.
            if (!LoggedOnToSkype(user))
            {
                answer = XtraMessageBox.Show(window_, "The user is not available at the moment.\r\nVelnelin is not able to perform the requested operation.",
                    "Velnelin - Information",
                    MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }
            // Any action other than Chat or VoiceCall leaves both flags false and ends in the
            // generic "can't perform" message.
            bool startChat = (action == ImRequestAction.Chat);
            bool placeCall = (action == ImRequestAction.VoiceCall);
            if (startChat)
            {
                // A SkypeOut contact cannot chat, so the user is offered a call instead; declining
                // ends the request.
                if (user.IsSkypeOutContact)
                {
                    startChat = false;
                    answer = XtraMessageBox.Show(window_, "The user you're trying to chat with is a SkypeOut one.\r\nDo you want Velnelin to make a call instead?",
                        "Velnelin - Confirmation", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                    if (answer != DialogResult.Yes)
                        return;
                    placeCall = true;
                }
            }
            else if (placeCall)
            {
                // With no call equipment, a SkypeOut contact leaves nothing to try. Any other
                // contact is offered a chat instead.
                if (!user.HasCallEquipment)
                {
                    if (user.IsSkypeOutContact)
                    {
                        answer = XtraMessageBox.Show(window_, "The user you're trying to call does not have a call equipment\r\nand is a SkypeOut account, so Velnelin can't even start a chat.",
                                "Velnelin - Information", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        return;
                    }
                    else
                    {
                        placeCall = false;
                        answer = XtraMessageBox.Show(window_, "The user you're trying to call does not have a call equipment.\r\nDo you want Velnelin to start a chat instead?",
                            "Velnelin - Confirmation", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                        if (answer != DialogResult.Yes)
                            return;
                        startChat = true;
                    }
                }
            }
            if (startChat)
            {
                SKYPE4COMLib.Chat chat = null;
                try
                {
                    // A failed chat creation shows Skype's own error text and stops, so chat is
                    // never null below.
                    chat = skype.CreateChatWith(user.Handle);
                }
                catch (Exception e)
                {
                    XtraMessageBox.Show(window_, 
                        "Velnelin was not able to start a chat with the selected IM user.\r\nThe error reported by Skype is:\r\n\r\n\"" + e.Message + "\"" + "\r\n\r\n" + "We are sorry for the incovenience!",
                        "Velnelin - Information", MessageBoxButtons.OK);
                    return;
                }
                try
                {
                    // A failure to set the topic is ignored, and the chat window is still opened.
                    chat.Topic = "Velnelin chat (check Velnelin out at http://www.product-site.example/)";
                }
                catch
                {
                }
                chat.OpenWindow();
            }
            else if (placeCall)
            {
                SKYPE4COMLib.Call call = null;
                try
                {
                    // A failed call shows Skype's error text; nothing else happens afterwards.
                    call = skype.PlaceCall(user.Handle, "", "", "");
                }
                catch (Exception e)
                {
                    XtraMessageBox.Show(window_,
                        "Velnelin was not able to initiate a call with the selected IM user.\r\nThe error reported by Skype is:\r\n\r\n\"" + e.Message + "\"" + "\r\n\r\n" + "We are sorry for the incovenience!",
                        "Velnelin - Information", MessageBoxButtons.OK);
                }
            }
            else
            {
                XtraMessageBox.Show(window_, "Velnelin can't perform the requested operation.\r\nWe are sorry for the inconvenience!",
                    "Velnelin - Information", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        /// <summary>
        /// Counts the six listed local statuses as logged on; every other status returns false.
        /// </summary>
        private static bool LoggedOnToSkype(SKYPE4COMLib.TUserStatus status)
        {
            switch (status)
            {
                case SKYPE4COMLib.TUserStatus.cusAway:
                case SKYPE4COMLib.TUserStatus.cusDoNotDisturb:
                case SKYPE4COMLib.TUserStatus.cusInvisible:
                case SKYPE4COMLib.TUserStatus.cusNotAvailable:
                case SKYPE4COMLib.TUserStatus.cusOnline:
                case SKYPE4COMLib.TUserStatus.cusSkypeMe:
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Counts a contact as reachable for the six listed online statuses, including SkypeOut;
        /// every other status returns false.
        /// </summary>
        private static bool LoggedOnToSkype(SKYPE4COMLib.User user)
        {
            switch (user.OnlineStatus)
            {
                case SKYPE4COMLib.TOnlineStatus.olsOnline:
                case SKYPE4COMLib.TOnlineStatus.olsAway:
                case SKYPE4COMLib.TOnlineStatus.olsDoNotDisturb:
                case SKYPE4COMLib.TOnlineStatus.olsNotAvailable:
                case SKYPE4COMLib.TOnlineStatus.olsSkypeMe:
                case SKYPE4COMLib.TOnlineStatus.olsSkypeOut:
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Shared notice for unsupported requests; the feature text becomes the start of the
        /// sentence.
        /// </summary>
        private void FeatureNotImplemented(string feature)
        {
            string text = string.Format("{0} is not implemented in this version of Velnelin.\r\n\r\nWe are sorry for the inconvenience!",
                feature);
            XtraMessageBox.Show(window_, text, "Velnelin - Information", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
        }

        /// <summary>
        /// Builds "can't {request} because {reason}"; "compose a new e-mail message" and "the
        /// e-mail address is missing" give "...can't compose a new e-mail message because the
        /// e-mail address is missing".
        /// </summary>
        private void CannotExecuteRequest(string requestDescription, string failureReason)
        {
            string text = string.Format("Velnelin can't {0} because {1}", requestDescription, failureReason);
            XtraMessageBox.Show(window_, text, "Velnelin - Information", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
        }

        /// <summary>
        /// Read from the shell on every access; nothing is cached in this class.
        /// </summary>
        private IMailMessageView SharedMessageView
        {
            get
            {
                return Shell.SharedMessageView;
            }
        }

        private IConfigurationManager ConfigurationManager
        {
            get
            {
                return Velnelin.Core.Configuration.ConfigurationManager.Instance;
            }
        }

        private IShell Shell
        {
            get
            {
                // Every shell-based property below resolves through this cast from the plugin
                // context of the configuration singleton, so a context whose shell is not an
                // IShell yields null here.
                return ConfigurationManager.PluginContext.Shell as IShell;
            }
        }

        private IShellShim Shim
        {
            get
            {
                // The same shell object, viewed through IShellShim for the progress-message and
                // account-refresh calls.
                return Shell;
            }
        }

        private IAccountManager AccountManager
        {
            get
            {
                return Shell.AccountManager;
            }
        }

        private IContentBus Bus
        {
            get
            {
                return Shell.Bus;
            }
        }

    }
}
