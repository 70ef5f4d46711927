/*
 * Bundles the scanner, value stack, logger and results that a text parser command works with, so a
 * command receives all of them as one object. All four are required by the constructor and cannot
 * be replaced afterwards. Every command run with the same context therefore shares the same stack
 * and the same results.
 */
namespace Velnelin.Core.TextParsing
{
    public sealed class TextParserContext : ITextParserContext
    {
        private ITextScanner scanner_;
        private ITextStack stack_;
        private ITextParserLogger logger_;
        private ITextParseResults results_;
        /// <summary>
        /// Throws if any of the four parts is null.
        /// </summary>
        public TextParserContext(ITextScanner scanner, ITextStack stack, ITextParserLogger logger, ITextParseResults results)
        {
            Utility.EnsureNotNull(scanner, "scanner");
            Utility.EnsureNotNull(stack, "stack");
            Utility.EnsureNotNull(logger, "logger");
            Utility.EnsureNotNull(results, "results");
            scanner_ = scanner;
            stack_ = stack;
            logger_ = logger;
            results_ = results;
        }

        public ITextScanner Scanner
        {
            get
            {
                return scanner_;
            }
        }

        public ITextStack Stack
        {
            get
            {
                return stack_;
            }
        }

        public ITextParserLogger Logger
        {
            get
            {
                return logger_;
            }
        }

        public ITextParseResults Results
        {
            get
            {
                return results_;
            }
        }
    }

}
