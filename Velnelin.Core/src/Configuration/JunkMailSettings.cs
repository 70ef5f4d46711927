/*
 * Holds junk mail handling settings: a date range given as a unit kind and a count, a spam
 * cut-off, and the action to take. The parameterless constructor uses one month, a 0.9 cut-off and
 * mark-and-move. Serialize and Deserialize round-trip the four values under the names "UnitKind",
 * "Units", "SpamCutOff" and "Action".
 */
using System;

namespace Velnelin.Core.Configuration
{
	#region JunkMailSettings

	public sealed class JunkMailSettings
	{
		public enum JunkMailActions
		{
			Ignore = 0,
			MarkAndLeave,
			MarkAndMove
		}

		private const DateRangeUnitKind DefaultUnitKind = DateRangeUnitKind.Months;
		private const int DefaultUnits = 1;
		private const double DefaultSpamCutOff = 0.9;
		private const JunkMailActions DefaultAction = JunkMailActions.MarkAndMove;

		public const double MinimumSpamCutOff = 0.6d;
		public const double MaximumSpamCutOff = 1.0d;

		#region Ctors/Dtor

		/// <summary>
		/// Constructor.
		/// </summary>
		public JunkMailSettings()
			: this(DefaultUnitKind, DefaultUnits, DefaultSpamCutOff, DefaultAction)
		{
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		public JunkMailSettings(DateRangeUnitKind unitKind, int units, double spamCutOff, JunkMailActions action)
		{
			// Any count below one, such as 0 or -5, is stored as 1, so a constructed range spans
			// at least one unit; the cut-off and action are stored as given.
			if (units < 1)
				units = 1;
            
			unitKind_ = unitKind;
			units_ = units;
			spamCutOff_ = spamCutOff;
			action_ = action;
		}

		#endregion
		#region Properties

		public DateRangeUnitKind UnitKind
		{
			get {return unitKind_;}
		}

		public int Units
		{
			get {return units_;}
		}

		public double SpamCutOff
		{
			get {return spamCutOff_;}
		}

		public JunkMailActions Action
		{
			get {return action_;}
		}

		#endregion
		#region Methods

		public void Serialize(IPropertyCollection state)
		{
			state.Add(new Property("UnitKind", (int)unitKind_));
			state.Add(new Property("Units", units_));
			state.Add(new Property("SpamCutOff", spamCutOff_));
			state.Add(new Property("Action", action_));
		}

		/// <summary>
		/// Reads back the four names Serialize writes, taking and casting each property's first
		/// value; the values are taken as stored.
		/// </summary>
		public void Deserialize(IPropertyCollection state)
		{
			unitKind_ = (DateRangeUnitKind)state["UnitKind"].Values[0];
			units_ = (int)state["Units"].Values[0];
			spamCutOff_ = (double)state["SpamCutOff"].Values[0];
			action_ = (JunkMailActions)state["Action"].Values[0];
		}

		#endregion	
	
		#region Private Members

		private DateRangeUnitKind	unitKind_;
		private int					units_;
		private double				spamCutOff_;
		private JunkMailActions		action_;

		#endregion
	}

	#endregion
}
