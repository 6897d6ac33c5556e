/*
 * Draws a price chart as a Windows Forms control. Bars come in through property setters, and
 * OnPaint turns them into OHLC bars or candlesticks over a grid, with price labels on the right
 * and date labels along the bottom. Optional overlays are drawn in the same pass: pivot levels,
 * five band lines, pattern lines with triangle and breakout arrows, trade levels and a close-price
 * line. Every price becomes a y pixel through one linear map built from HighestValue and
 * YScaleFactor, and each label maps its pixel back to a price. Mouse moves store the cursor and
 * repaint, which draws a crosshair and, in candle mode, an info box for the candle under the
 * cursor.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ValneNor
{
    public class BarChart : UserControl
    {
        Bar[]           m_Bars;
        BolingerBands[] m_Bands;
        /// <summary>
        /// Number of bar slots that fit across the plot. OnPaint recomputes it from the width
        /// before any use, so the 50 set in the constructor is replaced on the first paint.
        /// </summary>
        int             m_nBarsToPaint;
        double          m_dAsk;
        double          m_dBid;
        string          m_strChartName;
        /// <summary>
        /// ChartDisplayType.Bar draws OHLC ticks, and any other value draws candle bodies.
        /// </summary>
        ChartDisplayType m_DisplayType;
        /// <summary>
        /// Each level above 0 is drawn, and PType decides whether the level labels are rounded.
        /// </summary>
        PivotPoints     m_Pivots;
        IDPattern       m_Pattern;
        /// <summary>
        /// Trade levels are drawn only when Lots is non-null and Stop is above 0. Stop alone drives
        /// the blue marking of the entry bar.
        /// </summary>
        TradeData       m_Trade;
        Color           m_BackgroundColor;
        Color           m_FontColor;
        int             m_nAbeBarSize;
        /// <summary>
        /// Cursor in client coordinates, (0,0) until the first mouse move. The crosshair and the
        /// candle hit test both read it.
        /// </summary>
        Point           m_Mouse;
        /// <summary>
        /// Candle under the cursor in the last paint. It is reset to a new Bar at the start of each
        /// paint.
        /// </summary>
        Bar             m_SelectedBar;
        Momentum        m_Momentum;  
        IContainer      components = null;

        public BarChart()
        {
            m_nBarsToPaint      = 50;
            m_DisplayType       = ChartDisplayType.Bar;
            m_BackgroundColor   = Color.Black;
            m_FontColor         = Color.White;
            InitializeComponent();
            // Resizing changes the bar count and the scale, so the whole chart is redrawn.
            this.Resize += new EventHandler(BarChart_Resize);
            this.MouseMove += new MouseEventHandler(BarChart_MouseMove);
        }

        void BarChart_MouseMove(object sender, MouseEventArgs e)
        {
            m_Mouse = e.Location;
            // Each mouse move repaints the whole chart so the crosshair and the selection follow
            // the cursor.
            this.Invalidate();
        }

        void BarChart_Resize(object sender, EventArgs e)
        {
            this.Invalidate();
        }

        public Color Background
        {
            set 
            {
                m_BackgroundColor = value;
                // Only a value equal to Color.White switches the text to black. Every other color
                // gets white text.
                if (value == Color.White) m_FontColor = Color.Black;
                else m_FontColor = Color.White;
                this.Invalidate();
            }
        }

        /// <summary>
        /// These setters only store the value. The chart shows it on the next repaint, which the
        /// caller has to trigger.
        /// </summary>
        public TradeData Trades { set { m_Trade = value; } }
        public IDPattern Pattern { set { m_Pattern = value; } }
        public PivotPoints Pivots { set { m_Pivots = value; } }
        public ChartDisplayType DisplayType { set { m_DisplayType = value; } }
        public string ChartName { get { return m_strChartName; } set { m_strChartName = value; } }
        public double Ask { set { m_dAsk = value; } }
        public double Bid { set { m_dBid = value; } }
        /// <summary>
        /// Index 0 is drawn at the right edge and each higher index one slot further left. OnPaint
        /// reads indexes 0 to m_nBarsToPaint, so a shorter array makes painting stop at the first
        /// out-of-range read.
        /// </summary>
        public Bar[] Bars { get { return m_Bars; } set { m_Bars = value; } }
        public BolingerBands[] Bands { set { m_Bands = value; } }
        public int  AverageBarSize { set { m_nAbeBarSize = value; } }
        public Momentum GlobalStrength { set { m_Momentum = value; } }

        /// <summary>
        /// Highest High over indexes 0 to m_nBarsToPaint - 1, starting from 0. If every High is 0
        /// or below, it returns 0.
        /// </summary>
        private double GetHighValue()
        {
            double v = 0;
            for (int i = 0; i < m_nBarsToPaint; i++)
            {
                if (m_Bars[i].High > v) v = m_Bars[i].High;
            }
            return v;
        }

        /// <summary>
        /// Lowest Low over the same indexes, starting from double.MaxValue. With m_nBarsToPaint at
        /// 0 it returns double.MaxValue.
        /// </summary>
        private double GetLowValue()
        {
            double v = double.MaxValue;
            for (int i = 0; i < m_nBarsToPaint; i++)
            {
                if (m_Bars[i].Low < v) v = m_Bars[i].Low;
            }
            return v;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            // Without bars, only the base painting and the Paint event run, so the BackColor set
            // in InitializeComponent shows.
            if (m_Bars == null) { base.OnPaint(e); return; }
            // Any exception in this block is swallowed, such as an index past the end of m_Bars or
            // m_Bands or a null ChartName. Painting then stops at that point and what was already
            // drawn remains.
            try
            {
                Graphics g = e.Graphics;
                int sideBarWidth = 0;
                // Only the candle hit test below sets this. The info box at the end needs its
                // Close to be above 0.
                m_SelectedBar = new Bar();

                // Covers the whole control before anything else is drawn, starting 35 px above the
                // top so it still reaches the bottom edge.
                g.FillRectangle(new SolidBrush(m_BackgroundColor), 0, -35, this.Bounds.Width, this.Bounds.Height + 35);
                // 64 px on the right are kept for price labels, and each bar gets 8 px. Integer
                // division drops the remainder, so a width of 870 gives (870 - 64) / 8 = 100 bars.
                m_nBarsToPaint = (this.Width - (sideBarWidth + 64)) / 8;

                Color VertLines = Color.FromArgb(40, 40, 80);
                Color HoriLines = Color.FromArgb(70, 70, 100);

                // Padding the range by 0.5% each way keeps the extreme wicks off the edges. Highs
                // up to 1.2000 and lows down to 1.1800 give a scale from 1.206 to 1.1741.
                double HighestValue = GetHighValue() * 1.005;
                double LowestValue  = GetLowValue() * 0.995;
                // Spreads the leftover pixels over the slots, so a width of 870 gives 806 / 100 =
                // 8.06 px per bar.
                double BarWidth     = (double)(this.Width - sideBarWidth - 64) / m_nBarsToPaint;
                // Pixels per price unit. A price maps to y = (HighestValue - price) * YScaleFactor
                // + 4, rounded, and labels invert this as price = HighestValue - (y - 4) /
                // YScaleFactor. With the range above and a height of 400, this is 400 / 0.0319,
                // about 12539 px per unit.
                double YScaleFactor = this.Bounds.Height / (HighestValue - LowestValue);
                // Right end of the grid and level lines. Price labels start 7 px past it.
                int xCollumnInstersectionsArea  = this.Width - (sideBarWidth + 66);
                // Bottom of the vertical grid lines. The date labels sit 8 px below it.
                int yCollumnInstersectionsArea  = this.Bounds.Height - 30;
                // Count of horizontal grid lines spaced horifactor apart. A height of 425 with 8
                // px bars gives round(400 / 8 * 5) = 250 lines, 32 px apart; the lines below the
                // control are not visible.
                int vSpaces                     = (int)Math.Round((Bounds.Height - 25) / BarWidth * 5);
                // The loops using this run m_nBarsToPaint / 4 + 1 times. With 100 bars of 8 px
                // that gives 26 vertical lines at 0, 32, and so on up to 800 px.
                int gridColumnCount             = m_nBarsToPaint / 4 + 3;

                // Horizontal lines use the same spacing as the vertical ones, four bar widths.
                int horifactor = (int)(BarWidth * 4);
                // Every fourth slot gets a dim vertical line, and every third of those (every 12
                // bars) is drawn again in the brighter color. The date-label loop below cycles the
                // same counter, so dates land on the bright lines.
                int counter = 0;
                for (int i = 0; i < gridColumnCount - 2; i++)
                {
                    int xCords = (int)Math.Round(i * (BarWidth * 4));
                    g.DrawLine(new Pen(VertLines, 1.0f), new Point(xCords, 3), new Point(xCords, yCollumnInstersectionsArea));

                    if (counter == 0)
                    {
                        g.DrawLine(new Pen(HoriLines, 1.0f), new Point(xCords, 3), new Point(xCords, yCollumnInstersectionsArea));
                    }
                    counter++;
                    if (counter == 3) counter = 0;
                }

                for (int i = 0; i < vSpaces; i++)
                {
                    int yPos = i * horifactor;
                    g.DrawLine(new Pen(VertLines, 1.0f), new Point(3, yPos), new Point(xCollumnInstersectionsArea, yPos));

                    // Price at this grid line by the inverse map. With the numbers above, yPos 32
                    // gives 1.206 - 28 / 12539, about 1.2038.
                    double price = (yPos - 4 - YScaleFactor * HighestValue) / YScaleFactor * -1;
                    string priceLabel = "";
                    // Names containing these codes get two decimals and all others four. ChartName
                    // must be set before a paint reaches this line.
                    if (m_strChartName.Contains("JPY") ||
                        m_strChartName.Contains("XAG") ||
                        m_strChartName.Contains("XAU") ||
                        m_strChartName.Contains("BTC")) priceLabel = price.ToString("F2");
                    else priceLabel = price.ToString("F4");

                    // The label is skipped when the latest close's y lies between 26 px above and
                    // 10 px below yPos. This keeps it clear of the blue price label drawn later at
                    // the same x.
                    int closeY = (int)Math.Round((decimal)((HighestValue - m_Bars[0].Close) * YScaleFactor)) + 4;
                    if(closeY < yPos - 8 - 18 || closeY > yPos - 8 + 18)
                    g.DrawString(priceLabel, new Font("Tahoma", 8.0f, FontStyle.Italic), new SolidBrush(m_FontColor), new PointF(xCollumnInstersectionsArea + 7, yPos - 8));
                }
                // Decimal places used to round Majors pivot labels: 0 for the names tested here
                // and 2 otherwise. The label is still printed in F4 format.
                int decPlaces = 2;
                if (m_strChartName.Contains("JPY") ||
                        m_strChartName.Contains("XAG") ||
                        m_strChartName.Contains("XAU") ||
                        m_strChartName.Contains("BTC")) decPlaces = 0;

                // Each pivot level above 0 gets a line across the plot, a background box that
                // blanks any grid label under it, and its own label. Resistances are coral, the
                // pivot violet and supports olive. The label price comes back from the rounded
                // pixel y, so it can differ slightly from the level itself.
                if (m_Pivots.R1 > 0)
                {
                    int yPos = (int)Math.Round((decimal)((HighestValue - m_Pivots.R1) * YScaleFactor)) + 4;
                    g.DrawLine(new Pen(Color.Coral, 1.0f), new Point(3, yPos), new Point(xCollumnInstersectionsArea, yPos));
                    g.FillRectangle(new SolidBrush(m_BackgroundColor), new Rectangle(xCollumnInstersectionsArea + 8, yPos - 16, 100, 32));
                    double price = (yPos - 4 - YScaleFactor * HighestValue) / YScaleFactor * -1;
                    if (m_Pivots.PType == PivotType.Majors) price = Math.Round(price, decPlaces);
                    g.DrawString(price.ToString("F4"), new Font("Tahoma", 8.0f, FontStyle.Italic), Brushes.Coral, new PointF(xCollumnInstersectionsArea + 7, yPos - 8));
                }

                if (m_Pivots.R2 > 0)
                {
                    int yPos = (int)Math.Round((decimal)((HighestValue - m_Pivots.R2) * YScaleFactor)) + 4;
                    g.DrawLine(new Pen(Color.Coral, 1.0f), new Point(3, yPos), new Point(xCollumnInstersectionsArea, yPos));
                    g.FillRectangle(new SolidBrush(m_BackgroundColor), new Rectangle(xCollumnInstersectionsArea + 8, yPos - 16, 100, 32));
                    double price = (yPos - 4 - YScaleFactor * HighestValue) / YScaleFactor * -1;
                    if (m_Pivots.PType == PivotType.Majors) price = Math.Round(price, decPlaces);
                    g.DrawString(price.ToString("F4"), new Font("Tahoma", 8.0f, FontStyle.Italic), Brushes.Coral, new PointF(xCollumnInstersectionsArea + 7, yPos - 8));
                }

                if (m_Pivots.R3 > 0) 
                {
                    int yPos = (int)Math.Round((decimal)((HighestValue - m_Pivots.R3) * YScaleFactor)) + 4;
                    g.DrawLine(new Pen(Color.Coral, 1.0f), new Point(3, yPos), new Point(xCollumnInstersectionsArea, yPos));
                    g.FillRectangle(new SolidBrush(m_BackgroundColor), new Rectangle(xCollumnInstersectionsArea + 8, yPos - 16, 100, 32));
                    double price = (yPos - 4 - YScaleFactor * HighestValue) / YScaleFactor * -1;
                    if (m_Pivots.PType == PivotType.Majors) price = Math.Round(price, decPlaces);
                    g.DrawString(price.ToString("F4"), new Font("Tahoma", 8.0f, FontStyle.Italic), Brushes.Coral, new PointF(xCollumnInstersectionsArea + 7, yPos - 8));
                }
                // P gets no Majors rounding, unlike the other six levels.
                if (m_Pivots.P > 0)
                {
                    int yPos = (int)Math.Round((decimal)((HighestValue - m_Pivots.P) * YScaleFactor)) + 4;
                    g.DrawLine(new Pen(Color.Violet, 1.0f), new Point(3, yPos), new Point(xCollumnInstersectionsArea, yPos));
                    g.FillRectangle(new SolidBrush(m_BackgroundColor), new Rectangle(xCollumnInstersectionsArea + 8, yPos - 16, 100, 32));
                    double price = (yPos - 4 - YScaleFactor * HighestValue) / YScaleFactor * -1;
                    g.DrawString(price.ToString("F4"), new Font("Tahoma", 8.0f, FontStyle.Italic), Brushes.Violet, new PointF(xCollumnInstersectionsArea + 7, yPos - 8));
                }
                if (m_Pivots.S1 > 0)
                {
                    int yPos = (int)Math.Round((decimal)((HighestValue - m_Pivots.S1) * YScaleFactor)) + 4;
                    g.DrawLine(new Pen(Color.Olive, 1.0f), new Point(3, yPos), new Point(xCollumnInstersectionsArea, yPos));
                    g.FillRectangle(new SolidBrush(m_BackgroundColor), new Rectangle(xCollumnInstersectionsArea + 8, yPos - 16, 100, 32));
                    double price = (yPos - 4 - YScaleFactor * HighestValue) / YScaleFactor * -1;
                    if (m_Pivots.PType == PivotType.Majors) price = Math.Round(price, decPlaces);
                    g.DrawString(price.ToString("F4"), new Font("Tahoma", 8.0f, FontStyle.Italic), Brushes.Olive, new PointF(xCollumnInstersectionsArea + 7, yPos - 8));
                }
                if (m_Pivots.S2 > 0)
                {
                    int yPos = (int)Math.Round((decimal)((HighestValue - m_Pivots.S2) * YScaleFactor)) + 4;
                    g.DrawLine(new Pen(Color.Olive, 1.0f), new Point(3, yPos), new Point(xCollumnInstersectionsArea, yPos));
                    g.FillRectangle(new SolidBrush(m_BackgroundColor), new Rectangle(xCollumnInstersectionsArea + 8, yPos - 16, 100, 32));
                    double price = (yPos - 4 - YScaleFactor * HighestValue) / YScaleFactor * -1;
                    if (m_Pivots.PType == PivotType.Majors) price = Math.Round(price, decPlaces);
                    g.DrawString(price.ToString("F4"), new Font("Tahoma", 8.0f, FontStyle.Italic), Brushes.Olive, new PointF(xCollumnInstersectionsArea + 7, yPos - 8));
                }
                if (m_Pivots.S3 > 0)
                {
                    int yPos = (int)Math.Round((decimal)((HighestValue - m_Pivots.S3) * YScaleFactor)) + 4;
                    g.DrawLine(new Pen(Color.Olive, 1.0f), new Point(3, yPos), new Point(xCollumnInstersectionsArea, yPos));
                    g.FillRectangle(new SolidBrush(m_BackgroundColor), new Rectangle(xCollumnInstersectionsArea + 8, yPos - 16, 100, 32));
                    double price = (yPos - 4 - YScaleFactor * HighestValue) / YScaleFactor * -1;
                    if (m_Pivots.PType == PivotType.Majors) price = Math.Round(price, decPlaces);
                    g.DrawString(price.ToString("F4"), new Font("Tahoma", 8.0f, FontStyle.Italic), Brushes.Olive, new PointF(xCollumnInstersectionsArea + 7, yPos - 8));
                }
                

                // Frame around the plot, 3 px in from the top-left corner.
                g.DrawRectangle(new Pen(Color.GhostWhite, 1.0f), new Rectangle(new Point(3, 3), new Size(this.Width - (sideBarWidth + 60), this.Bounds.Height - 26)));


                // Walks the slots from right to left. Slot i holds bar m_nBarsToPaint - i at x = i
                // * BarWidth, so with 100 slots of 8 px, m_Bars[0] is at x 800 and m_Bars[100] at
                // x 0.
                for (int i = m_nBarsToPaint; i >= 0; i--)
                {
                    int xCords          = (int)Math.Round(i * BarWidth - sideBarWidth);
                    int RectTop         = (int)Math.Round((decimal)((HighestValue - m_Bars[m_nBarsToPaint - i].High) * YScaleFactor)) + 4;
                    int RectBottom      = (int)Math.Round((decimal)((HighestValue - m_Bars[m_nBarsToPaint - i].Low) * YScaleFactor)) + 4;
                    // Green unless Open is above Close, so a bar whose open equals its close stays
                    // green.
                    Color theColor      = Color.LimeGreen;
                    if (m_Bars[m_nBarsToPaint - i].Open > m_Bars[m_nBarsToPaint - i].Close)
                        theColor = Color.Red;

                    // With Stop above 0, a bar turns blue when DatePlaced falls strictly after the
                    // CloseTime at adjustedBarIndex + 1 and strictly before the one at
                    // adjustedBarIndex. BarSkew shifts which bar is tested, and the check reads up
                    // to index m_nBarsToPaint + BarSkew + 1.
                    if (m_Trade.Stop > 0) 
                    {
                        int adjustedBarIndex = m_nBarsToPaint - i + m_Trade.BarSkew;
                        if (m_Trade.DatePlaced < m_Bars[adjustedBarIndex].CloseTime && m_Trade.DatePlaced > m_Bars[adjustedBarIndex + 1].CloseTime)
                        {
                            theColor = Color.DodgerBlue;
                        }
                    }

                    // Wick from the high to the low.
                    g.DrawLine(new Pen(theColor, 1.0f), new Point(xCords, RectTop), new Point(xCords, RectBottom));
                    int op = (int)Math.Round((decimal)((HighestValue - m_Bars[m_nBarsToPaint - i].Open) * YScaleFactor)) + 4;
                    int cp = (int)Math.Round((decimal)((HighestValue - m_Bars[m_nBarsToPaint - i].Close) * YScaleFactor)) + 4;

                    // Bar mode draws the open as a 5 px tick to the left and the close as a tick
                    // to the right. It never sets m_SelectedBar, so the info box only appears in
                    // candle mode.
                    if (m_DisplayType == ChartDisplayType.Bar)
                    {
                        g.DrawLine(new Pen(theColor, 1.0f), new Point(xCords - 5, op), new Point(xCords, op));
                        g.DrawLine(new Pen(theColor, 1.0f), new Point(xCords, cp), new Point(xCords + 5, cp));
                    }
                    else 
                    {
                        RectangleF cb;
                        // Screen y grows downward, so op < cp means the open is the higher price.
                        // Either way the body starts at the smaller y and is 6 px wide, and an
                        // equal open and close give zero height.
                        if (op < cp)
                            cb = new RectangleF(xCords - 3, op, 6, cp - op);
                        else
                            cb = new RectangleF(xCords - 3, cp, 6, op - cp);

                        g.FillRectangle(new SolidBrush(theColor), cb);

                        // The cursor selects the candle whose body contains it. A zero-height body
                        // never contains a point, so such a candle cannot be selected.
                        if (cb.Contains(m_Mouse))
                        {
                            m_SelectedBar = m_Bars[m_nBarsToPaint - i];
                            g.DrawRectangle(new Pen(Brushes.White), new Rectangle((int)cb.X, (int)cb.Y, (int)cb.Width, (int)cb.Height));
                        }
                    }
                    // Each band line is a segment from this slot to the slot on its left, using
                    // the entries at the bar's index and at index + 1. At slot 0 the left end lies
                    // off screen at x = -BarWidth, so m_Bands needs m_nBarsToPaint + 2 entries.
                    // The first lines are yellow, the second lines plum and MovingAverage20D red.
                    if (m_Bands != null)
                    {
                        int lastXCords  = (int)Math.Round((i - 1) * BarWidth - sideBarWidth);
                        int thisUpTick  = (int)Math.Round((decimal)((HighestValue - m_Bands[m_nBarsToPaint - i + 0].UpperFirst) * YScaleFactor)) + 4;
                        int lastUpTick  = (int)Math.Round((decimal)((HighestValue - m_Bands[m_nBarsToPaint - i + 1].UpperFirst) * YScaleFactor)) + 4;
                        g.DrawLine(new Pen(Color.Yellow, 1.0f), new Point(xCords, thisUpTick), new Point(lastXCords, lastUpTick));

                        int thisDownTick  = (int)Math.Round((decimal)((HighestValue - m_Bands[m_nBarsToPaint - i + 0].UpperSecond) * YScaleFactor)) + 4;
                        int lastDownTick  = (int)Math.Round((decimal)((HighestValue - m_Bands[m_nBarsToPaint - i + 1].UpperSecond) * YScaleFactor)) + 4;
                        g.DrawLine(new Pen(Color.Plum, 1.0f), new Point(xCords, thisDownTick), new Point(lastXCords, lastDownTick));

                        int BthisUpTick     = (int)Math.Round((decimal)((HighestValue - m_Bands[m_nBarsToPaint - i + 0].LowerFirst) * YScaleFactor)) + 4;
                        int BlastUpTick     = (int)Math.Round((decimal)((HighestValue - m_Bands[m_nBarsToPaint - i + 1].LowerFirst) * YScaleFactor)) + 4;
                        g.DrawLine(new Pen(Color.Yellow, 1.0f), new Point(xCords, BthisUpTick), new Point(lastXCords, BlastUpTick));

                        int BthisDownTick  = (int)Math.Round((decimal)((HighestValue - m_Bands[m_nBarsToPaint - i + 0].LowerSecond) * YScaleFactor)) + 4;
                        int BlastDownTick  = (int)Math.Round((decimal)((HighestValue - m_Bands[m_nBarsToPaint - i + 1].LowerSecond) * YScaleFactor)) + 4;
                        g.DrawLine(new Pen(Color.Plum, 1.0f), new Point(xCords, BthisDownTick), new Point(lastXCords, BlastDownTick));

                        int thisMedTick   = (int)Math.Round((decimal)((HighestValue - m_Bands[m_nBarsToPaint - i + 0].MovingAverage20D) * YScaleFactor)) + 4;
                        int lastMedTick   = (int)Math.Round((decimal)((HighestValue - m_Bands[m_nBarsToPaint - i + 1].MovingAverage20D) * YScaleFactor)) + 4;
                        g.DrawLine(new Pen(Color.Red, 1.0f), new Point(xCords, thisMedTick), new Point(lastXCords, lastMedTick));
                    }

                    // Pattern lines are shifted Logic.PatternLeadIn slots left of the bars. A
                    // segment is drawn only where DataSet1 at this bar's index is above 0, and
                    // DataSet2 then gives the second line.
                    if (m_Pattern.DataSet1 != null)
                    {
                        int SxCords = (int)Math.Round((i - Logic.PatternLeadIn) * BarWidth - sideBarWidth);
                        if ( m_Pattern.DataSet1[m_nBarsToPaint - i] > 0)
                        {
                            int lastXCords = (int)Math.Round((i - 1 - Logic.PatternLeadIn) * BarWidth - sideBarWidth);
                            int thisUpTick = (int)Math.Round((decimal)((HighestValue - m_Pattern.DataSet1[m_nBarsToPaint - i + 0]) * YScaleFactor)) + 4;
                            int lastUpTick = (int)Math.Round((decimal)((HighestValue - m_Pattern.DataSet1[m_nBarsToPaint - i + 1]) * YScaleFactor)) + 4;
                            g.DrawLine(new Pen(Color.Yellow, 1.0f), new Point(SxCords, thisUpTick), new Point(lastXCords, lastUpTick));

                            int thisDownTick = (int)Math.Round((decimal)((HighestValue - m_Pattern.DataSet2[m_nBarsToPaint - i + 0]) * YScaleFactor)) + 4;
                            int lastDownTick = (int)Math.Round((decimal)((HighestValue - m_Pattern.DataSet2[m_nBarsToPaint - i + 1]) * YScaleFactor)) + 4;
                            g.DrawLine(new Pen(Color.Yellow, 1.0f), new Point(SxCords, thisDownTick), new Point(lastXCords, lastDownTick));
                        }

                        // Triangle types get two straight lines, from DataSet1 at UpperBarIndex
                        // and DataSet2 at LowerBarIndex to each set's entry 0 at XEnd. Nothing
                        // here depends on the loop's bar, so the same lines, name and arrow are
                        // drawn again on every pass.
                        if (m_Pattern.PType == IDPattern_Type.Converging_Triangle ||
                            m_Pattern.PType == IDPattern_Type.CT_Bullish_Breakout ||
                            m_Pattern.PType == IDPattern_Type.CT_Bearish_Breakout) 
                        {
                            int XStart      = (int)Math.Round((m_nBarsToPaint - m_Pattern.UpperBarIndex - Logic.PatternLeadIn) * BarWidth - sideBarWidth);
                            int XEnd        = (int)Math.Round((m_nBarsToPaint - Logic.PatternLeadIn) * BarWidth - sideBarWidth);
                            int thisUpTick  = (int)Math.Round((decimal)((HighestValue - m_Pattern.DataSet1[0]) * YScaleFactor)) + 4;
                            int lastUpTick  = (int)Math.Round((decimal)((HighestValue - m_Pattern.DataSet1[m_Pattern.UpperBarIndex]) * YScaleFactor)) + 4;
                            g.DrawLine(new Pen(Color.DodgerBlue, 2.0f), new Point(XStart, lastUpTick), new Point(XEnd, thisUpTick));

                            int thisDownTick = (int)Math.Round((decimal)((HighestValue - m_Pattern.DataSet2[0]) * YScaleFactor)) + 4;
                            int lastDownTick = (int)Math.Round((decimal)((HighestValue - m_Pattern.DataSet2[m_Pattern.LowerBarIndex]) * YScaleFactor)) + 4;
                            int XLowStart   = (int)Math.Round((m_nBarsToPaint - m_Pattern.LowerBarIndex - Logic.PatternLeadIn) * BarWidth - sideBarWidth);
                            g.DrawLine(new Pen(Color.DodgerBlue, 2.0f), new Point(XLowStart, lastDownTick), new Point(XEnd, thisDownTick));

                            // Shows the type name with underscores turned into spaces, just above
                            // the start of the upper line.
                            g.DrawString(m_Pattern.PType.ToString().Replace("_"," "), new Font("Tahoma", 8.0f, FontStyle.Italic), Brushes.DodgerBlue, new PointF(XStart, lastUpTick - 5));

                            // A bearish breakout adds a line at XEnd from the lower line's end to
                            // the latest close. The arrowhead's wings sit 5 px above the tip, so
                            // it points down at the close.
                            if (m_Pattern.PType == IDPattern_Type.CT_Bearish_Breakout) 
                            {
                                lastDownTick = (int)Math.Round((decimal)((HighestValue - m_Bars[0].Close) * YScaleFactor)) + 4;
                                g.DrawLine(new Pen(Color.DodgerBlue, 2.0f), new Point(XEnd, lastDownTick), new Point(XEnd, thisDownTick));
                                g.DrawLine(new Pen(Color.DodgerBlue, 2.0f), new Point(XEnd-5, lastDownTick-5), new Point(XEnd, lastDownTick));
                                g.DrawLine(new Pen(Color.DodgerBlue, 2.0f), new Point(XEnd+5, lastDownTick-5), new Point(XEnd, lastDownTick));
                            }
                            // A bullish breakout uses the latest High instead and puts the wings 5
                            // px below the tip, so the arrow points up.
                            if (m_Pattern.PType == IDPattern_Type.CT_Bullish_Breakout)
                            {
                                lastDownTick = (int)Math.Round((decimal)((HighestValue - m_Bars[0].High) * YScaleFactor)) + 4;
                                g.DrawLine(new Pen(Color.DodgerBlue, 2.0f), new Point(XEnd, lastDownTick), new Point(XEnd, thisDownTick));
                                g.DrawLine(new Pen(Color.DodgerBlue, 2.0f), new Point(XEnd - 5, lastDownTick + 5), new Point(XEnd, lastDownTick));
                                g.DrawLine(new Pen(Color.DodgerBlue, 2.0f), new Point(XEnd + 5, lastDownTick + 5), new Point(XEnd, lastDownTick));
                            }
                        }
                    }

                    // Light blue line at the latest close, from this bar's x + 3 to the right end.
                    // By slot 0 it spans the whole plot.
                    int priceY = (int)Math.Round((decimal)((HighestValue - m_Bars[0].Close) * YScaleFactor)) + 4;
                    g.DrawLine(new Pen(Color.LightBlue, 1.0f), new Point(xCords + 3, priceY), new Point(xCollumnInstersectionsArea, priceY));

                    // The trade block reuses priceY. After it, priceY holds the entry price's y and
                    // the blue label marks the entry. Without a trade whose Stop is above 0, the
                    // label marks the latest close.
                    if (m_Trade.Lots != null)
                    {

                        // T1 and T2 are drawn yellow-green, the stop red and the entry white, all
                        // 2 px wide. Like the close line, they run from each bar's x to the right
                        // end.
                        if (m_Trade.Stop > 0)
                        {
                            priceY = (int)Math.Round((decimal)((HighestValue - m_Trade.T1) * YScaleFactor)) + 4;
                            g.DrawLine(new Pen(Color.GreenYellow, 2.0f), new Point(xCords + 3, priceY), new Point(xCollumnInstersectionsArea, priceY));

                            priceY = (int)Math.Round((decimal)((HighestValue - m_Trade.T2) * YScaleFactor)) + 4;
                            g.DrawLine(new Pen(Color.GreenYellow, 2.0f), new Point(xCords + 3, priceY), new Point(xCollumnInstersectionsArea, priceY));

                            priceY = (int)Math.Round((decimal)((HighestValue - m_Trade.Stop) * YScaleFactor)) + 4;
                            g.DrawLine(new Pen(Color.Red, 2.0f), new Point(xCords + 3, priceY), new Point(xCollumnInstersectionsArea, priceY));

                            priceY = (int)Math.Round((decimal)((HighestValue - m_Trade.EntryPrice) * YScaleFactor)) + 4;
                            g.DrawLine(new Pen(Color.White, 2.0f), new Point(xCords + 3, priceY), new Point(xCollumnInstersectionsArea, priceY));
                        }
                    }

                    // Label price from the final priceY, so it shows the pixel-snapped close or
                    // entry price.
                    double price = (priceY - 4 - YScaleFactor * HighestValue) / YScaleFactor * -1;

                    // BTC is not in this list, so a BTC chart gets four decimals here while its
                    // grid labels use two.
                    if (m_strChartName.Contains("JPY") ||
                        m_strChartName.Contains("XAG") ||
                        m_strChartName.Contains("XAU"))
                        g.DrawString(price.ToString("F2"), new Font("Tahoma", 8.0f, FontStyle.Italic), Brushes.DodgerBlue, new PointF(xCollumnInstersectionsArea + 7, priceY - 8));
                    else
                        g.DrawString(price.ToString("F4"), new Font("Tahoma", 8.0f, FontStyle.Italic), Brushes.DodgerBlue, new PointF(xCollumnInstersectionsArea + 7, priceY - 8));
                }

                // Blanks a strip from 10 px below the grid bottom to past the control's bottom.
                // This hides the grid, level and price lines drawn there before the date labels go
                // in.
                g.FillRectangle(new SolidBrush(m_BackgroundColor), new Rectangle(0, yCollumnInstersectionsArea + 10, this.Width,this.Bounds.Height - yCollumnInstersectionsArea));
                counter = 0;
                for (int i = 0; i < gridColumnCount - 2; i++) { int xCords = (int)Math.Round(i * (BarWidth * 4));
                    if (counter == 0)
                    {
                        // Slot i * 4 holds bar m_nBarsToPaint - i * 4, so each label names the bar
                        // under its grid line. With 100 slots of 8 px, the line at x 96 labels
                        // m_Bars[88].
                        int barIndex = m_nBarsToPaint - i * 4;
                        DateTime st = m_Bars[barIndex].CloseTime;

                        // Month/day/two-digit year plus the culture's short time. Substring(2, 2)
                        // needs a year of at least four digits.
                        String dateLabel = (st.Month.ToString() + "/" + st.Day.ToString() + "/" + st.Year.ToString().Substring(2, 2) + " " + st.ToShortTimeString());
                        g.DrawString(dateLabel, new Font("Tahoma", 8.0f, FontStyle.Italic), new SolidBrush(m_FontColor), new Point(xCords, yCollumnInstersectionsArea + 8)); 
                    }
                    counter++;
                    if (counter == 3) counter = 0;
                }

                g.DrawString(m_strChartName, new Font("Tahoma", 10), Brushes.Yellow, new PointF(2, 2));

                // The value is shown next to the chart name only when it is above 0.
                if (m_nAbeBarSize > 0)
                {
                    g.DrawString("Ave Bar Size: " + m_nAbeBarSize.ToString(), new Font("Tahoma", 10), Brushes.White, new PointF(80,2));
                }

                // The sign picks the color: positive is green with an explicit plus, negative is
                // red and zero is yellow.
                if (m_Momentum.Currency != "")
                {
                    if (m_Momentum.Strength > 0) g.DrawString("Global Momentum: +" + m_Momentum.Strength.ToString(), new Font("Tahoma", 10), Brushes.LightGreen, new PointF(2, 18));
                    else if (m_Momentum.Strength < 0) g.DrawString("Global Momentum: " + m_Momentum.Strength.ToString(), new Font("Tahoma", 10), Brushes.Red, new PointF(2, 18));
                    else g.DrawString("Global Momentum: " + m_Momentum.Strength.ToString(), new Font("Tahoma", 10), Brushes.Yellow, new PointF(2, 18));
                }
                // Crosshair through the cursor, limited to the grid's right end and bottom. Only
                // the info box is drawn after it.
                Point p = m_Mouse;
                Color draw = Color.FromArgb(48, 48, 48);
                g.DrawLine(new Pen(draw, 1.0f), new Point(0, p.Y), new Point(xCollumnInstersectionsArea, p.Y));
                g.DrawLine(new Pen(draw, 1.0f), new Point(p.X, 0), new Point(p.X, yCollumnInstersectionsArea));

                // Info box in the bottom-left corner with the selected candle's close time and its
                // prices to five decimals.
                if (m_SelectedBar.Close > 0) 
                {
                    int left = 5;
                    int top = this.Height - 53;
                    g.FillRectangle(new SolidBrush(draw), new Rectangle(left, top, 350,30));

                    g.DrawString("Close Time: " + m_SelectedBar.CloseTime.ToString(), new Font("Tahoma", 8.0f, FontStyle.Italic), Brushes.White, new PointF(left + 5, top));
                    g.DrawString("Open: " + m_SelectedBar.Open.ToString("F5"), new Font("Tahoma", 8.0f, FontStyle.Italic), Brushes.Orange, new PointF(left + 5, top + 15));
                    g.DrawString("Close: " + m_SelectedBar.Close.ToString("F5"), new Font("Tahoma", 8.0f, FontStyle.Italic), Brushes.Orange, new PointF(left + 85, top + 15));
                    g.DrawString("High: " + m_SelectedBar.High.ToString("F5"), new Font("Tahoma", 8.0f, FontStyle.Italic), Brushes.Orange, new PointF(left + 165, top + 15));
                    g.DrawString("Low: " + m_SelectedBar.Low.ToString("F5"), new Font("Tahoma", 8.0f, FontStyle.Italic), Brushes.Orange, new PointF(left + 245, top + 15));
                }
            }
            catch { }
            // Runs after the custom drawing whether or not it threw, so Paint event handlers draw
            // on top of the chart.
            base.OnPaint(e);
        }

        /// <summary>
        /// Standard container disposal. InitializeComponent here does not create components, so it
        /// stays null unless set elsewhere.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing && ( components != null ) )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }
        
        /// <summary>
        /// Designer setup: a black back color, and double buffering so that the repaint on every
        /// mouse move does not flicker.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // BarChart
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Black;
            this.CausesValidation = false;
            this.DoubleBuffered = true;
            this.Name = "BarChart";
            this.ResumeLayout(false);

        }
    }
}
