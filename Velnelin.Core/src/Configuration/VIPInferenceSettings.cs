using System;

namespace Velnelin.Core.Configuration
{
	/// <summary>
	/// How contacts are picked as VIPs: at least this many messages since this date.
	/// </summary>
	public sealed class VIPInferenceSettings
	{
		public int MinimumMessages
		{
			get { return minimumMessages_; }
			set { minimumMessages_ = value; }
		}

		public DateTime FromDate
		{
			get { return fromDate_; }
			set { fromDate_ = value; }
		}

		public void Serialize(IPropertyCollection state)
		{
			state.Add(new Property("MinimumMessages", minimumMessages_));
			state.Add(new Property("FromDate", fromDate_.Ticks));
		}

		/// <summary>
		/// Nothing saved yet leaves the defaults: five messages in the last three months.
		/// </summary>
		public void Deserialize(IPropertyCollection state)
		{
			if (state == null || state.Count == 0)
				return;
			minimumMessages_ = (int)state["MinimumMessages"].Values[0];
			fromDate_ = new DateTime((long)state["FromDate"].Values[0]);
		}

		int minimumMessages_ = 5;
		DateTime fromDate_ = DateTime.Today.AddMonths(-3);
	}
}
