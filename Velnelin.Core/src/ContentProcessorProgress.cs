using System;

namespace Velnelin.Core
{
    /// <summary>
    /// Progress of one content-processing run: whether the run or the current stage was aborted,
    /// and the status messages the processors post.
    /// </summary>
    public sealed class ContentProcessorProgress : IContentProcessorProgress
    {
        public void AbortProcessing()
        {
            processingAborted_ = true;
        }

        public bool ProcessingAborted
        {
            get { return processingAborted_; }
        }

        public void AbortStageProcessing()
        {
            stageProcessingAborted_ = true;
        }

        public bool StageProcessingAborted
        {
            get { return stageProcessingAborted_; }
        }

        /// <summary>
        /// Called by the bus as a new stage begins.
        /// </summary>
        internal void BeginStage()
        {
            stageProcessingAborted_ = false;
        }

        public void Status(string format, params object[] args)
        {
            BugTracker.Logger.Debug(String.Format(format, args));
        }

        bool processingAborted_;
        bool stageProcessingAborted_;
    }
}
