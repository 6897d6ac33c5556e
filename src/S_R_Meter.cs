/*
 * Draws a horizontal price scale whose ends are the lowest and highest of all set levels. It then
 * paints the day's range band, the support and resistance ticks and the price marker in that
 * order, so the marker lies on top. Every setter invalidates, so assigning any value repaints the
 * control.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ValneNor
{
    /// <summary>
    /// A horizontal scale from the lowest to the highest level given: supports as green ticks,
    /// resistances as red ticks, the day's range as a band and the price as a white marker.
    /// </summary>
    public class S_R_Meter : UserControl
    {
        private double[] m_Supports;
        private double[] m_Resistances;
        private double m_dPrice;
        private double m_dCurrentHigh;
        private double m_dCurrentLow;

        public S_R_Meter()
        {
            // OnPaint reads indices 0 to 2 of both arrays directly, so any array assigned later
            // needs at least three entries; unused slots stay 0.
            m_Supports = new double[3];
            m_Resistances = new double[3];
            DoubleBuffered = true;
        }

        public double[] Supports
        {
            get { return m_Supports; }
            set { m_Supports = value; Invalidate(); }
        }

        public double[] Resistances
        {
            get { return m_Resistances; }
            set { m_Resistances = value; Invalidate(); }
        }

        public double Price
        {
            get { return m_dPrice; }
            set { m_dPrice = value; Invalidate(); }
        }

        public double CurrentHigh
        {
            get { return m_dCurrentHigh; }
            set { m_dCurrentHigh = value; Invalidate(); }
        }

        public double CurrentLow
        {
            get { return m_dCurrentLow; }
            set { m_dCurrentLow = value; Invalidate(); }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            // These start from opposite extremes so that the first set level becomes both ends of
            // the scale.
            double low = double.MaxValue;
            double high = double.MinValue;

            // Levels of 0 are unset and left off the scale.
            foreach (double level in new double[] { m_Supports[0], m_Supports[1], m_Supports[2], m_Resistances[0], m_Resistances[1], m_Resistances[2], m_dPrice, m_dCurrentHigh, m_dCurrentLow })
            {
                if (level <= 0)
                    continue;
                low = Math.Min(low, level);
                high = Math.Max(high, level);
            }

            // With fewer than two distinct set levels there is no span to divide by, so only the
            // background is drawn.
            if (high > low)
            {
                // This keeps a 4-pixel margin at each side. With Width 108, low 1.1000 and high
                // 1.1100, scale is 100 / 0.01 = 10000, so 1.1050 maps to x = 4 + 50 = 54.
                float scale = (float)((Width - 8) / (high - low));
                Func<double, float> x = level => 4 + (float)(level - low) * scale;

                // The band needs both ends set; Math.Max keeps it at least one pixel wide when
                // high and low are equal.
                if (m_dCurrentHigh > 0 && m_dCurrentLow > 0)
                    g.FillRectangle(Brushes.DimGray, x(m_dCurrentLow), Height / 2 - 3, Math.Max(1, x(m_dCurrentHigh) - x(m_dCurrentLow)), 6);

                foreach (double level in m_Supports)
                    if (level > 0)
                        g.DrawLine(Pens.LimeGreen, x(level), 2, x(level), Height - 3);
                foreach (double level in m_Resistances)
                    if (level > 0)
                        g.DrawLine(Pens.Red, x(level), 2, x(level), Height - 3);

                if (m_dPrice > 0)
                    g.FillRectangle(Brushes.White, x(m_dPrice) - 1, 0, 3, Height);
            }

            base.OnPaint(e);
        }
    }
}
