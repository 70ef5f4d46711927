// Stand-in for the classifier library's text side: tokenizer, stop words and category constants.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Classifier
{
    /// <summary>Splits a text into the words the classifier counts.</summary>
    public interface ITokenizer
    {
        string[] Tokenize(string input);
    }

    /// <summary>Tells which words carry no meaning for classification.</summary>
    public interface IStopWordProvider
    {
        bool IsStopWord(string word);
    }

    /// <summary>Names shared by the categorised classifiers.</summary>
    public static class ICategorisedClassifier_Fields
    {
        /// <summary>The category used by the calls that name no category.</summary>
        public const string DEFAULT_CATEGORY = "DEFAULT";
    }

    /// <summary>
    /// Splits text into lower-case words at every character that is not a letter or a digit
    /// (BREAK_ON_WORD_BREAKS, the one way the core asks for).
    /// </summary>
    public class DefaultTokenizer : ITokenizer
    {
        public const int BREAK_ON_WORD_BREAKS = 1;

        public DefaultTokenizer(int tokenizerConfig)
        {
            if (tokenizerConfig != BREAK_ON_WORD_BREAKS)
                throw new ArgumentOutOfRangeException("tokenizerConfig");
        }

        public string[] Tokenize(string input)
        {
            List<string> words = new List<string>();
            if (input == null)
                return words.ToArray();
            StringBuilder word = new StringBuilder();
            foreach (char c in input)
            {
                if (char.IsLetterOrDigit(c))
                {
                    word.Append(char.ToLowerInvariant(c));
                }
                else if (word.Length > 0)
                {
                    words.Add(word.ToString());
                    word.Length = 0;
                }
            }
            if (word.Length > 0)
                words.Add(word.ToString());
            return words.ToArray();
        }
    }

    /// <summary>
    /// Stop words read from a text stream, one per line; empty lines and lines starting with '#'
    /// are skipped. Matching ignores case.
    /// </summary>
    public class CustomizableStopWordProvider : IStopWordProvider
    {
        private readonly HashSet<string> words_ = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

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
                    words_.Add(line);
                }
            }
        }

        public bool IsStopWord(string word)
        {
            return word != null && words_.Contains(word.Trim());
        }
    }
}

namespace Classifier.Interop
{
    // The namespace is imported by the core; it holds nothing the core calls.
    internal static class InteropNamespace
    {
    }
}

namespace Data_Classifier
{
    // The namespace is imported by the persistence provider; it holds nothing it calls.
    internal static class DataClassifierNamespace
    {
    }
}
