using System;
using System.Drawing;
using System.Windows.Forms;

namespace ValneNor
{
    /// <summary>
    /// Shows a percentage as text in the control's font and colour, e.g. 78 as "78%".
    /// </summary>
    public class PercentSmall : UserControl
    {
        private double m_dPercent;

        public PercentSmall()
        {
            DoubleBuffered = true;
        }

        public double Percent
        {
            get { return m_dPercent; }
            set { m_dPercent = value; Invalidate(); }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            using (Brush brush = new SolidBrush(ForeColor))
                e.Graphics.DrawString(Math.Round(m_dPercent).ToString() + "%", Font, brush, 0, 4);

            base.OnPaint(e);
        }
    }
}
