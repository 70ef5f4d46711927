// Stand-in for the nsoftware IP*Works SSL Pops (POP3) component, handing the protocol on to MailKit's Pop3Client.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Threading;
using MailKit.Net.Pop3;
using MailKit.Security;
using nsoftware.IPWorks;

namespace nsoftware.IPWorksSSL
{
	/// <summary>SSL start modes; the sslm* names are the same modes under the spelling part of the tree uses.</summary>
	public enum PopsSSLStartModes
	{
		sslAutomatic = 0,
		sslNone = 3,
		sslmAutomatic = sslAutomatic,
		sslmNone = sslNone
	}

	public class PopsMessageListEventArgs : EventArgs
	{
		public PopsMessageListEventArgs(int messageNumber, string messageUID)
		{
			MessageNumber = messageNumber;
			MessageUID = messageUID;
		}

		public int MessageNumber { get; private set; }
		public string MessageUID { get; private set; }
	}

	public class PopsHeaderEventArgs : EventArgs
	{
		public PopsHeaderEventArgs(string field, string value)
		{
			Field = field;
			Value = value;
		}

		public string Field { get; private set; }
		public string Value { get; private set; }
	}

	public class Pops : Component
	{
		public delegate void OnMessageListHandler(object sender, PopsMessageListEventArgs e);
		public delegate void OnHeaderHandler(object sender, PopsHeaderEventArgs e);

		public event OnMessageListHandler OnMessageList;
		public event OnHeaderHandler OnHeader;

		/// <summary>IP*Works error code for a refused login.</summary>
		const int AuthenticationFailed = 171;
		const int ProtocolError = 118;

		Pop3Client client_;
		CancellationTokenSource cancel_ = new CancellationTokenSource();
		readonly Dictionary<int, string> uids_ = new Dictionary<int, string>();
		List<KeyValuePair<string, string>> headers_ = new List<KeyValuePair<string, string>>();

		public Pops()
		{
			MailServer = "";
			User = "";
			Password = "";
			MailPort = 110;
			SSLStartMode = PopsSSLStartModes.sslAutomatic;
			ClearMessage();
		}

		public Pops(IContainer container) : this()
		{
			if (container != null)
				container.Add(this);
		}

		public string MailServer { get; set; }
		public int MailPort { get; set; }
		public string User { get; set; }
		public string Password { get; set; }
		public PopsSSLStartModes SSLStartMode { get; set; }

		/// <summary>1-based number of the message Retrieve and Delete act on.</summary>
		public int MessageNumber { get; set; }

		public string MessageHeaders { get; private set; }
		public string MessageText { get; private set; }
		public string MessageUID { get; private set; }
		public string MessageDate { get { return Header("Date"); } }
		public string MessageFrom { get { return Header("From"); } }
		public string MessageTo { get { return Header("To"); } }
		public string MessageCc { get { return Header("Cc"); } }
		public string MessageSubject { get { return Header("Subject"); } }

		public bool Connected
		{
			get { return client_ != null && client_.IsConnected; }
		}

		/// <summary>Settings of the real component that this one does not need; accepted and ignored.</summary>
		public string Config(string configurationString)
		{
			return "";
		}

		/// <summary>Connects and logs in; a refused login throws IPWorksSSLPopsException with Code 171.</summary>
		public void Connect()
		{
			if (Connected)
				Disconnect();

			client_ = new Pop3Client();
			SecureSocketOptions ssl = SecureSocketOptions.None;
			if (SSLStartMode == PopsSSLStartModes.sslAutomatic)
				ssl = MailPort == 110 ? SecureSocketOptions.StartTls : SecureSocketOptions.SslOnConnect;

			try
			{
				client_.Connect(MailServer, MailPort, ssl, Token());
			}
			catch (Exception ex)
			{
				throw Wrap(ex);
			}

			try
			{
				client_.Authenticate(User ?? "", Password ?? "", Token());
			}
			catch (AuthenticationException ex)
			{
				throw new IPWorksSSLPopsException(AuthenticationFailed, "Login failed: " + ex.Message, ex);
			}
			catch (Exception ex)
			{
				throw Wrap(ex);
			}
			uids_.Clear();
		}

		/// <summary>Sends QUIT, so that messages marked by Delete are removed, and closes the connection.</summary>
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

		/// <summary>Cancels the call in progress on another thread.</summary>
		public void Interrupt()
		{
			cancel_.Cancel();
		}

		/// <summary>Fires OnMessageList with the 1-based number and the server UID of every message.</summary>
		public void ListMessageUIDs()
		{
			IList<string> uids;
			try
			{
				uids = Client().GetMessageUids(Token());
			}
			catch (Exception ex)
			{
				throw Wrap(ex);
			}
			uids_.Clear();
			for (int i = 0; i < uids.Count; i++)
			{
				uids_[i + 1] = uids[i];
				if (OnMessageList != null)
					OnMessageList(this, new PopsMessageListEventArgs(i + 1, uids[i]));
			}
		}

		/// <summary>
		/// Downloads message MessageNumber: MessageHeaders/MessageText get the raw header block and
		/// body, OnHeader fires once per (unfolded, undecoded) header, MessageUID is the server UID.
		/// </summary>
		public void Retrieve()
		{
			ClearMessage();
			Pop3Client client = Client();
			byte[] data;
			try
			{
				using (Stream stream = client.GetStream(MessageNumber - 1, false, Token()))
				using (MemoryStream copy = new MemoryStream())
				{
					stream.CopyTo(copy);
					data = copy.ToArray();
				}
			}
			catch (Exception ex)
			{
				throw Wrap(ex);
			}

			int split = HeaderEnd(data);
			int bodyStart = split;
			if (split < data.Length)
				bodyStart = data[split] == '\r' ? split + 2 : split + 1;
			bodyStart = Math.Min(bodyStart, data.Length);

			byte[] head = new byte[split];
			Array.Copy(data, head, split);
			byte[] body = new byte[data.Length - bodyStart];
			Array.Copy(data, bodyStart, body, 0, body.Length);

			MessageHeaders = RawText.FromBytes(head);
			MessageText = RawText.FromBytes(body);
			headers_ = RawText.ParseHeaders(RawText.ToText(head));

			string uid;
			if (!uids_.TryGetValue(MessageNumber, out uid))
			{
				try
				{
					uid = client.GetMessageUid(MessageNumber - 1, Token());
				}
				catch (Exception)
				{
					uid = "";
				}
			}
			MessageUID = uid ?? "";

			if (OnHeader != null)
			{
				foreach (KeyValuePair<string, string> h in headers_)
					OnHeader(this, new PopsHeaderEventArgs(h.Key, h.Value));
			}
		}

		/// <summary>Marks message MessageNumber for deletion; the server removes it at Disconnect.</summary>
		public void Delete()
		{
			try
			{
				Client().DeleteMessage(MessageNumber - 1, Token());
			}
			catch (Exception ex)
			{
				throw Wrap(ex);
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

		void ClearMessage()
		{
			MessageHeaders = "";
			MessageText = "";
			MessageUID = "";
			headers_ = new List<KeyValuePair<string, string>>();
		}

		string Header(string name)
		{
			return RawText.FindHeader(headers_, name);
		}

		Pop3Client Client()
		{
			if (!Connected)
				throw new IPWorksSSLPopsException(ProtocolError, "Not connected to a POP3 server", null);
			return client_;
		}

		CancellationToken Token()
		{
			if (cancel_.IsCancellationRequested)
				cancel_ = new CancellationTokenSource();
			return cancel_.Token;
		}

		static Exception Wrap(Exception ex)
		{
			if (ex is IPWorksSSLPopsException)
				return ex;
			return new IPWorksSSLPopsException(ProtocolError, ex.Message, ex);
		}

		/// <summary>Index of the empty line that ends the header block (data.Length when there is none).</summary>
		static int HeaderEnd(byte[] data)
		{
			if (data.Length > 0 && (data[0] == '\n' || data[0] == '\r'))
				return 0;
			for (int i = 0; i < data.Length; i++)
			{
				if (data[i] != '\n')
					continue;
				int next = i + 1;
				if (next < data.Length && data[next] == '\n')
					return next;
				if (next + 1 < data.Length && data[next] == '\r' && data[next + 1] == '\n')
					return next;
			}
			return data.Length;
		}
	}
}
