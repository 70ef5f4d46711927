/*
 * Stores a time span plus a display color, a description and a free tag, bound to the ITimeEvent
 * given at construction.
 */
using System;

namespace Velnelin.Application.UI.Controls
{
	public class TimeItem : ITimeItem
	{
		/// <summary>
		/// Set only by the constructor, and ItemGroup exposes it read-only.
		/// </summary>
		ITimeEvent group_ = null;

		DateTime startDate_;
		DateTime endDate_;
		System.Drawing.Color color_;
		string description_;
		object tag_;

		/// <summary>
		/// Neither the order of the dates nor a null group is checked, and color, description and
		/// tag keep their default values until set.
		/// </summary>
		public TimeItem(ITimeEvent group, DateTime startDate, DateTime endDate)
		{
			this.group_ = group;
			this.startDate_ = startDate;
			this.endDate_ = endDate;
		}

		#region ITimeItem members
		public ITimeEvent ItemGroup
		{
			get
			{
				return this.group_;
			}
		}

		public DateTime StartDate
		{
			get
			{
				return this.startDate_;
			}
			set
			{
				this.startDate_ = value;
			}
		}

		public DateTime EndDate
		{
			get
			{
				return this.endDate_;
			}
			set
			{
				this.endDate_ = value;
			}
		}

		public System.Drawing.Color Color
		{
			get
			{
				return this.color_;
			}
			set
			{
				this.color_ = value;
			}
		}

		public string Description
		{
			get
			{
				return this.description_;
			}
			set
			{
				this.description_ = value;
			}
		}

		public object Tag
		{
			get
			{
				return this.tag_;
			}
			set
			{
				this.tag_ = value;
			}
		}
		#endregion
	}
}
