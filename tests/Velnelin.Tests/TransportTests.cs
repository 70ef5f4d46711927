/*
 * Tests the mail transport against local POP3 and SMTP servers whose mailbox and delivery store
 * are plain directories. Tests write message files into the Maildir, run a BeginReceive/EndReceive
 * or BeginSend/EndSend pair through TransportServers.Run, and check both the events raised and the
 * files left on disk. Other tests round-trip accounts through Serialize and CreateAccount, through
 * the account manager's settings store across a new start, through the modal account dialogs
 * driven by a WinForms timer, and through the profile import. TransportServers holds the shared
 * host, ports and folders, and starts the servers under a lock only when a port is closed.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Velnelin.Core;
using Velnelin.Core.Configuration;
using Velnelin.Application.ObjectModel;
using Velnelin.Providers.Transport.Mail;
using Velnelin.Providers.Transport.RSS;
using Xunit;

namespace Velnelin.Tests
{
	/// <summary>
	/// The mail transport against the local dovecot (POP3) and aiosmtpd (SMTP): accounts made by
	/// the provider, Begin/End receive and send, and the events the application listens to.
	/// Sending reads the process-wide configuration, which the persistence collection sets up.
	/// </summary>
	[Collection("Persistence")]
	public class TransportMailTests
	{
		/// <summary>
		/// Used only by the send tests, which configure the content pipeline over this database
		/// before sending.
		/// </summary>
		readonly PersistenceFixture db_;

		public TransportMailTests(PersistenceFixture db)
		{
			db_ = db;
		}

		/// <summary>
		/// Each test gets its own provider with an empty PluginContext, so the handlers a test
		/// subscribes cannot receive another test's events.
		/// </summary>
		static MailTransportProvider NewProvider()
		{
			TransportServers.HookLogging();
			MailTransportProvider provider = new MailTransportProvider();
			provider.Initialize(new PluginContext());
			return provider;
		}

		/// <summary>
		/// Both servers are reached unencrypted on the local host. Only the incoming server gets a
		/// user and password here; OutgoingServer.AuthenticationInfo stays as CreateAccount made it
		/// until a test replaces it.
		/// </summary>
		static IPOP3TransportAccount NewAccount(MailTransportProvider provider, string password)
		{
			IPOP3TransportAccount account = (IPOP3TransportAccount)provider.CreateAccount(TransportAccountId.POP3);
			account.Name = "Local test account";
			account.EmailAddress = "tester@localhost";
			account.IncomingServer.Address = TransportServers.Host;
			account.IncomingServer.Port = TransportServers.Pop3Port;
			account.IncomingServer.UseSSL = false;
			account.IncomingServer.AuthenticationInfo.User = TransportServers.User;
			account.IncomingServer.AuthenticationInfo.Pass = password;
			account.OutgoingServer.Address = TransportServers.Host;
			account.OutgoingServer.Port = TransportServers.SmtpPort;
			account.OutgoingServer.UseSSL = false;
			return account;
		}

		/// <summary>
		/// Creates the three Maildir folders when they are missing and empties them, so files left
		/// by earlier tests cannot add to the received counts.
		/// </summary>
		static void ClearMailbox()
		{
			foreach (string sub in new string[] { "new", "cur", "tmp" })
			{
				string dir = Path.Combine(TransportServers.Maildir, sub);
				Directory.CreateDirectory(dir);
				foreach (string file in Directory.GetFiles(dir))
					File.Delete(file);
			}
		}

		/// <summary>
		/// Dropping a file into the Maildir's new folder delivers the message, and the file name
		/// comes back as the message's UIDL, as the receive tests assert.
		/// </summary>
		static string Deliver(string name, string message)
		{
			string path = Path.Combine(TransportServers.Maildir, "new", name);
			// Line feeds become CRLF, the line ending mail messages use; the text is written as
			// ASCII, so the samples keep non-ASCII text inside encoded words or transfer
			// encodings.
			File.WriteAllText(path, message.Replace("\n", "\r\n"), Encoding.ASCII);
			new FileInfo(path).IsReadOnly = false;
			// chmod a+rw lets any user, including the one the POP3 server runs as, read the file
			// and move or delete it.
			Process.Start("chmod", "a+rw \"" + path + "\"").WaitForExit();
			return name;
		}

		/// <summary>
		/// Counts new and cur together, since a message the server has already listed may have been
		/// moved from new to cur; a deleted message is in neither.
		/// </summary>
		static int MailboxCount()
		{
			return Directory.GetFiles(Path.Combine(TransportServers.Maildir, "new")).Length +
				Directory.GetFiles(Path.Combine(TransportServers.Maildir, "cur")).Length;
		}

		/// <summary>
		/// Its subject is an encoded word, and its date carries a +0000 offset, which the receive
		/// test compares in UTC.
		/// </summary>
		const string PlainMessage =
"From: Alice Example <alice@example.org>\n" +
"To: tester@localhost\n" +
"Subject: =?UTF-8?B?R3LDvMOfZSBhdXMgQmVybGlu?=\n" +
"Date: Tue, 01 Jan 2013 10:00:00 +0000\n" +
"Message-ID: <plain-1@example.org>\n" +
"\n" +
"First line of the plain message.\n";

		/// <summary>
		/// An HTML body part followed by a base64 text attachment, separated by the XYZ boundary;
		/// the receive test expects the HTML as the first content and one attachment.
		/// </summary>
		const string MultipartMessage =
"From: bob@example.org\n" +
"To: tester@localhost\n" +
"Cc: carol@example.org\n" +
"Subject: Report attached\n" +
"Date: Wed, 02 Jan 2013 11:30:00 +0100\n" +
"Message-ID: <multi-1@example.org>\n" +
"MIME-Version: 1.0\n" +
"Content-Type: multipart/mixed; boundary=\"XYZ\"\n" +
"\n" +
"--XYZ\n" +
"Content-Type: text/html; charset=us-ascii\n" +
"\n" +
"<html><body><p>See the <b>report</b>.</p></body></html>\n" +
"--XYZ\n" +
"Content-Type: text/plain; name=\"report.txt\"\n" +
"Content-Disposition: attachment; filename=\"report.txt\"\n" +
"Content-Transfer-Encoding: base64\n" +
"\n" +
"cmVwb3J0IGJvZHk=\n" +
"--XYZ--\n";

		[Fact]
		public void ReceiveDownloadsEveryMessageOverPop3AndDeletesThemOnTheServer()
		{
			TransportServers.Ensure();
			ClearMailbox();
			// The file names returned here are the UIDLs used below to tell the two received
			// messages apart.
			string plainId = Deliver("1000.plain.test", PlainMessage);
			string multiId = Deliver("1001.multi.test", MultipartMessage);

			MailTransportProvider provider = NewProvider();
			IPOP3TransportAccount account = NewAccount(provider, TransportServers.Password);
			// With DeleteMessages set, both messages must be gone from new and cur once the
			// receive ends, so MailboxCount returns 0.
			account.DeleteMessages = true;
			object cookie = new object();
			List<IMessage> received = new List<IMessage>();
			List<TransportStatus> statuses = new List<TransportStatus>();
			// The cookie given to BeginReceive must come back on every MessageReceived event.
			provider.MessageReceived += delegate(object s, MessageProcessedEventArgs e) { Assert.Same(cookie, e.Cookie); received.Add(e.Message); };
			provider.TransportStatusChanged += delegate(object s, TransportStatusEventArgs e) { statuses.Add(e.Status); };

			ITransportResult result = TransportServers.Run(
				delegate(WaitCallback cb) { return provider.BeginReceive(account, cb, cookie); },
				provider.EndReceive);

			Assert.Null(result.GeneralFailureReason);
			Assert.Equal(2, received.Count);
			IMessage plain = received.Find(delegate(IMessage m) { return m.UIDL == plainId; });
			IMessage multi = received.Find(delegate(IMessage m) { return m.UIDL == multiId; });
			Assert.NotNull(plain);
			Assert.NotNull(multi);

			Assert.Equal("Gr\u00fc\u00dfe aus Berlin", plain.Subject);
			Assert.Equal("alice@example.org", plain.From.EmailAddress);
			Assert.Equal(account.Id, plain.AccountId);
			// DateSent is converted to UTC before the comparison, so the check does not depend on
			// the machine's time zone.
			Assert.Equal(new DateTime(2013, 1, 1, 10, 0, 0, DateTimeKind.Utc), plain.DateSent.ToUniversalTime());
			Assert.Contains("First line of the plain message.", plain.Contents[0].Data);

			Assert.Equal("Report attached", multi.Subject);
			Assert.Equal("carol@example.org", multi.Cc[0].EmailAddress);
			Assert.Contains("<b>report</b>", multi.Contents[0].Data);
			Assert.Equal(1, multi.Attachments.Count);
			Assert.Equal("report.txt", multi.Attachments[0].FileName);
			Assert.Equal("report body", Encoding.ASCII.GetString(multi.Attachments[0].Data));

			Assert.Equal(TransportStatus.Start, statuses[0]);
			Assert.Equal(TransportStatus.Stop, statuses[statuses.Count - 1]);
			Assert.Equal(0, MailboxCount());
		}

		[Fact]
		public void ReceiveReadsBodiesInTheirDeclaredCharset()
		{
			TransportServers.Ensure();
			ClearMailbox();
			// The Latin-1 message is quoted-printable with encoded words in From and Subject; the
			// second is base64 HTML in UTF-8, so each body has to be decoded in its own declared
			// charset.
			Deliver("1100.latin1.test",
"From: =?ISO-8859-1?Q?J=FCrgen_M=FCller?= <juergen@example.org>\n" +
"To: tester@localhost\n" +
"Subject: =?ISO-8859-1?Q?Latin-1_aus_K=F6ln?=\n" +
"MIME-Version: 1.0\n" +
"Content-Type: text/plain; charset=iso-8859-1\n" +
"Content-Transfer-Encoding: quoted-printable\n" +
"\n" +
"Gr=FC=DFe aus K=F6ln\n");
			Deliver("1101.utf8.test",
"From: alice@example.org\n" +
"To: tester@localhost\n" +
"Subject: UTF-8\n" +
"MIME-Version: 1.0\n" +
"Content-Type: text/html; charset=utf-8\n" +
"Content-Transfer-Encoding: base64\n" +
"\n" +
Convert.ToBase64String(Encoding.UTF8.GetBytes("<p>\u0141\u00f3d\u017a \u20ac</p>")) + "\n");

			MailTransportProvider provider = NewProvider();
			IPOP3TransportAccount account = NewAccount(provider, TransportServers.Password);
			List<IMessage> received = new List<IMessage>();
			provider.MessageReceived += delegate(object s, MessageProcessedEventArgs e) { received.Add(e.Message); };
			TransportServers.Run(delegate(WaitCallback cb) { return provider.BeginReceive(account, cb, null); }, provider.EndReceive);

			Assert.Equal(2, received.Count);
			IMessage latin = received.Find(delegate(IMessage m) { return m.Subject == "Latin-1 aus K\u00f6ln"; });
			IMessage utf8 = received.Find(delegate(IMessage m) { return m.Subject == "UTF-8"; });
			Assert.NotNull(latin);
			Assert.Equal("J\u00fcrgen M\u00fcller", latin.From.Name);
			Assert.Equal("juergen@example.org", latin.From.EmailAddress);
			Assert.Contains("Gr\u00fc\u00dfe aus K\u00f6ln", latin.Contents[0].Data);
			Assert.Contains("\u0141\u00f3d\u017a \u20ac", utf8.Contents[0].Data);
		}

		[Fact]
		public void ReceiveAsksForThePasswordWhenTheServerRefusesTheLogin()
		{
			TransportServers.Ensure();
			ClearMailbox();
			Deliver("2000.auth.test", PlainMessage);

			MailTransportProvider provider = NewProvider();
			// The wrong password makes the server refuse the login. The handler must be asked
			// exactly once, supply the right user and password, and set Handled so the receive
			// goes on.
			IPOP3TransportAccount account = NewAccount(provider, "wrong password");
			int asked = 0;
			List<IMessage> received = new List<IMessage>();
			provider.MessageReceived += delegate(object s, MessageProcessedEventArgs e) { received.Add(e.Message); };
			provider.AuthenticationRequired += delegate(object s, AuthenticationRequiredEventArgs e)
			{
				asked++;
				e.User = TransportServers.User;
				e.Password = TransportServers.Password;
				e.Handled = true;
			};

			ITransportResult result = TransportServers.Run(
				delegate(WaitCallback cb) { return provider.BeginReceive(account, cb, null); },
				provider.EndReceive);

			Assert.Null(result.GeneralFailureReason);
			Assert.Equal(1, asked);
			Assert.Equal(1, received.Count);
			// DeleteMessages is not set on this account, and the test expects the message to stay
			// on the server.
			Assert.Equal(1, MailboxCount());
		}

		[Fact]
		public void ReceiveFetchesOnlyTheMessagesTheListenerPicksAndKeepsTheirIdsAcrossSessions()
		{
			TransportServers.Ensure();
			ClearMailbox();
			Deliver("3000.first.test", PlainMessage);

			MailTransportProvider provider = NewProvider();
			IPOP3TransportAccount account = NewAccount(provider, TransportServers.Password);
			// Messages stay on the server, so the second session lists both ids and the listener
			// has to leave out the one already stored.
			account.DeleteMessages = false;
			List<string> stored = new List<string>();
			List<IMessage> received = new List<IMessage>();
			provider.MessageReceived += delegate(object s, MessageProcessedEventArgs e) { received.Add(e.Message); stored.Add(e.Message.UIDL); };
			// the application asks for the ids it does not hold yet
			provider.AvailableMessagesChanged += delegate(object s, AvailableMessagesEventArgs e)
			{
				// Worked case: in the second session the server offers the first and the second
				// file names, stored holds only the first, so RetrieveIds holds just the second.
				StringCollection missing = new StringCollection();
				foreach (string id in e.MessageIds)
				{
					if (!stored.Contains(id))
						missing.Add(id);
				}
				e.RetrieveIds = missing;
			};

			TransportServers.Run(delegate(WaitCallback cb) { return provider.BeginReceive(account, cb, null); }, provider.EndReceive);
			Assert.Equal(1, received.Count);

			Deliver("3001.second.test", MultipartMessage);
			received.Clear();
			TransportServers.Run(delegate(WaitCallback cb) { return provider.BeginReceive(account, cb, null); }, provider.EndReceive);

			Assert.Equal(1, received.Count);
			Assert.Equal("3001.second.test", received[0].UIDL);
			// Both files remain, since nothing was deleted, giving a count of 2.
			Assert.Equal(2, MailboxCount());
		}

		[Fact]
		public void SendDeliversEachOutboxMessageOverSmtp()
		{
			TransportServers.Ensure();
			ContentPipelineSetup.Configure(db_); // sending stamps the application id of the database
			// Empties the SMTP server's delivery folder, so the folder afterwards holds only the
			// three messages sent here.
			foreach (string file in Directory.GetFiles(Path.Combine(TransportServers.SmtpDir, "new")))
				File.Delete(file);

			MailTransportProvider provider = NewProvider();
			IPOP3TransportAccount account = NewAccount(provider, TransportServers.Password);
			// With no authentication info the SMTP session is expected to send without a login.
			account.OutgoingServer.AuthenticationInfo = null;

			// The random tag makes each subject unique, and the delivered files are found by
			// subject below.
			string tag = Guid.NewGuid().ToString("N");
			Velnelin.Core.Message first = new Velnelin.Core.Message();
			first.From = new MessageRecipient("tester@localhost", "Tester");
			first.To.Add(new MessageRecipient("dave@example.org", "Dave"));
			first.To.Add(new MessageRecipient("frank@example.org"));
			first.Cc.Add(new MessageRecipient("erin@example.org"));
			first.Subject = "Gr\u00fc\u00dfe " + tag;
			first.Contents.Add(MessageContent.CreateHtml("<html><body><p>Hello <b>Dave</b></p></body></html>"));
			Velnelin.Core.Message second = new Velnelin.Core.Message();
			second.From = new MessageRecipient("tester@localhost", "Tester");
			second.To.Add(new MessageRecipient("gina@example.org"));
			second.Subject = "Second " + tag;
			second.InResponseTo = "<earlier@example.org>";
			second.Contents.Add(MessageContent.CreateHtml("<p>Second body</p>"));
			// The third message has no content at all, and sending it must still succeed and raise
			// MessageSent.
			Velnelin.Core.Message empty = new Velnelin.Core.Message();
			empty.From = new MessageRecipient("tester@localhost", "Tester");
			empty.To.Add(new MessageRecipient("gina@example.org"));
			empty.Subject = "Empty " + tag;
			MessageCollection messages = new MessageCollection();
			messages.Add(first);
			messages.Add(second);
			messages.Add(empty);

			List<IMessage> sent = new List<IMessage>();
			provider.MessageSent += delegate(object s, MessageProcessedEventArgs e) { sent.Add(e.Message); };

			ITransportResult result = TransportServers.Run(
				delegate(WaitCallback cb) { return provider.BeginSend(account, messages, cb, null); },
				provider.EndSend);

			// A null result means success; on failure the assertion message shows the general
			// failure reason.
			Assert.True(result == null, result == null ? "" : result.GeneralFailureReason);
			Assert.Equal(3, sent.Count);
			Assert.NotEqual(first.MessageId, second.MessageId);

			Dictionary<string, MimeKit.MimeMessage> delivered = new Dictionary<string, MimeKit.MimeMessage>();
			foreach (string file in Directory.GetFiles(Path.Combine(TransportServers.SmtpDir, "new")))
			{
				MimeKit.MimeMessage m = MimeKit.MimeMessage.Load(file);
				delivered[m.Subject] = m;
			}
			Assert.Equal(3, delivered.Count);

			MimeKit.MimeMessage one = delivered["Gr\u00fc\u00dfe " + tag];
			// The stored MessageId keeps its angle brackets, while MimeKit's MessageId leaves them
			// out, hence the brackets added for the comparison.
			Assert.Equal("<" + one.MessageId + ">", first.MessageId);
			Assert.Equal("tester@localhost", ((MimeKit.MailboxAddress)one.From[0]).Address);
			Assert.Equal(new string[] { "dave@example.org", "frank@example.org" }, AddressesOf(one.To));
			Assert.Equal(new string[] { "erin@example.org" }, AddressesOf(one.Cc));
			Assert.Contains("<b>Dave</b>", one.HtmlBody);
			Assert.NotNull(one.Headers["X-Velnelin-Id"]);
			Assert.Null(one.InReplyTo);

			MimeKit.MimeMessage two = delivered["Second " + tag];
			Assert.Equal("<" + two.MessageId + ">", second.MessageId);
			Assert.Equal(new string[] { "gina@example.org" }, AddressesOf(two.To));
			// InResponseTo is sent as In-Reply-To, which MimeKit reads without its angle brackets.
			Assert.Equal("earlier@example.org", two.InReplyTo);
			Assert.Contains("Second body", two.HtmlBody);
			Assert.DoesNotContain("Second body", delivered["Empty " + tag].ToString());
		}

		[Fact]
		public void SendLogsInWithTheIncomingCredentialsWhenTheAccountReusesThem()
		{
			TransportServers.Ensure();
			ContentPipelineSetup.Configure(db_); // sending stamps the application id of the database
			MailTransportProvider provider = NewProvider();

			// the POP3 login is reused for SMTP: accepted
			IPOP3TransportAccount account = NewAccount(provider, TransportServers.Password);
			account.OutgoingServer.AuthenticationInfo = new ReuseOtherAuthentication();
			// This test does not clear the SMTP folder, so the random subject keeps files from
			// earlier runs from meeting the delivered and not-delivered checks.
			string subject = "Authenticated " + Guid.NewGuid().ToString("N");
			ITransportResult result = SendOne(provider, account, subject);
			Assert.True(result == null, result == null ? "" : result.GeneralFailureReason);
			Assert.True(DeliveredSubjects().Contains(subject));

			// a wrong POP3 password makes the SMTP login fail: the send reports it
			account = NewAccount(provider, "wrong password");
			account.OutgoingServer.AuthenticationInfo = new ReuseOtherAuthentication();
			subject = "Refused " + Guid.NewGuid().ToString("N");
			result = SendOne(provider, account, subject);
			// With the reused POP3 login wrong, the SMTP login fails, the result is not null, it
			// carries a reason, and the message is not delivered.
			Assert.NotNull(result);
			Assert.False(string.IsNullOrEmpty(result.GeneralFailureReason));
			Assert.False(DeliveredSubjects().Contains(subject));
		}

		/// <summary>
		/// Sends one HTML message and returns EndSend's result, null when the send succeeded.
		/// </summary>
		static ITransportResult SendOne(MailTransportProvider provider, IPOP3TransportAccount account, string subject)
		{
			Velnelin.Core.Message message = new Velnelin.Core.Message();
			message.From = new MessageRecipient("tester@localhost");
			message.To.Add(new MessageRecipient("dave@example.org"));
			message.Subject = subject;
			message.Contents.Add(MessageContent.CreateHtml("<p>Body</p>"));
			MessageCollection messages = new MessageCollection();
			messages.Add(message);
			// the application always listens (the send control subscribes)
			EventHandler<MessageProcessedEventArgs> sent = delegate { };
			provider.MessageSent += sent;
			try
			{
				return TransportServers.Run(
					delegate(WaitCallback cb) { return provider.BeginSend(account, messages, cb, null); },
					provider.EndSend);
			}
			finally
			{
				// The handler is removed in finally, so repeated sends on the same provider do not
				// pile up subscriptions, even when Run fails.
				provider.MessageSent -= sent;
			}
		}

		static List<string> DeliveredSubjects()
		{
			List<string> subjects = new List<string>();
			foreach (string file in Directory.GetFiles(Path.Combine(TransportServers.SmtpDir, "new")))
				subjects.Add(MimeKit.MimeMessage.Load(file).Subject);
			return subjects;
		}

		/// <summary>
		/// Takes only the mailbox addresses of the list, in their order, leaving out group entries.
		/// </summary>
		static string[] AddressesOf(MimeKit.InternetAddressList list)
		{
			List<string> result = new List<string>();
			foreach (MimeKit.MailboxAddress address in list.Mailboxes)
				result.Add(address.Address);
			return result.ToArray();
		}

		[Fact]
		public void AccountsComeBackFromWhatTheyWrite()
		{
			MailTransportProvider provider = NewProvider();
			IPOP3TransportAccount account = NewAccount(provider, TransportServers.Password);
			account.Active = false;
			account.OutgoingServer.AuthenticationInfo = new ReuseOtherAuthentication();

			// Serialize and CreateAccount with the serialized data must rebuild the same account:
			// its Id, name, inactive state, address, port, user and the reused SMTP login.
			IPOP3TransportAccount copy = (IPOP3TransportAccount)provider.CreateAccount(TransportAccountId.POP3, account.Serialize());

			Assert.Equal(account.Id, copy.Id);
			Assert.Equal("Local test account", copy.Name);
			Assert.False(copy.Active);
			Assert.Equal("tester@localhost", copy.EmailAddress);
			Assert.Equal(TransportServers.Pop3Port, copy.IncomingServer.Port);
			Assert.Equal(TransportServers.User, copy.IncomingServer.AuthenticationInfo.User);
			Assert.IsAssignableFrom<IReuseOtherAuthentication>(copy.OutgoingServer.AuthenticationInfo);

			// a preset account (Gmail) is recreated as that preset
			ITransportAccountDescription gmail = null;
			// Keeps the identity of the last description mentioning Gmail; it stays null, and
			// fails the assertion, when there is none.
			foreach (ITransportAccountDescription d in provider.AccountDescriptions)
			{
				if (d.Description.Contains("Gmail"))
					gmail = d.Identity;
			}
			Assert.NotNull(gmail);
			ITransportAccount preset = provider.CreateAccount(gmail);
			preset.Name = "Gmail at home";
			// Rebuilt from its serialized data under the preset's identity, the account must come
			// back as a predefined account that still has the preset's server.
			ITransportAccount presetCopy = provider.CreateAccount(gmail, preset.Serialize());
			Assert.Equal("Gmail", ((IPredefinedTransportAccount)presetCopy).ProviderName);
			Assert.Equal("Gmail at home", presetCopy.Name);
			Assert.Equal(preset.Id, presetCopy.Id);
			Assert.Equal(((IPOP3TransportAccount)preset).IncomingServer.Address, ((IPOP3TransportAccount)presetCopy).IncomingServer.Address);
		}

		[Fact]
		public void SendReceiveThroughTheTransportManagerRunsThePop3Download()
		{
			TransportServers.Ensure();
			ClearMailbox();
			Deliver("4000.manager.test", PlainMessage);

			ConfigurationManager config = TransportServers.NewConfiguration();
			MailTransportProvider provider = config.PluginContext.GetPlugin<MailTransportProvider>();
			IPOP3TransportAccount account = NewAccount(provider, TransportServers.Password);
			// The manager's receive control wraps the provider, and its events must name the
			// control itself as sender.
			TransportReceiveControl control = new TransportManager(config).ReceiveMail(account);
			Assert.NotNull(control);

			List<IMessage> received = new List<IMessage>();
			List<TransportStatus> statuses = new List<TransportStatus>();
			ManualResetEvent done = new ManualResetEvent(false);
			control.MessageReceived += delegate(object s, MessageProcessedEventArgs e) { Assert.Same(control, s); received.Add(e.Message); };
			control.TransportStatusChanged += delegate(object s, TransportStatusEventArgs e) { statuses.Add(e.Status); };
			control.ReceiveCompleted += delegate { done.Set(); };
			control.Start();

			// ReceiveCompleted is raised on another thread, so the test blocks up to 60 seconds on
			// the event it sets.
			Assert.True(done.WaitOne(60000), "the receive did not complete");
			Assert.Null(control.Result.GeneralFailureReason);
			Assert.Equal(1, received.Count);
			Assert.Equal("4000.manager.test", received[0].UIDL);
			Assert.Equal(account.Id, received[0].AccountId);
			Assert.Equal(TransportStatus.Start, statuses[0]);
			Assert.Equal(TransportStatus.Stop, statuses[statuses.Count - 1]);
		}

		[Fact]
		public void StoppingAReceiveEndsItEarlyWithAReason()
		{
			TransportServers.Ensure();
			ClearMailbox();
			// Forty copies of the multipart message give the receive enough work that Stop arrives
			// while messages are still being fetched.
			for (int i = 0; i < 40; i++)
				Deliver(string.Format("{0}.stop.test", 5000 + i), MultipartMessage);

			ConfigurationManager config = TransportServers.NewConfiguration();
			MailTransportProvider provider = config.PluginContext.GetPlugin<MailTransportProvider>();
			IPOP3TransportAccount account = NewAccount(provider, TransportServers.Password);
			TransportReceiveControl control = new TransportManager(config).ReceiveMail(account);
			int received = 0;
			ManualResetEvent done = new ManualResetEvent(false);
			ManualResetEvent first = new ManualResetEvent(false);
			// Events arrive on the receive thread, hence the Interlocked count; the first message
			// also releases the wait below.
			control.MessageReceived += delegate { Interlocked.Increment(ref received); first.Set(); };
			control.ReceiveCompleted += delegate { done.Set(); };
			control.Start();
			Assert.True(first.WaitOne(60000), "no message arrived");
			control.Stop();

			Assert.True(done.WaitOne(60000), "the receive did not end");
			Assert.False(string.IsNullOrEmpty(control.Result.GeneralFailureReason));
			// If Stop had no effect, all 40 messages would arrive and received < 40 would fail.
			Assert.True(received < 40, received + " messages were received");
		}

		[Fact]
		public void TheAccountDialogCreatesAPop3AccountAndEditsIt()
		{
			MailTransportProvider provider = NewProvider();
			AccountConfigController controller = new AccountConfigController(new AccountManager());
			IPOP3TransportAccount account = (IPOP3TransportAccount)provider.CreateAccount(TransportAccountId.POP3);
			account.Name = "Account #1";

			// new account: the wizard, filled in and finished with Next
			TransportServers.DriveDialog(delegate(Form f)
			{
				TransportServers.Field(f, "txtEmail").Text = "me@example.org";
				TransportServers.Field(f, "txtPOP3Server").Text = "pop.example.org";
				TransportServers.Field(f, "txtPOP3User").Text = "me";
				TransportServers.Field(f, "txtSMTPServer").Text = "smtp.example.org";
				// Clicks Next at most six times while the form is visible, with DoEvents after
				// each click so the wizard handles it before the next one.
				for (int i = 0; i < 6 && f.Visible; i++)
				{
					((Button)TransportServers.Field(f, "btnNext")).PerformClick();
					System.Windows.Forms.Application.DoEvents();
				}
			});
			IPOP3TransportAccount created = (IPOP3TransportAccount)provider.Configure(account, controller, AccountConfigMode.Create);

			Assert.NotNull(created);
			Assert.Equal(account.Id, created.Id);
			Assert.Equal("Account #1", created.Name);
			Assert.Equal("me@example.org", created.EmailAddress);
			Assert.Equal("pop.example.org", created.IncomingServer.Address);
			// No port was typed, so 110, the standard POP3 port, is expected as the default.
			Assert.Equal(110, created.IncomingServer.Port);
			Assert.Equal("me", created.IncomingServer.AuthenticationInfo.User);
			Assert.Equal("smtp.example.org", created.OutgoingServer.Address);
			Assert.True(created.Active);

			// editing shows the stored values and keeps the change
			string shownEmail = null, shownServer = null;
			TransportServers.DriveDialog(delegate(Form f)
			{
				shownEmail = TransportServers.Field(f, "txtEmail").Text;
				shownServer = TransportServers.Field(f, "txtPOP3Server").Text;
				TransportServers.Field(f, "txtAccountName").Text = "Work mail";
				// SMTP needs its own login
				((DevExpress.XtraEditors.CheckEdit)TransportServers.Field(f, "chkSMTPAuthentication")).Checked = true;
				((DevExpress.XtraEditors.CheckEdit)TransportServers.Field(f, "chkSMTPAccount")).Checked = true;
				TransportServers.Field(f, "txtSMTPUser").Text = "smtp-user";
				((DevExpress.XtraEditors.CheckEdit)TransportServers.Field(f, "chkSMTPSavePassword")).Checked = true;
				TransportServers.Field(f, "txtSMTPPass").Text = "smtp-pass";
				((Button)TransportServers.Field(f, "btnOk")).PerformClick();
			});
			IPOP3TransportAccount edited = (IPOP3TransportAccount)provider.Configure(created, controller, AccountConfigMode.Config);

			Assert.Equal("me@example.org", shownEmail);
			Assert.Equal("pop.example.org", shownServer);
			Assert.Equal("Work mail", edited.Name);
			// The account passed in keeps its old name, so Configure in Config mode returns the
			// changed settings as a new account object.
			Assert.Equal("Account #1", created.Name);
			IPlainAuthentication smtpLogin = Assert.IsAssignableFrom<IPlainAuthentication>(edited.OutgoingServer.AuthenticationInfo);
			Assert.Equal("smtp-user", smtpLogin.User);
			Assert.Equal("smtp-pass", smtpLogin.Pass);

			// the remembered password shows as such, and once it is not to be remembered it is not stored
			bool shownSaved = false;
			TransportServers.DriveDialog(delegate(Form f)
			{
				DevExpress.XtraEditors.CheckEdit save = (DevExpress.XtraEditors.CheckEdit)TransportServers.Field(f, "chkSMTPSavePassword");
				shownSaved = save.Checked;
				save.Checked = false;
				((Button)TransportServers.Field(f, "btnOk")).PerformClick();
			});
			IPOP3TransportAccount forgotten = (IPOP3TransportAccount)provider.Configure(edited, controller, AccountConfigMode.Config);
			Assert.True(shownSaved);
			// With save-password unchecked, the SMTP login comes back with an empty password.
			Assert.Equal("", ((IPlainAuthentication)forgotten.OutgoingServer.AuthenticationInfo).Pass);

			// switched to reusing the POP3 login, the other radio choice goes off
			bool accountStillChecked = true;
			TransportServers.DriveDialog(delegate(Form f)
			{
				((DevExpress.XtraEditors.CheckEdit)TransportServers.Field(f, "chkSMTPUsePOP")).Checked = true;
				accountStillChecked = ((DevExpress.XtraEditors.CheckEdit)TransportServers.Field(f, "chkSMTPAccount")).Checked;
				((Button)TransportServers.Field(f, "btnOk")).PerformClick();
			});
			edited = (IPOP3TransportAccount)provider.Configure(edited, controller, AccountConfigMode.Config);
			// Checking the reuse-POP3 choice must uncheck the own-login choice, and the account
			// then holds reuse authentication for SMTP.
			Assert.False(accountStillChecked);
			Assert.IsAssignableFrom<IReuseOtherAuthentication>(edited.OutgoingServer.AuthenticationInfo);
		}

		[Fact]
		public void TheAccountDialogSetsUpAGmailAccountFromItsAddress()
		{
			MailTransportProvider provider = NewProvider();
			ITransportAccountDescription gmail = null;
			foreach (ITransportAccountDescription d in provider.AccountDescriptions)
			{
				if (d.Description.Contains("Gmail"))
					gmail = d.Identity;
			}
			ITransportAccount account = provider.CreateAccount(gmail);

			TransportServers.DriveDialog(delegate(Form f)
			{
				// Only the address is typed on the fast-track page; the preset has to supply the
				// account name, the server, port 995 with SSL and the reused SMTP login.
				TransportServers.Field(f, "txtFastTrackEmail").Text = "john.smith@gmail.com";
				((Button)TransportServers.Field(f, "btnNext")).PerformClick();
			});
			IPOP3TransportAccount created = (IPOP3TransportAccount)provider.Configure(account, new AccountConfigController(new AccountManager()), AccountConfigMode.Create);

			Assert.NotNull(created);
			Assert.Equal("Gmail Account", created.Name);
			Assert.Equal("john.smith@gmail.com", created.EmailAddress);
			Assert.Equal("john.smith@gmail.com", created.IncomingServer.AuthenticationInfo.User);
			Assert.Equal("pop.gmail.com", created.IncomingServer.Address);
			Assert.Equal(995, created.IncomingServer.Port);
			Assert.True(created.IncomingServer.UseSSL);
			Assert.IsAssignableFrom<IReuseOtherAuthentication>(created.OutgoingServer.AuthenticationInfo);
		}
	}

	/// <summary>
	/// Accounts made through the account manager are saved in the settings store and come back
	/// on the next start, over the program's persistence plugins.
	/// </summary>
	[Collection("Persistence")]
	public class TransportAccountStoreTests
	{
		/// <summary>
		/// Shared through the "Persistence" collection; each test reopens it in finally, after
		/// running on its own plugin list.
		/// </summary>
		readonly PersistenceFixture fixture_;

		public TransportAccountStoreTests(PersistenceFixture fixture)
		{
			fixture_ = fixture;
		}

		/// <summary>
		/// Builds the plugin list a start of the program uses, optionally without the mail
		/// transport, and returns an account manager initialised from the settings store.
		/// </summary>
		AccountManager Start(bool withMail = true)
		{
			TransportServers.HookLogging();
			PluginInfo[] plugins = new PluginInfo[] {
				new PluginInfo("Data Access Provider", typeof(Velnelin.Providers.Persistence.Storage.SQLCompact.SqlCompactPersistenceStorageProvider)),
				new PluginInfo("Persistence Provider", typeof(Velnelin.Providers.Persistence.SQLCompact.SqlCompactPersistenceProvider)),
				new PluginInfo("User Data Provider", typeof(Velnelin.Providers.DataProviders.UserDataProvider)),
				new PluginInfo("Settings Data Provider", typeof(Velnelin.Providers.DataProviders.UserDefinedDataProvider)),
				new PluginInfo("E-mail Transport Provider", typeof(MailTransportProvider)),
				new PluginInfo("RSS Transport Provider", typeof(RSSTransportProvider)) };
			// Array.FindAll drops the mail transport when withMail is false, so that start knows
			// only RSS accounts.
			ConfigurationManager.Plugins = Array.FindAll(plugins, p => withMail || p.Type != typeof(MailTransportProvider));
			ConfigurationManager config = new ConfigurationManager();
			config.PluginContext.CurrentUser = fixture_.Context.CurrentUser;
			AccountManager accounts = new AccountManager();
			accounts.Initialize(config);
			return accounts;
		}

		[Fact]
		public void AccountsAreSavedAndComeBackOnTheNextStart()
		{
			Guid pop3Id, gmailId, rssId;
			try
			{
				AccountManager accounts = Start();
				// A copy of Accounts is enumerated because DeleteAccount changes the collection
				// that is being deleted from.
				foreach (ITransportAccount old in new List<ITransportAccount>(accounts.Accounts))
					accounts.DeleteAccount(old);

				IPOP3TransportAccount pop3 = (IPOP3TransportAccount)accounts.CreateAccount(TransportAccountId.POP3);
				pop3.Name = "Home";
				pop3.EmailAddress = "me@example.org";
				pop3.IncomingServer.Address = "pop.example.org";
				pop3.IncomingServer.AuthenticationInfo.User = "me";
				pop3.IncomingServer.AuthenticationInfo.SavePassword = true;
				pop3.IncomingServer.AuthenticationInfo.Pass = "pw";
				pop3.OutgoingServer.AuthenticationInfo = new PopBeforeSmtpAuthentication();
				pop3.DeleteMessages = true;
				pop3Id = pop3.Id;

				ITransportAccountDescription gmailDescription = null;
				foreach (ITransportAccountDescription d in accounts.AccountDescriptions)
				{
					if (d.Description.Contains("Gmail"))
						gmailDescription = d.Identity;
				}
				ITransportAccount gmail = accounts.CreateAccount(gmailDescription);
				gmail.Name = "Gmail";
				gmailId = gmail.Id;

				IRSSTransportAccount rss = (IRSSTransportAccount)accounts.CreateAccount(TransportAccountId.RSS);
				rss.Name = "News";
				rss.Server = "http://news.example.org/rss.xml";
				rss.Active = false;
				rssId = rss.Id;

				accounts.DefaultAccount = gmail;
				accounts.SaveAccounts();

				// the next start
				DbPersistenceTransaction.StaticDispose();
				AccountManager again = Start();

				// The older accounts were deleted before saving, so exactly the three made here
				// must come back.
				Assert.Equal(3, again.Count);
				IPOP3TransportAccount pop3Back = (IPOP3TransportAccount)again.FindById(pop3Id);
				Assert.Equal("Home", pop3Back.Name);
				Assert.Equal("me@example.org", pop3Back.EmailAddress);
				Assert.Equal("pop.example.org", pop3Back.IncomingServer.Address);
				Assert.Equal("me", pop3Back.IncomingServer.AuthenticationInfo.User);
				Assert.Equal("pw", pop3Back.IncomingServer.AuthenticationInfo.Pass);
				Assert.IsAssignableFrom<IPBSAuthentication>(pop3Back.OutgoingServer.AuthenticationInfo);
				Assert.True(pop3Back.DeleteMessages);
				Assert.False(pop3Back is IPredefinedTransportAccount);

				ITransportAccount gmailBack = again.FindById(gmailId);
				Assert.Equal("Gmail", ((IPredefinedTransportAccount)gmailBack).ProviderName);
				Assert.Equal("pop.gmail.com", ((IPOP3TransportAccount)gmailBack).IncomingServer.Address);
				Assert.IsAssignableFrom<IReuseOtherAuthentication>(((IPOP3TransportAccount)gmailBack).OutgoingServer.AuthenticationInfo);
				// Assert.Same shows the default account is restored as the same object that
				// FindById returns.
				Assert.Same(gmailBack, again.DefaultAccount);

				IRSSTransportAccount rssBack = (IRSSTransportAccount)again.FindRssAccount("http://news.example.org/rss.xml");
				Assert.Equal(rssId, rssBack.Id);
				Assert.Equal("News", rssBack.Name);
				Assert.False(rssBack.Active);
			}
			finally
			{
				// Runs even when an assertion fails, so the other tests of the collection start
				// from a reopened database after the plugin list set here.
				fixture_.Reopen();
			}
		}
		[Fact]
		public void AnAccountWhoseTransportIsNotLoadedIsKeptWhenTheOthersAreSaved()
		{
			try
			{
				AccountManager accounts = Start();
				foreach (ITransportAccount old in new List<ITransportAccount>(accounts.Accounts))
					accounts.DeleteAccount(old);
				ITransportAccount pop3 = accounts.CreateAccount(TransportAccountId.POP3);
				pop3.Name = "Home";
				IRSSTransportAccount rss = (IRSSTransportAccount)accounts.CreateAccount(TransportAccountId.RSS);
				rss.Name = "News";
				rss.Server = "http://news.example.org/rss.xml";
				accounts.SaveAccounts();

				// a start without the mail transport saves the accounts it has
				DbPersistenceTransaction.StaticDispose();
				// This start loads only the RSS account, and saving from it must not drop the
				// stored POP3 account it cannot read.
				AccountManager rssOnly = Start(false);
				Assert.Equal(1, rssOnly.Count);
				rssOnly.SaveAccounts();

				DbPersistenceTransaction.StaticDispose();
				AccountManager again = Start();
				// With the mail transport back, both accounts, including the POP3 one kept through
				// the RSS-only save, must be there.
				Assert.Equal(2, again.Count);
				Assert.Equal("Home", again.FindById(pop3.Id).Name);
			}
			finally
			{
				fixture_.Reopen();
			}
		}
	}

	/// <summary>
	/// The mail transport offers the POP3 accounts of a Thunderbird profile for import (HOME points
	/// at a made-up Thunderbird installation).
	/// </summary>
	[Collection("HOME")]
	public class TransportAccountImportTests
	{
		[Fact]
		public void ThunderbirdPop3AccountsAreOfferedAsMailAccounts()
		{
			using (ThunderbirdProfileFixture tb = new ThunderbirdProfileFixture())
			{
				TransportServers.HookLogging();
				MailTransportProvider provider = new MailTransportProvider();
				provider.Initialize(new PluginContext());

				IAccountImportAction[] actions;
				// HOME is pointed at the fixture's made-up profile only around ImportAccounts and
				// restored in finally, even when the import throws.
				string old = Environment.GetEnvironmentVariable("HOME");
				Environment.SetEnvironmentVariable("HOME", tb.Home);
				try
				{
					actions = provider.ImportAccounts();
				}
				finally
				{
					Environment.SetEnvironmentVariable("HOME", old);
				}

				// The import action is found by its display name; Array.Find returns null when it
				// is missing.
				IAccountImportAction thunderbird = Array.Find(actions, delegate(IAccountImportAction a) { return a.Name == "Import Thunderbird Accounts"; });
				Assert.NotNull(thunderbird);
				ITransportAccount[] accounts = thunderbird.Execute();
				Assert.Equal(1, accounts.Length);

				IPOP3TransportAccount account = (IPOP3TransportAccount)accounts[0];
				Assert.Equal("jane@example.com", account.Name);
				Assert.Equal("Jane Doe", account.HumanReadableUserName);
				Assert.Equal("jane@example.com", account.EmailAddress);
				Assert.True(account.Active);
				Assert.Equal("pop.example.com", account.IncomingServer.Address);
				Assert.Equal(995, account.IncomingServer.Port);
				Assert.True(account.IncomingServer.UseSSL);
				Assert.Equal("jane", account.IncomingServer.AuthenticationInfo.User);
				Assert.Equal("smtp.example.com", account.OutgoingServer.Address);
				Assert.Equal(587, account.OutgoingServer.Port);
				// the SMTP login is the POP3 login, so the account reuses it
				Assert.IsAssignableFrom<IReuseOtherAuthentication>(account.OutgoingServer.AuthenticationInfo);
			}
		}
	}

	[CollectionDefinition("TransportServers", DisableParallelization = true)]
	public class TransportServersCollection
	{
	}

	/// <summary>
	/// The local POP3, SMTP and HTTP servers of tests/transport-servers.sh; they are started when
	/// their ports are closed. Hosts and ports come from the VELNELIN_TEST_* settings.
	/// </summary>
	static class TransportServers
	{
		public const string Host = "127.0.0.1";
		public const string User = "tester";
		public const string Password = "secret";

		/// <summary>
		/// Guards logging_ and the server start, since test classes in different collections can
		/// run at the same time.
		/// </summary>
		static readonly object lock_ = new object();
		static bool logging_;

		/// <summary>
		/// Sets up the application's logger, as the program does at start.
		/// </summary>
		public static void HookLogging()
		{
			lock (lock_)
			{
				// BugTracker.Hook is called once per process, however many tests call HookLogging.
				if (!logging_)
					BugTracker.Hook();
				logging_ = true;
			}
		}

		/// <summary>
		/// Read from the environment on every access, falling back to the default when the variable
		/// is unset or empty.
		/// </summary>
		public static string Root { get { return Setting("VELNELIN_TEST_SERVERS", "/tmp/velnelin-test-servers"); } }
		/// <summary>
		/// int.Parse throws FormatException when the variable holds something that is not a number.
		/// </summary>
		public static int Pop3Port { get { return int.Parse(Setting("VELNELIN_TEST_POP3_PORT", "11110")); } }
		public static int SmtpPort { get { return int.Parse(Setting("VELNELIN_TEST_SMTP_PORT", "10025")); } }
		public static int HttpPort { get { return int.Parse(Setting("VELNELIN_TEST_HTTP_PORT", "18080")); } }
		public static string Maildir { get { return Path.Combine(Root, "mail", User, "Maildir"); } }
		public static string SmtpDir { get { return Path.Combine(Root, "smtp"); } }
		public static string WwwDir { get { return Path.Combine(Root, "www"); } }

		public static void Ensure()
		{
			lock (lock_)
			{
				// Returns at once when all three ports accept a connection; && stops probing at
				// the first closed port.
				if (Open(Pop3Port) && Open(SmtpPort) && Open(HttpPort))
					return;
				string script = FindScript();
				// Runs the script with "start" through bash under the lock, so two tests cannot
				// start the servers at once; it waits up to 60 seconds and requires exit code 0.
				ProcessStartInfo info = new ProcessStartInfo("bash", "\"" + script + "\" start");
				info.UseShellExecute = false;
				using (Process p = Process.Start(info))
				{
					p.WaitForExit(60000);
					Assert.Equal(0, p.ExitCode);
				}
			}
		}

		/// <summary>
		/// Runs one Begin/End pair and waits for its completion callback.
		/// </summary>
		public static ITransportResult Run(Func<WaitCallback, IAbortableAsyncResult> begin, Func<IAbortableAsyncResult, ITransportResult> end)
		{
			ManualResetEvent done = new ManualResetEvent(false);
			// The completion callback handed to begin only sets the event. end then reads the
			// result after the wait, and the wait fails the test after 60000 ms if the callback
			// never runs.
			IAbortableAsyncResult result = begin(delegate(object state) { done.Set(); });
			Assert.True(done.WaitOne(60000), "the operation did not complete");
			return end(result);
		}

		/// <summary>
		/// A configuration whose plugins are the two transports, as the program registers them.
		/// </summary>
		public static ConfigurationManager NewConfiguration()
		{
			HookLogging();
			// Replaces the static plugin list, so any ConfigurationManager made later without
			// setting it again sees only these two transports.
			ConfigurationManager.Plugins = new PluginInfo[] {
				new PluginInfo("E-mail Transport Provider", typeof(MailTransportProvider)),
				new PluginInfo("RSS Transport Provider", typeof(RSSTransportProvider)) };
			return new ConfigurationManager();
		}

		/// <summary>
		/// Runs act on the next modal dialog once it is shown; a dialog still open after that, or
		/// after an error, is closed so that the test does not hang.
		/// </summary>
		public static void DriveDialog(Action<Form> act)
		{
			System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
			timer.Interval = 500;
			// The timer is stopped and disposed on its first tick, 500 ms after Start, so act runs
			// at most once. A modal form has to be open by then.
			timer.Tick += delegate
			{
				timer.Stop();
				timer.Dispose();
				// Takes the first modal form among the open forms and returns after handling it,
				// so any other modal form is left alone.
				foreach (Form form in System.Windows.Forms.Application.OpenForms)
				{
					if (!form.Modal)
						continue;
					try
					{
						act(form);
					}
					finally
					{
						// Closing a dialog still visible after act or after an exception lets the
						// blocked Configure call return.
						if (form.Visible)
							form.Close();
					}
					return;
				}
			};
			timer.Start();
		}

		/// <summary>
		/// A control of the dialog, by its field name.
		/// </summary>
		public static Control Field(Form form, string name)
		{
			// Reads a private instance field through reflection; a misspelt name throws
			// NullReferenceException and a field that is not a Control throws
			// InvalidCastException.
			return (Control)form.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
		}

		static string Setting(string name, string def)
		{
			string value = Environment.GetEnvironmentVariable(name);
			return string.IsNullOrEmpty(value) ? def : value;
		}

		/// <summary>
		/// A port counts as open when a TCP connection succeeds; the connection is closed at once
		/// by the using block.
		/// </summary>
		static bool Open(int port)
		{
			try
			{
				using (TcpClient client = new TcpClient())
				{
					client.Connect(Host, port);
					return true;
				}
			}
			catch (SocketException)
			{
				return false;
			}
		}

		static string FindScript()
		{
			// Walks up from the base directory, checking tests/transport-servers.sh and then
			// transport-servers.sh in each directory, so the script is found from a build output
			// folder below the repository.
			for (DirectoryInfo dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory); dir != null; dir = dir.Parent)
			{
				string candidate = Path.Combine(dir.FullName, "tests", "transport-servers.sh");
				if (File.Exists(candidate))
					return candidate;
				candidate = Path.Combine(dir.FullName, "transport-servers.sh");
				if (File.Exists(candidate))
					return candidate;
			}
			throw new FileNotFoundException("tests/transport-servers.sh not found");
		}
	}
}
