using System;
using MimeKit.Utils;

namespace Velnelin.Core
{
    /// <summary>
    /// Reads dates written as RFC 822/2822 mail dates, such as "Tue, 1 Jan 2013 10:00:00 +0000".
    /// </summary>
    public static class Rfc822DateTime
    {
        /// <summary>
        /// Returns the date in local time; text that is no such date throws FormatException.
        /// </summary>
        public static DateTime FromString(string value)
        {
            Utility.EnsureNotNull(value, "value");
            DateTimeOffset date;
            if (!DateUtils.TryParse(value.Trim(), out date))
                throw new FormatException(string.Format("'{0}' is not an RFC 822 date", value));
            return date.LocalDateTime;
        }
    }
}
