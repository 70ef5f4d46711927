/*
 * Draws a two-row horizontal date scale inside a DevExpress group box. The lower row has one
 * fixed-width column per interval unit (minute, hour, six-hour block, day, month or year),
 * starting at CurrentDate. The top row labels groups of those columns, such as the month around a
 * run of days. Setting CurrentDate, MinDate, MaxDate, IntervalType, HeaderWidth or the item width
 * calls CalcWidth, which turns the date range into a scroll range and position and pushes both to
 * an attached scrollbar. OnPaint rebuilds the rectangle-to-date map that DateAtPoint and DateAtX
 * read, so hit tests reflect only the last paint.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;

using DevExpress.XtraEditors;

namespace Velnelin.Application.UI.Controls
{
    /// <summary>
    /// Control for displaying dates in columns
    /// </summary>
    public class TimeBand : GroupControl
    {
        /// <summary>
        /// Delegate type for the <see cref="ItemWidthChanged"/> event.
        /// </summary>
        public delegate void ItemWidthChangedDelegate(object sender);
        /// <summary>
        /// Delegate type for the <see cref="DateFormatChanged"/> event.
        /// </summary>
        public delegate void DateFormatChangedDelegate(object sender);
        /// <summary>
        /// Occurs when <see cref="ItemWidth"/> changes.
        /// </summary>
        public event ItemWidthChangedDelegate ItemWidthChanged;
        /// <summary>
        /// Raises the <see cref="ItemWidthChanged"/> event.
        /// </summary>
        protected void OnItemWidthChanged()
        {
            // Raised by the ItemWidth setter after CalcWidth has updated the scroll range.
            if (ItemWidthChanged != null)
            {
                ItemWidthChanged(this);
            }
        }
        /// <summary>
        /// Occurs when <see cref="DateFormat"/> changes.
        /// </summary>
        public event DateFormatChangedDelegate DateFormatChanged;
        /// <summary>
        /// Raises the <see cref="DateFormatChanged"/> event.
        /// </summary>
        protected void OnDateFormatChanged()
        {
            // Raised by the DateFormat setter after the repaint has been requested.
            if (DateFormatChanged != null)
            {
                DateFormatChanged(this);
            }
        }
        /// <summary>
        /// Format string for top dates
        /// </summary>
        public string TopDateFormat
        {
            get
            {
                return topDateFormat_;
            }
            set
            {
                // Used with the invariant culture for the top-row labels; changing it only
                // repaints, because no layout depends on it.
                topDateFormat_ = value;
                Invalidate();
            }
        }
        /// <summary>
        /// Format string for bottom dates
        /// <code>
        ///    d -  Day of month
        ///    dd - Day of month (0 prefixed)
        ///    ddd - Day of week: Tue
        ///    dddd - Day of week: Tuesday
        ///    m - Minutes
        ///    mm - Minutes (0 prefixed)
        ///    M - Month number
        ///    MM - Month number (0 prefixed)
        ///    MMM - Month name: Jan
        ///    MMMM - Month name: January
        ///    yy - Year two digits: 01
        ///    yyyy - Year: 2001
        ///    H - Hours
        ///    HH - Hours (0 prefixed)
        /// </code>
        /// </summary>
        [EditorBrowsable]
        public string DateFormat
        {
            get
            {
                return dateFormat_;
            }
            set
            {
                // Each column's date is formatted with this string and the invariant culture, so
                // month and day names do not follow the user's culture.
                dateFormat_ = value;
                Invalidate();
                OnDateFormatChanged();
            }
        }
        /// <summary>
        /// Delegate type for the <see cref="CurrentDateChanged"/> event.
        /// </summary>
        public delegate void CurrentDateChangedDelegate(object sender);
        /// <summary>
        /// Occurs when <see cref="CurrentDate"/> changes.
        /// </summary>
        public event CurrentDateChangedDelegate CurrentDateChanged;
        /// <summary>
        /// Raises the <see cref="CurrentDateChanged"/> event.
        /// </summary>
        protected void OnCurrentDateChanged()
        {
            // Raised only when the CurrentDate setter accepted a new value, after normalisation
            // and scroll recalculation.
            if (CurrentDateChanged != null)
            {
                CurrentDateChanged(this);
            }
        }
        /// <summary>
        /// Delegate type for the <see cref="IntervalTypeChanged"/> event.
        /// </summary>
        public delegate void IntervalTypeChangedDelegate(object sender);
        /// <summary>
        /// Occurs when <see cref="IntervalType"/> changes.
        /// </summary>
        public event IntervalTypeChangedDelegate IntervalTypeChanged;
        /// <summary>
        /// Raises the <see cref="IntervalTypeChanged"/> event.
        /// </summary>
        protected void OnIntervalTypeChanged()
        {
            // Raised only when the interval actually changed, after the now period and the scroll
            // range were recalculated.
            if (IntervalTypeChanged != null)
            {
                IntervalTypeChanged(this);
            }
        }
        /// <summary>
        /// Date to cover (minimum)
        /// </summary>
        /// <seealso cref="MaxDate"/>
        public DateTime MinDate
        {
            get
            {
                return minDate_;
            }
            set
            {
                // Equal values are ignored. A new minimum recomputes the scroll range first, then
                // pulls CurrentDate up into range; that assignment goes through the CurrentDate
                // setter, which recalculates again and raises CurrentDateChanged.
                if (minDate_ != value)
                {
                    minDate_ = value;
                    CalcWidth();
                    if (CurrentDate < minDate_)
                    {
                        CurrentDate = minDate_;
                    }
                }
            }
        }
        /// <summary>
        /// Date to cover (maximum)
        /// </summary>
        /// <seealso cref="MinDate"/>
        public DateTime MaxDate
        {
            get
            {
                return maxDate_;
            }
            set
            {
                // Mirror of MinDate: the scroll range is recomputed, and a CurrentDate past the
                // new maximum is pulled back to it through the CurrentDate setter.
                if (maxDate_ != value)
                {
                    maxDate_ = value;
                    CalcWidth();
                    if (CurrentDate > maxDate_)
                    {
                        CurrentDate = maxDate_;
                    }
                }
            }
        }
        /// <summary>
        /// Scrollbar to steer by
        /// </summary>
        public DevExpress.XtraEditors.HScrollBar Scrollbar
        {
            get
            {
                return scrollbar_;
            }
            set
            {
                // Attaching a scrollbar copies the current scroll range and position onto it at
                // once; with null, later CalcWidth calls skip the scrollbar update.
                scrollbar_ = value;
                if (scrollbar_ != null)
                {
                    scrollbar_.Maximum = scrollWidth_ + 9;
                    scrollbar_.Value = scrollPosition_;
                }
            }
        }
        #region Protected
        DevExpress.XtraEditors.HScrollBar scrollbar_ = null;

        string topDateFormat_;
        string dateFormat_;

        /// <summary>
        /// Scroll range in cells, and the cell index of CurrentDate counted from MinDate; both are
        /// produced by CalcWidth.
        /// </summary>
        int scrollWidth_ = 0;
        int scrollPosition_ = 0;
        /// <summary>
        /// Column width in pixels; OnPaint sets it to 70 through the ItemWidth setter.
        /// </summary>
        double itemWidth_ = 10;
        DateTime currentDate_ = System.DateTime.Now;
        IntervalType intervalType_ = IntervalType.Day;
        int headerWidth_ = 0;
        /// <summary>
        /// Maps each column rectangle painted last time to that column's date; every OnPaint clears
        /// and refills it, and DateAtPoint and DateAtX read it.
        /// </summary>
        Dictionary<Rectangle, DateTime> dates_ =
            new Dictionary<Rectangle, DateTime>();
        /// <summary>
        /// Largest caption height seen by the custom-draw handler. While it is zero, OnPaint gives
        /// the top row half the control height.
        /// </summary>
        int captionHeight_ = 0;

        /// <summary>
        /// Start and end of the real-time period that contains the clock, normalised to the
        /// interval by RecalcNow; columns whose date falls between them are filled with
        /// NowMarkerColor.
        /// </summary>
        DateTime now_ = DateTime.MinValue;
        DateTime endNow_ = DateTime.MaxValue;

        Color todayColor_ = Color.Orange;
        Font topFont_;
        Color topForeColor_;

        DateTime minDate_ = DateTime.MinValue;
        DateTime maxDate_ = DateTime.MaxValue;

        /// <summary>
        /// Drives RecalcNow while DynamicNow is enabled.
        /// </summary>
        private System.Windows.Forms.Timer tmrRefresh;

        #endregion
        /// <summary>
        /// InitializeComponent creates the refresh timer, so it must run before DynamicNow is used.
        /// The caption handler is hooked before any paint so captionHeight_ can be learned.
        /// CalcWidth and RecalcNow then set the scroll range and the now period for the default Day
        /// interval.
        /// </summary>
        public TimeBand()
        {
            // Goes through the property, which also invalidates and raises DateFormatChanged; no
            // handler can be attached yet.
            DateFormat="";
            // The top-row font starts as a regular-style copy of the control's font.
            topFont_ = new Font(Font, FontStyle.Regular);
            InitializeComponent();
            CustomDrawCaption += new GroupCaptionCustomDrawEventHandler(TimeBand_CustomDrawCaption);
            CalcWidth();
            RecalcNow();
        }

        /// <summary>
        /// Recalculates width
        /// </summary>
        protected override void OnSizeChanged(EventArgs e)
        {
            // A new width changes how many columns fit, so the scroll range from CalcWidth changes
            // too.
            base.OnSizeChanged(e);
            Invalidate();
            CalcWidth();
        }

        void TimeBand_CustomDrawCaption(object sender, GroupCaptionCustomDrawEventArgs e)
        {
            // Keeps only the largest height, so the top row never shrinks after a taller caption
            // has been drawn.
            if (e.CaptionBounds.Height > captionHeight_)
            {
                captionHeight_ = e.CaptionBounds.Height;
            }
        }

        /// <summary>
        /// Recalculates scrollbar widths
        /// </summary>
        void CalcWidth()
        {
            // Number of elements in display space
            int inScreen =
                (int)((Width - headerWidth_) / itemWidth_);
            // Counts cells from CurrentDate to MaxDate, plus one for the current cell. When more
            // than a screenful remain, one screenful is subtracted so the range ends where the
            // last page starts. Example: Width 720, HeaderWidth 20 and item width 70 give inScreen
            // 10; with 30 days to MaxDate, max is 31, which is reduced to 21.
            long max = (long)CalcWidth(currentDate_, maxDate_) + 1;
            if (max > inScreen)
            {
                max -= inScreen;
            }
            // The cells from MinDate to CurrentDate form both the left part of the range and the
            // scroll position, which places CurrentDate at index scrollPosition_.
            int cmaxwidth =
                CalcWidth(minDate_, currentDate_);
            scrollPosition_ = CalcWidth(minDate_, currentDate_);

            // The sum is done in long and capped at int.MaxValue so it fits the scrollbar's int
            // properties.
            scrollWidth_ = (int)Math.Min(cmaxwidth + max, int.MaxValue);

            if (scrollbar_ != null)
            {
                scrollbar_.Maximum = scrollWidth_;
                scrollbar_.Value = scrollPosition_;
                scrollbar_.Minimum = 0;
            }
        }
        /// <summary>
        /// Calculates how many cells fit between start date and end date (at current interval!)
        /// </summary>
        /// <param name="start"></param>
        /// <param name="end"></param>
        /// <returns></returns>
        internal int CalcWidth(DateTime start, DateTime end)
        {
            int width = 0;

            switch (intervalType_)
            {
                // The minute count is rounded from the total span and clamped to the int range,
                // because a span across the whole DateTime range holds more minutes than an int
                // can store.
                case IntervalType.Minute:
                    TimeSpan tspan = end - start;
                    width = (int)Math.Max(int.MinValue, Math.Min(int.MaxValue, Math.Round(tspan.TotalDays * 24 * 60)));
                    break;
                case IntervalType.Hour:
                    TimeSpan tspan2 = end - start;
                    width = (int)Math.Round(tspan2.TotalDays * 24);
                    break;
                // Quarter is a six-hour cell here, matching NextDate: four per day, so a span of
                // 1.5 days gives 6.
                case IntervalType.Quarter:
                    TimeSpan tspan4 = end - start;
                    width = (int)Math.Round(tspan4.TotalDays * 4);
                    break;
                // Both ends are cut to midnight first, so only calendar days count: 23:00 to 01:00
                // the next day gives 1, not 0.
                case IntervalType.Day:
                    DateTime dend2 = new DateTime(end.Year, end.Month, end.Day);
                    DateTime dstart2 = new DateTime(start.Year, start.Month, start.Day);
                    TimeSpan tspan3 = dend2 - dstart2;
                    width = (int)Math.Truncate(tspan3.TotalDays);
                    break;
                // Months are indexed as year*12+month, and the day of month is ignored: January
                // 2020 to March 2021 gives 24255 - 24241 = 14.
                case IntervalType.Month:
                    int months = ((end.Year * 12 + end.Month) - (start.Year * 12 + start.Month));
                    width = months;
                    break;
                case IntervalType.Year:
                    // Only the year numbers are compared, so 31 December to 1 January counts as 1.
                    width = end.Year - start.Year;
                    break;
            }
            // An interval type not handled above yields 0.
            return width;
        }

        /// <summary>
        /// Called when TimeBand redraws
        /// </summary>
        protected override void OnPaint(PaintEventArgs pe)
        {
            base.OnPaint(pe);

            Graphics g = pe.Graphics;
            using (Brush b = new SolidBrush(ForeColor))
            using (Brush topBrush = new SolidBrush(TopForeColor))
            {
                // Hit-test rectangles are rebuilt from scratch for this paint.
                dates_.Clear();

                // The top row takes the caption height once a caption has been drawn, otherwise
                // half the control; columns fill the space from there down to three pixels above
                // the bottom edge.
                int header = Height / 2;
                if (captionHeight_ != 0)
                {
                    header = captionHeight_;
                }

                string s = DateTime.MaxValue.ToString(dateFormat_, System.Globalization.CultureInfo.InvariantCulture);

                // Each paint sets the item width to 70 pixels. Because the setter recalculates the
                // scroll range and raises ItemWidthChanged, it is only called while the width
                // differs.
                double width = 70;
                if (itemWidth_ != width)
                {
                    ItemWidth = width;
                }

                int start = 0;
                int stop = header;
                int bottom = Height - 3;
                // ytext centres the column labels in the lower row, and ytext2 centres the top
                // labels in the top row. Example: Height 60, header 30 and font height 13 give
                // bottom 57 and ytext (57 - 30 - 13) / 2 + 30 = 37.
                int ytext = (bottom - stop - Font.Height) / 2 + stop;
                int ytext2 = (header - Font.Height) / 2;

                // start is 0, so drawing begins with the column for CurrentDate, normalised to the
                // interval, just right of HeaderWidth.
                int first = (int)(start / itemWidth_);
                DateTime date = NextDate(TimeHelper.UniformDate(currentDate_, intervalType_, false), first);
                // lastx and laststart bound the current top-row group in pixels. bend stays true
                // while a group is open and has not yet been closed by a last-date column.
                int lastx = Width;
                int laststart = headerWidth_;
                bool bend = true;
                // Columns are stepped by the integer item width up to the control's right edge, so
                // a partly visible last column is drawn too.
                for (int x = first * (int)itemWidth_; x <= Width; x += (int)itemWidth_)
                {
                    // A column that ends a group closes it. A separator is drawn at its right edge
                    // in the top row, and the group label is centred between the group start and
                    // that edge, or right-aligned to the edge when it is wider than the group.
                    // Example: a group from 100 to 380 with a 60-pixel label places it at (380 -
                    // 100 - 60) / 2 + 100 = 210.
                    if (IsLastDate(date))
                    {
                        g.DrawLine(Pens.Gray, headerWidth_ + x + (int)itemWidth_, 0, headerWidth_ + x + (int)itemWidth_, stop);
                        g.DrawLine(Pens.White, headerWidth_ + x + (int)itemWidth_ + 1, 0, headerWidth_ + x + (int)itemWidth_ + 1, stop);
                        lastx = headerWidth_ + x + (int)itemWidth_;
                        string topStr = TopDate(date).ToString(topDateFormat_, System.Globalization.CultureInfo.InvariantCulture);
                        float w = g.MeasureString(topStr, TopFont).Width;
                        int ll;
                        if (lastx - laststart > w)
                        {
                            ll = ((int)(lastx - laststart - w) / 2) + laststart;
                        }
                        else
                        {
                            ll = (int)(lastx - w);
                        }
                        g.DrawString(topStr, TopFont, topBrush, ll, ytext2);
                        laststart = lastx;
                        lastx = Width;
                        bend = false;
                    }
                    // A column that starts a group draws a separator at its left edge, becomes the
                    // new group start and marks the group as open.
                    if (IsFirstDate(date))
                    {
                        g.DrawLine(Pens.Gray, headerWidth_ + x, 0, headerWidth_ + x, stop);
                        g.DrawLine(Pens.White, headerWidth_ + x + 1, 0, headerWidth_ + x + 1, stop);
                        laststart = headerWidth_ + x;
                        bend = true;
                    }
                    // Every column gets a gray line with a white line one pixel to its right at
                    // its left edge in the lower row.
                    g.DrawLine(Pens.Gray, headerWidth_ + x, stop, headerWidth_ + x, bottom);
                    g.DrawLine(Pens.White, headerWidth_ + x + 1, stop, headerWidth_ + x + 1, bottom);

                    // The rectangle starts one pixel right of the separator and spans the lower
                    // row; it becomes the hit-test key for this column's date.
                    Rectangle r = new Rectangle(headerWidth_ + x + 1, stop, (int)itemWidth_, bottom - stop + 2);
                    dates_[r] = date;

                    // A column whose date lies in the current real-time period is filled before
                    // its label is drawn, so the label stays visible on top.
                    if (date >= now_ && date <= endNow_)
                    {
                        using (Brush nowBrush = new SolidBrush(NowMarkerColor))
                        {
                            g.FillRectangle(nowBrush, r);
                        }
                    }

                    s = date.ToString(DateFormat, System.Globalization.CultureInfo.InvariantCulture);
                    g.DrawString(s, Font, b, headerWidth_ + x, ytext);

                    // Advances exactly one interval unit per column.
                    date = NextDate(date, 1);
                }
                // If the last group on screen was never closed, it still gets a label, taken from
                // the group of the date just past the last column. The label is centred between
                // the group start and the right edge, or left-aligned at the group start when it
                // does not fit. For years, TopDate returns DateTime.MaxValue and no label is
                // drawn.
                if (bend)
                {
                    DateTime topDate = TopDate(date);
                    if (topDate != DateTime.MaxValue)
                    {
                        string topStr = topDate.ToString(topDateFormat_, System.Globalization.CultureInfo.InvariantCulture);
                        float w = g.MeasureString(topStr, TopFont).Width;
                        int ll;
                        if (lastx - laststart > w)
                        {
                            ll = ((int)(lastx - laststart - w) / 2) + laststart;
                        }
                        else
                        {
                            ll = laststart;
                        }
                        g.DrawString(topStr, TopFont, topBrush, ll, ytext2);
                    }
                }
            }
        }

        /// <summary>
        /// Width of displayed element in pixels
        /// </summary>
        internal double ItemWidth
        {
            get
            {
                return itemWidth_;
            }
            private set
            {
                // A new width changes how many cells fit, so the scroll range is recalculated
                // before listeners are told.
                itemWidth_ = value;
                CalcWidth();
                OnItemWidthChanged();
            }
        }

        /// <summary>
        /// Current center date to show
        /// </summary>
        [EditorBrowsable]
        public DateTime CurrentDate
        {
            get
            {
                return currentDate_;
            }
            set
            {
                // Unchanged values and dates in year 1 or 9999 are ignored. An accepted date is
                // raised to MinDate if it is earlier, then cut to the start of its interval, so
                // the stored value can differ from the one assigned. Only the lower bound is
                // applied here.
                if (currentDate_ != value && value.Year > 1 && value.Year < 9999)
                {
                    currentDate_ = value;
                    if (currentDate_ < minDate_)
                    {
                        currentDate_ = minDate_;
                    }
                    currentDate_ = TimeHelper.UniformDate(currentDate_, intervalType_, false);
                    Invalidate();
                    // The scroll position is derived from the new date, so CalcWidth has to run
                    // after the field is updated.
                    CalcWidth();
                    OnCurrentDateChanged();
                }
            }
        }

        /// <summary>
        /// Interval (days, hours, minutes, etc.)
        /// </summary>
        [EditorBrowsable]
        public IntervalType IntervalType
        {
            get
            {
                return intervalType_;
            }
            set
            {
                // RecalcNow runs first so the highlighted period matches the new unit; CalcWidth
                // then recounts the range in that unit.
                if (intervalType_ != value)
                {
                    intervalType_ = value;
                    RecalcNow();
                    Invalidate();
                    CalcWidth();
                    OnIntervalTypeChanged();
                }
            }
        }

        /// <summary>
        /// Returns a flat next date, based on current interval
        /// </summary>
        /// <param name="dt">old value</param>
        /// <param name="count">counter increments</param>
        /// <returns>new value</returns>
        public DateTime NextDate(DateTime dt, int count)
        {
            // count may be negative to step backwards, and Quarter steps six hours per unit. An
            // unhandled interval returns dt unchanged. Stepping outside the DateTime range throws
            // ArgumentOutOfRangeException from the Add methods.
            switch (intervalType_)
            {
                case IntervalType.Minute:
                    return dt.AddMinutes(count);
                case IntervalType.Hour:
                    return dt.AddHours(count);
                case IntervalType.Quarter:
                    return dt.AddHours(count * 6);
                case IntervalType.Day:
                    return dt.AddDays(count);
                case IntervalType.Month:
                    return dt.AddMonths(count);
                case IntervalType.Year:
                    return dt.AddYears(count);
                default:
                    return dt;
            }
        }
        /// <summary>
        /// Decides whether a column closes a top-row group: the last minute of an hour (xx:59), the
        /// last hour of a six-hour block (5, 11, 17 or 23), any time from 18:00 for quarters, the
        /// last day of a month, or 1 December for months. dd is built on the hour or at midnight,
        /// so these equality tests match only dates already normalised by UniformDate. Years never
        /// close a group.
        /// </summary>
        private bool IsLastDate(DateTime d)
        {
            DateTime dd = d;
            switch (intervalType_)
            {
                case IntervalType.Minute:
                    dd = new DateTime(d.Year, d.Month, d.Day, d.Hour, 0, 0);
                    dd = dd.AddHours(1);
                    dd = dd.AddMinutes(-1);
                    return dd == d;
                case IntervalType.Hour:
                    return (d.Hour+1) % 6 == 0;
                case IntervalType.Quarter:
                    return d.Hour >= 18;
                case IntervalType.Day:
                    dd = new DateTime(d.Year, d.Month, 1);
                    dd = dd.AddMonths(1);
                    dd = dd.AddDays(-1);
                    return dd == d;
                case IntervalType.Month:
                    dd = new DateTime(d.Year, 1, 1);
                    dd = dd.AddYears(1);
                    dd = dd.AddMonths(-1);
                    return dd == d;
                case IntervalType.Year:
                    return false;
                default:
                    return false;
            }
        }
        /// <summary>
        /// Counterpart of IsLastDate: minute 0 of an hour, hours 0, 6, 12 and 18, any block before
        /// 06:00, the first day of a month, or 1 January. Years never open a group.
        /// </summary>
        private bool IsFirstDate(DateTime d)
        {
            DateTime dd = d;
            switch (intervalType_)
            {
                case IntervalType.Minute:
                    dd = new DateTime(d.Year, d.Month, d.Day, d.Hour, 0, 0);
                    return dd == d;
                case IntervalType.Hour:
                    return d.Hour % 6 == 0;
                case IntervalType.Quarter:
                    return d.Hour < 6;
                case IntervalType.Day:
                    dd = new DateTime(d.Year, d.Month, 1);
                    return dd == d;
                case IntervalType.Month:
                    dd = new DateTime(d.Year, 1, 1);
                    return dd == d;
                case IntervalType.Year:
                    return false;
                default:
                    return false;
            }
        }
        /// <summary>
        /// Gives the date shown as the top-row label for a column's group: the hour for minutes,
        /// the day for hours, the start of the six-hour block for quarters, the first of the month
        /// for days, and 1 January for months. Years and unhandled types get DateTime.MaxValue,
        /// which OnPaint treats as no label.
        /// </summary>
        private DateTime TopDate(DateTime d)
        {
            DateTime dd = d;
            switch (intervalType_)
            {
                case IntervalType.Minute:
                    dd = new DateTime(d.Year, d.Month, d.Day, d.Hour, 0, 0);
                    return dd;
                case IntervalType.Hour:
                    dd = new DateTime(d.Year, d.Month, d.Day, 0, 0, 0);
                    return dd;
                case IntervalType.Quarter:
                    dd = new DateTime(d.Year, d.Month, d.Day, d.Hour / 6 * 6, 0, 0);
                    return dd;
                case IntervalType.Day:
                    dd = new DateTime(d.Year, d.Month, 1);
                    return dd;
                case IntervalType.Month:
                    dd = new DateTime(d.Year, 1, 1);
                    return dd;
                case IntervalType.Year:
                    return DateTime.MaxValue;
                default:
                    return DateTime.MaxValue;
            }

        }

        /// <summary>
        /// Move current date by specified interval and steps
        /// </summary>
        public void MoveDate(int delta)
        {
            // Requires an attached Scrollbar. The scrollbar value is shifted by delta and clamped
            // to its range, then CurrentDate moves by delta interval units. When the date changes,
            // the setter runs CalcWidth, which rewrites the scrollbar position from the date.
            Scrollbar.Value = Scrollbar.Value + delta;
            if (Scrollbar.Value > Scrollbar.Maximum)
            {
                Scrollbar.Value = Scrollbar.Maximum;
            }
            if (Scrollbar.Value < Scrollbar.Minimum)
            {
                Scrollbar.Value = Scrollbar.Minimum;
            }
            CurrentDate = NextDate(currentDate_, delta);
        }

        /// <summary>
        /// Width of header items with top reference (columns names) in pixels
        /// </summary>
        public int HeaderWidth
        {
            get
            {
                return headerWidth_;
            }
            set
            {
                // Columns start after this many pixels, and fewer of them fit, so both the paint
                // and the scroll range are refreshed.
                headerWidth_ = value;
                Invalidate();
                CalcWidth();
            }
        }

        /// <summary>
        /// Font for top-bar header
        /// </summary>
        [EditorBrowsable]
        public Font TopFont
        {
            get
            {
                return topFont_;
            }
            set
            {
                topFont_ = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Text color for top-bar header
        /// </summary>
        [EditorBrowsable]
        public Color TopForeColor
        {
            get
            {
                return topForeColor_;
            }
            set
            {
                topForeColor_ = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Marker color for current date
        /// </summary>
        [EditorBrowsable]
        public Color NowMarkerColor
        {
            get
            {
                return todayColor_;
            }
            set
            {
                todayColor_ = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Retrieves date under specified position (cursor)
        /// </summary>
        /// <param name="pos">position in a Control</param>
        public DateTime DateAtPoint(Point pos)
        {
            // Scans the rectangles from the last paint in turn. Before the first paint, or for a
            // point outside every column, DateTime.MinValue is returned.
            foreach (Rectangle r in dates_.Keys)
            {
                if (r.Contains(pos))
                {
                    return dates_[r];
                }
            }
            return DateTime.MinValue;
        }

        /// <summary>
        /// Retrieves date at specified position on the control
        /// </summary>
        /// <param name="x">horizontal position in a Control</param>
        public DateTime DateAtX(int x)
        {
            // Only the horizontal range is tested, inclusive at both ends. A column's Right equals
            // the next column's Left, so a boundary x matches two columns, and whichever is
            // enumerated first is returned.
            foreach (Rectangle r in dates_.Keys)
            {
                if (r.Left <= x && r.Right >= x)
                {
                    return dates_[r];
                }
            }
            return DateTime.MinValue;
        }

        /// <summary>
        /// Recalculates point of current real time
        /// </summary>
        void RecalcNow()
        {
            // The period runs from the start form of UniformDate to its end form. For Day that is
            // midnight to 23:00 today, so today's midnight column is highlighted; for minutes,
            // hours and quarters both ends are the same instant. A repaint is requested only when
            // a bound changed, so timer ticks within one period cause no repaint.
            bool changed = false;
            DateTime d = TimeHelper.UniformDate(DateTime.Now, intervalType_, false);
            if (d != now_)
            {
                changed = true;
                now_ = d;
            }
            DateTime d2 = TimeHelper.UniformDate(DateTime.Now, intervalType_, true);
            if (d2 != endNow_)
            {
                changed = true;
                endNow_ = d2;
            }
            if (changed)
            {
                Invalidate();
            }
        }


        /// <summary>
        /// Fires every second while DynamicNow is on and moves the highlight when the real-time
        /// period rolls over.
        /// </summary>
        void tmrRefresh_Tick(object sender, EventArgs e)
        {
            RecalcNow();
        }

        /// <summary>
        /// Turning the timer on or off also sets its interval to 1000 milliseconds.
        /// </summary>
        [EditorBrowsable]
        public bool DynamicNow
        {
            get
            {
                return tmrRefresh.Enabled;
            }
            set
            {
                tmrRefresh.Enabled = value;
                tmrRefresh.Interval = 1000;
            }
        }

        #region Component Designer generated code
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            // Disposing the components container also disposes the refresh timer, which
            // InitializeComponent created inside that container.
            if( disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.tmrRefresh = new System.Windows.Forms.Timer(this.components);
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // tmrRefresh
            // 
            this.tmrRefresh.Tick += new EventHandler(this.tmrRefresh_Tick);
            // 
            // TimeBand
            // 
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion
    }
}
