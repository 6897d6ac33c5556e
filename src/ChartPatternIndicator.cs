/*
 * Shows one detected chart pattern as a caption and a picture, and opens a detail window when the
 * caption is clicked. The caller sets Pattern, Ask, Period and Currency. Only the Pattern setter
 * changes what is shown. The other three values are simply stored until the click handler copies
 * them, along with the pattern and its Bars, into a new RSIDisplay. Pattern therefore needs to be
 * set before the caption is clicked.
 */
using System;
using System.Windows.Forms;

namespace ValneNor
{
    public partial class ChartPatternIndicator : UserControl
    {
        IDPattern m_Pattern;
        double m_Ask;
        TimeFrame m_Timeframe;
        string m_Currency;

        public ChartPatternIndicator()
        {
            InitializeComponent();
        }

        public IDPattern Pattern
        {
            set
            {
                m_Pattern = value;
                // Underscores in the enum name become spaces, so Converging_Triangle is captioned
                // "Converging Triangle".
                lbl_Data.Text = m_Pattern.PType.ToString().Replace("_", " ");
                SetPicture();
            }
        }

        public double Ask
        {
            set { m_Ask = value; }
        }

        public TimeFrame Period
        {
            set { m_Timeframe = value; }
        }

        public string Currency
        {
            set { m_Currency = value; }
        }



        /// <summary>
        /// Sets the bitmap that matches the pattern type; a type with no matching check leaves the
        /// previous image in place.
        /// </summary>
        void SetPicture()
        {
            if (m_Pattern.PType == IDPattern_Type.None) pictureBox1.Image = ValneNor.Resource1.Pattern___None;
            if (m_Pattern.PType == IDPattern_Type.Converging_Triangle) pictureBox1.Image = ValneNor.Resource1.Pattern___Converging_Triangle;
            if (m_Pattern.PType == IDPattern_Type.CT_Bearish_Breakout  ) pictureBox1.Image = ValneNor.Resource1.Pattern___Converging_Triangle_Bearish_Breakout;
            if (m_Pattern.PType == IDPattern_Type.CT_Bullish_Breakout) pictureBox1.Image = ValneNor.Resource1.Pattern___Converging_Triangle_Bullish_Breakout;
            if (m_Pattern.PType == IDPattern_Type.Squeeze) pictureBox1.Image = ValneNor.Resource1.Pattern___Squeeze;
            if (m_Pattern.PType == IDPattern_Type.SQ_Bullish_Breakout) pictureBox1.Image = ValneNor.Resource1.Pattern___Squeeze_Bullish_Breakout;
            if (m_Pattern.PType == IDPattern_Type.SQ_Bearish_Breakout) pictureBox1.Image = ValneNor.Resource1.Pattern___Squeeze_Bearish_Breakout;
        }


        private void ChartPatternIndicator_Load(object sender, EventArgs e)
        {

        }

        private void lbl_Data_Click(object sender, EventArgs e)
        {
            // Each click builds and shows a new non-modal RSIDisplay, so repeated clicks open
            // several windows.
            RSIDisplay c = new RSIDisplay();
            c.Currency = m_Currency;
            c.ChartTimeframe = m_Timeframe;
            c.Ask = m_Ask;
            c.Bars = m_Pattern.Bars;
            c.Pattern = m_Pattern;
            c.Show();
        }
    }
}
