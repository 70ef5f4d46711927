/*
 * Named processing step that declares its stages, tests content type support, has batch begin and
 * end calls, and processes content.
 */
namespace Velnelin.Core
{
    public interface IContentProcessor : IUniqueNamedItem
    { 
        ProcessingStage SupportedStages { get; }

        bool Supports(IContentType contentType);

        void BeginBatch();
        void EndBatch();

        void Process(IContent content, IContentProcessorContext context);

        bool RequiresToBePrepended { get; }
    }
}
