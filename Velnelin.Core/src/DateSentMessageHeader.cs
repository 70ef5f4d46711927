using System;

namespace Velnelin.Core
{
	/// <summary>
	/// A "Date" header of kind "Sent" whose parameterless form uses the current local time.
	/// </summary>
	public sealed class DateSentMessageHeader : DateTimeMessageHeader
	{
		public DateSentMessageHeader():this(DateTime.Now )
		{
		}

		public DateSentMessageHeader(DateTime value):
			base("Date", "Sent", value)
		{
		}
	}
}
