/*
 * The search dialog's content: the search's name, whether all conditions must hold, and one row
 * per condition (a check box naming it, the kind of match and the value). ApplyChanges writes the
 * rows back into the search: a checked row holds condition data of its match, an unchecked row
 * that held some keeps it with no match (MatchType.Invalid), which the searches skip.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using Velnelin.Application.ObjectModel;
using Velnelin.Core;
using Velnelin.Core.Search;

namespace Velnelin.Providers.Search
{
	/// <summary>
	/// Built in code: a header with the name, the OK and Cancel buttons, and a scrolling condition
	/// grid; setting Search or ShowAllCriteria rebuilds the grid, and ApplyChanges is what writes
	/// it back.
	/// </summary>
	internal sealed class SearchView : UserControlViewBase, ISearchView
	{
		public SearchView()
		{
			Size = new Size(560, 360);
			MinimumSize = new Size(480, 200);

			rows_ = new TableLayoutPanel();
			rows_.Dock = DockStyle.Fill;
			rows_.AutoScroll = true;
			// Columns: the condition's check box, the match choice, then the first and second
			// value sharing the remaining width equally.
			rows_.ColumnCount = 4;
			rows_.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 150));
			rows_.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 120));
			rows_.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50));
			rows_.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50));

			header_ = new TableLayoutPanel();
			header_.Dock = DockStyle.Top;
			header_.Height = 56;
			header_.ColumnCount = 2;
			header_.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 150));
			header_.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
			Label nameLabel = new Label();
			nameLabel.Text = "Search name:";
			nameLabel.TextAlign = ContentAlignment.MiddleLeft;
			name_ = new TextBox();
			name_.Dock = DockStyle.Fill;
			matchAll_ = new CheckBox();
			matchAll_.Text = "Find items that meet all the conditions";
			matchAll_.AutoSize = true;
			header_.Controls.Add(nameLabel, 0, 0);
			header_.Controls.Add(name_, 1, 0);
			// The match-all box sits under the name box in the second column, leaving the first
			// cell of that row empty.
			header_.Controls.Add(matchAll_, 1, 1);

			// OK and Cancel, which the dialog made around the view takes as its own.
			FlowLayoutPanel buttons = new FlowLayoutPanel();
			// With right-to-left flow and Cancel added first, Cancel ends up at the right edge and
			// OK to its left.
			buttons.FlowDirection = FlowDirection.RightToLeft;
			buttons.Dock = DockStyle.Bottom;
			buttons.Height = 36;
			Button cancel = new Button();
			cancel.Text = "Cancel";
			cancel.DialogResult = DialogResult.Cancel;
			Button ok = new Button();
			ok.Text = "OK";
			ok.DialogResult = DialogResult.OK;
			buttons.Controls.Add(cancel);
			buttons.Controls.Add(ok);

			// The Fill panel is added first so WinForms docks it last, into the space the Bottom
			// buttons and Top header leave; added after them it would lie under them.
			Controls.Add(rows_);
			Controls.Add(buttons);
			Controls.Add(header_);
		}

		public bool ShowAllCriteria
		{
			get { return showAll_; }
			set
			{
				showAll_ = value;
				// Rebuilding drops the current rows together with any edits not yet applied.
				Build();
			}
		}

		public bool SimpleView
		{
			// Hides only the name and match-all header; the condition rows stay.
			set { header_.Visible = !value; }
		}

		public ISearch Search
		{
			get { return search_; }
			set
			{
				search_ = value;
				// Setting the search rebuilds the rows from it, discarding unapplied edits.
				Build();
			}
		}

		/// <summary>
		/// Writes the name, the match-all choice and the rows into the search and marks its parts
		/// changed.
		/// </summary>
		public void ApplyChanges()
		{
			if (search_ == null)
				return;
			string name = name_.Text.Trim();
			// A blank or whitespace-only name leaves the search's current name.
			if (name.Length > 0 && name != search_.DisplayName)
			{
				search_.DisplayName = name;
			}
			// Only a checked box with MatchAll absent changes the flags here, and the assignment
			// sets MatchAll alone.
			if (matchAll_.Checked && (search_.SearchFlags & SearchFlags.MatchAll) == 0)
			{
				search_.SearchFlags = SearchFlags.MatchAll;
			}
			// Only rows in shown_ write; conditions without a row keep their data untouched.
			foreach (Row row in shown_)
			{
				row.Apply(search_.Data);
			}
			// Marks the data changed even when no row changed anything.
			search_.DirtyFlags |= SearchDirtyFlags.Data;
		}

		/// <summary>
		/// One row per condition the template offers (ShowAllCriteria) or per condition the search
		/// already holds.
		/// </summary>
		private void Build()
		{
			// Layout is suspended while rows are cleared and added, and resumed once at the end.
			rows_.SuspendLayout();
			rows_.Controls.Clear();
			rows_.RowCount = 0;
			shown_.Clear();
			if (search_ != null)
			{
				name_.Text = search_.DisplayName;
				matchAll_.Checked = (search_.SearchFlags & SearchFlags.MatchAll) != 0;
				// Walks the template's conditions, so the rows follow the template's order.
				foreach (ISearchCondition condition in search_.Template.Conditions)
				{
					ISearchConditionData data = null;
					bool held = search_.Data.TryGetValue(condition, out data);
					// With ShowAllCriteria a condition shows when it is visible, held or not;
					// without it a condition shows only when held, even if invisible.
					if (!(showAll_ ? condition.Visible : held))
						continue;
					Row row = Row.Create(condition, data);
					// Field types without an editor get no row, and any data held for them stays
					// as it is.
					if (row == null)
						continue;
					// shown_.Count is the next free grid row, so skipped conditions leave no gaps.
					row.AddTo(rows_, shown_.Count);
					shown_.Add(row);
				}
			}
			rows_.ResumeLayout();
		}

		/// <summary>
		/// The controls of one condition.
		/// </summary>
		private sealed class Row
		{
			/// <summary>
			/// types and names are parallel arrays: the label at each index names the match type at
			/// the same index.
			/// </summary>
			private Row(ISearchCondition condition, ISearchConditionData data, MatchType[] types, string[] names)
			{
				condition_ = condition;
				data_ = data;
				types_ = types;
				use_ = new CheckBox();
				use_.Text = condition.Name;
				use_.AutoSize = true;
				// Checked only for held data with a real match type; data set to Invalid shows
				// unchecked.
				use_.Checked = data != null && data.Options.Type != MatchType.Invalid;
				match_ = new ComboBox();
				match_.DropDownStyle = ComboBoxStyle.DropDownList;
				match_.Items.AddRange(names);
				int index = (data != null) ? Array.IndexOf(types, data.Options.Type) : -1;
				// A held type that is missing from the list, or no held data, selects the first
				// entry.
				match_.SelectedIndex = index >= 0 ? index : 0;
				// With a single match type the list is hidden but still set to index 0, which
				// Apply reads.
				match_.Visible = types.Length > 1;
			}

			public static Row Create(ISearchCondition condition, ISearchConditionData data)
			{
				Row row;
				// Each supported field type gets its match types and value controls; held data of
				// the matching class fills them, otherwise defaults apply.
				switch (condition.Field.Type)
				{
					case SearchFieldType.String:
					{
						row = new Row(condition, data,
							new MatchType[] { MatchType.Contains, MatchType.Exact, MatchType.StartsWith, MatchType.EndsWith },
							new string[] { "contains", "is", "starts with", "ends with" });
						TextBox text = new TextBox();
						StringSearchConditionData known = data as StringSearchConditionData;
						text.Text = known != null ? known.String : string.Empty;
						row.value1_ = text;
						break;
					}
					case SearchFieldType.Boolean:
					{
						row = new Row(condition, data, new MatchType[] { MatchType.Exact }, new string[] { "is" });
						CheckBox yes = new CheckBox();
						yes.Text = "Yes";
						BooleanSearchConditionData known = data as BooleanSearchConditionData;
						// Without held data the Yes box starts checked.
						yes.Checked = known == null || known.Boolean;
						row.value1_ = yes;
						break;
					}
					case SearchFieldType.DateTime:
					{
						row = new Row(condition, data,
							new MatchType[] { MatchType.Exact, MatchType.Less, MatchType.Greater, MatchType.Between, MatchType.Today,
								MatchType.Yesterday, MatchType.ThisWeek, MatchType.LastWeek, MatchType.ThisMonth, MatchType.LastMonth, MatchType.ThisYear },
							new string[] { "on", "before", "after", "between", "today", "yesterday", "this week", "last week", "this month", "last month", "this year" });
						DateSearchConditionData known = data as DateSearchConditionData;
						row.value1_ = DatePicker(known != null ? known.Date1 : DateTime.Today);
						// Both dates default to today; the second is read for every date match
						// type.
						row.value2_ = DatePicker(known != null ? known.Date2 : DateTime.Today);
						break;
					}
					case SearchFieldType.Number:
					{
						row = new Row(condition, data,
							new MatchType[] { MatchType.Greater, MatchType.Less, MatchType.Exact, MatchType.Between },
							new string[] { "more than", "less than", "is", "between" });
						NumericSearchConditionData known = data as NumericSearchConditionData;
						row.value1_ = Number(known != null ? known.Number1 : 0);
						row.value2_ = Number(known != null ? known.Number2 : 0);
						break;
					}
					case SearchFieldType.RelativeDateRange:
					{
						row = new Row(condition, data, new MatchType[] { MatchType.Exact }, new string[] { "within" });
						RelativeDateRangeSearchConditionData known = data as RelativeDateRangeSearchConditionData;
						// Defaults to 1 week when no range is held.
						row.value1_ = Number(known != null ? known.Units : 1);
						ComboBox unit = new ComboBox();
						unit.DropDownStyle = ComboBoxStyle.DropDownList;
						unit.Items.AddRange(new object[] { DateRangeUnitKind.Days, DateRangeUnitKind.Weeks, DateRangeUnitKind.Months });
						unit.SelectedItem = known != null ? known.UnitKind : DateRangeUnitKind.Weeks;
						row.value2_ = unit;
						break;
					}
					default:
						// Id lists and colours are set by the program, not typed in.
						return null;
				}
				return row;
			}

			private static DateTimePicker DatePicker(DateTime value)
			{
				DateTimePicker picker = new DateTimePicker();
				picker.Format = DateTimePickerFormat.Short;
				// A date outside the picker's range, such as DateTime.MinValue, would make the
				// setter throw, so the picker keeps its own default instead.
				if (value >= picker.MinDate && value <= picker.MaxDate)
					picker.Value = value;
				return picker;
			}

			private static NumericUpDown Number(int value)
			{
				NumericUpDown number = new NumericUpDown();
				// The default Maximum is 100; raising it to int.MaxValue keeps larger held values
				// settable and lets Apply cast the value back to int.
				number.Maximum = int.MaxValue;
				// Negative values show as 0, because a value under the default Minimum of 0 would
				// throw.
				number.Value = Math.Max(0, value);
				return number;
			}

			public void AddTo(TableLayoutPanel panel, int row)
			{
				// Build passes consecutive indexes from 0, so RowCount grows one row per call.
				panel.RowCount = row + 1;
				panel.Controls.Add(use_, 0, row);
				panel.Controls.Add(match_, 1, row);
				value1_.Dock = DockStyle.Fill;
				panel.Controls.Add(value1_, 2, row);
				// String and Boolean rows have no second value, so their fourth column stays
				// empty.
				if (value2_ != null)
				{
					value2_.Dock = DockStyle.Fill;
					panel.Controls.Add(value2_, 3, row);
				}
			}

			public void Apply(ISearchData searchData)
			{
				// An unchecked row sets any held data to Invalid instead of removing it, and adds
				// nothing when none was held.
				if (!use_.Checked)
				{
					if (data_ != null)
						data_.Options.Type = MatchType.Invalid;
					return;
				}
				// Math.Max turns a SelectedIndex of -1 into the first match type.
				MatchType type = types_[Math.Max(0, match_.SelectedIndex)];
				if (data_ == null)
				{
					// A condition's first use creates data of its field's class and stores it in
					// the search, so later applies update that same object.
					data_ = NewData(condition_, new SearchOptions(type, MatchOptions.None));
					searchData[condition_] = data_;
				}
				data_.Options.Type = type;

				// The data class decides which controls are read; Create built them for the same
				// field type, so the casts of value1_ and value2_ match it.
				StringSearchConditionData text = data_ as StringSearchConditionData;
				if (text != null)
					text.String = value1_.Text;
				BooleanSearchConditionData flag = data_ as BooleanSearchConditionData;
				if (flag != null)
					flag.Boolean = ((CheckBox)value1_).Checked;
				DateSearchConditionData date = data_ as DateSearchConditionData;
				if (date != null)
				{
					// .Date drops any time of day the pickers carry.
					date.Date1 = ((DateTimePicker)value1_).Value.Date;
					date.Date2 = ((DateTimePicker)value2_).Value.Date;
				}
				NumericSearchConditionData number = data_ as NumericSearchConditionData;
				if (number != null)
				{
					number.Number1 = (int)((NumericUpDown)value1_).Value;
					number.Number2 = (int)((NumericUpDown)value2_).Value;
				}
				RelativeDateRangeSearchConditionData range = data_ as RelativeDateRangeSearchConditionData;
				if (range != null)
				{
					range.Units = (int)((NumericUpDown)value1_).Value;
					range.UnitKind = (DateRangeUnitKind)((ComboBox)value2_).SelectedItem;
				}
			}

			/// <summary>
			/// Mirrors Create's field types; its default branch is reached only by
			/// RelativeDateRange rows, since other field types get no row.
			/// </summary>
			private static ISearchConditionData NewData(ISearchCondition condition, ISearchOptions options)
			{
				switch (condition.Field.Type)
				{
					case SearchFieldType.String:
						return new StringSearchConditionData(condition, options);
					case SearchFieldType.Boolean:
						return new BooleanSearchConditionData(condition, options);
					case SearchFieldType.DateTime:
						return new DateSearchConditionData(condition, options);
					case SearchFieldType.Number:
						return new NumericSearchConditionData(condition, options);
					default:
						return new RelativeDateRangeSearchConditionData(condition, options);
				}
			}

			private readonly ISearchCondition condition_;
			/// <summary>
			/// Not readonly: Apply creates it on a row's first checked use.
			/// </summary>
			private ISearchConditionData data_;
			private readonly MatchType[] types_;
			private readonly CheckBox use_;
			private readonly ComboBox match_;
			/// <summary>
			/// Set by Create after the constructor runs; value2_ stays null for single-value rows.
			/// </summary>
			private Control value1_;
			private Control value2_;
		}

		private readonly TableLayoutPanel header_;
		private readonly TableLayoutPanel rows_;
		private readonly TextBox name_;
		private readonly CheckBox matchAll_;
		/// <summary>
		/// The rows in grid order; ApplyChanges writes exactly these.
		/// </summary>
		private readonly List<Row> shown_ = new List<Row>();
		private bool showAll_;
		private ISearch search_;
	}
}
