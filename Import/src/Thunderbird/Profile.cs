/*
 * Reads one Thunderbird profile folder. ReadPrefs turns prefs.js into a flat map from pref name to
 * value text, and Get, GetInt and Split read that map. Stores uses the map to name each directory
 * under Mail, and Accounts uses it to build a Pop3Account for each listed POP3 server. Contacts
 * only wraps abook.mab when the file exists. Stores and Accounts re-read prefs.js on each access,
 * and Stores and Contacts check the disk on each access, so nothing is cached.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;

namespace Import.Thunderbird
{
	/// <summary>
	/// One Thunderbird profile folder: its POP3 accounts (from prefs.js) and its personal address
	/// book (abook.mab).
	/// </summary>
	public class Profile
	{
		/// <summary>
		/// Group 1 is the quoted pref name, which may hold backslash escapes; group 2 is the raw
		/// value up to the first ")" followed by ";". For example,
		/// user_pref("mail.server.server1.port", 995); gives "mail.server.server1.port" and "995".
		/// </summary>
		static readonly Regex PrefLine = new Regex(@"^\s*user_pref\(\s*""((?:[^""\\]|\\.)*)""\s*,\s*(.*?)\s*\)\s*;", RegexOptions.Compiled);

		// Thunderbird socketType values that mean an SSL connection from the start
		const int SocketTypeSSL = 3;

		string name_;
		string path_;

		public Profile(string name, string path)
		{
			name_ = name;
			path_ = path;
		}

		public string Name
		{
			get
			{
				return name_;
			}
		}

		public string Path
		{
			get
			{
				return path_;
			}
		}

		/// <summary>
		/// The personal address book, or null when the profile has none.
		/// </summary>
		public AddressBook Contacts
		{
			get
			{
				string mab = System.IO.Path.Combine(path_, "abook.mab");
				if (!File.Exists(mab))
					return null;
				return new AddressBook(new AddressBookAccount("Personal Address Book", mab));
			}
		}

		/// <summary>
		/// The local mail stores, by name: each directory under Mail ("Local Folders" and one per
		/// POP3 server), named as its server is in prefs.js, else after the directory.
		/// </summary>
		public IDictionary<string, Store> Stores
		{
			get
			{
				Dictionary<string, Store> stores = new Dictionary<string, Store>();
				string mail = System.IO.Path.Combine(path_, "Mail");
				if (!Directory.Exists(mail))
					return stores;
				Dictionary<string, string> prefs = ReadPrefs(System.IO.Path.Combine(path_, "prefs.js"));
				string[] directories = Directory.GetDirectories(mail);
				Array.Sort(directories, StringComparer.OrdinalIgnoreCase);
				foreach (string directory in directories)
				{
					string name = System.IO.Path.GetFileName(directory);
					foreach (KeyValuePair<string, string> pref in prefs)
					{
						// Cutting 13 characters drops "directory-rel" but keeps the dot, so
						// "mail.server.server1.directory-rel" leads to "mail.server.server1.name".
						// The loop does not break, so when several servers match, the last one in
						// dictionary order names the directory.
						if (pref.Key.StartsWith("mail.server.") && pref.Key.EndsWith(".directory-rel")
							&& pref.Value.Replace('\\', '/').TrimEnd('/').EndsWith("Mail/" + name)
							&& Get(prefs, pref.Key.Substring(0, pref.Key.Length - 13) + "name").Length > 0)
							name = Get(prefs, pref.Key.Substring(0, pref.Key.Length - 13) + "name");
					}
					// When two directories map to the same server name, the first in sorted order
					// is kept.
					if (!stores.ContainsKey(name))
						stores.Add(name, new Store(name, directory));
				}
				return stores;
			}
		}

		/// <summary>
		/// The POP3 accounts that prefs.js lists in mail.accountmanager.accounts.
		/// </summary>
		public IEnumerable<Import.IAccount> Accounts
		{
			get
			{
				List<Import.IAccount> result = new List<Import.IAccount>();
				Dictionary<string, string> prefs = ReadPrefs(System.IO.Path.Combine(path_, "prefs.js"));
				// The list is comma separated, such as "account1,account2"; Split drops empty
				// entries.
				foreach (string account in Split(Get(prefs, "mail.accountmanager.accounts")))
				{
					string server = Get(prefs, "mail.account." + account + ".server");
					string s = "mail.server." + server + ".";
					// Accounts with no server, or with a server type other than pop3, are skipped.
					if (server.Length == 0 || Get(prefs, s + "type") != "pop3")
						continue;

					Pop3Account pop = new Pop3Account(Get(prefs, s + "name"));
					pop.IncomingServer = Get(prefs, s + "hostname");
					if (pop.IncomingServer.Length == 0)
						pop.IncomingServer = Get(prefs, s + "hostName");
					pop.IncomingUser = Get(prefs, s + "userName");
					// SSL counts as on when socketType is 3 or the isSecure pref is "true".
					// Without a port pref, the port is 995 with SSL and 110 without.
					pop.IncomingUsesSSL = GetInt(prefs, s + "socketType", 0) == SocketTypeSSL || Get(prefs, s + "isSecure") == "true";
					pop.IncomingPort = GetInt(prefs, s + "port", pop.IncomingUsesSSL ? 995 : 110);
					pop.LeaveOnServer = Get(prefs, s + "leave_on_server") == "true";

					string[] identities = Split(Get(prefs, "mail.account." + account + ".identities"));
					// The SMTP server key comes from the first identity's smtpServer, then from
					// mail.smtp.defaultserver, then from the first entry of mail.smtpservers. When
					// none of these is set, the outgoing fields stay unset.
					string smtp = Get(prefs, "mail.smtp.defaultserver");
					if (identities.Length > 0)
					{
						string id = "mail.identity." + identities[0] + ".";
						pop.HumanReadableName = Get(prefs, id + "fullName");
						pop.Email = Get(prefs, id + "useremail");
						pop.ReplyEmail = Get(prefs, id + "reply_to");
						pop.Organization = Get(prefs, id + "organization");
						if (Get(prefs, id + "smtpServer").Length > 0)
							smtp = Get(prefs, id + "smtpServer");
					}
					if (smtp.Length == 0)
						smtp = Split(Get(prefs, "mail.smtpservers")).Length > 0 ? Split(Get(prefs, "mail.smtpservers"))[0] : "";

					if (smtp.Length > 0)
					{
						string o = "mail.smtpserver." + smtp + ".";
						pop.OutgoingServer = Get(prefs, o + "hostname");
						pop.OutgoingUsesSSL = GetInt(prefs, o + "try_ssl", 0) == SocketTypeSSL || GetInt(prefs, o + "socketType", 0) == SocketTypeSSL;
						pop.OutgoingPort = GetInt(prefs, o + "port", pop.OutgoingUsesSSL ? 465 : 25);
						pop.OutgoingUser = Get(prefs, o + "username");
						// Authentication is None with no SMTP user name, UseIncoming when the name
						// equals the POP3 user, and UserPass otherwise.
						if (pop.OutgoingUser.Length == 0)
							pop.OutgoingAuthentication = AuthenticationType.None;
						else if (pop.OutgoingUser == pop.IncomingUser)
							pop.OutgoingAuthentication = AuthenticationType.UseIncoming;
						else
							pop.OutgoingAuthentication = AuthenticationType.UserPass;
					}
					result.Add(pop);
				}
				return result;
			}
		}

		static Dictionary<string, string> ReadPrefs(string file)
		{
			Dictionary<string, string> prefs = new Dictionary<string, string>();
			if (!File.Exists(file))
				return prefs;
			foreach (string line in File.ReadAllLines(file, Encoding.UTF8))
			{
				Match m = PrefLine.Match(line);
				if (!m.Success)
					continue;
				string value = m.Groups[2].Value;
				// Quoted values are unquoted and unescaped, while numbers and true/false keep
				// their written text. When a name appears on several lines, the last line wins.
				if (value.Length >= 2 && value[0] == '"' && value[value.Length - 1] == '"')
					value = Regex.Unescape(value.Substring(1, value.Length - 2));
				prefs[Regex.Unescape(m.Groups[1].Value)] = value;
			}
			return prefs;
		}

		static string Get(Dictionary<string, string> prefs, string key)
		{
			string value;
			return prefs.TryGetValue(key, out value) ? value : "";
		}

		static int GetInt(Dictionary<string, string> prefs, string key, int def)
		{
			int value;
			// Returns def when the pref is absent or is not an integer.
			return int.TryParse(Get(prefs, key), NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : def;
		}

		static string[] Split(string list)
		{
			return list.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
		}
	}
}
