// Stand-in for the nsoftware IP*Works SSL Htmlmailers (HTML SMTP) component, building the message with MimeKit and sending it with MailKit's SmtpClient.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using MailKit.Net.Smtp;
using MailKit.Security;
using MimeKit;

namespace nsoftware.IPWorksSSL
{
	public enum HtmlmailersSSLStartModes
	{
		sslAutomatic = 0,
		sslNone = 3
	}

	public class Htmlmailers : Component
	{
		const int SendFailed = 118;

		SmtpClient client_;
		CancellationTokenSource cancel_ = new CancellationTokenSource();
		readonly List<string> attachments_ = new List<string>();
		string messageHtml_ = "";
		string messageId_;

		public Htmlmailers()
		{
			MailServer = "";
			MailPort = 25;
			SSLStartMode = HtmlmailersSSLStartModes.sslAutomatic;
			User = "";
			Password = "";
			OtherHeaders = "";
			SendTo = "";
			Cc = "";
			BCc = "";
			Subject = "";
			MessageText = "";
			From = "";
			ReplyTo = "";
		}

		public Htmlmailers(IContainer container) : this()
		{
			if (container != null)
				container.Add(this);
		}

		public string MailServer { get; set; }
		public int MailPort { get; set; }
		public HtmlmailersSSLStartModes SSLStartMode { get; set; }
		public string User { get; set; }
		public string Password { get; set; }

		/// <summary>Extra headers, "Name: value" lines separated by CRLF.</summary>
		public string OtherHeaders { get; set; }

		/// <summary>Comma-separated recipient addresses.</summary>
		public string SendTo { get; set; }
		public string Cc { get; set; }
		public string BCc { get; set; }
		public string Subject { get; set; }
		public string From { get; set; }
		public string ReplyTo { get; set; }

		/// <summary>The plain text body; setting MessageHTML fills it with a text rendering of the HTML.</summary>
		public string MessageText { get; set; }

		public string MessageHTML
		{
			get { return messageHtml_; }
			set
			{
				messageHtml_ = value ?? "";
				MessageText = HtmlToText(messageHtml_);
			}
		}

		/// <summary>The id (without angle brackets) the next Send uses; a new one is made after each Send.</summary>
		public string MessageId
		{
			get
			{
				if (messageId_ == null)
				{
					string domain = "localhost";
					MailboxAddress from;
					if (MailboxAddress.TryParse(From ?? "", out from) && from.Domain.Length > 0)
						domain = from.Domain;
					messageId_ = Guid.NewGuid().ToString("N") + "@" + domain;
				}
				return messageId_;
			}
		}

		public bool Connected
		{
			get { return client_ != null && client_.IsConnected; }
		}

		/// <summary>Connects, and logs in when User is set.</summary>
		public void Connect()
		{
			if (Connected)
				Disconnect();

			client_ = new SmtpClient();
			SecureSocketOptions ssl = SecureSocketOptions.None;
			// Port 587 is treated like 25 and gets STARTTLS, whereas the real component's
			// automatic mode uses explicit TLS only on the standard plaintext port 25 and implicit
			// TLS elsewhere.
			if (SSLStartMode == HtmlmailersSSLStartModes.sslAutomatic)
				ssl = (MailPort == 25 || MailPort == 587) ? SecureSocketOptions.StartTls : SecureSocketOptions.SslOnConnect;
			try
			{
				client_.Connect(MailServer, MailPort, ssl, Token());
				if (!string.IsNullOrEmpty(User))
					client_.Authenticate(User, Password ?? "", Token());
			}
			catch (Exception ex)
			{
				throw Wrap(ex);
			}
		}

		public void Disconnect()
		{
			if (client_ == null)
				return;
			try
			{
				if (client_.IsConnected)
					client_.Disconnect(true, Token());
			}
			catch (Exception ex)
			{
				throw Wrap(ex);
			}
			finally
			{
				client_.Dispose();
				client_ = null;
			}
		}

		public void Interrupt()
		{
			cancel_.Cancel();
		}

		/// <summary>Adds a file to attach to the next message; the list is cleared after Send.</summary>
		public void AddAttachment(string fileName)
		{
			attachments_.Add(fileName);
		}

		/// <summary>Sends the message built from the properties, connecting first if needed.</summary>
		public void Send()
		{
			try
			{
				MimeMessage message = BuildMessage();
				if (!Connected)
					Connect();
				client_.Send(message, Token());
			}
			catch (Exception ex)
			{
				throw Wrap(ex);
			}
			finally
			{
				attachments_.Clear();
				messageId_ = null;
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && client_ != null)
			{
				client_.Dispose();
				client_ = null;
			}
			base.Dispose(disposing);
		}

		MimeMessage BuildMessage()
		{
			MimeMessage message = new MimeMessage();
			message.From.Add(InternetAddress.Parse(From));
			AddAddresses(message.To, SendTo);
			AddAddresses(message.Cc, Cc);
			AddAddresses(message.Bcc, BCc);
			AddAddresses(message.ReplyTo, ReplyTo);
			message.Subject = Subject ?? "";
			message.MessageId = MessageId;
			message.Date = DateTimeOffset.Now;

			foreach (string line in (OtherHeaders ?? "").Split(new string[] { "\r\n", "\n" }, StringSplitOptions.RemoveEmptyEntries))
			{
				int colon = line.IndexOf(':');
				if (colon <= 0)
					continue;
				message.Headers.Add(line.Substring(0, colon).Trim(), line.Substring(colon + 1).Trim());
			}

			BodyBuilder body = new BodyBuilder();
			if (messageHtml_.Length > 0)
				body.HtmlBody = messageHtml_;
			body.TextBody = MessageText ?? "";
			foreach (string path in attachments_)
				body.Attachments.Add(path);
			message.Body = body.ToMessageBody();
			return message;
		}

		static void AddAddresses(InternetAddressList list, string addresses)
		{
			if (string.IsNullOrEmpty(addresses) || addresses.Trim().Length == 0)
				return;
			list.AddRange(InternetAddressList.Parse(addresses));
		}

		static string HtmlToText(string html)
		{
			string text = Regex.Replace(html, @"<(script|style)[^>]*>.*?</\1\s*>", "", RegexOptions.IgnoreCase | RegexOptions.Singleline);
			text = Regex.Replace(text, @"<br\s*/?>|</p\s*>|</div\s*>|</tr\s*>|</h[1-6]\s*>|</li\s*>", "\r\n", RegexOptions.IgnoreCase);
			text = Regex.Replace(text, @"<[^>]*>", "");
			text = WebUtility.HtmlDecode(text);
			StringBuilder sb = new StringBuilder();
			foreach (string line in text.Replace("\r\n", "\n").Split('\n'))
			{
				string trimmed = Regex.Replace(line, @"[ \t]+", " ").Trim();
				if (trimmed.Length > 0 || (sb.Length > 0 && !sb.ToString().EndsWith("\r\n\r\n")))
					sb.Append(trimmed).Append("\r\n");
			}
			return sb.ToString().TrimEnd();
		}

		CancellationToken Token()
		{
			if (cancel_.IsCancellationRequested)
				cancel_ = new CancellationTokenSource();
			return cancel_.Token;
		}

		/// <summary>
		/// Every failure that is not already this exception type is reported with the single code
		/// 118 and the inner message, unlike the real component, which gives each error its own
		/// code.
		/// </summary>
		static Exception Wrap(Exception ex)
		{
			if (ex is IPWorksSSLHtmlmailersException)
				return ex;
			return new IPWorksSSLHtmlmailersException(SendFailed, ex.Message, ex);
		}
	}
}
