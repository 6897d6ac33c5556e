using System;
using System.Drawing;
using System.Windows.Forms;

namespace ValneNor
{
    /// <summary>
    /// Small block that shows an indicator's strength as a number and its direction as a coloured
    /// arrow: green up for Bull, red down for Bear, a grey bar for Even.
    /// </summary>
    public class IndicatorGrouping : UserControl
    {
        private double m_dPercentStrength;
        private Direction m_Direction;

        public IndicatorGrouping()
        {
            DoubleBuffered = true;
        }

        public double PercentStrength
        {
            get { return m_dPercentStrength; }
            set { m_dPercentStrength = value; Invalidate(); }
        }

        public Direction MarketDirection
        {
            get { return m_Direction; }
            set { m_Direction = value; Invalidate(); }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            int mid = Width / 2;

            using (Font font = new Font("Tahoma", 9F, FontStyle.Bold))
            {
                string text = Math.Round(m_dPercentStrength).ToString();
                SizeF size = g.MeasureString(text, font);
                g.DrawString(text, font, Brushes.White, mid - size.Width / 2, 4);
            }

            if (m_Direction == Direction.Bull)
                g.FillPolygon(Brushes.LimeGreen, new Point[] { new Point(mid, 24), new Point(mid - 10, 44), new Point(mid + 10, 44) });
            else if (m_Direction == Direction.Bear)
                g.FillPolygon(Brushes.Red, new Point[] { new Point(mid, 44), new Point(mid - 10, 24), new Point(mid + 10, 24) });
            else
                g.FillRectangle(Brushes.Gray, mid - 10, 32, 20, 5);

            base.OnPaint(e);
        }
    }
}
