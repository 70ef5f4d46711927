/*
 * Rule-driven processor bound to message content. It takes part in the inbound, outbound, outbound
 * preprocessing and user-defined inbound stages.
 */
using System;

namespace Velnelin.Core
{
    public class RuleDrivenMessageProcessor :
        RuleDrivenContentProcessorBase
    {
        /// <summary>
        /// The parameterless constructor takes a new id from Utility.NewId on every call, so two
        /// processors built this way never share an id.
        /// </summary>
        public RuleDrivenMessageProcessor()
            :
            this(
                Utility.NewId(),
                "RuleDrivenMessageProcessor")
        {
        }

        public RuleDrivenMessageProcessor(
                Guid id,
                String name)
            :
            this(
                id,
                name,
                null)
        {
        }

        /// <summary>
        /// The four stage flags are combined with bitwise OR, so SupportedStages reports all of
        /// them at once.
        /// </summary>
        public RuleDrivenMessageProcessor(
                Guid id,
                String name,
                String description)
            :
            base(
                VelnelinContentTypes.Message,
                 ProcessingStage.Inbound
                    | ProcessingStage.Outbound
                    | ProcessingStage.OutboundPreprocessing
                    | ProcessingStage.InboundUserDefined,
                id,
                name,
                description)
        {
        }

    }
}
