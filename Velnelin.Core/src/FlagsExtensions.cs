namespace Velnelin.Core
{
    /// <summary>
    /// Tests of single flags in the flag enums of data items and messages.
    /// </summary>
    public static class FlagsExtensions
    {
        /// <summary>
        /// True when every bit of flag is set in flags.
        /// </summary>
        public static bool Has(this DataItemFlags flags, DataItemFlags flag)
        {
            return (flags & flag) == flag;
        }

        /// <summary>
        /// True when every bit of flag is set in flags.
        /// </summary>
        public static bool Has(this MessageFlags flags, MessageFlags flag)
        {
            return (flags & flag) == flag;
        }
    }
}
