/*
 * Each content goes through a fixed list of stages. Within a stage, a processor runs only if it
 * supports both the stage and the content type and every filter of the context allows it. The
 * processor list is rebuilt on each call, with prepending processors ahead of the rest. A
 * processor's exception is logged and kept in the context rather than ending the run, and the
 * context's progress can end the current stage or the whole run. Generated content is then sent
 * through the inbound stages recursively, each item in its own child context.
 */
using System;
using System.Collections.Generic;

namespace Velnelin.Core
{
    /// <summary>
    /// Runs content through the content processor plugins, stage by stage. Inbound content is
    /// filtered (junk), persisted, run through the rules, then handed to the producers
    /// (demultiplexer, generated-content persistence, metadata); outbound content goes through the
    /// rules and then the outbound filters. Content the processors generate goes through the inbound
    /// stages afterwards, where it is stored and announced.
    /// </summary>
    public sealed class ContentBus : PluginBase, IContentBus
    {
        /// <summary>
        /// Process walks these arrays in order, so changing the order of the entries changes which
        /// stage sees the content first.
        /// </summary>
        static readonly ProcessingStage[] InboundStages = new ProcessingStage[] {
            ProcessingStage.InboundContentFilter,
            ProcessingStage.InboundContentPersister,
            ProcessingStage.InboundRuleProcessor,
            ProcessingStage.InboundContentProducer };

        static readonly ProcessingStage[] OutboundStages = new ProcessingStage[] {
            ProcessingStage.OutboundContentProducer,
            ProcessingStage.OutboundContentFilter };

        public ContentBus()
            : base(new Guid("{6b0b8a52-3f0e-4d55-9f4a-2d6a3c1e7b41}"), "Content Bus", "Runs content through the content processors.")
        {
        }

        /// <summary>
        /// A context holding the enabled rules of the given direction.
        /// </summary>
        public IContentProcessorContext CreateContext(ContentDirection direction)
        {
            // The rule-driven context wraps a plain ContentProcessorContext; Unwrap later reaches
            // that inner context for the stage, progress and generated content.
            RuleDrivenContentProcessorContext context = new RuleDrivenContentProcessorContext(new ContentProcessorContext(Context));
            // Without a metadata repository plugin the context carries no rules.
            IContentMetaDataRepository repository = Context.GetPlugin<IContentMetaDataRepository>();
            if (repository != null)
            {
                foreach (IRule rule in repository.Rules)
                {
                    // A rule is added when its direction shares any bit with the requested one, so
                    // a rule marked for both directions matches either call.
                    if (rule.Enabled && (rule.Direction & direction) != 0)
                        context.Add(rule);
                }
            }
            return context;
        }

        /// <summary>
        /// Each call gathers the processors again and calls every one in Processors order; EndBatch
        /// does the same.
        /// </summary>
        public void BeginBatch()
        {
            foreach (IContentProcessor processor in Processors())
                processor.BeginBatch();
        }

        public void EndBatch()
        {
            foreach (IContentProcessor processor in Processors())
                processor.EndBatch();
        }

        public void ProcessInboundContent(IContent content, IContentProcessorContext context)
        {
            Process(content, context, InboundStages);
        }

        public void ProcessOutboundContent(IContent content, IContentProcessorContext context)
        {
            Process(content, context, OutboundStages);
        }

        void Process(IContent content, IContentProcessorContext context, ProcessingStage[] stages)
        {
            Utility.EnsureNotNull(content, "content");
            Utility.EnsureNotNull(context, "context");

            // Inner is null when the context is neither kind; then no stage or progress is set and
            // generated content is not followed.
            ContentProcessorContext inner = Unwrap(context);
            List<IContentProcessor> processors = Processors();
            foreach (ProcessingStage stage in stages)
            {
                if (inner != null)
                {
                    inner.Stage = stage;
                    // A stage is begun on the progress only when it is a ContentProcessorProgress.
                    ContentProcessorProgress progress = inner.Progress as ContentProcessorProgress;
                    if (progress != null)
                        progress.BeginStage();
                }

                foreach (IContentProcessor processor in processors)
                {
                    // All of the stage's bits must be among the supported ones; for example, a
                    // processor supporting only InboundContentProducer skips the filter, persister
                    // and rule stages.
                    if ((processor.SupportedStages & stage) != stage || !processor.Supports(content.ContentType))
                        continue;
                    if (!Allowed(processor, content, context))
                        continue;

                    // Catching here lets the remaining processors and stages run after one
                    // processor fails.
                    try
                    {
                        processor.Process(content, context);
                    }
                    catch (Exception e)
                    {
                        context.Exceptions.Add(e);
                        BugTracker.Logger.Error(String.Format("Content processor {0} failed", processor.Name), e);
                    }

                    // ProcessingAborted ends the whole call, skipping later stages and the
                    // generated content; StageProcessingAborted only skips this stage's remaining
                    // processors.
                    if (context.Progress.ProcessingAborted)
                        return;
                    if (context.Progress.StageProcessingAborted)
                        break;
                }
            }

            // what the processors generated (an outbound rule's topic events too) goes through the
            // inbound stages, which store and announce it, with the same filters
            if (inner == null || inner.GeneratedContents.Count == 0)
                return;
            // Copied and then cleared, so a later call with the same context doesn't send these
            // items again.
            List<IContent> generated = new List<IContent>(inner.GeneratedContents);
            inner.GeneratedContents.Clear();
            foreach (IContent item in generated)
            {
                // The child gets the caller's filters but no rules, and its exceptions are added
                // to the caller's list once its run returns.
                ContentProcessorContext child = new ContentProcessorContext(Context);
                foreach (IContentProcessorFilter filter in context.Filters)
                    child.Filters.Add(filter);
                // Anything the child run generates is handled inside that recursive call, so the
                // nesting depth follows the depth of generation.
                Process(item, new RuleDrivenContentProcessorContext(child), InboundStages);
                foreach (Exception e in child.Exceptions)
                    context.Exceptions.Add(e);
            }
        }

        static bool Allowed(IContentProcessor processor, IContent content, IContentProcessorContext context)
        {
            foreach (IContentProcessorFilter filter in context.Filters)
            {
                // Null entries are skipped, and a single refusing filter blocks the processor.
                if (filter != null && !filter.Allow(processor, content, context))
                    return false;
            }
            return true;
        }

        static ContentProcessorContext Unwrap(IContentProcessorContext context)
        {
            RuleDrivenContentProcessorContext ruleDriven = context as RuleDrivenContentProcessorContext;
            if (ruleDriven != null)
                return ruleDriven.Inner;
            // Returns null for any other implementation of the interface.
            return context as ContentProcessorContext;
        }

        /// <summary>
        /// The processor plugins, those that ask for it first.
        /// </summary>
        List<IContentProcessor> Processors()
        {
            List<IContentProcessor> first = new List<IContentProcessor>();
            List<IContentProcessor> rest = new List<IContentProcessor>();
            // Plugin order is kept within each group; for example, A, B (prepend), C, D (prepend)
            // becomes B, D, A, C.
            foreach (IContentProcessor processor in Context.AllPlugins<IContentProcessor>())
            {
                if (processor.RequiresToBePrepended)
                    first.Add(processor);
                else
                    rest.Add(processor);
            }
            first.AddRange(rest);
            return first;
        }
    }
}
