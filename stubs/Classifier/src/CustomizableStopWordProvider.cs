// Stand-in for the classifier library's CustomizableStopWordProvider: stop words read from a text stream.
using System;
using System.Collections.Generic;
using System.IO;

namespace Classifier
{
	public class CustomizableStopWordProvider : IStopWordProvider
	{
		readonly HashSet<string> words_ = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

		/// <summary>
		/// Reads the words from the stream (closed afterwards): separated by white space or commas,
		/// lines starting with '#' are comments.
		/// </summary>
		public CustomizableStopWordProvider(Stream stream)
		{
			if (stream == null)
				throw new ArgumentNullException("stream");

			using (StreamReader reader = new StreamReader(stream))
			{
				string line;
				while ((line = reader.ReadLine()) != null)
				{
					line = line.Trim();
					if (line.Length == 0 || line[0] == '#')
						continue;
					foreach (string word in line.Split(new char[] { ' ', '\t', ',', ';' }, StringSplitOptions.RemoveEmptyEntries))
						words_.Add(word);
				}
			}
		}

		public bool IsStopWord(string word)
		{
			return word != null && words_.Contains(word.Trim());
		}
	}
}
