/*
 * Bit flags naming content processing stages. The low two bits give the direction, the next six
 * give the phase, and the combined values pair one direction with one phase.
 */
namespace Velnelin.Core {
	using System;

	[Flags]
	public enum ProcessingStage {
		None = 0,
		Inbound = 1 << 0,
		Outbound = 1 << 1,
		InboundPreprocessing = 1 << 2,
		OutboundPreprocessing = 1 << 3,
		InboundPostprocessing = 1 << 4,
		OutboundPostprocessing = 1 << 5,
		InboundPersistence = 1 << 6,
		InboundUserDefined = 1 << 7,

		/// <summary>
		/// InboundContentFilter is 1 | 4 = 5, so a bitwise AND with Inbound tells whether a stage
		/// is on the inbound side.
		/// </summary>
		InboundContentFilter = Inbound | InboundPreprocessing,
		InboundContentProducer = Inbound | InboundPostprocessing,
		InboundContentPersister = Inbound | InboundPersistence,
		InboundRuleProcessor = Inbound | InboundUserDefined,
		/// <summary>
		/// On the outbound side, the producer pairs with preprocessing and the filter with
		/// postprocessing, which is the reverse of the inbound side.
		/// </summary>
		OutboundContentProducer = Outbound | OutboundPreprocessing,
		OutboundContentFilter = Outbound | OutboundPostprocessing
	}
}
