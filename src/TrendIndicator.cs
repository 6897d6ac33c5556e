/*
 * Draws a compact trend badge from one BasicReading: a trend or range picture, an up or down
 * arrow, a percent readout, and a background-coloured panel that hides part of the trend picture
 * to show strength. Bars must be set before BandData, because BandData unpacks the reading and
 * redraws at once, and the range case reads the first bar.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ValneNor
{
    public partial class TrendIndicator : UserControl
    {
        private ChartPattern m_Pattern;
        private double m_dPercent;
        private Direction m_Current;
        private Bar[] m_Bars;
        private BolingerBands[] m_Bands;
        private BasicReading m_Data;

        public TrendIndicator()
        {
            m_Bands = new BolingerBands[0];
            InitializeComponent();
            // The blinder takes the control's background colour and the trend picture's size, so
            // when shown it covers part of that picture.
            BlinderPanel.BackColor = BackColor;
            BlinderPanel.Size = Trend.Size;
            BlinderPanel.Visible = false;
        }

        public Bar[] Bars
        {
            set { m_Bars = value; }
        }

        public BasicReading BandData
        {
            set
            {
                m_Data = value;
                // OutData must hold a BolingerBands array, or the cast throws.
                m_Bands = (BolingerBands[]) m_Data.OutData;
                m_Pattern = m_Data.Pattern;
                m_dPercent = m_Data.PercentStrength;
                m_Current = m_Data.ChartDirection;
                Redraw();
            }
        }

        private void Redraw()
        {
            if (m_Pattern == ChartPattern.BearTrend)
            {
                Trend.BackgroundImage = Resource1.Trend___Bear;
                lblTrend.Text = "Trend";
            }
            else if (m_Pattern == ChartPattern.BullTrend)
            {
                Trend.BackgroundImage = Resource1.Trend___Bull;
                lblTrend.Text = "Trend";
            }
            else
            {
                // Needs at least one bar and one band: the first bar's close above the first
                // band's 20-day average picks the bullish range picture.
                if (m_Bars[0].Close > m_Bands[0].MovingAverage20D)
                    Trend.BackgroundImage = Resource1.Trend___Range_Bull;
                else
                    Trend.BackgroundImage = Resource1.Trend___Range_Bear;
                lblTrend.Text = "Range";
            }

            if (m_Current == Direction.Bear)
                DirectionArrow.BackgroundImage = Resource1.Trend___Down;
            else
                DirectionArrow.BackgroundImage = Resource1.Trend___Up;

            percentSmall1.Percent = m_dPercent;

            if (m_Data.Pattern != ChartPattern.Range)
            {
                BlinderPanel.Visible = true;
                // 43 is the trend picture's width. At 60 percent, 43*0.6=25.8 rounds to 26,
                // leaving 17 pixels covered; 100 percent hides nothing and 0 hides it all.
                int Width = (int) Math.Round(43.0*m_dPercent/100.0);
                Width = 43 - Width;
                if (m_Data.Pattern == ChartPattern.BullTrend)
                {
                    // Bull trends are covered from the right edge, so at 60 percent the blinder
                    // sits at x 26 with width 17; bear trends are covered from the left.
                    BlinderPanel.Location = new Point(43 - Width, 0);
                    BlinderPanel.Width = Width;
                }
                else
                {
                    BlinderPanel.Location = new Point(0, 0);
                    BlinderPanel.Width = Width;
                }
            }
            else
                BlinderPanel.Visible = false;
        }
    }
}
