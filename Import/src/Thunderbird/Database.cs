using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace Import.Thunderbird
{
	/// <summary>
	/// One address book card: its Mork cells by column name.
	/// </summary>
	public class Contact
	{
		Dictionary<string, string> cells_;

		internal Contact(Dictionary<string, string> cells)
		{
			cells_ = cells;
		}

		/// <summary>
		/// The cell of that column, or "" when the card has none.
		/// </summary>
		public string GetString(string column)
		{
			string value;
			return cells_.TryGetValue(column, out value) ? value : "";
		}
	}

	/// <summary>
	/// Reads a Mork address book file (abook.mab): the column and value dictionaries, the tables
	/// and the rows. Every card-scope row that a table other than the deleted-cards table holds
	/// becomes a Contact; groups that were aborted are left out.
	/// </summary>
	internal class Database : IEnumerable
	{
		const string CardScope = "ns:addrbk:db:row:scope:card:all";
		const string DeletedKind = "ns:addrbk:db:table:kind:deleted";

		AddressBookAccount account_;
		string path_;
		List<object> rows_ = new List<object>();

		// parser state
		string text_;
		int pos_;
		Dictionary<string, string> columns_ = new Dictionary<string, string>();
		Dictionary<string, string> atoms_ = new Dictionary<string, string>();
		Dictionary<string, Dictionary<string, string>> cards_ = new Dictionary<string, Dictionary<string, string>>();
		List<string> order_ = new List<string>();
		// the card rows each table holds, and the tables that hold deleted cards
		Dictionary<string, HashSet<string>> tables_ = new Dictionary<string, HashSet<string>>();
		HashSet<string> deletedTables_ = new HashSet<string>();

		public Database(AddressBookAccount account, string path)
		{
			account_ = account;
			path_ = path;
		}

		public int Count
		{
			get
			{
				return rows_.Count;
			}
		}

		/// <summary>
		/// Reads the file; both arguments are unused.
		/// </summary>
		public void Load(object filter, object cookie)
		{
			rows_.Clear();
			text_ = File.ReadAllText(path_, Encoding.GetEncoding(28591));
			pos_ = 0;
			columns_.Clear();
			atoms_.Clear();
			cards_.Clear();
			order_.Clear();
			tables_.Clear();
			deletedTables_.Clear();
			ParseContent(null, null);
			foreach (string id in order_)
			{
				foreach (KeyValuePair<string, HashSet<string>> table in tables_)
				{
					if (!deletedTables_.Contains(table.Key) && table.Value.Contains(id))
					{
						rows_.Add(new Contact(cards_[id]));
						break;
					}
				}
			}
			text_ = null;
		}

		public IEnumerator GetEnumerator()
		{
			return rows_.GetEnumerator();
		}

		/// <summary>
		/// Top-level content, or the rows of a table: in a table a row, or the bare id of a row
		/// written before, adds it to the table; with a '-' before it, cuts it from the table.
		/// </summary>
		void ParseContent(string tableScope, HashSet<string> table)
		{
			bool cut = false;
			while (pos_ < text_.Length)
			{
				char c = text_[pos_];
				if (c == '/' && Peek(1) == '/')
					SkipLine();
				else if (c == '<')
					ParseDictionary();
				else if (c == '{')
					ParseTable();
				else if (c == '[')
				{
					string id = ParseRow(tableScope);
					if (table != null && id != null)
						Member(table, id, cut);
					cut = false;
				}
				else if (c == '-' && table != null)
				{
					cut = true;
					pos_++;
				}
				else if (table != null && Uri.IsHexDigit(c))
				{
					string oid = ReadId();
					if ((Scope(oid) ?? tableScope) == CardScope)
						Member(table, oid.Split(':')[0], cut);
					cut = false;
				}
				else if (c == '@')
					SkipGroupMark();
				else if (c == '}' && tableScope != null)
				{
					pos_++;
					return;
				}
				else
					pos_++;
			}
		}

		void ParseDictionary()
		{
			pos_++; // '<'
			Dictionary<string, string> target = atoms_;
			while (pos_ < text_.Length && text_[pos_] != '>')
			{
				char c = text_[pos_];
				if (c == '<')
				{
					// meta dictionary: (a=c) makes this a column dictionary
					int end = text_.IndexOf('>', pos_);
					string meta = text_.Substring(pos_, end - pos_);
					if (meta.Replace(" ", "").Contains("(a=c)"))
						target = columns_;
					pos_ = end + 1;
				}
				else if (c == '(')
				{
					pos_++;
					int eq = text_.IndexOf('=', pos_);
					string id = text_.Substring(pos_, eq - pos_).Trim();
					pos_ = eq + 1;
					target[id] = ReadValue();
				}
				else if (c == '/' && Peek(1) == '/')
					SkipLine();
				else
					pos_++;
			}
			pos_++; // '>'
		}

		static void Member(HashSet<string> table, string id, bool cut)
		{
			if (cut)
				table.Remove(id);
			else
				table.Add(id);
		}

		void ParseTable()
		{
			pos_++; // '{'
			string oid = ReadId();
			bool cut = oid.StartsWith("-");
			if (cut)
				oid = oid.Substring(1);
			string scope = Scope(oid);
			string key = oid.Split(':')[0] + ":" + scope;
			HashSet<string> table;
			if (!tables_.TryGetValue(key, out table) || cut)
				tables_[key] = table = new HashSet<string>();
			SkipSpace();
			if (pos_ < text_.Length && text_[pos_] == '{')
			{
				// table meta: the kind (k^id:c) or (k=name)
				int start = pos_;
				Skip('{', '}');
				string meta = text_.Substring(start, pos_ - start).Replace(" ", "");
				int k = meta.IndexOf("(k");
				if (k >= 0)
				{
					int end = meta.IndexOf(')', k);
					string kind = end < 0 ? "" : meta.Substring(k + 3, end - k - 3);
					if (meta[k + 2] == '^')
						columns_.TryGetValue(kind.Split(':')[0], out kind);
					if (kind == DeletedKind)
						deletedTables_.Add(key);
				}
			}
			ParseContent(scope ?? "", table);
		}

		/// <summary>
		/// Reads a row; returns its id when it is a card, else null.
		/// </summary>
		string ParseRow(string tableScope)
		{
			pos_++; // '['
			bool cut = false;
			SkipSpace();
			if (pos_ < text_.Length && text_[pos_] == '-')
			{
				cut = true;
				pos_++;
			}
			string oid = ReadId();
			string scope = Scope(oid) ?? tableScope;
			string id = oid.Split(':')[0];
			Dictionary<string, string> cells = null;
			if (scope == CardScope)
			{
				if (!cards_.TryGetValue(id, out cells) || cut)
				{
					if (!cards_.ContainsKey(id))
						order_.Add(id);
					cells = new Dictionary<string, string>();
					cards_[id] = cells;
				}
			}
			while (pos_ < text_.Length && text_[pos_] != ']')
			{
				char c = text_[pos_];
				if (c == '[')
					Skip('[', ']');
				else if (c == '(')
				{
					pos_++;
					string column = ReadCellName();
					string value;
					if (pos_ < text_.Length && text_[pos_] == '^')
					{
						pos_++;
						string atom = ReadUntil(')');
						pos_++;
						atoms_.TryGetValue(atom.Trim(), out value);
					}
					else
					{
						pos_++; // '='
						value = ReadValue();
					}
					if (cells != null)
						cells[column] = value ?? "";
				}
				else
					pos_++;
			}
			pos_++; // ']'
			return cells != null ? id : null;
		}

		string ReadCellName()
		{
			if (text_[pos_] == '^')
			{
				pos_++;
				int start = pos_;
				while (pos_ < text_.Length && text_[pos_] != '^' && text_[pos_] != '=')
					pos_++;
				string id = text_.Substring(start, pos_ - start).Trim();
				string name;
				return columns_.TryGetValue(id, out name) ? name : id;
			}
			int s = pos_;
			while (pos_ < text_.Length && text_[pos_] != '^' && text_[pos_] != '=')
				pos_++;
			return text_.Substring(s, pos_ - s).Trim();
		}

		/// <summary>
		/// A dictionary or cell value up to the closing ')', with the Mork escapes undone and the
		/// $xx bytes read as UTF-8.
		/// </summary>
		string ReadValue()
		{
			List<byte> bytes = new List<byte>();
			while (pos_ < text_.Length)
			{
				char c = text_[pos_++];
				if (c == ')')
					break;
				if (c == '\\' && pos_ < text_.Length)
				{
					char n = text_[pos_++];
					if (n == '\r' || n == '\n')
					{
						if (pos_ < text_.Length && (text_[pos_] == '\n' || text_[pos_] == '\r') && text_[pos_] != n)
							pos_++;
						continue;
					}
					bytes.Add((byte)n);
				}
				else if (c == '$' && pos_ + 1 < text_.Length)
				{
					bytes.Add(byte.Parse(text_.Substring(pos_, 2), NumberStyles.HexNumber));
					pos_ += 2;
				}
				else
					bytes.Add((byte)c);
			}
			return Encoding.UTF8.GetString(bytes.ToArray());
		}

		string ReadId()
		{
			SkipSpace();
			int start = pos_;
			while (pos_ < text_.Length && " \t\r\n{}[]()".IndexOf(text_[pos_]) < 0)
				pos_++;
			return text_.Substring(start, pos_ - start);
		}

		/// <summary>
		/// The scope part of an object id ("1:^80" or "1:cards"), resolved through the column
		/// dictionary; null when the id has none.
		/// </summary>
		string Scope(string oid)
		{
			int colon = oid.IndexOf(':');
			if (colon < 0)
				return null;
			string scope = oid.Substring(colon + 1);
			if (scope.StartsWith("^"))
			{
				string name;
				return columns_.TryGetValue(scope.Substring(1), out name) ? name : scope;
			}
			return scope;
		}

		string ReadUntil(char end)
		{
			int stop = text_.IndexOf(end, pos_);
			if (stop < 0)
				stop = text_.Length;
			string s = text_.Substring(pos_, stop - pos_);
			pos_ = stop;
			return s;
		}

		void Skip(char open, char close)
		{
			int depth = 0;
			while (pos_ < text_.Length)
			{
				char c = text_[pos_++];
				if (c == open)
					depth++;
				else if (c == close && --depth == 0)
					return;
			}
		}

		/// <summary>
		/// Group markers @$${id{@ and @$$}id}@ carry no data; a group that ends in the abort
		/// marker @$$}~~}@, or never ends, is skipped whole.
		/// </summary>
		void SkipGroupMark()
		{
			if (string.CompareOrdinal(text_, pos_, "@$$", 0, 3) != 0)
			{
				pos_++;
				return;
			}
			if (string.CompareOrdinal(text_, pos_, "@$${", 0, 4) == 0)
			{
				int close = text_.IndexOf("@$$}", pos_ + 4, StringComparison.Ordinal);
				if (close < 0)
				{
					pos_ = text_.Length;
					return;
				}
				if (string.CompareOrdinal(text_, close, "@$$}~~}@", 0, 8) == 0)
				{
					pos_ = close + 8;
					return;
				}
			}
			int end = text_.IndexOf('@', pos_ + 3);
			pos_ = end < 0 ? text_.Length : end + 1;
		}

		void SkipLine()
		{
			while (pos_ < text_.Length && text_[pos_] != '\n')
				pos_++;
		}

		void SkipSpace()
		{
			while (pos_ < text_.Length && char.IsWhiteSpace(text_[pos_]))
				pos_++;
		}

		char Peek(int offset)
		{
			return pos_ + offset < text_.Length ? text_[pos_ + offset] : '\0';
		}
	}
}
