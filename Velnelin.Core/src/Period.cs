/*
 * An immutable time interval whose start may equal its end but not follow it, so Span is never
 * negative and a zero-length period is allowed.
 */
using System;

namespace Velnelin.Core
{
	public sealed class Period : IPeriod
	{
		#region Ctors/Dtor

		/// <summary>
		/// Ctor.
		/// </summary>
		public Period(DateTime start, DateTime end)
		{
			if (start > end)
				throw new ArgumentOutOfRangeException();

			start_ = start;
			end_ = end;
		}

		#endregion

		#region IPeriod Members

		/// <inheritdoc/>
		public DateTime Start
		{
			get {return start_;}
		}

		/// <inheritdoc/>
		public DateTime End
		{
			get {return end_;}
		}

		/// <inheritdoc/>
		public TimeSpan Span
		{
			get {return end_ - start_;}
		}

		#endregion

		#region Private Members

		private DateTime start_;
		private DateTime end_;

		#endregion
	}
}
