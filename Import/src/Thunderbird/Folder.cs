using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using Velnelin.Core;

namespace Import.Thunderbird
{
	/// <summary>
	/// One Thunderbird mail folder: an mbox file, with its subfolders in the directory of the same
	/// name plus ".sbd".
	/// </summary>
	public class Folder
	{
		// X-Mozilla-Status flag of a message deleted but not yet compacted away
		const int StatusExpunged = 0x0008;

		static readonly Encoding Latin1 = Encoding.GetEncoding(28591);
		static readonly Encoding StrictUtf8 = new UTF8Encoding(false, true);
		// an mbox envelope line: "From " sender, then a ctime date ("From - Tue Jan  2 10:00:00 2024")
		static readonly Regex Envelope = new Regex(@"^From \S+ +(Mon|Tue|Wed|Thu|Fri|Sat|Sun) +(Jan|Feb|Mar|Apr|May|Jun|Jul|Aug|Sep|Oct|Nov|Dec) +\d{1,2} +\d{1,2}:\d\d(:\d\d)? ", RegexOptions.Compiled);

		string name_;
		string path_;
		FolderType type_;
		IDictionary<string, Folder> folders_;

		internal Folder(string name, string path, FolderType type)
		{
			name_ = name;
			path_ = path;
			type_ = type;
		}

		public string Name
		{
			get
			{
				return name_;
			}
		}

		/// <summary>
		/// The import tree shows a folder by its name.
		/// </summary>
		public override string ToString()
		{
			return name_;
		}

		public FolderType Type
		{
			get
			{
				return type_;
			}
		}

		/// <summary>
		/// The subfolders, by name, from the ".sbd" directory beside the mbox file.
		/// </summary>
		public IDictionary<string, Folder> Folders
		{
			get
			{
				if (folders_ == null)
					folders_ = ReadFolders(path_ + ".sbd", false);
				return folders_;
			}
		}

		/// <summary>
		/// The mbox files of a directory as folders, in name order. Special folder names count
		/// only at the top of a store.
		/// </summary>
		internal static IDictionary<string, Folder> ReadFolders(string directory, bool topLevel)
		{
			Dictionary<string, Folder> folders = new Dictionary<string, Folder>();
			if (!Directory.Exists(directory))
				return folders;
			string[] files = Directory.GetFiles(directory);
			Array.Sort(files, StringComparer.OrdinalIgnoreCase);
			foreach (string file in files)
			{
				string name = System.IO.Path.GetFileName(file);
				if (!IsMbox(file) || folders.ContainsKey(name))
					continue;
				folders.Add(name, new Folder(name, file, topLevel ? TypeOf(name) : FolderType.Mail));
			}
			return folders;
		}

		/// <summary>
		/// A file is a folder when Thunderbird keeps a summary (.msf) for it, or when it is empty or
		/// starts with an mbox "From " line; index, filter and state files are neither.
		/// </summary>
		static bool IsMbox(string file)
		{
			if (file.EndsWith(".msf", StringComparison.OrdinalIgnoreCase))
				return false;
			if (File.Exists(file + ".msf"))
				return true;
			FileInfo info = new FileInfo(file);
			if (info.Length == 0)
				return info.Extension.Length == 0;
			byte[] head = new byte[5];
			using (FileStream stream = info.OpenRead())
			{
				if (stream.Read(head, 0, 5) < 5)
					return false;
			}
			return Latin1.GetString(head) == "From ";
		}

		static FolderType TypeOf(string name)
		{
			switch (name.ToLowerInvariant())
			{
				case "inbox":
					return FolderType.Inbox;
				case "sent":
					return FolderType.Sent;
				case "trash":
					return FolderType.Deleted;
				case "unsent messages":
					return FolderType.Outbox;
				case "drafts":
				case "templates":
				case "junk":
					return FolderType.Special;
				default:
					return FolderType.Mail;
			}
		}

		/// <summary>
		/// Reads the mbox file and hands each message to the visitor, after a first call with a null
		/// message that marks the start of the folder. A message starts at a "From " line that
		/// follows an empty line or carries an envelope date. Messages deleted in Thunderbird but
		/// still in the file are left out. Stops when the visitor returns false.
		/// </summary>
		public void IterateMessages(IterateMessagesDelegate visitor, object cookie)
		{
			if (!visitor(null, this, cookie))
				return;
			if (!File.Exists(path_))
				return;
			using (StreamReader reader = new StreamReader(path_, Latin1, false))
			{
				StringBuilder raw = null;
				string fromLine = null;
				bool previousEmpty = true;
				string line;
				while ((line = reader.ReadLine()) != null)
				{
					if (line.StartsWith("From ") && (previousEmpty || Envelope.IsMatch(line)))
					{
						if (raw != null && !Deliver(visitor, cookie, fromLine, raw))
							return;
						raw = new StringBuilder();
						fromLine = line;
						previousEmpty = false;
						continue;
					}
					previousEmpty = line.Length == 0;
					if (raw != null)
						raw.Append(line).Append("\r\n");
				}
				if (raw != null)
					Deliver(visitor, cookie, fromLine, raw);
			}
		}

		bool Deliver(IterateMessagesDelegate visitor, object cookie, string fromLine, StringBuilder raw)
		{
			// the empty line that separates a message from the next "From " line is not part of it
			if (raw.Length >= 4 && raw.ToString(raw.Length - 4, 4) == "\r\n\r\n")
				raw.Length -= 2;
			IMessage message = ReadMessage(fromLine, raw.ToString());
			if (message == null)
				return true;
			return visitor(message, this, cookie);
		}

		/// <summary>
		/// Builds a message from one raw mbox entry (ISO-8859-1 text, CRLF lines); null when
		/// Thunderbird marked it deleted.
		/// </summary>
		static IMessage ReadMessage(string fromLine, string raw)
		{
			int split = raw.IndexOf("\r\n\r\n", StringComparison.Ordinal);
			string headers = split < 0 ? raw : raw.Substring(0, split + 2);
			string body = split < 0 ? "" : raw.Substring(split + 4);
			if (raw.StartsWith("\r\n"))
			{
				headers = "";
				body = raw.Substring(2);
			}

			Message message = new Message();
			foreach (KeyValuePair<string, string> header in Unfold(headers))
			{
				if (string.Compare(header.Key, "X-Mozilla-Status", true) == 0)
				{
					int status;
					if (int.TryParse(header.Value, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out status) && (status & StatusExpunged) != 0)
						return null;
				}
				MessageHeader.ProcessHeader(header.Key, header.Value, message);
			}

			if (string.IsNullOrEmpty(message.UIDL))
				message.UIDL = Utility.NewIdString();
			if (message.Sender == null)
				message.Sender = message.From;
			DateTime received;
			if (DateTime.TryParseExact(fromLine.Substring(5).TrimStart('-', ' '), new string[] { "ddd MMM d HH:mm:ss yyyy", "ddd MMM  d HH:mm:ss yyyy" },
				CultureInfo.InvariantCulture, DateTimeStyles.AllowWhiteSpaces, out received))
				message.DateReceived = received;
			else
				message.DateReceived = message.DateSent;

			try
			{
				MimeDecoder.Decode(message, headers, body);
				if (message.Contents.Empty)
					message.Contents.Add(MessageContent.CreatePlainText(body));
			}
			catch (Exception exc)
			{
				BugTracker.Logger.ErrorFormat("Error mime decoding message {0} : {1}", message.Subject, exc);
				message.Contents.Clear();
				message.Contents.Add(MessageContent.CreatePlainText(body));
			}
			return message;
		}

		/// <summary>
		/// The header fields of a raw header block, folded lines joined, values as UTF-8 when the
		/// bytes are UTF-8 and as ISO-8859-1 otherwise (encoded words are decoded later).
		/// </summary>
		static List<KeyValuePair<string, string>> Unfold(string headers)
		{
			List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
			string key = null;
			StringBuilder value = new StringBuilder();
			foreach (string line in headers.Split(new string[] { "\r\n" }, StringSplitOptions.None))
			{
				if (line.Length > 0 && (line[0] == ' ' || line[0] == '\t'))
				{
					if (key != null)
						value.Append(line);
					continue;
				}
				if (key != null)
					fields.Add(new KeyValuePair<string, string>(key, ToText(value.ToString()).Trim()));
				key = null;
				int colon = line.IndexOf(':');
				if (colon <= 0)
					continue;
				key = line.Substring(0, colon).Trim();
				value.Length = 0;
				value.Append(line.Substring(colon + 1));
			}
			if (key != null)
				fields.Add(new KeyValuePair<string, string>(key, ToText(value.ToString()).Trim()));
			return fields;
		}

		static string ToText(string raw)
		{
			try
			{
				return StrictUtf8.GetString(Latin1.GetBytes(raw));
			}
			catch (DecoderFallbackException)
			{
				return raw;
			}
		}
	}
}
