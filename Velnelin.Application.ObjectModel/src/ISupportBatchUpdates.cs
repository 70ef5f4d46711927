namespace Velnelin.Application.ObjectModel
{
	/// <summary>
	/// Modern visual elements that are bound to collections of dynamic
	/// data might support batched updates. This interface is to be
	/// implemented to support this situation.
	/// 
	/// When clients need to perform many updates of data that is represented
	/// in a visual element accessed via this interface clients invoke
	/// <see cref="BatchBegin()"/> first and <see cref="BatchEnd()"/> afterwards. Instead
	/// of updating itself after every invocation of a related data model action,
	/// implementors of this interface will postpone those updates until 
	/// <see cref="BatchEnd()"/> is invoked. If clients call <see cref="BatchYield()"/>,
	/// they interrupt the current batch process, but a postponed updates of the
	/// visual element are guaranteed.
	/// </summary>
	/// <example>
	/// myGrid.BatchBegin();
	/// performThoseReallyHugeActions();
	/// myGrid.BatchYield();
	/// performEvenMoReHugeActions();
	/// myGrid.BatchEnd();
	/// </example>
	public interface ISupportBatchUpdates
	{
		/// <summary>
		/// Begin batching data model action invocation related updates
		/// of a visual element.
		/// </summary>
		void BatchBegin();
		/// <summary>
		/// End batching data model action invocation related updates
		/// of a visual element.
		/// </summary>
		void BatchEnd();
		/// <summary>
		/// Yield to the UI loop momentarily, without ending batching
		/// data model action updates.
		/// </summary>
		void BatchYield();
	}
}
