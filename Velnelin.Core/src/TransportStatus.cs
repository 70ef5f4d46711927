using System;

namespace Velnelin.Core
{
    /// <summary>
    /// Statuses of the transport (here mostly POP3 but serves as base for local transports
    /// as well).
    /// </summary>
    public enum TransportStatus
    {
        /// <summary>
        /// Status reports progress, unlike Started, Completed and Error.
        /// </summary>
        Started = 0,
        Completed = 1,
        Error = 2,
        Status = 3,

        // the names the user interface reads: an operation posts Start once, Notify for its
        // progress and Stop or Error once at its end
        Start = Started,
        Notify = Status,
        Stop = Completed,

        // the names the transports post
        Ready = Completed,
        Connecting = Started,
        Active = Started,
        Processing = Status,
        Downloading = Status,
        Downloaded = Status,
        RemoteMessageDeleted = Status,
        EndedDownloading = Completed,
        Idle = Completed,
        Normal = Completed,
        Failed = Error,
    }//enum TransportStatus

    /// <summary>
    /// A transport status changed event args.
    /// </summary>
    public class TransportStatusEventArgs : EventArgs
    {
        /// <summary>
        /// Cookie and message are stored as given; message may be null.
        /// </summary>
        public TransportStatusEventArgs(object cookie, TransportStatus status, string message)
        {
            cookie_ = cookie;
            status_ = status;
            message_ = message;
        }

        public object Cookie
        {
            get { return cookie_; }
        }

        public TransportStatus Status
        {
            get { return status_; }
        }

        public string Message
        {
            get { return message_; }
        }

        private object cookie_;
        private TransportStatus status_;
        private string message_;
    }//class TransportStatusEventArgs

    /// <summary>
    /// Available messages event args. Passed to any event that is cancelable.
    /// </summary>
    public class AvailableMessagesEventArgs : EventArgs
    {
        /// <summary>
        /// MessageIds holds the available ids. RetrieveIds stays null until a handler sets it, so
        /// readers must allow for null.
        /// </summary>
        public AvailableMessagesEventArgs(object cookie, IStringCollection messageIds)
        {
            cookie_ = cookie;
            messageIds_ = messageIds;
        }

        public object Cookie
        {
            get { return cookie_; }
        }

        public IStringCollection MessageIds
        {
            get { return messageIds_; }
        }

        /// <summary>
        /// Settable so that a handler can choose which of the available ids to retrieve.
        /// </summary>
        public IStringCollection RetrieveIds
        {
            get { return retrieveIds_; }
            set { retrieveIds_ = value; }
        }

        private object cookie_;
        private IStringCollection messageIds_;
        private IStringCollection retrieveIds_;
    }//class AvailableMessagesEventArgs
}//namespace Velnelin.Core
