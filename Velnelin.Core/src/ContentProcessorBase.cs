using System;

namespace Velnelin.Core
{
    /// <summary>
    /// Base for content processors: plugins that the content bus runs, stage by stage, over the
    /// content that enters it.
    /// </summary>
    public abstract class ContentProcessorBase : PluginBase, IContentProcessor
    {
        protected ContentProcessorBase(Guid id, string name, string description)
            : base(id, name, description)
        {
        }

        public abstract ProcessingStage SupportedStages { get; }

        public abstract bool Supports(IContentType contentType);

        public abstract void Process(IContent content, IContentProcessorContext context);

        public virtual void BeginBatch()
        {
        }

        public virtual void EndBatch()
        {
        }

        /// <summary>
        /// A processor that answers true runs before the others of its stage.
        /// </summary>
        public virtual bool RequiresToBePrepended
        {
            get { return false; }
        }
    }
}
