/*
 * Draws a price chart of high, low, open and close records as one-pixel wicks with either
 * open/close ticks or thin filled bodies. It can add a moving-average line, a blue highlight on
 * the bar where a trade was placed and an average-size caption. Data arrives through properties,
 * and only Background, a resize or a mouse move triggers a repaint. Each paint recomputes how many
 * records fit the width and scales the vertical axis to their range. It then walks the records so
 * that index 0 lands at the right edge and higher indices move left.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ValneNor
{
	/// <summary>
	/// bar chart control
	/// </summary>
	public class AnchorBarChart : UserControl
	{
		/// <summary>
		/// Paint reads indices 0 through m_nBarsToPaint, so this needs at least m_nBarsToPaint + 1
		/// entries.
		/// </summary>
		private Bar[] m_Bars;
		private BolingerBands[] m_Bands;
		/// <summary>
		/// Overwritten on every paint from the width; the 50 set in the constructor lasts only
		/// until then.
		/// </summary>
		private int m_nBarsToPaint;
		private double m_dAsk;
		private double m_dBid;
        private string m_strChartName;
        private ChartDisplayType m_DisplayType;
        private PivotPoints m_Pivots;
        private IDPattern m_Pattern;
        private TradeData m_Trade;
        private Color m_BackgroundColor;
        private Color m_FontColor;
        private int m_nAbeBarSize;
        private Point m_Mouse;
        private Bar m_SelectedBar;

        #region Constructors

        //constructors
        public AnchorBarChart()
		{
            m_nBarsToPaint = 50;
            m_DisplayType = ChartDisplayType.Bar;
            m_BackgroundColor = Color.Black;
            m_FontColor = Color.White;

			InitializeComponent();

            this.Resize += new EventHandler(BarChart_Resize);
            this.MouseMove += new MouseEventHandler(BarChart_MouseMove);
		}

        void BarChart_MouseMove(object sender, MouseEventArgs e)
        {
            m_Mouse = e.Location;
            this.Invalidate();
        }

        void BarChart_Resize(object sender, EventArgs e)
        {
            this.Invalidate();
        }

        #endregion

        #region Properties

        public Color Background
        {
            set 
            { 
                m_BackgroundColor = value;
                // Color equality also compares the known-color name, so only Color.White itself
                // switches text to black, not a white built with Color.FromArgb.
                if (value == Color.White)
                    m_FontColor = Color.Black;
                else
                    m_FontColor = Color.White;

                this.Invalidate();
            }
        }

        public TradeData Trades
        {
            set { m_Trade = value; }
        }

        public IDPattern Pattern 
        { 
            set { m_Pattern = value; }
        }

        public PivotPoints Pivots
        {
            set { m_Pivots = value; }
        }

        public ChartDisplayType DisplayType
        {
            set { m_DisplayType = value; }
        }

        public string ChartName
        {
            get { return m_strChartName; }
            set { m_strChartName = value; }
        }

        public double Ask 
        { 
            set { m_dAsk = value; }
        }

        public double Bid 
        { 
            set { m_dBid = value; }
        }

        public Bar[] Bars
        {
            get { return m_Bars; }
            set { m_Bars = value; }
        }

        public BolingerBands[] Bands
        {
            set { m_Bands = value; }
        }

        public int AverageBarSize
        {
            set { m_nAbeBarSize = value; }
        }

        #endregion

        #region Helper Methods

        /// <summary>
        /// Starts from 0, so when every High is negative the result is 0.
        /// </summary>
        private double GetHighValue()
        {
			double dHigh = 0;
			for (int i = 0; i < m_nBarsToPaint; i++)
			{
				if (m_Bars[i].High > dHigh)
					dHigh = m_Bars[i].High;
			}

			return dHigh;
        }
                
        /// <summary>
        /// Lowest Low over the same indices.
        /// </summary>
        private double GetLowValue()
        {
			double dLow = double.MaxValue;
			for (int i = 0; i < m_nBarsToPaint; i++)
			{
				if (m_Bars[i].Low < dLow)
					dLow =  m_Bars[i].Low;
			}

			return dLow;
        }

        #endregion
    	
		/// <summary>
		/// core base drawing method
		/// </summary>
		protected override void OnPaint(PaintEventArgs e)
		{
			if (m_Bars == null)
			{
				base.OnPaint(e);
				return;
			}

			// An exception while drawing, such as an index past the end of m_Bars or m_Bands, is
			// swallowed; whatever was drawn stays and base.OnPaint still runs.
			try
			{
				Graphics g = e.Graphics;
                int nRightSpace = 4;
                int nTopSpace = 0;

                m_SelectedBar = new Bar();

				g.FillRectangle(new SolidBrush(m_BackgroundColor), 0, 0, this.Bounds.Width, this.Bounds.Height);
                g.DrawRectangle(new Pen(Color.White, 1), 1, 1, this.Bounds.Width - 2, this.Bounds.Height - 2);

				// Each record gets 3 pixels after a 4-pixel right margin: a width of 304 gives
				// 100, so records 0 to 100 are drawn.
				m_nBarsToPaint = (this.Width - nRightSpace) / 3;

				// A 0.5% pad keeps extremes off the edges: a high of 200 and low of 100 become 201
				// and 99.5, giving dHeight = Height / 101.5 pixels per price unit.
				double dHighValue = GetHighValue()*1.005;
				double dLowValue = GetLowValue()* 0.995;
				double dWidth = ((double)this.Width - nTopSpace - nRightSpace) / m_nBarsToPaint;
				double dHeight = this.Bounds.Height / (dHighValue - dLowValue);

				#region Paint the bars

				// Record m_nBarsToPaint - i is drawn at x = i * dWidth, so record 0 sits at the
				// right and record m_nBarsToPaint at x = 0.
				for (int i = m_nBarsToPaint; i >= 0; i--)
				{
					int nPos = (int)Math.Round(i * dWidth - nTopSpace);
                    // Price maps to y = (dHighValue - price) * dHeight + 1, so higher prices sit
                    // higher on screen; a NaN or infinite product cannot convert to decimal and
                    // throws.
                    int nHighHeight = (int)Math.Round((decimal)((dHighValue - m_Bars[m_nBarsToPaint - i].High) * dHeight)) + 1;
                    int nLowHeight = (int)Math.Round((decimal)((dHighValue - m_Bars[m_nBarsToPaint - i].Low) * dHeight)) + 1;

                    Color barColor = Color.LimeGreen;
                    // Open above Close paints red; equal or rising records stay lime green.
                    if (m_Bars[m_nBarsToPaint - i].Open > m_Bars[m_nBarsToPaint - i].Close)
                        barColor = Color.Red;

                    // With a positive Stop, the record BarSkew places further along is blue only
                    // if DatePlaced lies strictly between the close times of records nPlacedBar +
                    // 1 and nPlacedBar, which can only hold when close time falls as the index
                    // rises.
                    if (m_Trade.Stop > 0)
                    {
                        int nPlacedBar = m_nBarsToPaint - i + m_Trade.BarSkew;
                        if (m_Trade.DatePlaced < m_Bars[nPlacedBar].CloseTime && m_Trade.DatePlaced > m_Bars[nPlacedBar + 1].CloseTime)
                            barColor = Color.DodgerBlue;
                    }

					//top to bottom line, regardless of range open/close
                    g.DrawLine(new Pen(Color.AntiqueWhite, 1), new Point(nPos + 2, nHighHeight), new Point(nPos + 2, nLowHeight));

					//start to end pixel position
                    int nPixelStartHeight = (int)Math.Round((decimal)((dHighValue - m_Bars[m_nBarsToPaint - i].Open) * dHeight)) + 1;
                    int nPixelEndHeight = (int)Math.Round((decimal)((dHighValue - m_Bars[m_nBarsToPaint - i].Close) * dHeight)) + 1;

                    // Bar mode draws zero-length lines at the open and close heights at x = nPos,
                    // two pixels left of the wick; other modes fill a 1-pixel body on the wick,
                    // ordering the heights so its height is never negative.
                    if (m_DisplayType == ChartDisplayType.Bar)
                    {
                        g.DrawLine(new Pen(barColor, 1), new Point(nPos, nPixelStartHeight), new Point(nPos, nPixelStartHeight));
                        g.DrawLine(new Pen(barColor, 1), new Point(nPos, nPixelEndHeight), new Point(nPos, nPixelEndHeight));
                    }
                    else
                    {
                        RectangleF BarRect;

                        if (nPixelStartHeight < nPixelEndHeight)
                            BarRect = new RectangleF(nPos + 2, nPixelStartHeight, 1, nPixelEndHeight - nPixelStartHeight);
                        else
                            BarRect = new RectangleF(nPos + 2, nPixelEndHeight, 1, nPixelStartHeight - nPixelEndHeight);

                        g.FillRectangle(new SolidBrush(barColor), BarRect);
                    }

                    // Each step joins record k's average to record k + 1's one slot to the left,
                    // so m_Bands needs m_nBarsToPaint + 2 entries.
                    if (m_Bands != null)
                    {
                        int nBolPos = (int)Math.Round((i - 1) * dWidth - nTopSpace);

                        int nHeightBB = (int)Math.Round((decimal)((dHighValue - m_Bands[m_nBarsToPaint - i].MovingAverage20D) * dHeight)) + 1;
                        int nHeightBBNext = (int)Math.Round((decimal)((dHighValue - m_Bands[m_nBarsToPaint - i + 1].MovingAverage20D) * dHeight)) + 1;

                        g.DrawLine(new Pen(Color.Red, 1), new Point(nPos, nHeightBB), new Point(nBolPos, nHeightBBNext));
                    }


				}

				#endregion

				#region Paint the general markers - time, levels,etc.

                int LastHeight = (int)Math.Round((decimal)((dHighValue - m_Bars[0].Close) * dHeight)) + 1;

                if (m_nAbeBarSize > 0)
                {
                    g.DrawString("Ave Bar Size: " + m_nAbeBarSize.ToString(), new System.Drawing.Font("Tahoma", 10), Brushes.White, new PointF(80, 2));
                }

				#endregion
			}
			catch {}

			base.OnPaint(e);
		}

        #region Control Setup

        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        }
         
        #endregion
    }
}
