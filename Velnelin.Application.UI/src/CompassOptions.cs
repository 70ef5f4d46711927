/*
 * Shows and edits the look-back period of the Compass search as a count plus a unit. On
 * construction, LoadSettings copies the first relative date range condition of the Compass search
 * into the nested DateRange editor, or disables the editor if there is none. Edits raise
 * DateRange.ValueChanged, which marks the page as changed. SaveSettings writes the period back
 * into that same condition, flags the search data dirty and passes the search to
 * SearchManager.Access.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Velnelin.Core;
using Velnelin.Core.Search;

namespace Velnelin.Application.UI.Controls
{
    /// <summary>
    /// Options page of the Compass channel: how far back the Compass search looks.
    /// </summary>
    public class CompassOptions : XtraUserControl
    {
        /// <summary>
        /// A relative period: a number of units (days, weeks, months).
        /// </summary>
        public class DateRange : UserControl
        {
            private readonly NumericUpDown units_ = new NumericUpDown();
            private readonly ComboBox unitKind_ = new ComboBox();

            public event EventHandler ValueChanged;

            public DateRange()
            {
                units_.Minimum = 1;
                units_.Maximum = 999;
                units_.Location = new Point(0, 0);
                units_.Width = 48;
                unitKind_.DropDownStyle = ComboBoxStyle.DropDownList;
                // The items are the enum names as strings, so the UnitKind getter parses the
                // selected text back and its setter selects by ToString.
                unitKind_.Items.AddRange(Enum.GetNames(typeof(DateRangeUnitKind)));
                unitKind_.Location = new Point(52, 0);
                unitKind_.Width = 76;
                // Index 0 is chosen before the change handlers are attached below, so construction
                // raises no ValueChanged.
                unitKind_.SelectedIndex = 0;
                units_.ValueChanged += OnValueChanged;
                unitKind_.SelectedIndexChanged += OnValueChanged;
                Controls.Add(units_);
                Controls.Add(unitKind_);
                Size = new Size(128, 20);
            }

            public DateRangeUnitKind UnitKind
            {
                get { return (DateRangeUnitKind)Enum.Parse(typeof(DateRangeUnitKind), (string)unitKind_.SelectedItem); }
                set { unitKind_.SelectedItem = value.ToString(); }
            }

            public int Units
            {
                get { return (int)units_.Value; }
                // The int is clamped into the spinner's range first, so 0 becomes 1 and 1500
                // becomes 999 instead of being out of range for the NumericUpDown.
                set { units_.Value = Math.Max(units_.Minimum, Math.Min(units_.Maximum, value)); }
            }

            private void OnValueChanged(object sender, EventArgs e)
            {
                if (ValueChanged != null)
                {
                    ValueChanged(this, EventArgs.Empty);
                }
            }
        }

        private readonly Label label_ = new Label();
        private readonly DateRange range_ = new DateRange();
        private RelativeDateRangeSearchConditionData data_;
        private bool changed_;

        public CompassOptions()
        {
            label_.Text = "Show topic events of the last:";
            label_.Location = new Point(8, 12);
            label_.AutoSize = true;
            range_.Location = new Point(8, 32);
            // The handler is attached before LoadSettings runs, so loading the stored values also
            // sets this flag; LoadSettings clears it at its end.
            range_.ValueChanged += delegate { changed_ = true; };
            Controls.Add(label_);
            Controls.Add(range_);
            Size = new Size(400, 80);
            LoadSettings();
        }

        /// <summary>
        /// True when the user changed the period.
        /// </summary>
        public bool TimeDomainChanged
        {
            // A change counts only when there is a condition to write it into.
            get { return changed_ && data_ != null; }
        }

        private void LoadSettings()
        {
            ISearch search = SearchManager.Instance.CompassSearch;
            if (search != null)
            {
                // The first condition of the right type wins; if none matches, data_ is left null
                // by the last failed cast.
                foreach (ISearchConditionData data in search.Data.Values)
                {
                    data_ = data as RelativeDateRangeSearchConditionData;
                    if (data_ != null)
                    {
                        break;
                    }
                }
            }
            if (data_ != null)
            {
                range_.UnitKind = data_.UnitKind;
                range_.Units = data_.Units;
            }
            range_.Enabled = data_ != null;
            // Setting UnitKind and Units above fired ValueChanged and set the flag, so it is
            // cleared here and a freshly loaded page reports no change.
            changed_ = false;
        }

        /// <summary>
        /// Writes a changed period into the Compass search and saves it.
        /// </summary>
        public void SaveSettings()
        {
            if (!TimeDomainChanged)
            {
                return;
            }
            data_.UnitKind = range_.UnitKind;
            data_.Units = range_.Units;
            ISearch search = SearchManager.Instance.CompassSearch;
            // The Data flag is added to the existing flags rather than replacing them, before the
            // search is handed to SearchManager.Access.
            search.DirtyFlags |= SearchDirtyFlags.Data;
            SearchManager.Instance.Access(search);
        }
    }
}
