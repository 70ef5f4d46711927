/*
 * Lets processors abort all processing or only the current stage, read both flags, and report
 * formatted status.
 */
namespace Velnelin.Core
{
    public interface IContentProcessorProgress
    {
        void AbortProcessing();
        bool ProcessingAborted { get; }

        void AbortStageProcessing();
        bool StageProcessingAborted { get; }

        void Status(string format, params object[] args);
    }
}
