/*
 * Collects the outcome of sending a batch of messages. Successful messages go into one group, and
 * failed messages with their reasons go into another. Each group also carries one general reason
 * that callers can set for the whole batch. Both groups are created in the constructor, so
 * Succeeded and Failed are never null.
 */
namespace Velnelin.Core
{
    public class TransportResult : ITransportResult
    {
        private TransportSucceeded succeeded_;
        private TransportFailed failed_;

        public TransportResult()
        {
            succeeded_ = new TransportSucceeded();
            failed_ = new TransportFailed();
        }

        public string GeneralSuccessReason
        {
            get
            {
                return succeeded_.Reason;
            }
            set
            {
                succeeded_.Reason = value;
            }
        }

        public string GeneralFailureReason
        {
            get
            {
                return failed_.Reason;
            }
            set
            {
                failed_.Reason = value;
            }
        }

        public void AddSuccess(IMessage message)
        {
            succeeded_.Messages.Add(message);
        }

        /// <summary>
        /// Each failure is wrapped with its own reason, separate from the general failure reason.
        /// </summary>
        public void AddFailure(IMessage message, string failureReason)
        {
            TransportFailure failure = new TransportFailure(message, failureReason);
            failed_.Failures.Add(failure);
        }

        public ITransportSucceeded Succeeded
        {
            get
            {
                return succeeded_;
            }
        }

        public ITransportFailed Failed
        {
            get
            {
                return failed_;
            }
        }
    }
}
