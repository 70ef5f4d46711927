/*
 * Tests for the RSS transport provider against feed files written into the local HTTP server's web
 * folder. A receive goes through BeginReceive and EndReceive while event handlers collect the
 * messages. The available-ids handler asks only for items the test has not stored, so a second
 * receive of a grown feed yields just the new item. Other tests run a receive through
 * TransportManager, edit an account in its configuration dialog, and check the failure path for a
 * feed address that is not served.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Velnelin.Core;
using Velnelin.Application.ObjectModel;
using Velnelin.Core.Configuration;
using Velnelin.Providers.Transport.RSS;
using Xunit;

namespace Velnelin.Tests
{
	/// <summary>
	/// The RSS transport against feeds served by the local HTTP server: the provider is found as an
	/// account provider, and a receive turns feed items into messages.
	/// </summary>
	[Collection("TransportServers")]
	public class RssTransportTests
	{
		/// <summary>
		/// Two items: the first has an author, a guid, a publication date and an HTML description
		/// escaped as entities; the second has neither guid nor date.
		/// </summary>
		const string FirstItems =
"    <item>\n" +
"      <title>Kernel 9.1 released</title>\n" +
"      <link>http://news.example.org/kernel-9-1</link>\n" +
"      <description>&lt;p&gt;The new kernel is out.&lt;/p&gt;</description>\n" +
"      <author>editor@example.org</author>\n" +
"      <guid>news-1</guid>\n" +
"      <pubDate>Tue, 01 Jan 2013 10:00:00 GMT</pubDate>\n" +
"    </item>\n" +
"    <item>\n" +
"      <title>An item with no date and no guid</title>\n" +
"      <link>http://news.example.org/undated</link>\n" +
"      <description>Undated text</description>\n" +
"    </item>\n";

		/// <summary>
		/// A third item with its own guid, placed before the first items when the feed grows.
		/// </summary>
		const string LaterItem =
"    <item>\n" +
"      <title>Third story</title>\n" +
"      <link>http://news.example.org/third</link>\n" +
"      <description>More text</description>\n" +
"      <guid>news-3</guid>\n" +
"      <pubDate>Thu, 03 Jan 2013 08:15:00 GMT</pubDate>\n" +
"    </item>\n";

		/// <summary>
		/// Writing the same name again replaces the served feed; the returned URL points at the
		/// file through the test server's host and port.
		/// </summary>
		static string WriteFeed(string name, string items)
		{
			// A minimal RSS 2.0 document with one fixed channel, into which the items are inserted
			// as given.
			string feed =
"<?xml version=\"1.0\" encoding=\"utf-8\"?>\n" +
"<rss version=\"2.0\">\n" +
"  <channel>\n" +
"    <title>Example News</title>\n" +
"    <link>http://news.example.org/</link>\n" +
"    <description>Stories</description>\n" +
items +
"  </channel>\n" +
"</rss>\n";
			File.WriteAllText(Path.Combine(TransportServers.WwwDir, name), feed, Encoding.UTF8);
			return string.Format("http://{0}:{1}/{2}", TransportServers.Host, TransportServers.HttpPort, name);
		}

		/// <summary>
		/// The RSS provider as the account manager finds it: among the plugins that are account
		/// providers.
		/// </summary>
		static ITransportAccountProvider FindRssProvider()
		{
			TransportServers.HookLogging();
			// A new context holding only the RSS provider, so the search can find nothing else;
			// null is returned when no account description has the RSS type id.
			PluginContext context = new PluginContext();
			context.AddPlugin(new RSSTransportProvider());
			foreach (ITransportAccountProvider provider in context.GetPlugins<ITransportAccountProvider>())
			{
				foreach (ITransportAccountDescription description in provider.AccountDescriptions)
				{
					if (description.AccountTypeId == TransportAccountId.RSS)
						return provider;
				}
			}
			return null;
		}

		[Fact]
		public void ReceiveTurnsEachNewFeedItemIntoAMessage()
		{
			TransportServers.Ensure();
			// A unique file name per run keeps this feed apart from the others in the shared web
			// folder.
			string name = "feed-" + Guid.NewGuid().ToString("N") + ".xml";
			string url = WriteFeed(name, FirstItems);

			ITransportAccountProvider accounts = FindRssProvider();
			Assert.NotNull(accounts);
			IIncomingTransportProvider provider = (IIncomingTransportProvider)accounts;
			IRSSTransportAccount account = (IRSSTransportAccount)accounts.CreateAccount(TransportAccountId.RSS);
			account.Name = "Example News";
			account.Server = url;

			List<IMessage> received = new List<IMessage>();
			// Holds the UIDL of every message received, across both receives; the available-ids
			// handler below reads it.
			List<string> stored = new List<string>();
			((ITransportReceiveStatus)provider).MessageReceived += delegate(object s, MessageProcessedEventArgs e) { received.Add(e.Message); stored.Add(e.Message.UIDL); };
			// the application asks only for the items it does not hold yet
			((ITransportStatusProvider)provider).AvailableMessagesChanged += delegate(object s, AvailableMessagesEventArgs e)
			{
				// On the first receive both items are missing, so both are requested; on the
				// second only news-3 is requested.
				StringCollection missing = new StringCollection();
				foreach (string id in e.MessageIds)
				{
					if (!stored.Contains(id))
						missing.Add(id);
				}
				e.RetrieveIds = missing;
			};

			ITransportResult result = TransportServers.Run(delegate(WaitCallback cb) { return provider.BeginReceive(account, cb, null); }, provider.EndReceive);

			Assert.Null(result.GeneralFailureReason);
			Assert.Equal(2, received.Count);
			IMessage first = received.Find(delegate(IMessage m) { return m.UIDL == "news-1"; });
			Assert.NotNull(first);
			Assert.Equal("Kernel 9.1 released", first.Subject);
			Assert.Equal("editor@example.org", first.From.EmailAddress);
			// The sender is the feed itself: the feed URL as the address and Example News as the
			// display name.
			Assert.Equal(url, first.Sender.EmailAddress);
			Assert.Equal("Example News", first.Sender.Name);
			Assert.Equal(account.Id, first.AccountId);
			// The publication time is compared in UTC, so the local time zone of the run does not
			// matter.
			Assert.Equal(new DateTime(2013, 1, 1, 10, 0, 0, DateTimeKind.Utc), first.DateSent.ToUniversalTime());
			// The description must arrive unescaped as HTML, and the item link must be part of the
			// content too.
			Assert.Contains("<p>The new kernel is out.</p>", first.Contents[0].Data);
			Assert.Contains("http://news.example.org/kernel-9-1", first.Contents[0].Data);

			// no guid: the link names the item; no date: it is dated on arrival
			IMessage undated = received.Find(delegate(IMessage m) { return m.UIDL == "http://news.example.org/undated"; });
			Assert.NotNull(undated);
			Assert.Equal("An item with no date and no guid", undated.Subject);
			// The five-minute window compares DateSent with the local clock as it stands, without
			// conversion.
			Assert.True(Math.Abs((DateTime.Now - undated.DateSent).TotalMinutes) < 5);

			// the feed grows by one item: only that one is received
			WriteFeed(name, LaterItem + FirstItems);
			received.Clear();
			result = TransportServers.Run(delegate(WaitCallback cb) { return provider.BeginReceive(account, cb, null); }, provider.EndReceive);

			Assert.Null(result.GeneralFailureReason);
			Assert.Equal(1, received.Count);
			Assert.Equal("news-3", received[0].UIDL);
			Assert.Equal("Third story", received[0].Subject);
		}

		[Fact]
		public void SendReceiveThroughTheTransportManagerRunsTheFeed()
		{
			TransportServers.Ensure();
			string url = WriteFeed("feed-" + Guid.NewGuid().ToString("N") + ".xml", LaterItem);
			// Here the provider comes from the plugin context of a full configuration rather than
			// from a bare context.
			ConfigurationManager config = TransportServers.NewConfiguration();
			ITransportAccountProvider accounts = config.PluginContext.GetPlugin<RSSTransportProvider>();
			IRSSTransportAccount account = (IRSSTransportAccount)accounts.CreateAccount(TransportAccountId.RSS);
			account.Server = url;

			// The handlers are attached before Start so that no message and no completion is
			// missed; the wait allows up to 60 seconds.
			TransportReceiveControl control = new TransportManager(config).ReceiveMail(account);
			Assert.NotNull(control);
			List<IMessage> received = new List<IMessage>();
			ManualResetEvent done = new ManualResetEvent(false);
			control.MessageReceived += delegate(object s, MessageProcessedEventArgs e) { received.Add(e.Message); };
			control.ReceiveCompleted += delegate { done.Set(); };
			control.Start();

			Assert.True(done.WaitOne(60000), "the receive did not complete");
			Assert.Null(control.Result.GeneralFailureReason);
			// No available-ids handler is attached here, and the feed has a single item, so one
			// message is expected.
			Assert.Equal(1, received.Count);
			Assert.Equal("Third story", received[0].Subject);
			Assert.Equal(account.Id, received[0].AccountId);
		}

		[Fact]
		public void TheAccountDialogShowsTheFeedWhenEditingAndKeepsTheChange()
		{
			// No server is needed, because the dialog only shows and edits the account.
			ITransportAccountProvider accounts = FindRssProvider();
			IRSSTransportAccount account = (IRSSTransportAccount)accounts.CreateAccount(TransportAccountId.RSS);
			account.Name = "Example News";
			account.Server = "http://news.example.org/rss.xml";
			account.Active = false;

			string shownName = null, shownServer = null;
			bool shownActive = true;
			// The callback is registered before Configure, which shows the dialog. It reads the
			// shown fields, changes the server and confirms with OK.
			TransportServers.DriveDialog(delegate(Form f)
			{
				shownName = TransportServers.Field(f, "txtAccountName").Text;
				shownServer = TransportServers.Field(f, "txtServer").Text;
				shownActive = ((CheckBox)TransportServers.Field(f, "chkSendReceive")).Checked;
				TransportServers.Field(f, "txtServer").Text = "http://news.example.org/atom.xml";
				((Button)TransportServers.Field(f, "btnOk")).PerformClick();
			});
			// Configure returns the edited account, which is expected to keep its Id and carry the
			// new server.
			IRSSTransportAccount edited = (IRSSTransportAccount)accounts.Configure(account, new AccountConfigController(new AccountManager()), AccountConfigMode.Config);

			Assert.Equal("Example News", shownName);
			Assert.Equal("http://news.example.org/rss.xml", shownServer);
			// Active set to false must show as an unchecked send/receive box.
			Assert.False(shownActive);
			Assert.NotNull(edited);
			Assert.Equal(account.Id, edited.Id);
			Assert.Equal("http://news.example.org/atom.xml", edited.Server);
		}

		[Fact]
		public void ABadFeedAddressReportsAnErrorAndTheAccountStays()
		{
			TransportServers.Ensure();
			ITransportAccountProvider accounts = FindRssProvider();
			IIncomingTransportProvider provider = (IIncomingTransportProvider)accounts;
			IRSSTransportAccount account = (IRSSTransportAccount)accounts.CreateAccount(TransportAccountId.RSS);
			account.Name = "Missing feed";
			// A random file name that is never written, so the server has nothing at that path.
			account.Server = string.Format("http://{0}:{1}/no-such-feed-{2}.xml", TransportServers.Host, TransportServers.HttpPort, Guid.NewGuid().ToString("N"));

			List<IMessage> received = new List<IMessage>();
			List<TransportStatus> statuses = new List<TransportStatus>();
			((ITransportReceiveStatus)provider).MessageReceived += delegate(object s, MessageProcessedEventArgs e) { received.Add(e.Message); };
			((ITransportStatusProvider)provider).TransportStatusChanged += delegate(object s, TransportStatusEventArgs e) { statuses.Add(e.Status); };

			ITransportResult result = TransportServers.Run(delegate(WaitCallback cb) { return provider.BeginReceive(account, cb, null); }, provider.EndReceive);

			Assert.False(string.IsNullOrEmpty(result.GeneralFailureReason));
			Assert.Empty(received);
			// The status events must begin with Start and end with Error, whatever comes between
			// them.
			Assert.Equal(TransportStatus.Start, statuses[0]);
			Assert.Equal(TransportStatus.Error, statuses[statuses.Count - 1]);

			// the account is saved and restored unchanged
			IRSSTransportAccount copy = (IRSSTransportAccount)accounts.CreateAccount(TransportAccountId.RSS, account.Serialize());
			Assert.Equal(account.Id, copy.Id);
			Assert.Equal("Missing feed", copy.Name);
			Assert.Equal(account.Server, copy.Server);
		}
	}
}
