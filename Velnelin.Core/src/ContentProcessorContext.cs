/*
 * Holds the shared state for one content-processing run: the plugin context, current stage,
 * progress, collected exceptions, hints, filters and the contents that processors generate. Only
 * the plugin context is supplied from outside. Everything else starts empty or at stage None, and
 * Stage and Progress can be replaced only from within the assembly. Add feeds GeneratedContents,
 * so processors use the context itself as a sink for new content.
 */
using System;


namespace Velnelin.Core
{
    public sealed class ContentProcessorContext : IContentProcessorContext, ICopyable
    {
        public ContentProcessorContext(IPluginContext pluginContext)
        {
            Utility.EnsureNotNull(pluginContext, "pluginContext");

            pluginContext_ = pluginContext;
            stage_ = ProcessingStage.None;
            state_ = new ContextProcessorContextState();
            progress_ = new ContentProcessorProgress();
            exceptions_ = new ExceptionCollection();
            generatedContents_ = new ContentCollection();
            hints_ = new ContentProcessorHintCollection();
            filters_ = new ContentProcessorFilterCollection();
        }


        ICopyable ICopyable.Copy()
        {
            return Copy();
        }


        // Public Methods
        public IContentProcessorContext Copy()
        {
            return new ContentProcessorContext(pluginContext_);
        }


        // Properties
        public IContentProcessorContext Identity { get { return this; } }
        public ProcessingStage Stage
        {
            get { return stage_; }
            internal set { stage_ = value; }
        }
        public IContextProcessorContextState State { get { return state_; } }
        public IContentProcessorProgress Progress
        {
            get { return progress_; }
            internal set
            {
                Utility.EnsureNotNull(value, "progress");
                progress_ = value;
            }
        }
        public IPluginContext PluginContext { get { return pluginContext_; } }
        /// <summary>
        /// The interface view and the public property return the same collection instance.
        /// </summary>
        IExceptionCollection IContentProcessorContext.Exceptions { get { return exceptions_; } }
        public ExceptionCollection Exceptions { get { return exceptions_; } }
        public IContentProcessorHintCollection Hints { get { return hints_; } }
        public IContentProcessorFilterCollection Filters { get { return filters_; } }


        // IContentGenerator Implementation
        public void Add(IContent content)
        {
            Utility.EnsureNotNull(content, "content");
            generatedContents_.Add(content);
        }


        public IContentCollection GeneratedContents
        {
            get { return generatedContents_; }
        }

        // Data
        private IPluginContext pluginContext_;
        private ProcessingStage stage_;
        private IContextProcessorContextState state_;
        private IContentProcessorProgress progress_;
        private ExceptionCollection exceptions_;
        private ContentCollection generatedContents_;
        private ContentProcessorHintCollection hints_;
        private ContentProcessorFilterCollection filters_;
    }
}
