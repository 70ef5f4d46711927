/*
 * A list of sender patterns (the junk filter's safe and blocked senders). A pattern is a full
 * address ("john@example.com"), a domain ("example.com", "@example.com" or "*@example.com"), or
 * an address with '*' and '?' wildcards. Patterns are kept once each, compared without regard to
 * case, and an address matches a domain pattern for that domain and for its subdomains.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;

namespace Velnelin.Core
{
	public sealed class SenderList : ISenderList
	{
		public SenderList()
		{
			patterns_ = new List<string>();
		}

		public SenderList(string[] patterns)
			: this()
		{
			if (patterns != null)
			{
				foreach (string pattern in patterns)
					Add(pattern);
			}
		}

		public string[] ToArray()
		{
			return patterns_.ToArray();
		}

		public ISenderList Copy()
		{
			return new SenderList(ToArray());
		}

		public string this[int index]
		{
			get { return patterns_[index]; }
			set
			{
				Utility.EnsureNotNull(value, "value");
				patterns_[index] = value.Trim();
			}
		}

		public int Count
		{
			get { return patterns_.Count; }
		}

		/// <summary>
		/// Adds the pattern unless it is empty or already in the list; returns whether it was added.
		/// </summary>
		public bool Add(string pattern)
		{
			Utility.EnsureNotNull(pattern, "pattern");
			pattern = pattern.Trim();
			if (pattern.Length == 0 || Exists(pattern))
				return false;
			patterns_.Add(pattern);
			return true;
		}

		public bool Remove(string pattern)
		{
			Utility.EnsureNotNull(pattern, "pattern");
			int index = IndexOf(pattern.Trim());
			if (index < 0)
				return false;
			patterns_.RemoveAt(index);
			return true;
		}

		public bool Exists(string pattern)
		{
			Utility.EnsureNotNull(pattern, "pattern");
			return IndexOf(pattern.Trim()) >= 0;
		}

		public bool IsMatch(string text)
		{
			if (text == null)
				return false;
			string address = text.Trim();
			if (address.Length == 0)
				return false;
			foreach (string pattern in patterns_)
			{
				if (IsMatch(pattern, address))
					return true;
			}
			return false;
		}

		public IEnumerator<string> GetEnumerator()
		{
			return patterns_.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}


		private int IndexOf(string pattern)
		{
			for (int i = 0; i < patterns_.Count; i++)
			{
				if (string.Compare(patterns_[i], pattern, StringComparison.OrdinalIgnoreCase) == 0)
					return i;
			}
			return -1;
		}

		private static bool IsMatch(string pattern, string address)
		{
			if (pattern.IndexOf('*') >= 0 || pattern.IndexOf('?') >= 0)
			{
				if (pattern.StartsWith("*@", StringComparison.Ordinal) && pattern.IndexOfAny(new char[] { '*', '?' }, 2) < 0)
					return IsDomainMatch(pattern.Substring(2), address);
				return WildcardToRegex(pattern).IsMatch(address);
			}
			if (pattern.StartsWith("@", StringComparison.Ordinal))
				return IsDomainMatch(pattern.Substring(1), address);
			if (pattern.IndexOf('@') < 0)
				return IsDomainMatch(pattern, address);
			return string.Compare(pattern, address, StringComparison.OrdinalIgnoreCase) == 0;
		}

		/// <summary>
		/// True when the address's domain is the given domain or one of its subdomains.
		/// </summary>
		private static bool IsDomainMatch(string domain, string address)
		{
			int at = address.LastIndexOf('@');
			string addressDomain = (at >= 0) ? address.Substring(at + 1) : address;
			if (string.Compare(addressDomain, domain, StringComparison.OrdinalIgnoreCase) == 0)
				return true;
			return addressDomain.EndsWith("." + domain, StringComparison.OrdinalIgnoreCase);
		}

		private static Regex WildcardToRegex(string pattern)
		{
			StringBuilder sb = new StringBuilder("^");
			foreach (char c in pattern)
			{
				switch (c)
				{
					case '*': sb.Append(".*"); break;
					case '?': sb.Append('.'); break;
					default: sb.Append(Regex.Escape(c.ToString())); break;
				}
			}
			sb.Append('$');
			return new Regex(sb.ToString(), RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);
		}


		List<string> patterns_;
	}
}
