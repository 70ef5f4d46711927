using System;
using System.Globalization;

namespace Velnelin.Core {
    /// <summary>
    /// Holds header name constants only. The private constructor prevents instances.
    /// </summary>
    public sealed class MessageHeaders {
        /// <summary>
        /// Used to determine the Sent date of a message
        /// </summary>
        public const string DateSent = "Date";

        /// <summary>
        /// Used to determine the Received date of a message
        /// </summary>
        public const string DateReceived = "X-DateSent";

        public const string DateFirstSaved = "X-VelnelinDateFirstSaved";

        /// <summary>
        /// Used to determine the From name and address pair(s)
        /// </summary>
        public const string From = "From";

        /// <summary>
        /// Used in conjunction with <see cref="From"/> to determine which name and address
        /// represents the actual sender.
        /// </summary>
        public const string Sender = "Sender";

        /// <summary>
        /// Used to determine the To recipients.
        /// </summary>
        public const string To = "To";

        /// <summary>
        /// Used to determine the Cc recipients.
        /// </summary>
        public const string Cc = "Cc";

        /// <summary>
        /// Used to determine the Bcc recipients.
        /// </summary>
        public const string Bcc = "Bcc";

        /// <summary>
        /// Used to determine the message subject.
        /// </summary>
        public const string Subject = "Subject";

        private MessageHeaders() {
        }

        private static readonly CultureInfo invariant_ = CultureInfo.InvariantCulture;

        /// <summary>
        /// Uses a case-insensitive invariant comparison, so "from" and "From" are both well known.
        /// A null name is rejected by EnsureNotNull.
        /// </summary>
        public static bool IsWellKnown(string headerName) {
            Utility.EnsureNotNull(headerName, "headerName");

            if (String.Compare(DateSent, headerName, true, invariant_) == 0) {
                return true;
            }

            if (String.Compare(DateReceived, headerName, true, invariant_) == 0) {
                return true;
            }

            if (String.Compare(DateFirstSaved, headerName, true, invariant_) == 0) {
                return true;
            }

            if (String.Compare(From, headerName, true, invariant_) == 0) {
                return true;
            }

            if (String.Compare(Sender, headerName, true, invariant_) == 0) {
                return true;
            }

            if (String.Compare(To, headerName, true, invariant_) == 0) {
                return true;
            }

            if (String.Compare(Cc, headerName, true, invariant_) == 0) {
                return true;
            }

            if (String.Compare(Bcc, headerName, true, invariant_) == 0) {
                return true;
            }

            if (String.Compare(Subject, headerName, true, invariant_) == 0) {
                return true;
            }

            return false;
        }
    }

}
