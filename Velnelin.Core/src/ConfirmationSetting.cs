namespace Velnelin.Core
{
	/// <summary>
	/// Whether a confirmation is asked for every time or the remembered answer is used.
	/// </summary>
	public enum ConfirmationOptions
	{
		AlwaysAsk = 0,
		UseRememberedValue
	}

	/// <summary>
	/// A confirmation question's setting: ask every time, or the remembered answer
	/// (<see cref="Value"/>; 0 means no).
	/// </summary>
	public sealed class ConfirmationSetting
	{
		public ConfirmationSetting()
		{
		}

		public ConfirmationSetting(ConfirmationOptions options, bool value)
		{
			options_ = options;
			value_ = value ? 1 : 0;
		}

		public ConfirmationOptions Options
		{
			get { return options_; }
			set { options_ = value; }
		}

		public int Value
		{
			get { return value_; }
			set { value_ = value; }
		}

		/// <summary>
		/// Text of the "do not ask again" check box shown with the question; not saved.
		/// </summary>
		public string RememberText
		{
			get { return rememberText_; }
			set { rememberText_ = value; }
		}

		public IPropertyCollection Serialize()
		{
			PropertyCollection state = new PropertyCollection();
			state.Add(new Property("Options", (int)options_));
			state.Add(new Property("Value", value_));
			return state;
		}

		public void Deserialize(IPropertyCollection state)
		{
			options_ = (ConfirmationOptions)(int)state["Options"].Values[0];
			value_ = (int)state["Value"].Values[0];
		}

		ConfirmationOptions options_;
		int value_;
		string rememberText_;
	}
}
