/*
 * Plots an RSI series from an RSIDataSet as a line on a scale topped at 100. It adds 30, 50 and 70
 * reference lines, a current-value label, circles on listed high and low bars and yellow trend
 * lines when the set reports a divergence. The data set is only read during paint, and a resize
 * invalidates so the slot count follows the width. With DisplayIsInControl set, the chart drops
 * its right margin and border and always shows 50 slots.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;

namespace ValneNor
{
    public class RSIChart : UserControl
    {
        private string m_strChartName;
        private RSIDataSet m_Data;
        private int m_nBarsToPaint;
        private bool m_bInControl;

        public RSIChart()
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

        public RSIDataSet DataSet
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
            if (m_Data.RSI == null)
            {
                base.OnPaint(e);
                return;
            }

            try
            {

                Graphics g = e.Graphics;
                int nRightSpace = 64;
                int nLeftSpace = 0;
                // Standalone, each slot is 8 pixels after a 64-pixel label margin: a width of 464
                // gives 50 slots.
                m_nBarsToPaint = (this.Width - nRightSpace) / 8;

                if (m_bInControl)
                {
                    nRightSpace = 0;
                    m_nBarsToPaint = 50;
                }

                Color clrLine = Color.FromArgb(32, 32, 32);
                double dHighValue = 100;
                double dLowValue = 1;
                double dWidth = ((double)this.Width - nRightSpace - nLeftSpace) / m_nBarsToPaint;
                // The scale spans 1 to 100 over Height - 5 pixels and value v sits at y = (100 -
                // v) * dHeight, so the line at dHeight * 70 marks 30.
                double dHeight = ((this.Height - 5) / (dHighValue - dLowValue));
                int nRight = this.Width - nRightSpace;
                int nBottom = this.Height;
                int nScaleIncrement = m_nBarsToPaint / 4 + 3;

                int nYpos = (int)(dHeight * 70);
                g.DrawLine(new Pen(Color.DarkOrange, 1), new Point(3, nYpos), new Point(nRight, nYpos));
                // The 30% label shows only above 35, the 70% only below 65 and the 50% only
                // outside 35 to 65, keeping fixed labels clear of the current-value label drawn at
                // the same x.
                if (m_Data.RSI[0] > 35)
                    g.DrawString("30%", new System.Drawing.Font("Tahoma", 8, FontStyle.Italic), new SolidBrush(Color.White), new PointF(nRight + 7, nYpos - 7));

                nYpos = (int)(dHeight * 30);
                g.DrawLine(new Pen(Color.DarkOrange, 1), new Point(3, nYpos), new Point(nRight, nYpos));
                if (m_Data.RSI[0] < 65)
                    g.DrawString("70%", new System.Drawing.Font("Tahoma", 8, FontStyle.Italic), new SolidBrush(Color.White), new PointF(nRight + 7, nYpos - 7));

                nYpos = (int)(dHeight * 50);
                g.DrawLine(new Pen(Color.DarkBlue, 1), new Point(3, nYpos), new Point(nRight, nYpos));
                if (m_Data.RSI[0] < 35 || m_Data.RSI[0] > 65)
                    g.DrawString("50%", new System.Drawing.Font("Tahoma", 8, FontStyle.Italic), new SolidBrush(Color.White), new PointF(nRight + 7, nYpos - 7));

                int nCurrent = (int)Math.Round((decimal)((dHighValue - m_Data.RSI[0]) * dHeight));
                g.DrawString(m_Data.RSI[0].ToString("F0") + "%", new System.Drawing.Font("Tahoma", 8, FontStyle.Italic), new SolidBrush(Color.DodgerBlue), new PointF(nRight + 7, nCurrent - 7));

                // Draws m_nBarsToPaint / 4 + 1 grid lines four slots apart from x = 3; with 50
                // slots that is 13 lines.
                for (int i = 0; i < nScaleIncrement - 2; i++)
                {
                    int nPos = (int)Math.Round((i * (dWidth * 4) + 3));
                    g.DrawLine(new Pen(clrLine, 1), new Point(nPos, 3), new Point(nPos, nBottom));
                }

                if (m_Data.RSI != null)
                {
                    // Value k = m_nBarsToPaint - i is joined to value k + 1 one slot left, so RSI
                    // needs m_nBarsToPaint + 2 entries and the last segment ends at x = -dWidth.
                    for (int i = m_nBarsToPaint; i >= 0; i--)
                    {
                        int nLeftPos = (int)Math.Round(i * dWidth - nLeftSpace);
                        int nRightPos = (int)Math.Round((i - 1) * dWidth - nLeftSpace);

                        int nLeftHeightPos = (int)Math.Round((decimal)((dHighValue - m_Data.RSI[m_nBarsToPaint - i]) * dHeight));
                        int nRightHeightPos = (int)Math.Round((decimal)((dHighValue - m_Data.RSI[m_nBarsToPaint - i + 1]) * dHeight));

                        g.DrawLine(new Pen(Color.DodgerBlue, 1), new Point(nLeftPos, nLeftHeightPos), new Point(nRightPos, nRightHeightPos));

                        // Both index lists are scanned for every slot; a match puts a yellow
                        // circle for HighBars or a green one for LowBars on the value.
                        foreach (int nBar in m_Data.HighBars)
                            if (m_nBarsToPaint - i == nBar)
                                g.DrawEllipse(new Pen(Color.Yellow, 1), nLeftPos - 3, nLeftHeightPos - 3, 6, 6);

                        foreach (int nBar in m_Data.LowBars)
                            if (m_nBarsToPaint - i == nBar)
                                g.DrawEllipse(new Pen(Color.Green, 1), nLeftPos - 3, nLeftHeightPos - 3, 6, 6);
                    }
                }

                if(m_Data.Condition == StochasticPattern.Bullish_Divergence)
                {
                    // Walks LocalLow backward from its end while each entry exceeds the one before
                    // it, taking x from LowBars at the same index; lows 20, 25, 28 give two
                    // segments, while 20, 30, 25 give none.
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

                if(m_Data.Condition == StochasticPattern.Bearish_Divergence)
                {
                    // Mirrors the bullish walk: it continues while each LocalHigh entry is below
                    // the previous one, with x from HighBars.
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


                // With the 64-pixel margin the border runs from x = 3 to Width - 57, where the
                // value labels begin.
                if (!m_bInControl)
                    g.DrawRectangle(new Pen(Color.GhostWhite, 1), new Rectangle(new Point(3, 3), new Size(this.Width - (nRightSpace - 4), this.Height - 5)));

                // Reached only when drawing finishes without an exception.
                base.OnPaint(e);
            }
            catch { }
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
            this.SuspendLayout();
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Black;
            this.DoubleBuffered = true;
            this.Name = "StochasticChart";
            this.ResumeLayout(false);
        }

        #endregion
    }
}
