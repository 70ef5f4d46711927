/*
 * Holds the registration details and reminder state as plain properties and writes or reads them
 * through a property collection under eight fixed names. Deserialize reads the first value of each
 * name and casts it to the type Serialize wrote, with dates kept as tick counts, so it expects a
 * collection that Serialize filled. It has no fallback for an empty collection, unlike the VIP
 * settings.
 */
using System;

namespace Velnelin.Core.Configuration
{
	/// <summary>
	/// What the user gave when registering, and when the registration reminder was last shown.
	/// </summary>
	public sealed class RegistrationSettings
	{
		/// <summary>
		/// A last reminder date of this value means the user asked not to be reminded again.
		/// </summary>
		public static readonly DateTime DontBugMeReminderDate = DateTime.MaxValue.Date;

		public bool Registered
		{
			get { return registered_; }
			set { registered_ = value; }
		}

		public DateTime Date
		{
			get { return date_; }
			set { date_ = value; }
		}

		public string Email
		{
			get { return email_; }
			set { email_ = value; }
		}

		public string Country
		{
			get { return country_; }
			set { country_ = value; }
		}

		public int BirthYear
		{
			get { return birthYear_; }
			set { birthYear_ = value; }
		}

		public bool Male
		{
			get { return male_; }
			set { male_ = value; }
		}

		public DateTime LastRemindDate
		{
			get { return lastRemindDate_; }
			set { lastRemindDate_ = value; }
		}

		public int RegistrationReminders
		{
			get { return registrationReminders_; }
			set { registrationReminders_ = value; }
		}

		public void Serialize(IPropertyCollection state)
		{
			state.Add(new Property("Registered", registered_));
			// Dates go out as Ticks and come back through new DateTime(ticks), so the full value
			// survives a round trip; a saved DontBugMeReminderDate still compares equal after
			// loading.
			state.Add(new Property("Date", date_.Ticks));
			// A null e-mail or country is written as an empty string, so after a round trip it
			// reads back as empty rather than null.
			state.Add(new Property("Email", email_ ?? string.Empty));
			state.Add(new Property("Country", country_ ?? string.Empty));
			state.Add(new Property("BirthYear", birthYear_));
			state.Add(new Property("Male", male_));
			state.Add(new Property("LastRemindDate", lastRemindDate_.Ticks));
			state.Add(new Property("RegistrationReminders", registrationReminders_));
		}

		/// <summary>
		/// Overwrites every field, including Male and the reminder count, with the stored values.
		/// </summary>
		public void Deserialize(IPropertyCollection state)
		{
			registered_ = (bool)state["Registered"].Values[0];
			date_ = new DateTime((long)state["Date"].Values[0]);
			email_ = (string)state["Email"].Values[0];
			country_ = (string)state["Country"].Values[0];
			birthYear_ = (int)state["BirthYear"].Values[0];
			male_ = (bool)state["Male"].Values[0];
			lastRemindDate_ = new DateTime((long)state["LastRemindDate"].Values[0]);
			registrationReminders_ = (int)state["RegistrationReminders"].Values[0];
		}

		bool registered_;
		DateTime date_;
		string email_;
		string country_;
		int birthYear_;
		/// <summary>
		/// Male starts true for a new instance, and Deserialize replaces it.
		/// </summary>
		bool male_ = true;
		DateTime lastRemindDate_;
		int registrationReminders_;
	}
}
