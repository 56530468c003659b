// Stand-in for DevExpress XtraScheduler's SchedulerControl (not served by any registry): a month
// calendar drawn with GDI+, with a date navigation bar, selection, a double-click editor hook,
// a context menu hook, dragging appointments to another day, and a print preview of the month.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils.Menu;
using DevExpress.XtraPrinting;

namespace DevExpress.XtraScheduler
{
    /// <summary>The bar above the month: previous month, the month's name, next month.</summary>
    public class DateNavigationBar : Panel
    {
        internal readonly Button Prev = new Button { Text = "<", Dock = DockStyle.Left, Width = 32, Name = "prev" };
        internal readonly Button Next = new Button { Text = ">", Dock = DockStyle.Right, Width = 32, Name = "next" };
        internal readonly Label Caption = new Label { Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleCenter };

        internal DateNavigationBar()
        {
            Dock = DockStyle.Top;
            Height = 30;
            Caption.Font = new Font(Font.FontFamily, 11F, FontStyle.Bold);
            Controls.AddRange(new Control[] { Caption, Prev, Next });
        }

        public bool ShowViewSelectorButton { get; set; }
    }

    public class SchedulerControl : Control, ISupportInitialize
    {
        private const int HeaderHeight = 20;
        private SchedulerDataStorage _storage;
        private DateTime _start = DateTime.Today;
        private readonly List<KeyValuePair<Appointment, Rectangle>> _hits = new List<KeyValuePair<Appointment, Rectangle>>();
        private Appointment _pressed;
        private Point _pressPoint;
        private bool _dragging;
        private DateTime? _dropDay;

        public SchedulerControl()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
            BackColor = Color.White;
            DateNavigationBar = new DateNavigationBar();
            DateNavigationBar.Prev.Click += (s, e) => Start = MonthStart.AddMonths(-1);
            DateNavigationBar.Next.Click += (s, e) => Start = MonthStart.AddMonths(1);
            Controls.Add(DateNavigationBar);
            UpdateCaption();
        }

        public event EventHandler<AppointmentOperationEventArgs> AllowAppointmentDrag;
        public event EventHandler<AppointmentDragEventArgs> AppointmentDrop;
        public event EventHandler<AppointmentViewInfoCustomizingEventArgs> AppointmentViewInfoCustomizing;
        public event EventHandler<AppointmentFormEventArgs> EditAppointmentFormShowing;
        public event EventHandler<PopupMenuShowingEventArgs> PopupMenuShowing;
        public event EventHandler SelectionChanged;

        /// <summary>
        /// Setting this changes nothing in this stub, which always draws the month grid, unlike
        /// DevExpress, where the scheduler switches to the view of the chosen type.
        /// </summary>
        public SchedulerViewType ActiveViewType { get; set; } = SchedulerViewType.Month;
        public DateNavigationBar DateNavigationBar { get; }
        /// <summary>
        /// Stored but never read in this stub, since ShowMenu builds a plain WinForms menu, unlike
        /// DevExpress, where the menu manager supplies the scheduler's popup menus.
        /// </summary>
        public IDXMenuManager MenuManager { get; set; }
        public SchedulerOptionsCustomization OptionsCustomization { get; } = new SchedulerOptionsCustomization();
        public AppointmentBaseCollection SelectedAppointments { get; } = new AppointmentBaseCollection();

        public SchedulerDataStorage DataStorage
        {
            get { return _storage; }
            set
            {
                if (_storage != null) _storage.Appointments.Changed -= Storage_Changed;
                _storage = value;
                if (_storage != null) _storage.Appointments.Changed += Storage_Changed;
                Storage_Changed(this, EventArgs.Empty);
            }
        }

        /// <summary>A date in the month shown; setting it shows that month.</summary>
        public DateTime Start
        {
            get { return _start; }
            set { _start = value; UpdateCaption(); Invalidate(); }
        }

        private DateTime MonthStart => new DateTime(_start.Year, _start.Month, 1);

        /// <summary>The first day of the six weeks shown: the week's first day on or before the 1st.</summary>
        private DateTime FirstShownDay
        {
            get
            {
                int back = ((int)MonthStart.DayOfWeek - (int)CultureInfo.CurrentCulture.DateTimeFormat.FirstDayOfWeek + 7) % 7;
                return MonthStart.AddDays(-back);
            }
        }

        private IEnumerable<Appointment> Items => _storage?.Appointments.Items ?? Enumerable.Empty<Appointment>();

        /// <summary>
        /// Both are empty in this stub, unlike DevExpress, where they bracket initialization so
        /// that updates wait until EndInit.
        /// </summary>
        public void BeginInit() { }
        public void EndInit() { }

        /// <summary>Shows a print preview of the month shown: one landscape A4 page.</summary>
        public void ShowPrintPreview()
        {
            string title = DateNavigationBar.Caption.Text;
            // This stub's preview is one fixed-size page drawn by DrawMonth, unlike DevExpress,
            // whose print preview is built from the scheduler's print styles.
            PagePreview.ShowPages(FindForm(), title, new Size(1169, 827), 1, (g, i) =>
            {
                using (var font = new Font(Font.FontFamily, 14F, FontStyle.Bold))
                {
                    g.DrawString(title, font, Brushes.Black, 50, 50);
                    DrawMonth(g, new Rectangle(50, 90, 1069, 687), null);
                }
            });
        }

        private void UpdateCaption()
        {
            DateNavigationBar.Caption.Text = MonthStart.ToString("MMMM yyyy");
        }

        private void Storage_Changed(object sender, EventArgs e)
        {
            List<Appointment> items = Items.ToList();
            if (SelectedAppointments.RemoveAll(a => !items.Contains(a)) > 0) SelectionChanged?.Invoke(this, EventArgs.Empty);
            Invalidate();
        }

        private Rectangle MonthBounds
        {
            get
            {
                Rectangle r = ClientRectangle;
                int top = DateNavigationBar.Visible ? DateNavigationBar.Height : 0;
                return new Rectangle(r.Left, r.Top + top, r.Width - 1, r.Height - top - 1);
            }
        }

        private static Rectangle CellBounds(Rectangle area, int index)
        {
            int w = area.Width / 7, h = (area.Height - HeaderHeight) / 6;
            return new Rectangle(area.Left + index % 7 * w, area.Top + HeaderHeight + index / 7 * h, w, h);
        }

        /// <summary>Draws the month grid into area; hits (on screen only) collects where each appointment is.</summary>
        private void DrawMonth(Graphics g, Rectangle area, List<KeyValuePair<Appointment, Rectangle>> hits)
        {
            DateTime first = FirstShownDay;
            int lineHeight = Font.Height + 4;
            using (var bold = new Font(Font, FontStyle.Bold))
            using (var grid = new Pen(Color.FromArgb(210, 210, 210)))
            using (var center = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center })
            using (var clip = new StringFormat(StringFormatFlags.NoWrap) { Trimming = StringTrimming.EllipsisCharacter, LineAlignment = StringAlignment.Center })
            {
                for (int i = 0; i < 7; i++)
                {
                    Rectangle c = CellBounds(area, i);
                    g.DrawString(first.AddDays(i).ToString("ddd"), Font, Brushes.DimGray, new Rectangle(c.Left, area.Top, c.Width, HeaderHeight), center);
                }

                for (int i = 0; i < 42; i++)
                {
                    DateTime day = first.AddDays(i);
                    Rectangle c = CellBounds(area, i);
                    if (day == _dropDay) g.FillRectangle(Brushes.LightSteelBlue, c);
                    else if (day.Month != MonthStart.Month) g.FillRectangle(Brushes.WhiteSmoke, c);
                    g.DrawRectangle(grid, c);
                    g.DrawString(day.Day.ToString(), day == DateTime.Today ? bold : Font, day.Month == MonthStart.Month ? Brushes.Black : Brushes.Gray, c.Left + 2, c.Top + 2);

                    int y = c.Top + lineHeight;
                    foreach (Appointment a in Items.Where(x => x.FirstDay <= day && x.LastDay >= day).OrderBy(x => x.Start).ThenBy(x => x.Subject))
                    {
                        if (y + lineHeight > c.Bottom) break;
                        var r = new Rectangle(c.Left + 2, y, c.Width - 4, lineHeight - 2);
                        var info = new AppointmentViewInfo(a);
                        info.Appearance.BackColor = Color.FromArgb(222, 236, 252);
                        info.Appearance.ForeColor = Color.Black;
                        AppointmentViewInfoCustomizing?.Invoke(this, new AppointmentViewInfoCustomizingEventArgs(info));
                        using (var back = new SolidBrush(info.Appearance.BackColor))
                        using (var fore = new SolidBrush(info.Appearance.ForeColor))
                        {
                            g.FillRectangle(back, r);
                            g.DrawString(a.Subject, Font, fore, new Rectangle(r.Left + 2, r.Top, r.Width - 4, r.Height), clip);
                        }
                        bool selected = hits != null && SelectedAppointments.Contains(a);
                        using (var border = new Pen(selected ? Color.Black : ControlPaint.Dark(info.Appearance.BackColor), selected ? 2 : 1))
                        {
                            g.DrawRectangle(border, r);
                        }
                        hits?.Add(new KeyValuePair<Appointment, Rectangle>(a, r));
                        y += lineHeight;
                    }
                }
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            _hits.Clear();
            DrawMonth(e.Graphics, MonthBounds, _hits);
        }

        private Appointment HitAppointment(Point p) => _hits.LastOrDefault(h => h.Value.Contains(p)).Key;

        private DateTime? DayAt(Point p)
        {
            for (int i = 0; i < 42; i++)
            {
                if (CellBounds(MonthBounds, i).Contains(p)) return FirstShownDay.AddDays(i);
            }
            return null;
        }

        private void Select(Appointment a)
        {
            if (a == null ? SelectedAppointments.Count == 0 : SelectedAppointments.Count == 1 && SelectedAppointments[0] == a) return;
            SelectedAppointments.Clear();
            if (a != null) SelectedAppointments.Add(a);
            Invalidate();
            SelectionChanged?.Invoke(this, EventArgs.Empty);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            Focus();
            Appointment hit = HitAppointment(e.Location);
            if (hit != null || e.Button == MouseButtons.Left) Select(hit);
            _pressed = e.Button == MouseButtons.Left ? hit : null;
            _pressPoint = e.Location;
            if (e.Button == MouseButtons.Right) ShowMenu(e.Location);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (_pressed == null || e.Button != MouseButtons.Left) return;
            if (!_dragging)
            {
                Size d = SystemInformation.DragSize;
                if (Math.Abs(e.X - _pressPoint.X) < d.Width && Math.Abs(e.Y - _pressPoint.Y) < d.Height) return;
                var ask = new AppointmentOperationEventArgs(_pressed);
                AllowAppointmentDrag?.Invoke(this, ask);
                if (!ask.Allow)
                {
                    _pressed = null;
                    return;
                }
                _dragging = true;
                Capture = true;
                Cursor = Cursors.SizeAll;
            }
            _dropDay = DayAt(e.Location);
            Invalidate();
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            Appointment source = _pressed;
            bool dragging = _dragging;
            _pressed = null;
            _dragging = false;
            _dropDay = null;
            Capture = false;
            Cursor = Cursors.Default;
            Invalidate();
            DateTime? day = DayAt(e.Location);
            if (!dragging || !day.HasValue) return;

            Appointment edited = source.Copy();
            edited.Start = day.Value + source.Start.TimeOfDay;
            edited.End = edited.Start + (source.End - source.Start);
            var args = new AppointmentDragEventArgs(source, edited);
            AppointmentDrop?.Invoke(this, args);
            if (args.Allow && edited.Start != source.Start)
            {
                source.Start = edited.Start;
                source.End = edited.End;
                _storage.Appointments.WriteBack(source);
            }
        }

        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            base.OnMouseDoubleClick(e);
            Appointment hit = HitAppointment(e.Location);
            if (hit == null) return;
            var args = new AppointmentFormEventArgs(hit);
            EditAppointmentFormShowing?.Invoke(this, args);
            if (!args.Handled)
            {
                // When no handler sets Handled, this stub shows only a message box with the date
                // and description, unlike DevExpress, which opens its appointment editing form.
                MessageBox.Show(this, hit.Start.ToString("D") + Environment.NewLine + Environment.NewLine + hit.Description, hit.Subject);
            }
        }

        /// <summary>The scheduler's own context menu: month navigation.</summary>
        private void ShowMenu(Point p)
        {
            var args = new PopupMenuShowingEventArgs();
            PopupMenuShowing?.Invoke(this, args);
            if (!args.Allow) return;
            // This stub's menu offers only month navigation, unlike the DevExpress scheduler menu,
            // which also has items for creating appointments and changing the view.
            var menu = new ContextMenuStrip();
            menu.Items.Add("Go to Today", null, (s, e) => Start = DateTime.Today);
            menu.Items.Add("Previous month", null, (s, e) => Start = MonthStart.AddMonths(-1));
            menu.Items.Add("Next month", null, (s, e) => Start = MonthStart.AddMonths(1));
            menu.Closed += (s, e) => BeginInvoke(new Action(menu.Dispose));
            menu.Show(this, p);
        }
    }
}
