/*
 * Wraps a candlestick bar chart, a period label and a trend indicator in one control whose
 * write-only properties pass incoming values on to those child controls.
 */
using System.Windows.Forms;

namespace ValneNor
{
    public partial class AnchorChart : UserControl
    {
        public AnchorChart()
        {
            InitializeComponent();
            m_Display.DisplayType = ChartDisplayType.Candlestick;
        }
        Bar[] m_Bars;
        public int Period
        {
            set
            {
                m_lblPeriod.Text = Logic.ParseTimeFrame(value.ToString()).ToString();
            }
        }
        public Bar[] AnchorBars
        {
            set{m_Display.Bars = value; m_Bars = value;}
        }
        public BolingerBands[] Bands
        {
            set { m_Display.Bands = value; }
        }
        public double Ask
        {
            set { m_Display.Ask = value; }
        }
        public double Bid
        {
            set { m_Display.Bid = value; }
        }
        public BasicReading TrendData
        {
            set
            {
                // Uses the bars cached by AnchorBars, so AnchorBars should be set before
                // TrendData; otherwise the indicator gets null or older bars.
                trendIndicator1.Bars = m_Bars;
                trendIndicator1.BandData = value;
            }
        }
    }
}
