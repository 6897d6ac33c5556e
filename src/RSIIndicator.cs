/*
 * Shows an RSI reading as a small panel: setting DataSet passes the data to the embedded chart,
 * turns the latest RSI value and any divergence into a strength and direction on the grouping
 * control, and labels the pattern.
 */
using System;
using System.Data;
using System.Windows.Forms;

namespace ValneNor
{
    public partial class RSIIndicator : UserControl
    {
        #region Custom Events
        public delegate void ClickEvent();
        public event ClickEvent ControlClicked;
        #endregion

        private RSIDataSet m_Data;

        public RSIIndicator()
        {
            InitializeComponent();
            stochasticChart1.DisplayIsInControl = true;
            stochasticChart1.DoubleClick += new EventHandler(stochasticChart1_DoubleClick);
        }

        void stochasticChart1_DoubleClick(object sender, EventArgs e)
        {
            // Copying to a local means a handler removed after the null check is still not called
            // on null.
            ClickEvent handler = ControlClicked;
            if (handler != null)
                handler();
        }

        public RSIDataSet DataSet
        {
            set
            {
                m_Data = value;
                stochasticChart1.DataSet = value;
                indicatorGrouping1.PercentStrength = m_Data.RSI[0];

                // Below 30 gives Bull, 30 to 70 inclusive Even, above 70 Bear; for example, 70
                // gives Even and 70.5 gives Bear.
                if (m_Data.RSI[0] < 30)
                    indicatorGrouping1.MarketDirection = Direction.Bull;
                else if (m_Data.RSI[0] >= 30 && m_Data.RSI[0] <= 70)
                    indicatorGrouping1.MarketDirection = Direction.Even;
                else
                    indicatorGrouping1.MarketDirection = Direction.Bear;

                // A divergence overrides the threshold direction, so a bullish divergence at RSI
                // 80 still shows Bull.
                if (m_Data.Condition == StochasticPattern.Bullish_Divergence)
                    indicatorGrouping1.MarketDirection = Direction.Bull;
                if (m_Data.Condition == StochasticPattern.Bearish_Divergence)
                    indicatorGrouping1.MarketDirection = Direction.Bear;

                // Bullish_Divergence displays as "Bullish Divergence".
                lblPattern.Text = m_Data.Condition.ToString().Replace("_", " ");
                stochasticChart1.Invalidate();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
