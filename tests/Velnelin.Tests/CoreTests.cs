/*
 * Checks core pieces that need no database: MIME header and body decoding, parsing of a query
 * filter into its expression tree, each kind of text matching, and a rule's XML export and import.
 * Each test builds its inputs in place and asserts on the decoded or evaluated result.
 */
using System;
using System.Text;
using Velnelin.Core;
using Xunit;

namespace Velnelin.Tests
{
    public class MimeDecodingTests
    {
        /// <summary>
        /// CRLF-ended header lines with encoded words in From and Subject; the same text is also
        /// passed whole to Decode, and its Content-Type line declares the boundary the body uses.
        /// </summary>
        const string Headers =
            "From: =?utf-8?Q?J=C3=BCrgen?= <jurgen@example.org>\r\n" +
            "Subject: =?utf-8?B?R3LDvMOfZSBhdXM=?= =?utf-8?Q?_K=C3=B6ln's?=\r\n" +
            "MIME-Version: 1.0\r\n" +
            "Content-Type: multipart/mixed; boundary=\"b1\"\r\n";

        const string Body =
            "--b1\r\n" +
            "Content-Type: text/plain; charset=us-ascii\r\n\r\n" +
            "See the file.\r\n" +
            "--b1\r\n" +
            "Content-Type: application/octet-stream; name=\"data.bin\"\r\n" +
            "Content-Disposition: attachment; filename=\"data.bin\"\r\n" +
            "Content-Transfer-Encoding: base64\r\n\r\n" +
            "AAECA/8=\r\n" +
            "--b1--\r\n";

        [Fact]
        public void MultipartMessageDecodesHeadersTextAndAttachment()
        {
            Message message = new Message();
            // RemoveEmptyEntries drops the empty piece after the final CRLF; each line is cut at
            // its first colon, so a line without one would make Substring throw.
            foreach (string line in Headers.Split(new[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries))
            {
                int colon = line.IndexOf(':');
                MessageHeader.ProcessHeader(line.Substring(0, colon), line.Substring(colon + 1).Trim(), message);
            }
            MimeDecoder.Decode(message, Headers, Body);

            Assert.Equal("Grüße aus Köln's", message.Subject);
            Assert.Equal("Jürgen", message.From.Name);
            Assert.Equal("jurgen@example.org", message.From.EmailAddress);
            Assert.Equal("See the file.", message.Contents.GetContentByType("text/plain").Data.Trim());
            Assert.Equal(1, message.Attachments.Count);
            Assert.Equal("data.bin", message.Attachments[0].FileName);
            // The base64 part has to decode to exactly these five bytes, including 255, as raw
            // data and not as text.
            Assert.Equal(new byte[] { 0, 1, 2, 3, 255 }, message.Attachments[0].Data);
        }
        [Fact]
        public void TextWhoseCharsetFollowsAnotherParameterIsDecodedInThatCharset()
        {
            const string headers = "MIME-Version: 1.0\r\nContent-Type: multipart/mixed; boundary=\"b2\"\r\n";
            // The charset parameter comes after format=flowed, and the text is base64 of
            // ISO-8859-1 bytes, so reading it as UTF-8 would give a different string.
            string body = "--b2\r\nContent-Type: text/plain; format=flowed; charset=iso-8859-1\r\nContent-Transfer-Encoding: base64\r\n\r\n"
                + Convert.ToBase64String(Encoding.GetEncoding("iso-8859-1").GetBytes("Grüße aus Köln")) + "\r\n--b2--\r\n";
            Message message = new Message();
            MimeDecoder.Decode(message, headers, body);

            Assert.Equal("Grüße aus Köln", message.Contents.GetContentByType("text/plain").Data.Trim());
        }
    }

    public class QueryDataFilterTests
    {
        [Fact]
        public void LikeTermJoinsTheOtherTermsOfItsExpression()
        {
            // %% and && are the filter language's like and and operators; the tree must be an AND
            // whose left is the like term, so the like term does not swallow the rest.
            QueryDataFilter filter = new QueryDataFilter("Subject %% 'Heron%' && FolderKind == 5");
            IBinaryNode and = Assert.IsType<AndNode>(filter.Expression);
            Assert.IsType<LikeNode>(and.Left);
            Assert.IsType<EqualNode>(and.Right);
        }
    }

    public class TextMatcherTests
    {
        static bool Match(TextMatchingKind kind, TextMatchingOptions options, string text, params string[] words)
        {
            // Words come as params, so a call with none passes an empty collection.
            return new TextMatcher(new TextMatching(kind, options)).Match(text, new StringCollection(words));
        }

        [Fact]
        public void EveryKindMatchesIgnoringCaseUnlessAsked()
        {
            Assert.True(Match(TextMatchingKind.Exact, TextMatchingOptions.None, "Invoice", "invoice"));
            Assert.False(Match(TextMatchingKind.Exact, TextMatchingOptions.MatchCase, "Invoice", "invoice"));
            Assert.True(Match(TextMatchingKind.StartsWith, TextMatchingOptions.None, "Re: lunch", "RE:"));
            Assert.True(Match(TextMatchingKind.EndsWith, TextMatchingOptions.None, "report.PDF", ".pdf"));
            Assert.True(Match(TextMatchingKind.Contains, TextMatchingOptions.None, "Your ORDER shipped", "order"));
            Assert.False(Match(TextMatchingKind.Contains, TextMatchingOptions.MatchCase, "Your ORDER shipped", "order"));
            // The pattern is lower case and the text upper case, so this matches only because case
            // is ignored without MatchCase.
            Assert.True(Match(TextMatchingKind.RegEx, TextMatchingOptions.None, "flight AB1234", @"[a-z]{2}\d{4}"));
            Assert.True(Match(TextMatchingKind.Wildcards, TextMatchingOptions.None, "news-2007.txt", "news-????.*"));
            // The wildcard pattern has to match the whole text, so the leading "old " makes it
            // fail.
            Assert.False(Match(TextMatchingKind.Wildcards, TextMatchingOptions.None, "old news-2007.txt", "news-*"));
        }

        [Fact]
        public void NoWordNoMatch()
        {
            Assert.False(Match(TextMatchingKind.Exact, TextMatchingOptions.None, "anything"));
        }
    }

    public class RuleXmlTests
    {
        [Fact]
        public void RuleSurvivesXmlExportAndImport()
        {
            Rule rule = new Rule("Shop", "orders");
            rule.Direction = ContentDirection.Inbound;
            rule.SupportedContentType = VelnelinContentTypes.Message;
            rule.Add(new MessageSubjectCondition("order", "invoice"));
            rule.Add(new MessageActionChangeColor(0x00ff00));

            StringBuilder sb = new StringBuilder();
            // Exported and imported under the same element name; sb is read only after the using
            // block has disposed the writer.
            using (var writer = XmlImportExportImpl.CreateWriter(sb, false))
                XmlImportExportImpl.Export(rule, "rule", writer);
            Rule back;
            using (var reader = XmlImportExportImpl.CreateReader(sb.ToString()))
                back = (Rule)XmlImportExportImpl.Import("rule", reader);

            Assert.Equal(rule.DataId, back.DataId);
            Assert.Equal("Shop", back.Name);
            Assert.Equal(ContentDirection.Inbound, back.Direction);
            Assert.Equal(1, back.Conditions.Count);
            Assert.Equal(1, back.Actions.Count);

            // A context built on a new PluginContext, not on the shared configuration, is enough
            // to evaluate a condition.
            var context = new RuleDrivenContentProcessorContext(new ContentProcessorContext(new PluginContext()));
            Message message = new Message();
            message.Subject = "Your Invoice";
            // The imported condition must still hold its words: "Your Invoice" matches a word
            // despite the case, and "Hello" matches none.
            Assert.True(back.Conditions[0].Evaluate(message, context));
            message.Subject = "Hello";
            Assert.False(back.Conditions[0].Evaluate(message, context));
        }
    }
}
