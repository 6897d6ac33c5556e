/*
 * Plots the slow stochastic %K and %D series from a SlowStochDataSet as two lines on a 0 to 100
 * scale. It adds 20 and 80 reference lines, current-value labels for both series and yellow trend
 * lines when the set reports a divergence. Standalone it uses 8-pixel slots after a 64-pixel label
 * margin with a border. With DisplayIsInControl set, it uses 50 slots with no margin or border.
 * Data is read only during paint, and resizing invalidates.
 */
using System;
using System.Drawing;
using System.Data;
using System.Windows.Forms;

namespace ValneNor
{
    public partial class StochasticChart : UserControl
    {
        private string m_strChartName;
        private SlowStochDataSet m_Data;
        private int m_nBarsToPaint;
        private bool m_bInControl;

        public StochasticChart()
        {
            InitializeComponent();

            m_nBarsToPaint = 50;

            this.Resize += new EventHandler(StochasticChart_Resize);
        }

        private void StochasticChart_Resize(object sender, EventArgs e)
        {
            this.Invalidate();
        }

        public bool DisplayIsInControl
        {
            set { m_bInControl = value; }
        }

        public SlowStochDataSet DataSet
        {
            set { m_Data = value; }
        }

        public string ChartName
        {
            get { return m_strChartName; }
            set { m_strChartName = value; }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            // Only SlowD is checked here; SlowK and the divergence arrays are read inside the try,
            // where any exception quietly ends drawing.
            if (m_Data.SlowD == null)
            {
                base.OnPaint(e);
                return;
            }

            try
            {

                Graphics g = e.Graphics;
                int nRightSpace = 64;
                int nLeftSpace = 0;
                m_nBarsToPaint = (this.Width - nRightSpace) / 8;

                if (m_bInControl)
                {
                    nRightSpace = 0;
                    m_nBarsToPaint = 50;
                }

                Color clrLine = Color.FromArgb(32, 32, 32);
                double dHighValue = 100;
                double dLowValue = 0;
                double dWidth = ((double)this.Width - nRightSpace - nLeftSpace) / m_nBarsToPaint;
                // Value v maps to y = (100 - v) * dHeight; a 55-pixel control gives dHeight = 0.5,
                // so the 20% line at dHeight * 80 lands at y = 40.
                double dHeight = ((this.Height - 5) / (dHighValue - dLowValue));
                int nRight = this.Width - nRightSpace;
                int nBottom = this.Height;
                int nScaleIncrement = m_nBarsToPaint / 4 + 3;

                // Draws m_nBarsToPaint / 4 + 1 grid lines four slots apart, starting at x = 3.
                for (int i = 0; i < nScaleIncrement - 2; i++)
                {
                    int nPos = (int)Math.Round((i * (dWidth * 4) + 3));
                    g.DrawLine(new Pen(clrLine, 1), new Point(nPos, 3), new Point(nPos, nBottom));
                }

                int nYpos = (int)(dHeight * 80);
                g.DrawLine(new Pen(Color.DarkOrange, 1), new Point(3, nYpos), new Point(nRight, nYpos));
                // The 20% label shows only while SlowK[0] is above 20 and the 80% label only below
                // 80, so a label drops out once %K passes its line.
                if(m_Data.SlowK[0] > 20)
                    g.DrawString("20.0%", new System.Drawing.Font("Tahoma", 8, FontStyle.Italic), new SolidBrush(Color.White), new PointF(nRight + 7, nYpos - 7));

                nYpos = (int)(dHeight * 20);
                g.DrawLine(new Pen(Color.DarkOrange, 1), new Point(3, nYpos), new Point(nRight, nYpos));
                if (m_Data.SlowK[0] < 80)
                    g.DrawString("80.0%", new System.Drawing.Font("Tahoma", 8, FontStyle.Italic), new SolidBrush(Color.White), new PointF(nRight + 7, nYpos - 7));

                // Both current values are printed at their own heights beside the line area,
                // rounded by F0, so 37.6 reads "38%".
                int nCurrentLeft = (int)Math.Round((decimal)((dHighValue - m_Data.SlowK[0]) * dHeight));
                g.DrawString(m_Data.SlowK[0].ToString("F0") + "%", new System.Drawing.Font("Tahoma", 8, FontStyle.Italic), new SolidBrush(Color.MediumSlateBlue), new PointF(nRight + 7, nCurrentLeft - 7));

                int nCurrentRight = (int)Math.Round((decimal)((dHighValue - m_Data.SlowD[0]) * dHeight));
                g.DrawString(m_Data.SlowD[0].ToString("F0") + "%", new System.Drawing.Font("Tahoma", 8, FontStyle.Italic), new SolidBrush(Color.GreenYellow), new PointF(nRight + 7, nCurrentRight - 7));

                if (m_Data.SlowD != null && this.Height > 0)
                {
                    // Each pass joins index k = m_nBarsToPaint - i to k + 1 one slot left, for
                    // SlowK then SlowD, so both arrays need m_nBarsToPaint + 2 entries.
                    for (int i = m_nBarsToPaint; i >= 0; i--)
                    {
                        int nLeftPos = (int)Math.Round(i * dWidth - nLeftSpace);
                        int nRightPos = (int)Math.Round((i - 1) * dWidth - nLeftSpace);

                        int nLeftHeightPos = (int)Math.Round((decimal)((dHighValue - m_Data.SlowK[m_nBarsToPaint - i]) * dHeight));
                        int nRightHeightPos = (int)Math.Round((decimal)((dHighValue - m_Data.SlowK[m_nBarsToPaint - i + 1]) * dHeight));

                        g.DrawLine(new Pen(Color.LightBlue, 2), new Point(nLeftPos, nLeftHeightPos), new Point(nRightPos, nRightHeightPos));

                        nLeftHeightPos = (int)Math.Round((decimal)((dHighValue -m_Data.SlowD[m_nBarsToPaint - i]) * dHeight));
                        nRightHeightPos = (int)Math.Round((decimal)((dHighValue -m_Data.SlowD[m_nBarsToPaint - i + 1]) * dHeight));

                        g.DrawLine(new Pen(Color.GreenYellow, 2), new Point(nLeftPos, nLeftHeightPos), new Point(nRightPos, nRightHeightPos));
                    }
                }

                //<0,1>high of start to < 2,3 > high of preceeding, compare the two low arrays
                if (m_Data.Condition == StochasticPattern.Bullish_Divergence)
                {
                    // Walks LocalLow backward while each entry exceeds its predecessor, with x
                    // from LowBars at the same index; the first non-rising pair stops the walk, so
                    // lows 20, 30, 25 draw nothing.
                    for (int i = m_Data.LocalLow.Length - 1; i > 0; i--)
                    {
                        if (m_Data.LocalLow[i] > m_Data.LocalLow[i - 1])
                        {
                            int nLeftPos = (int)Math.Round((m_nBarsToPaint - m_Data.LowBars[i]) * dWidth - nLeftSpace);
                            int nRightPos = (int)Math.Round((m_nBarsToPaint - m_Data.LowBars[i - 1]) * dWidth - nLeftSpace);

                            int nLeftHeightPos = (int)Math.Round((decimal)((dHighValue - m_Data.LocalLow[i]) * dHeight));
                            int nRightHeightPos = (int)Math.Round((decimal)((dHighValue - m_Data.LocalLow[i - 1]) * dHeight));

                            g.DrawLine(new Pen(Color.Yellow, 2), new Point(nLeftPos, nLeftHeightPos), new Point(nRightPos, nRightHeightPos));
                        }
                        else
                            break;
                    }
                }

                //<0,1>high of start to < 2,3 > high of preceeding, compare the two high arrays
                if (m_Data.Condition == StochasticPattern.Bearish_Divergence)
                {
                    // Same walk for highs: it continues while each LocalHigh entry is below the
                    // one before it, with x from HighBars.
                    for (int i = m_Data.LocalHigh.Length - 1; i > 0; i--)
                    {
                        if (m_Data.LocalHigh[i] < m_Data.LocalHigh[i - 1])
                        {
                            int nLeftPos = (int)Math.Round((m_nBarsToPaint - m_Data.HighBars[i]) * dWidth - nLeftSpace);
                            int nRightPos = (int)Math.Round((m_nBarsToPaint - m_Data.HighBars[i - 1]) * dWidth - nLeftSpace);

                            int nLeftHeightPos = (int)Math.Round((decimal)((dHighValue - m_Data.LocalHigh[i]) * dHeight));
                            int nRightHeightPos = (int)Math.Round((decimal)((dHighValue - m_Data.LocalHigh[i - 1]) * dHeight));

                            g.DrawLine(new Pen(Color.Yellow, 2), new Point(nLeftPos, nLeftHeightPos), new Point(nRightPos, nRightHeightPos));
                        }
                        else
                            break;
                    }
                }

                // The standalone border runs from x = 3 to Width - 57, meeting the value labels.
                if (!m_bInControl)
                    g.DrawRectangle(new Pen(Color.GhostWhite, 1), new Rectangle(new Point(3, 3), new Size(this.Width - (nRightSpace - 4), this.Height - 5)));

            }
            catch { }

            // Sits after the try, so it runs even when drawing stops on an exception.
            base.OnPaint(e);
        }
    }
}
