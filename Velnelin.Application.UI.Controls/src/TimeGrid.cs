/*
 * Draws a scrolling time grid with one column per interval of the attached TimeBand and one
 * horizontal band per topic in Topics. Each topic's resolved events are painted as gradient bars,
 * or as a row of 16-pixel icons when an event ends before the next interval starts. Most changes
 * to topics, band, colours or selection go through InvalidateGrid, which BeginUpdate/EndUpdate can
 * hold back so height recomputation, header rebuilding and repainting run once when the outermost
 * EndUpdate finishes. Each paint records the topic and event rectangles it drew, and
 * GetObjectAtPoint uses the topic rectangles from the latest paint to map a point back to a topic
 * or event. A TopicControl header per topic re-raises drag-drop as TopicDragDrop, and control
 * height follows the summed topic heights, optionally stretched to the parent.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using System.Drawing.Drawing2D;
using DevExpress.XtraEditors;
using Velnelin.Core;

namespace Velnelin.Application.UI.Controls
{
    public class TimeGrid : Control
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.ImageList iconlist;
        /// <summary>
        /// Maps each topic to its header control; CreateHeaderControls rebuilds it from scratch and
        /// SelectedTopic uses it to flip the Selected flag on the matching header.
        /// </summary>
        private readonly Dictionary<ITimeTopic, TopicControl> topic_controls_ = new Dictionary<ITimeTopic, TopicControl>();
        /// <summary>
        /// Set by ForceInvalidate; the next paint then draws events outside the visible date range,
        /// and the paint clears it once it has been captured.
        /// </summary>
        private bool invalidationForced_ = false;
        /// <summary>
        /// Vertical scroll offset in pixels, subtracted from every row's y when painting and when
        /// placing header controls; kept at zero or above by the scroll handler.
        /// </summary>
        int yScroll_ = 0;
        /// <summary>
        /// Topic header rectangles, in client coordinates, from the most recent paint, keyed by
        /// rectangle; cleared at the start of every paint and read by GetObjectAtPoint.
        /// </summary>
        private readonly Dictionary<System.Drawing.Rectangle, TimeTopic> visibleTopics_ = new Dictionary<System.Drawing.Rectangle, TimeTopic>();
        /// <summary>
        /// Event rectangles in client coordinates registered by PaintEvent; cleared and refilled
        /// only on paints that cover the whole client area.
        /// </summary>
        private readonly Dictionary<System.Drawing.Rectangle, ITimeEvent> visibleItems_ = new Dictionary<System.Drawing.Rectangle, ITimeEvent>();
        private TimeBand timeBand_ = null;
        int rowHeaderWidth_ = 0;
        /// <summary>
        /// When true, the row header width is copied into the TimeBand's HeaderWidth whenever the
        /// band, the width or this flag is set.
        /// </summary>
        bool changeBandHeader_ = true;
        /// <summary>
        /// The three defaults below are applied only by CreateTopic, so changing them leaves topics
        /// that already exist unchanged.
        /// </summary>
        int defaultRowHeight_ = 20;
        Color defaultGroupColor_ = System.Drawing.Color.MediumSpringGreen;
        int defaultGroupHeight_ = 100;
        ITimeTopic selected_topic_;
        private readonly ITypedCollection<ITimeTopic> topics_ = null;

        private DevExpress.XtraEditors.VScrollBar scrollBar_ = null;
        private bool sizeToParent_ = false;
        private int bottomGap_ = 0;
        private Control parent_ = null;
        /// <summary>
        /// Total content height: each topic's height plus a 1-pixel separator, plus bottomGap_;
        /// drives ChangeHeight and the scroll bar range.
        /// </summary>
        private int scrollHeight_ = 0;
        /// <summary>
        /// Set when ComputeScrollHeight or CreateHeaderControls is called during an update block;
        /// InvalidateGrid runs the postponed work once updates_ drops back to zero.
        /// </summary>
        private bool compute_height_ = false;
        private bool create_controls_ = false;
        private Color altColor1_ = Color.White;
        private Color altColor2_ = Color.AliceBlue;
        private Color weekendColor_ = Color.LightBlue;
        private Color selected_event_color_ = Color.FromArgb( 128, 128, 255 );
        /// <summary>
        /// Nesting depth of BeginUpdate calls; while above zero, invalidation, height computation
        /// and header creation are only flagged.
        /// </summary>
        private int updates_ = 0;
        /// <summary>
        /// Records that an invalidation was requested during an update block, so EndUpdate knows to
        /// call InvalidateGrid.
        /// </summary>
        private bool should_invalidate_ = false;
        /// <summary>
        /// Used for week-of-year numbers that decide alternating column colours.
        /// </summary>
        private readonly System.Globalization.Calendar gregorianCalendar_ = new System.Globalization.GregorianCalendar();
	

		public TimeGrid()
			: base()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			// UserPaint with AllPaintingInWmPaint routes all drawing through OnPaint, and
			// OptimizedDoubleBuffer draws into a back buffer before showing it.
			SetStyle( ControlStyles.UserPaint
				| ControlStyles.AllPaintingInWmPaint
				| ControlStyles.OptimizedDoubleBuffer, true );

			topics_ = new TypedCollection<ITimeTopic>();

			// Any add or remove in Topics recomputes height, rebuilds the header controls and
			// repaints, in that order.
			topics_.CollectionChanged += new CollectionChangedEventHandler( groups__CollectionChanged );
		}

        ~TimeGrid()
        {
            // Detaches the header controls, the collection handler and the scroll bar handler when
            // the object is finalized.
            CleanupTopicControls();
            topics_.CollectionChanged -= new CollectionChangedEventHandler( groups__CollectionChanged );
            ScrollBar = null;
        }

        protected override void Dispose( bool disposing )
        {
            // The components container owns the ImageList, so disposing it releases the icon
            // images.
            if( disposing && components != null )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        /// <summary>
        /// Designer-generated setup; the image at index 0 of iconlist is what PaintEvent draws in
        /// the overflow slot of an icon row.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager( typeof( TimeGrid ) );
            this.iconlist = new System.Windows.Forms.ImageList( this.components );
            this.SuspendLayout();
            // 
            // iconlist
            // 
            this.iconlist.ImageStream = ( (System.Windows.Forms.ImageListStreamer) ( resources.GetObject( "iconlist.ImageStream" ) ) );
            this.iconlist.TransparentColor = System.Drawing.Color.Transparent;
            this.iconlist.Images.SetKeyName( 0, " arrow_Background.png" );
            // 
            // TimeGrid
            // 
            this.AllowDrop = true;
            this.ResumeLayout( false );
        }

        /// <summary>
        /// Header controls are rebuilt after the height is recomputed, and both are postponed while
        /// an update block is open.
        /// </summary>
        void groups__CollectionChanged( object sender, CollectionChangedEventArgs e )
        {
            ComputeScrollHeight();
            CreateHeaderControls();
            InvalidateGrid();
        }


		public void ForceInvalidate()
		{
			// Also sets should_invalidate_, so a call made inside an update block still causes a
			// repaint at EndUpdate.
			should_invalidate_ = invalidationForced_ = true;
			this.Invalidate();
		}


		public ITimeTopic SelectedTopic
		{
			get
			{
				return selected_topic_;
			}
			set
			{
				// Only acts on a real change: the old header is deselected, the new one selected
				// if it has a control, then the grid repaints; setting null just clears the
				// selection.
				if( value != selected_topic_ )
				{
					TopicControl tc;
					if( selected_topic_ != null && topic_controls_.TryGetValue( selected_topic_, out tc ) )
						tc.Selected = false;

					selected_topic_ = value;

					if( value != null && topic_controls_.TryGetValue( value, out tc ) )
						tc.Selected = true;

					InvalidateGrid();
				}
			}
		}


        protected override void OnPaint(PaintEventArgs pe)
        {
            bool visibleListFresh = false;
            // Dictionary.Add throws on a duplicate key, so visibleItems_ is refilled only on a
            // full-area paint; partial paints keep the previous entries and pass false to
            // PaintEvent so nothing is added twice.
            if (pe.ClipRectangle == this.ClientRectangle)
            {
                visibleItems_.Clear();
                visibleListFresh = true;
            }
            // Topic rectangles are rebuilt on every paint; each topic's y grows by at least one
            // pixel per topic, so their keys stay distinct.
            visibleTopics_.Clear();

            // Without a time band there are no columns to lay out, so only the base paint runs.
            if( timeBand_ == null )
            {
                base.OnPaint( pe );
                return;
            }

            Graphics g = pe.Graphics;
            // Light grey pen for separators under topics that are not selected.
            using (Pen p = new Pen(System.Drawing.Color.FromArgb(255, 243, 243, 243)))
            {
                double itemWidth = (int)timeBand_.ItemWidth;
                double calcWidth = 0.0f;
                
                int xWidth = (int)(calcWidth / itemWidth);
                System.DateTime endDisplayPeriod = timeBand_.NextDate(this.TimeBand.CurrentDate, xWidth);
                System.DateTime endDisplayPeriodG = timeBand_.NextDate(this.TimeBand.CurrentDate, xWidth);
                int itw = (int)(xWidth * itemWidth) + rowHeaderWidth_;
                // Fills one column per interval from the header edge to the right edge, advancing
                // endDisplayPeriodG one interval per column. With rowHeaderWidth_ 100, itemWidth
                // 30 and Width 400, columns start at 100, 130, ... 400, so 11 columns are filled
                // and the date moves 11 intervals.
                for (; itw <= Width; itw +=(int) itemWidth)
                {
                    System.Drawing.Rectangle tmpR = new System.Drawing.Rectangle(itw, 0, (int)itemWidth, this.Height);
                    using (System.Drawing.Brush b = GetColumnColor(ref endDisplayPeriodG, this.gregorianCalendar_))
                    {
                        g.FillRectangle(b, tmpR);
                        endDisplayPeriodG = timeBand_.NextDate(endDisplayPeriodG, 1);
                    }
                }
                // Rows are drawn only if the date reached after the last column is not earlier
                // than the starting date.
                if (endDisplayPeriodG < endDisplayPeriod)
                    return;

                int y = 0;
                System.Drawing.RectangleF ClipRect = g.ClipBounds;
                // Events are clipped to the area right of the row headers so bars never cover the
                // header column.
                System.Drawing.Rectangle itemsClipRect = new System.Drawing.Rectangle(rowHeaderWidth_, 0, Width - rowHeaderWidth_, Height);
                bool drawAllEvents = invalidationForced_;
                foreach (TimeTopic tp in topics_)
                {
                    g.SetClip(ClipRect);
                    List<List<ITimeEventGroup>> list = tp.ResolvedItems;
                    // Topic height is MinHeight plus MinHeight modulo RowHeight, widened to fit
                    // every resolved row. MinHeight 90 with RowHeight 20 gives 90 + 10 = 100; with
                    // 7 rows the height becomes max(100, 140) = 140.
                    int height = tp.MinHeight + tp.MinHeight % tp.RowHeight;
                    height = System.Math.Max(height, list.Count * tp.RowHeight);

                    // The selected topic gets a full-width highlight, drawn before its events so
                    // they sit on top of it.
                    if (tp == this.SelectedTopic)
                    {
                        Rectangle tempRect = new System.Drawing.Rectangle(0, y - yScroll_, this.Width, height);
                        g.FillRectangle(System.Drawing.Brushes.LightSteelBlue, tempRect);

                        // Both this separator and the ones drawn after each topic subtract
                        // yScroll_, so they move with the rows when the grid is scrolled.
                        if (y != 0)
                        {
                            g.DrawLine(System.Drawing.Pens.Black, 0f, y - yScroll_, ClipRect.Right, y - yScroll_);
                        }
                    }

                    // draw the topic first
                    Rectangle topicRect = new System.Drawing.Rectangle(0, y - yScroll_, rowHeaderWidth_, height);
                    // Only topics that intersect the display area are registered for hit testing.
                    if (DisplayRectangle.IntersectsWith(topicRect))
                    {
                        visibleTopics_.Add(topicRect, tp );
                    }

                    g.SetClip(itemsClipRect);
                    // Steps through the topic one row height at a time; k is the index into
                    // ResolvedItems, and rows beyond the resolved list are blank padding from
                    // MinHeight.
                    for (int i = 0; i < height; i += tp.RowHeight)
                    {
                        int k = i / tp.RowHeight;
                        if (k >= list.Count)
                            continue;
                        foreach (ITimeEvent tgi in list[k])
                        {
                            // Events outside the visible date range are skipped unless a forced
                            // invalidation was pending when this paint began. That state is taken
                            // before the topic loop, so every topic draws every event.
                            if (!CheckConflict(tgi, endDisplayPeriod, endDisplayPeriodG) && drawAllEvents == false)
                                continue;
                            // Converts dates to pixels relative to CurrentDate; the extra
                            // itemWidth makes the end column inclusive. If CalcWidth gives 2 for
                            // the start and 4 for the end with 30-pixel columns, x is 60 and width
                            // is 120 - 60 + 30 = 90, covering three columns.
                            double x = timeBand_.CalcWidth(timeBand_.CurrentDate, tgi.StartDate) * itemWidth;
                            double width = timeBand_.CalcWidth(timeBand_.CurrentDate, tgi.EndDate) * itemWidth - x;
                            width += itemWidth;

                            System.Drawing.Rectangle rect = new System.Drawing.Rectangle((int)(x + rowHeaderWidth_), i + y - yScroll_, (int)width, tp.RowHeight);
                            // Events outside the area being repainted are skipped before any
                            // bitmap is created.
                            if (!pe.ClipRectangle.IntersectsWith(rect))
                                continue;
                            ITimeEventGroup TGI = (ITimeEventGroup)tgi;

                            // clip to event
                            System.Drawing.Rectangle renderRect = pe.ClipRectangle;
                            // renderRect becomes only the part of the event that lies inside the
                            // repaint area, which sizes the temporary bitmap.
                            renderRect.Intersect( rect );
                            // Create a temporary bitmap with the event image and render events on it.
                            // then we blit the bitmap to see. If we don't do this we can get flicker,
                            // mostly if a cell doesn't get invalidated enough.
                            using (Bitmap bufferedImage=new Bitmap(renderRect.Width, renderRect.Height, g))
                            {
                                Graphics imageGraphics=Graphics.FromImage(bufferedImage);
                                int imageX = System.Math.Max(0, (int)x);
                                int imageWidth = System.Math.Min(rect.Width, imageX - (int)x);

                                // Moves the event's rectangle into bitmap coordinates. With rect.X
                                // 100 and renderRect.X 130, itemClipRect.X becomes -30, so the
                                // part of the event already off the bitmap's left edge is drawn
                                // outside it.
                                Rectangle itemClipRect = rect;
                                itemClipRect.Offset( -rect.X, -rect.Y );
                                itemClipRect.Offset(-( renderRect.X - rect.X ), -( renderRect.Y - rect.Y ) );
                                // Bitmap coordinates are used for drawing and rect for recording
                                // client-space hit areas; visibleListFresh decides whether hit
                                // areas are added.
                                PaintEvent( tgi, imageGraphics, itemClipRect, rect, visibleListFresh );
                                imageGraphics.Dispose();
                                g.DrawImage(bufferedImage, renderRect );
                            }
                        }
                    }
                    // The first topic painted consumes the forced flag; drawAllEvents keeps its
                    // value for the remaining topics.
                    if (invalidationForced_ == true)
                        invalidationForced_ = false;

                    g.SetClip(ClipRect);
                    // The extra pixel leaves room for the separator line; ComputeScrollHeight and
                    // CreateHeaderControls use the same +1.
                    y += height + 1;

                    // The separator under the selected topic is black and the others light grey.
                    if (tp == this.SelectedTopic)
                    {
                        g.DrawLine(System.Drawing.Pens.Black, 0f, y - yScroll_, ClipRect.Right, y - yScroll_);
                    }
                    else
                    {
                        g.DrawLine(p, 0f, y - yScroll_, ClipRect.Right, y - yScroll_);
                    }
                }

            using (Pen p1 =new Pen(System.Drawing.Color.FromArgb(255, 243, 243, 243)))
            {
                // draw vertical lines between the columns
                itw = (int)(xWidth * itemWidth) + rowHeaderWidth_;
                // Column lines use the same start and step as the background loop, offset one
                // pixel, and span only the repaint area vertically.
                for (; itw <= Width; itw +=(int) itemWidth)
                {
                    g.DrawLine(p1, itw+1, pe.ClipRectangle.Top, itw+1, pe.ClipRectangle.Bottom);
                }
            }

            }
            // Runs last so Paint event handlers draw on top of the grid.
            base.OnPaint(pe);
        }

		/// <summary>
		/// Returns a new brush for the column starting at the given date; the caller owns and
		/// disposes it, and the date is only read.
		/// </summary>
		private System.Drawing.Brush GetColumnColor(ref System.DateTime endDisplayPeriod, System.Globalization.Calendar c)
		{
			// At most one branch below creates a brush; altColor1_ is used when none does.
			System.Drawing.Brush b1 = null;
			if (timeBand_.IntervalType == IntervalType.Day
				|| timeBand_.IntervalType == IntervalType.Hour
				|| timeBand_.IntervalType == IntervalType.Quarter
				|| timeBand_.IntervalType == IntervalType.Minute)
			{
				// Short intervals alternate by week number (weeks start on Monday, and the first
				// week of the year has at least four days). Even weeks use altColor2_ and odd
				// weeks altColor1_, and Saturdays and Sundays use weekendColor_ in both. Week 10
				// on a Tuesday is altColor2_, week 11 on a Tuesday is altColor1_.
				int week = c.GetWeekOfYear(endDisplayPeriod, System.Globalization.CalendarWeekRule.FirstFourDayWeek, System.DayOfWeek.Monday);
				if (week % 2 == 0)
				{
					DayOfWeek d = endDisplayPeriod.DayOfWeek;
					if ((d == DayOfWeek.Saturday)
						|| (d == DayOfWeek.Sunday))
						b1 = new SolidBrush( weekendColor_ );
					else
						b1 = new SolidBrush( altColor2_ );
				}
				else
				{
					DayOfWeek d = endDisplayPeriod.DayOfWeek;
					if ((d == DayOfWeek.Saturday)
						|| (d == DayOfWeek.Sunday))
						b1 = new SolidBrush( weekendColor_ );
				}
			}
			else if (timeBand_.IntervalType == IntervalType.Year)
			{
				// Year columns alternate by calendar year, so 2 and 4 get altColor2_ while odd
				// years fall back to altColor1_.
				if (endDisplayPeriod.Year % 2 == 0)
					b1 = new SolidBrush( altColor2_ );
			}
			else
			{
				// Every other interval type alternates by month number, so even months use
				// altColor2_.
				if (endDisplayPeriod.Month % 2 == 0)
					b1 = new SolidBrush( altColor2_ );
			}
			return b1 ?? new SolidBrush( altColor1_ );
		}

        /// <summary>
        /// True when the event overlaps [start, end] with inclusive bounds: it starts inside, ends
        /// inside, or covers the whole range. An event from the 3rd to the 20th against the
        /// 5th–10th matches only by the third test.
        /// </summary>
        private static bool CheckConflict(ITimeEvent tgi, System.DateTime start, System.DateTime end)
        {
            if ((tgi.StartDate >= start && tgi.StartDate <= end) ||
                (tgi.EndDate >= start && tgi.EndDate <= end) ||
                (tgi.StartDate <= start && tgi.EndDate >= end))
                return true;
            return false;
        }

        /// <summary>
        /// Draws one event into the temporary bitmap, either as icons (event ends before the next
        /// interval) or as a bar with text, and registers hit rectangles in client space from
        /// destRect when should_add_visible is true.
        /// </summary>
        private void PaintEvent(ITimeEvent tgi, System.Drawing.Graphics itemGraphics, System.Drawing.Rectangle paintRect, System.Drawing.Rectangle destRect, bool should_add_visible )
        {
			string msg = tgi.Description;
			Rectangle rt = paintRect;

            // Events narrower than one 16-pixel icon draw nothing and register no hit rectangle.
            if (rt.Width < 16)
            {
                return;
            }

            // The bar keeps a 1-pixel side margin and the middle third of the height; a 20-pixel
            // row loses 6 pixels top and bottom, leaving an 8-pixel bar.
            rt.Inflate( -1, -paintRect.Height / 3 );

            System.Drawing.Rectangle imageRect = paintRect;
			imageRect.Inflate( -2, -2 );

            bool BarGraph = false;
            // Groups of several events show their count and switch to the orange bar; a
            // single-event group shows that event's description.
            if (tgi is ITimeEventGroup)
            {
                ITimeEventGroup TGI = (ITimeEventGroup)tgi;
				if(TGI.Events.Count > 1 )
				{
					msg = TGI.Events.Count.ToString();
					BarGraph = true;
				}
				else
				{
					msg = TGI.Events[0].Description;
				}

            }


            // An event ending before the interval after its start fits in one column and is drawn
            // as icons instead of a bar.
            System.DateTime endDisplayPeriod = timeBand_.NextDate(tgi.StartDate, 1);
            
            // Translucent overlay (alpha 80) of SelectedEventColor marks selected icons.
            using( Brush s = new SolidBrush( System.Drawing.Color.FromArgb( 80, SelectedEventColor ) ) )
            {
                //icon only
                if (endDisplayPeriod > tgi.EndDate)
                {
                    if (tgi is ITimeEventGroup)
                    {
                        ITimeEventGroup TGI = (ITimeEventGroup)tgi;

                        // Each slot is 17 pixels: a 16-pixel icon and a 1-pixel gap. When the
                        // events outnumber the slots, slot 0 is kept for an overflow icon and the
                        // rest show the latest events. With rt.Width 58 and 5 events there are 3
                        // slots; events 3 and 4 go in slots 1 and 2, and slot 0 groups events 0–2.
                        // Zero slots falls to the branch that shows every event.
                        int displayIconCount = rt.Width / 17;
                        int xIconOffset = 1;
                        if (displayIconCount < TGI.Events.Count && displayIconCount != 0)
                        {
                            displayIconCount -= 1;
                        }
                        else
                        {
                            displayIconCount = TGI.Events.Count;
                            xIconOffset = 0;
                        }

                        int k = TGI.Events.Count;
                        // Walks the last displayIconCount events in order, from index k -
                        // displayIconCount up to k - 1; events without an image use the topic's
                        // image.
                        for (int j = displayIconCount; j > 0; j--)
                        {
                                ITimeEvent item = TGI.Events[k - j];
                                Rectangle r = new Rectangle(imageRect.Left + (xIconOffset * 17), imageRect.Top, 16, 16);
                                System.Drawing.Image img = item.Image;
                                if (img == null)
                                {
                                    img = TGI.Topic.Image;
                                }
                                itemGraphics.DrawImage(img, r);

                                if (item.Selected)
                                {
                                    itemGraphics.DrawRectangle(System.Drawing.Pens.DarkGray, r);
                                    itemGraphics.FillRectangle(s, r);
                                }

                                // Each icon is registered as its own one-event group so a hit
                                // returns just that event.
                                TimeEventGroup itemGroup = new TimeEventGroup(item.Topic, item.StartDate, item.EndDate);

                                itemGroup.Events.Add(item);

                                if( should_add_visible == true )
                                    visibleItems_.Add(new System.Drawing.Rectangle(destRect.Left + (xIconOffset * 17), destRect.Top, 16, 16), itemGroup);
                                xIconOffset++;				
                        }
                        xIconOffset = 0;
                        // Runs only when some events were held back; slot 0 gets the overflow
                        // icon.
                        if (displayIconCount != k)
                        {
                            Rectangle r = new Rectangle(imageRect.Left + (xIconOffset * 17), imageRect.Top, 16, 16);
                            itemGraphics.DrawImage(iconlist.Images[0], r);
                            TimeEventGroup groupedItem = new TimeEventGroup(TGI.Topic, TGI.StartDate, TGI.EndDate);
                            bool is_selected = true;
                            
                            // The overflow slot groups the earlier events not shown, and is
                            // highlighted only if every one of them is selected.
                            for (int j = 0; j < (TGI.Events.Count - displayIconCount); j++)
                            {
                                var evt = TGI.Events[j];
                                is_selected &= evt.Selected;
                                groupedItem.Events.Add(TGI.Events[j]);
                            }

                            if (should_add_visible == true)
                                visibleItems_.Add(new System.Drawing.Rectangle(destRect.Left + (xIconOffset * 17), destRect.Top, 16, 16), groupedItem);

                            if (is_selected)
                            {
                                itemGraphics.DrawRectangle(System.Drawing.Pens.DarkGray, r);
                                itemGraphics.FillRectangle(s, r);
                            }
                        }
                    }

                    return;

                }

                //draw background rectangle
                System.Drawing.Brush br;
				// Single events get a green gradient bar and multi-event groups an orange one,
				// both running top to bottom over rt.
				if( !BarGraph )
				{
					br=new System.Drawing.Drawing2D.LinearGradientBrush(
						new System.Drawing.Point(0,rt.Top),new System.Drawing.Point(0,rt.Top+rt.Height),
						System.Drawing.Color.FromArgb(255, 0, 255, 0),System.Drawing.Color.FromArgb(255, 0, 128, 0));
				}
				else
				{
					br=new System.Drawing.Drawing2D.LinearGradientBrush(
						new System.Drawing.Point(0,rt.Top),new System.Drawing.Point(0,rt.Top+rt.Height),
						System.Drawing.Color.FromArgb(255, 255, 219, 202),System.Drawing.Color.FromArgb(255, 255, 102, 28));
				}
                using( br )
                    itemGraphics.FillRectangle(br, rt.Left, rt.Top, rt.Width, rt.Height);

                	
				if (tgi is ITimeEventGroup)
				{
					ITimeEventGroup groupItem = (ITimeEventGroup)tgi;
					if(groupItem.Events.Count == 1)
					{
						msg = groupItem.Events[0].Description;
						System.Drawing.Image img = groupItem.Events[0].Image;
						if( img != null )
						{
							// Scales the image to the text area's height and keeps its aspect
							// ratio; a 32×32 image in a 16-pixel area gives scale 2 and is drawn
							// 16×16, then the text area shifts right by width + 2.
							double scale = (double) img.Height / (double) imageRect.Height;
							int height = (int) (img.Height / scale);
							int width = (int) (img.Width / scale);

							itemGraphics.DrawImage(img, imageRect.Left + 2, imageRect.Top, width, height);
							imageRect.Offset(width + 2, 0);
							imageRect.Width -= width + 2; 
						}
					}

					// Bars register the whole event rectangle; events that are not groups are
					// never registered.
					if( should_add_visible == true )
						visibleItems_.Add(destRect, groupItem);

				} 
				// Text is clipped to the area right of any image, vertically centred and trimmed
				// with an ellipsis.
				itemGraphics.SetClip(imageRect);
                using( System.Drawing.StringFormat format = new StringFormat(StringFormat.GenericDefault) )
                {
			        format.Trimming = StringTrimming.EllipsisCharacter;
			        itemGraphics.DrawString(msg, this.Font, System.Drawing.Brushes.Black, imageRect.Left, imageRect.Top+(imageRect.Height-this.Font.Height)/2,format);
               }
            } // using s
		}

		/// <summary>
		/// Same as GetObjectAtPoint but takes a screen point.
		/// </summary>
		public object GetObjectAtPointEx( System.Drawing.Point pt, ref ITimeTopic current_topic )
		{
			return GetObjectAtPoint( this.PointToClient( pt ), ref current_topic );
		}

		/// <summary>
		/// Hit-test counterpart of PaintEvent. iconCount must match the slots PaintEvent used, or
		/// hits land on the wrong icon. A zero iconCount is treated as "all events fit". Bars are
		/// matched against destRect, which the caller sizes to the whole bar.
		/// </summary>
		private ITimeEvent CheckEvent(ITimeEvent tgi, System.Drawing.Rectangle destRect, System.Drawing.Point pt, int iconCount )
		{
			// Uses the same icon-or-bar test as PaintEvent so hit testing matches what was drawn.
			System.DateTime endDisplayPeriod = timeBand_.NextDate(tgi.StartDate, 1);

			//icon only
			if (endDisplayPeriod > tgi.EndDate)
			{
				if (tgi is ITimeEventGroup)
				{
					ITimeEventGroup TGI = (ITimeEventGroup)tgi;

					int xIconOffset = 1;
					if (iconCount < TGI.Events.Count && iconCount != 0)
					{
						iconCount -= 1;
					}
					else
					{
						iconCount = TGI.Events.Count;
						xIconOffset = 0;
					}

					int k = TGI.Events.Count;
					for (int j = iconCount; j > 0; j--)
					{
						ITimeEvent item = TGI.Events[k - j];
						
						// A new one-event group is built for each slot, so the object returned is
						// not the instance stored in visibleItems_.
						TimeEventGroup itemGroup = new TimeEventGroup(item.Topic, item.StartDate, item.EndDate);
						
						itemGroup.Events.Add(item);

						System.Drawing.Rectangle r = new System.Drawing.Rectangle(destRect.Left + (xIconOffset * 17), destRect.Top, 16, 16);
						if (r.Contains(pt))
						{
							return itemGroup;
						}
						xIconOffset++;				
					}
					xIconOffset = 0;
					if (iconCount != k)
					{
						TimeEventGroup groupedItem = new TimeEventGroup(TGI.Topic, TGI.StartDate, TGI.EndDate);
						for (int j = 0; j < (TGI.Events.Count - iconCount); j++)
						{
							groupedItem.Events.Add(TGI.Events[j]);
						}

						System.Drawing.Rectangle r = new System.Drawing.Rectangle(destRect.Left + (xIconOffset * 17), destRect.Top, 16, 16);
						if (r.Contains(pt))
						{
							return groupedItem;
						}
					}
				}

				return null;
			}
	
			// In bar mode a group is hit anywhere in destRect; events that are not groups cannot
			// be hit.
			if (tgi is ITimeEventGroup)
			{
				if (destRect.Contains(pt))
				{
					return tgi;
				}
				return null;
			}
			else
			{
				return null;
			}
		}


 
		/// <summary>
		/// Returns the topic header under the point, otherwise an event in that topic's band,
		/// otherwise the topic itself, or null when no painted topic band contains the point's y.
		/// current_topic is set to the matched topic even when an event is returned.
		/// </summary>
		public object GetObjectAtPoint(System.Drawing.Point pt, ref ITimeTopic current_topic )
		{
            TimeTopic hit_topic = null;

			System.DateTime endDisplayPeriod = timeBand_.NextDate(this.TimeBand.CurrentDate, 0);
			System.DateTime endDisplayPeriodG = timeBand_.NextDate(this.TimeBand.CurrentDate, 0);
			// Column width is truncated to whole pixels; with 60-pixel columns the icon count is
			// (60 - 2) / 17 = 3 slots.
			double itemWidth = (int)timeBand_.ItemWidth;
			// Counted from the column width less the 1-pixel inset on each side, as PaintEvent
			// counts icons from the inset bar width.
			int iconCount = (int)((itemWidth - 2) / 17d);
			int itw = rowHeaderWidth_;
			// Advances endDisplayPeriodG one interval per visible column, as OnPaint does, so
			// events are filtered against the same date range.
			for(; itw <= Width; itw +=(int) itemWidth)
			{
				endDisplayPeriodG = timeBand_.NextDate(endDisplayPeriodG, 1);
			}

            // was it a topic?
            foreach (System.Drawing.Rectangle r in visibleTopics_.Keys)
            {
                // Matching starts on y only, inside the topic rectangles recorded by the last
                // paint; the first matching band wins.
                if (pt.Y >= r.Y && pt.Y <= (r.Y + r.Height))
                {
                    hit_topic = visibleTopics_[r];
                    current_topic = hit_topic;
                    // A point inside the header column returns the topic without checking events.
                    if (pt.X >= r.X && pt.X <= (r.X + r.Width))
                    {
                        return hit_topic;
                    }

                    // was it an event?
                    List<List<ITimeEventGroup>> list = hit_topic.ResolvedItems;
                    int height = hit_topic.MinHeight + hit_topic.MinHeight % hit_topic.RowHeight;
                    height = Math.Max(height, list.Count * hit_topic.RowHeight);
                    // Rows are walked across the recorded rectangle's height, which already
                    // includes padding rows with no events.
                    for (int i = 0; i < r.Height; i += hit_topic.RowHeight)
                    {
                        int k = i / hit_topic.RowHeight;
                        if (k >= list.Count)
                            continue;
                        foreach (ITimeEvent tgi in list[k])
                        {
                            if (!CheckConflict(tgi, endDisplayPeriod, endDisplayPeriodG))
                                continue;

                            double x = timeBand_.CalcWidth(timeBand_.CurrentDate, tgi.StartDate) * itemWidth;
                            double width = timeBand_.CalcWidth(timeBand_.CurrentDate, tgi.EndDate) * itemWidth - x;
                            width += itemWidth;
                            // The topic rectangle already includes the scroll offset.
                            System.Drawing.Rectangle _tmpDest = new System.Drawing.Rectangle((int)(x + rowHeaderWidth_), i + r.Y, (int)width, hit_topic.RowHeight);
                            // The bar rectangle and the column-based icon count are passed so
                            // CheckEvent can rebuild PaintEvent's slot layout.
                            ITimeEvent evt = this.CheckEvent(tgi, _tmpDest, pt, iconCount);
                            if (evt != null)
                                return evt;
                        }
                    }
                    // Only one topic band can match, so the search stops after it.
                    break;
                }
            }

            if (hit_topic == null)
                return null;

			return hit_topic;
		}

		#region Header Stuff
		/// <summary>
		/// Collision resolution depends on the interval size, so each topic re-resolves its rows;
		/// no repaint is requested here.
		/// </summary>
		private void timeBand__IntervalTypeChanged(object sender)
		{
			foreach (TimeTopic tp in this.topics_)
			{
				tp.ResolveCollisions();
			}
		}

		private void timeBand__ItemWidthChanged(object sender)
		{
			InvalidateGrid();
		}

		private void timeBand__CurrentDateChanged(object sender)
		{
			InvalidateGrid();
		}

		private void timeBand__DateFormatChanged(object sender)
		{
			InvalidateGrid();
		}

		public TimeBand TimeBand
		{
			get
			{
				return timeBand_;
			}
			// Handlers are moved from the old band to the new one, so a replaced band stops
			// driving repaints.
			set
			{
				if (timeBand_ != null)
				{
					timeBand_.DateFormatChanged -= new TimeBand.DateFormatChangedDelegate(this.timeBand__DateFormatChanged);
					timeBand_.CurrentDateChanged -= new TimeBand.CurrentDateChangedDelegate(this.timeBand__CurrentDateChanged);
					timeBand_.ItemWidthChanged -= new TimeBand.ItemWidthChangedDelegate(this.timeBand__ItemWidthChanged);
					timeBand_.IntervalTypeChanged -= new TimeBand.IntervalTypeChangedDelegate(this.timeBand__IntervalTypeChanged);
				}

				timeBand_ = value;

				if (timeBand_ != null)
				{
					timeBand_.DateFormatChanged += new TimeBand.DateFormatChangedDelegate(this.timeBand__DateFormatChanged);
					timeBand_.CurrentDateChanged += new TimeBand.CurrentDateChangedDelegate(this.timeBand__CurrentDateChanged);
					timeBand_.ItemWidthChanged += new TimeBand.ItemWidthChangedDelegate(this.timeBand__ItemWidthChanged);
					timeBand_.IntervalTypeChanged += new TimeBand.IntervalTypeChangedDelegate(this.timeBand__IntervalTypeChanged);

                    // Keeps the band's header width in step with the grid's row header column.
                    if( changeBandHeader_ )
                        timeBand_.HeaderWidth = rowHeaderWidth_;
				}
				this.InvalidateGrid();
			}
		}

		public int RowHeaderWidth
		{
			get
			{
				return rowHeaderWidth_;
			}
			// The value is stored without a range check and also moves the band header when
			// ChangeBandHeader is on.
			set
			{
				rowHeaderWidth_ = value;

                if( changeBandHeader_ && timeBand_ != null )
                    timeBand_.HeaderWidth = rowHeaderWidth_;

				this.InvalidateGrid();
			}
		}

        public bool ChangeBandHeader
        {
            get
            {
                return changeBandHeader_;
            }
            // Turning the flag on pushes the current width immediately; turning it off leaves the
            // band's width as it is.
            set
            {
                changeBandHeader_ = value;
                if (changeBandHeader_ && timeBand_ != null)
                    timeBand_.HeaderWidth = rowHeaderWidth_;
            }
        }

		#endregion

		#region Colors

		public Color AltColor1
		{
			get
			{
				return altColor1_;
			}
			set
			{
				// Each colour setter repaints only when the value actually changes.
				if (altColor1_ != value)
				{
					altColor1_ = value;
					this.InvalidateGrid();
				}
			}
		}

		public Color AltColor2
		{
			get
			{
				return altColor2_;
			}
			set
			{
				if (altColor2_ != value)
				{
					altColor2_ = value;
					this.InvalidateGrid();
				}
			}
		}

		public Color WeekendColor
		{
			get
			{
				return weekendColor_;
			}
			set
			{
				if (weekendColor_ != value)
				{
					weekendColor_ = value;
					this.InvalidateGrid();
				}
			}
		}

		public Color SelectedEventColor
		{
			get
			{
				return selected_event_color_;
			}
			set
			{
				if (selected_event_color_ != value)
				{
					selected_event_color_ = value;
					this.InvalidateGrid();
				}
			}
		}

		#endregion



		#region Default Values

		public int DefaultRowHeight
		{
			get
			{
				return defaultRowHeight_;
			}
			set
			{
				defaultRowHeight_ = value;
			}
		}

		public Color DefaultGroupColor
		{
			get
			{
				return defaultGroupColor_;
			}
			set
			{
				defaultGroupColor_ = value;
			}
		}

		public int DefaultGroupHeight
		{
			get
			{
				return defaultGroupHeight_;
			}
			set
			{
				defaultGroupHeight_ = value;
			}
		}

		#endregion

		#region Groups

		/// <summary>
		/// Applies the current row height, minimum height and colour defaults to a new topic bound
		/// to this grid.
		/// </summary>
		public TimeTopic CreateTopic()
		{
			TimeTopic g = new TimeTopic(this);
			g.RowHeight = defaultRowHeight_;
			g.MinHeight = defaultGroupHeight_;
			g.Color = defaultGroupColor_;
			return g;
		}

		/// <summary>
		/// Changes to this collection trigger height recomputation and header rebuilding through
		/// groups__CollectionChanged.
		/// </summary>
		public ITypedCollection<ITimeTopic> Topics
		{
			get
			{
				return topics_;
			}
		}

		#endregion
        
        #region ScrollBar

        public DevExpress.XtraEditors.VScrollBar ScrollBar
        {
            get
            {
                return scrollBar_;
            }
            // Moves the Scroll handler from the previous bar to the new one and sets the range
            // from scrollHeight_ as it is at assignment; later height changes do not update it.
            set
            {
                if (scrollBar_ != null)
                {
                    scrollBar_.Scroll -= new ScrollEventHandler( scrollBar__Scroll );
                }

                scrollBar_ = value;

                if (scrollBar_ != null)
                {
                    scrollBar_.Minimum = 0;
                    scrollBar_.Maximum = scrollHeight_ + 9;
                    scrollBar_.Scroll += new ScrollEventHandler(scrollBar__Scroll);
                }
            }
        }

        void scrollBar__Scroll(object sender, ScrollEventArgs e)
        {
            // Applies the change between the bar's current and new value to yScroll_, so Value 40
            // to NewValue 60 scrolls 20 pixels down; yScroll_ never goes below zero.
            int diff = e.NewValue - scrollBar_.Value;
            yScroll_ += diff;
            if (yScroll_ < 0)
            {
                yScroll_ = 0;
            }
            InvalidateGrid(); 
        }
        #endregion

        #region Size To Parent

        [Browsable( true )]
        public bool SizeToParent
        {
            get
            {
                return sizeToParent_;
            }
            set
            {
                // Recomputing the height also reapplies the sizing mode through ChangeHeight.
                if (value != sizeToParent_)
                {
                    sizeToParent_ = value;
                    ComputeScrollHeight();
                }
            }
        }

        [Browsable( true )]
        public int BottomGap
        {
            get
            {
                return bottomGap_;
            }
            set
            {
                if (value != bottomGap_)
                {
                    bottomGap_ = value;
                    ComputeScrollHeight();
                }
            }
        }

        /// <summary>
        /// Moves the SizeChanged subscription to the new parent so a parent resize re-runs
        /// ChangeHeight.
        /// </summary>
        protected override void OnParentChanged(EventArgs e)
        {
            base.OnParentChanged(e);
            if (parent_ != null)
            {
                parent_.SizeChanged -= new EventHandler( parent__SizeChanged );
            }
            if (this.Parent != null)
            {
                parent_ = this.Parent;

                parent_.SizeChanged += new EventHandler( parent__SizeChanged );
            }
        }

        void parent__SizeChanged(object sender, EventArgs e)
        {
            ChangeHeight();
        }

        /// <summary>
        /// Sums each topic's height plus a 1-pixel separator, then adds bottomGap_. Heights 100 and
        /// 140 with a gap of 10 give 101 + 141 + 10 = 252.
        /// </summary>
        internal void ComputeScrollHeight()
        {
            if (updates_ > 0)
            {
                compute_height_ = true;
                return;
            }

            scrollHeight_ = 0;
            foreach (TimeTopic tp in topics_)
            {
                List<List<ITimeEventGroup>> list = tp.ResolvedItems;
                int height = tp.MinHeight + tp.MinHeight % tp.RowHeight;
                height = Math.Max( height, list.Count * tp.RowHeight );
                scrollHeight_ += height + 1;
            }
            scrollHeight_ += bottomGap_;

            ChangeHeight();
        }

        /// <summary>
        /// Decides the control's height from the content height and the sizing mode.
        /// </summary>
        private void ChangeHeight()
        {
            if (sizeToParent_ && this.Parent != null)
            {
                // Content shorter than the parent: the control fills the parent and a Panel
                // parent's AutoScroll is turned off.
                if (scrollHeight_ < this.Parent.Size.Height)
                {
                    if (this.Height != this.Parent.Size.Height)
                    {
                        this.Height = this.Parent.Size.Height;
                        this.Invalidate();
                        // turn off autoscroll if it's enabled
                        System.Windows.Forms.Panel p = this.Parent as System.Windows.Forms.Panel;
                        if (p != null)
                        {
                            p.AutoScroll = false;
                        }
                    }
                }
                else
                {
                    // Content taller than the parent: the control takes the content height and a
                    // Panel parent scrolls it.
                    if (this.Height != scrollHeight_)
                    {
                        this.Height = scrollHeight_;
                        // add scrollbars if necessary
                        System.Windows.Forms.Panel p = this.Parent as System.Windows.Forms.Panel;
                        if (p != null)
                        {
                            p.AutoScroll = true;
                        }
                    }
                }
            }
            else
            {
                // Without SizeToParent the height tracks the content, except in the designer.
                if (!this.DesignMode)
                {
                    if (this.Height != scrollHeight_)
                    {
                        this.Height = scrollHeight_;
                    }
                }
            }
        }


        #endregion

        #region Topic Headers

        /// <summary>
        /// Throws away every header control and creates one per topic, stacked with the same
        /// heights and separators as the painted rows.
        /// </summary>
        private void CreateHeaderControls()
        {
            if (updates_ > 0)
            {
                create_controls_ = true;
                return;
            }

            CleanupTopicControls();

            int y = 0;
            foreach (TimeTopic tp in topics_)
            {
                List<List<ITimeEventGroup>> list = tp.ResolvedItems;
                int height = tp.MinHeight + tp.MinHeight % tp.RowHeight;
                height = Math.Max( height, list.Count * tp.RowHeight );
                // Headers are inset by 5% of the topic height. For a height of 100 the spacing is
                // 5, the control is 100 - 15 = 85 high and sits 5 pixels below the row top.
                float spacing = (float)( 0.05 * height );
                TopicControl tc = new Controls.TopicControl();
                tc.ExecuteDragDrop += new EventHandler(tc_ExecuteDragDrop);
                if( tp == this.SelectedTopic )
                    tc.Selected = true;
                tc.Height = (int) ( height - ( 3 * spacing ) );
                tc.Width = 100;
                this.Controls.Add( tc );
                tc.Left = 0;
                tc.Top = y - yScroll_ + (int)spacing;
                topic_controls_.Add( tp, tc );
                tp.UserInterface = tc;

                tc.Image = tp.Image;
                // Label and compass flag come from a Tag that is an ITopic; any other Tag gives an
                // empty label.
                Velnelin.Core.ITopic tmpTopic = tp.Tag as Velnelin.Core.ITopic;
                if (tmpTopic != null)
                {
                    tc.Label = tmpTopic.Name;
                    tc.InCompass = ( ( tmpTopic.TopicFlags & Velnelin.Core.TopicFlags.InCompass ) != 0 );
                }
                else
                {
                    tc.Label = "";
                }

                // Like the painted rows, y advances past the 1-pixel separator, so headers stay
                // aligned with the grid lines.
                y += height + 1;
            }
        }

        /// <summary>
        /// Unhooks, removes and disposes each header so no handler keeps a discarded control alive,
        /// then empties the map.
        /// </summary>
        private void CleanupTopicControls()
        {
            foreach (TopicControl tc in topic_controls_.Values)
            {
                tc.ExecuteDragDrop -= new EventHandler(tc_ExecuteDragDrop);
                this.Controls.Remove(tc);
                tc.Dispose();
            }
            topic_controls_.Clear();
        }

        #endregion // Topic Headers

        #region Drag/Drop

        public event EventHandler<TopicDragDropEventArgs> TopicDragDrop;
        /// <summary>
        /// Finds every topic whose header raised the drop and re-raises TopicDragDrop for each.
        /// </summary>
        void tc_ExecuteDragDrop(object sender, EventArgs e)
        {
            TopicControl tc = sender as TopicControl;
            if (tc != null)
            {
                // Topics are collected before raising the event, so a handler that changes Topics,
                // which rebuilds topic_controls_, does not alter the dictionary while it is being
                // enumerated.
                List<ITimeTopic> list = new List<ITimeTopic>();
                foreach (KeyValuePair<ITimeTopic, TopicControl> kvp in topic_controls_)
                {
                    if (kvp.Value == tc)
                    {
                        list.Add( kvp.Key );
                    }
                }

                foreach (ITimeTopic tp in list)
                {
                    OnTopicDragDrop(tp);
                }
            }
        }

        /// <summary>
        /// Raises TopicDragDrop with the dropped topic when anyone is subscribed.
        /// </summary>
        protected virtual void OnTopicDragDrop( ITimeTopic timeTopic )
        {
            if( TopicDragDrop != null )
                TopicDragDrop( this, new TopicDragDropEventArgs( timeTopic ) );
        }


        #endregion // Drag/Drop

        #region Paint Helpers

        /// <summary>
        /// Calls nest; each needs a matching EndUpdate before deferred work runs.
        /// </summary>
        public void BeginUpdate()
        {
            updates_++;
        }

        public void EndUpdate()
        {
            // An extra EndUpdate at depth zero is ignored so the counter cannot go negative.
            if (updates_ == 0)
            {
                return;
            }
            if (--updates_ == 0)
            {
                // Deferred height and header work are also flagged through InvalidateGrid, so this
                // single call flushes them.
                if (should_invalidate_)
                {
                    should_invalidate_ = false;
                    InvalidateGrid();
                }
            }
        }

        /// <summary>
        /// Central repaint request: deferred while updating, otherwise runs postponed height and
        /// header work first so the paint sees the new layout.
        /// </summary>
        private void InvalidateGrid()
        {
            if (updates_ > 0)
            {
                should_invalidate_ = true;
                return;
            }

            if (compute_height_)
            {
                ComputeScrollHeight();
                compute_height_ = false;
            }
            if (create_controls_)
            {
                CreateHeaderControls();
                create_controls_ = false;
            }

            Invalidate();
        }

        /// <summary>
        /// Only invalidates instead of redrawing at once, and respects open update blocks.
        /// </summary>
        public override void Refresh()
        {
            InvalidateGrid();
        }


        #endregion // Paint Helpers

        /// <summary>
        /// Handles two messages itself and passes every other message to the base control.
        /// </summary>
        protected override void WndProc(ref System.Windows.Forms.Message m)
        {
            switch (m.Msg)
            {
                case 7: //WM_SETFOCUS
                    // Raises GotFocus directly and returns without the base handling of this
                    // message.
                    this.OnGotFocus(null);
                    return;

                case 515: //WM_LBUTTONDBLCLK
                    // The double-click position comes from the current cursor position converted
                    // to client coordinates, then the message also goes to the base handler.
                    Point p = this.PointToClient(System.Windows.Forms.Cursor.Position);
                    OnMouseDoubleClick(new MouseEventArgs(MouseButtons.Left, 2, p.X, p.Y, 0));
                    break;

                default:
                    base.WndProc(ref m);
                    break;
            }
        }
    }
}
