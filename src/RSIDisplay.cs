/*
 * Shows a candlestick price chart above an RSI chart in one form and passes each value set on it
 * to one of the two charts. The setters are write-only. The form keeps only the currency and
 * timeframe text, which it joins into the window title and the price chart's name, and it
 * re-splits the height between the charts on each resize.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ValneNor
{
    public partial class RSIDisplay : Form
    {
        /// <summary>
        /// Kept so that either Currency or ChartTimeframe can rebuild the full title; until a field
        /// is set it is null and joins as empty text.
        /// </summary>
        private string m_sCurrency;
        private string m_sTimeframe;

        public RSIDisplay()
        {
            InitializeComponent();
            barChart1.DisplayType = ChartDisplayType.Candlestick;
        }

        private void RSIDisplay_Resize(object sender, EventArgs e)
        {
            // Price chart takes the top 75% of the client height and RSI the bottom 25%. A client
            // height of 400 gives a 300-high chart with RSI at y 300, 100 high. Widths follow the
            // anchors.
            stochasticChart1.Location = new Point(0, (int)(ClientSize.Height * 0.75));
            stochasticChart1.Size = new Size(stochasticChart1.Width, (int)(ClientSize.Height * 0.25));
            barChart1.Size = new Size(barChart1.Width, (int)(ClientSize.Height * 0.75));
        }

        public TradeData Trades
        {
            set { barChart1.Trades = value; }
        }

        public Bar[] Bars
        {
            set
            {
                barChart1.Bars = value;
                // Only this setter calls Invalidate here; the other setters just hand their value
                // to the chart.
                barChart1.Invalidate();
            }
        }

        public double Ask
        {
            set { barChart1.Ask = value; }
        }

        public IDPattern Pattern
        {
            set { barChart1.Pattern = value; }
        }

        public RSIDataSet RSI
        {
            set { stochasticChart1.DataSet = value; }
        }

        public BolingerBands[] Bands
        {
            set { barChart1.Bands = value; }
        }

        public string Currency
        {
            set
            {
                m_sCurrency = value;
                // With Currency set to X before any timeframe, the title reads "X " until
                // ChartTimeframe fills in the second part.
                this.Text = m_sCurrency + " " + m_sTimeframe;
                barChart1.ChartName = this.Text;
            }
        }

        public TimeFrame ChartTimeframe
        {
            set
            {
                m_sTimeframe = value.ToString();
                this.Text = m_sCurrency + " " + m_sTimeframe;
                barChart1.ChartName = this.Text;
            }
        }

        public Momentum GlobalMomentum
        {
            set { barChart1.GlobalStrength = value; }
        }
    }
}
