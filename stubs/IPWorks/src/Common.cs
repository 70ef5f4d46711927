// Stand-in for the nsoftware IP*Works support types: indexed part/item properties and raw text helpers.
using System;
using System.Collections.Generic;
using System.Text;

namespace nsoftware.IPWorks
{
	/// <summary>
	/// A read-only property indexed like an array (parts are 0-based, feed items 1-based).
	/// </summary>
	public sealed class IndexedProperty<T>
	{
		readonly Func<int, T> getter_;

		internal IndexedProperty(Func<int, T> getter)
		{
			getter_ = getter;
		}

		public T this[int index]
		{
			get { return getter_(index); }
		}
	}

	/// <summary>
	/// Strings that carry raw message bytes hold one byte per char (ISO-8859-1), so they pass
	/// between the components without loss.
	/// </summary>
	internal static class RawText
	{
		internal static readonly Encoding Latin1 = Encoding.GetEncoding(28591);
		static readonly Encoding StrictUtf8 = new UTF8Encoding(false, true);

		internal static string FromBytes(byte[] data)
		{
			return data == null ? "" : Latin1.GetString(data);
		}

		internal static byte[] ToBytes(string text)
		{
			if (string.IsNullOrEmpty(text))
				return new byte[0];
			foreach (char c in text)
			{
				if (c > '\u00ff')
					return Encoding.UTF8.GetBytes(text);
			}
			return Latin1.GetBytes(text);
		}

		/// <summary>Header text as a reader sees it: UTF-8 when the bytes are valid UTF-8, else ISO-8859-1.</summary>
		internal static string ToText(byte[] data)
		{
			try
			{
				return StrictUtf8.GetString(data);
			}
			catch (DecoderFallbackException)
			{
				return Latin1.GetString(data);
			}
		}

		/// <summary>Splits a header block into unfolded (name, value) pairs; values stay undecoded.</summary>
		internal static List<KeyValuePair<string, string>> ParseHeaders(string block)
		{
			List<KeyValuePair<string, string>> result = new List<KeyValuePair<string, string>>();
			if (string.IsNullOrEmpty(block))
				return result;

			string name = null;
			StringBuilder value = new StringBuilder();
			foreach (string rawLine in block.Replace("\r\n", "\n").Split('\n'))
			{
				string line = rawLine.TrimEnd('\r');
				if (line.Length == 0)
					break;
				if ((line[0] == ' ' || line[0] == '\t') && name != null)
				{
					value.Append(line);
					continue;
				}
				if (name != null)
					result.Add(new KeyValuePair<string, string>(name, value.ToString().Trim()));
				int colon = line.IndexOf(':');
				if (colon <= 0)
				{
					name = null;
					continue;
				}
				name = line.Substring(0, colon).Trim();
				value.Length = 0;
				value.Append(line.Substring(colon + 1));
			}
			if (name != null)
				result.Add(new KeyValuePair<string, string>(name, value.ToString().Trim()));
			return result;
		}

		internal static string FindHeader(List<KeyValuePair<string, string>> headers, string name)
		{
			foreach (KeyValuePair<string, string> h in headers)
			{
				if (string.Equals(h.Key, name, StringComparison.OrdinalIgnoreCase))
					return h.Value;
			}
			return "";
		}
	}
}
