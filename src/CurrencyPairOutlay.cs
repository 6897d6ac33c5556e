using System;
using System.Drawing;
using System.Windows.Forms;

namespace ValneNor
{
    /// <summary>
    /// One row per chart: the pair, its prices and open trade, the trade buttons and the allow
    /// check box, then the indicator controls at their designed 55-pixel height. ChartWorker sets
    /// Data and Trades and listens to the events.
    /// </summary>
    public class CurrencyPairOutlay : UserControl
    {
        public delegate void CloseTradeEvent();
        public delegate void BuyTradeEvent();
        public delegate void SellTradeEvent();
        public delegate void AllowTradeEvent(bool allowed);
        public delegate void ForceRefresh();
        public delegate void ShowLogic();

        public event CloseTradeEvent TradeClosed;
        public event BuyTradeEvent TradeManBuy;
        public event SellTradeEvent TradeManSell;
        public event AllowTradeEvent Allowed;
        public event ForceRefresh OnForceRefresh;
        public event ShowLogic OnShowLogic;

        private PairInformation m_Data;
        private TradeData m_Trade;

        public CurrencyPairOutlay()
        {
            InitializeComponent();
            rsiIndicator1.ControlClicked += new RSIIndicator.ClickEvent(rsiIndicator1_ControlClicked);
        }

        /// <summary>
        /// Null until the first Data is set.
        /// </summary>
        public Bar[] Bars
        {
            get { return m_Data.Bars; }
        }

        public PairInformation Data
        {
            get { return m_Data; }
            set
            {
                m_Data = value;
                lblPair.Text = value.Currency + " " + Logic.ParseTimeFrame(value.Period.ToString()).ToString();
                lblPrice.Text = "Bid " + value.Bid.ToString() + "   Ask " + value.Ask.ToString();
                chkAllow.Checked = value.AllowTrading;

                trendIndicator1.Bars = value.Bars;
                trendIndicator1.BandData = value.Bands;

                BasicReading anchorTrend = new BasicReading();
                anchorTrend.ChartDirection = value.AnchorChart.ChartDirection;
                anchorTrend.Pattern = value.AnchorChart.Pattern;
                anchorTrend.PercentStrength = value.AnchorChart.PercentStrength;
                anchorTrend.OutData = value.AnchorChart.Bands;
                anchorChart1.AnchorBars = value.AnchorChart.Bars;
                anchorChart1.Bands = value.AnchorChart.Bands;
                anchorChart1.Ask = value.Ask;
                anchorChart1.Bid = value.Bid;
                anchorChart1.Period = value.AnchorPeriod;
                anchorChart1.TrendData = anchorTrend;

                stochasticIndicator1.DataSet = value.SlowStochastic;
                rsiIndicator1.DataSet = value.RSI;
                pivotDaily.Pivots = value.Pivots;
                pivotCurrent.Pivots = value.CurrentSR;
                pivotMajor.Pivots = value.MajorPsyLevels;

                chartPatternIndicator1.Ask = value.Ask;
                chartPatternIndicator1.Period = Logic.ParseTimeFrame(value.Period.ToString());
                chartPatternIndicator1.Currency = value.Currency;
                chartPatternIndicator1.Pattern = value.Pattern;
                Invalidate(true);
            }
        }

        /// <summary>
        /// Shows the open trade; a trade without lots shows as none. The ring is grey without a
        /// trade, and green or red by the profit, one step for each quarter of the way to T1 or
        /// to the stop.
        /// </summary>
        public TradeData Trades
        {
            get { return m_Trade; }
            set
            {
                m_Trade = value;
                if (value.Lots == null || value.Lots.Length == 0)
                {
                    lblTrade.Text = "No open trade";
                    lblLevels.Text = "";
                    ringLite1.State = RingState.Grey;
                    return;
                }

                lblTrade.Text = value.Position.ToString() + " @ " + value.EntryPrice.ToString("F5") + "   P/L " + value.Values.PL.ToString("F2") + "   " + value.Values.CurrentPips.ToString() + " pips";
                lblLevels.Text = "Stop " + value.Stop.ToString("F5") + "   T1 " + value.T1.ToString("F5") + "   T2 " + value.T2.ToString("F5");

                double reach = value.Values.CurrentPips >= 0 ? value.Values.T1Pips : value.Values.StopPips;
                int step = reach > 0 ? (int)Math.Min(3, Math.Abs(value.Values.CurrentPips) * 4 / reach) : 0;
                ringLite1.State = (value.Values.CurrentPips >= 0 ? RingState.Green1 : RingState.Red1) + step;
            }
        }

        void rsiIndicator1_ControlClicked()
        {
            RSIDisplay display = new RSIDisplay();
            display.Currency = m_Data.Currency;
            display.ChartTimeframe = Logic.ParseTimeFrame(m_Data.Period.ToString());
            display.Bars = m_Data.Bars;
            display.Bands = (BolingerBands[])m_Data.Bands.OutData;
            display.RSI = m_Data.RSI;
            display.Ask = m_Data.Ask;
            display.Trades = m_Trade;
            display.GlobalMomentum = m_Data.GlobalStrength;
            display.Show();
        }

        private void btnBuy_Click(object sender, EventArgs e)
        {
            if (TradeManBuy != null)
                TradeManBuy();
        }

        private void btnSell_Click(object sender, EventArgs e)
        {
            if (TradeManSell != null)
                TradeManSell();
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            if (TradeClosed != null)
                TradeClosed();
        }

        private void btnLogic_Click(object sender, EventArgs e)
        {
            if (OnShowLogic != null)
                OnShowLogic();
        }

        /// <summary>
        /// Click, not CheckedChanged, so only the user's own ticks are reported and not the value
        /// Data puts back.
        /// </summary>
        private void chkAllow_Click(object sender, EventArgs e)
        {
            if (Allowed != null)
                Allowed(chkAllow.Checked);
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            if (Visible && OnForceRefresh != null)
                OnForceRefresh();
        }

        #region Control Setup

        private RingLite ringLite1;
        private Label lblPair;
        private Label lblPrice;
        private Label lblTrade;
        private Label lblLevels;
        private CheckBox chkAllow;
        private Button btnBuy;
        private Button btnSell;
        private Button btnClose;
        private Button btnLogic;
        private TrendIndicator trendIndicator1;
        private AnchorChart anchorChart1;
        private StochasticIndicator stochasticIndicator1;
        private RSIIndicator rsiIndicator1;
        private PivotIndicator pivotDaily;
        private PivotIndicator pivotCurrent;
        private PivotIndicator pivotMajor;
        private ChartPatternIndicator chartPatternIndicator1;

        private Label NewLabel(int x, int y, int width, Font font, Color color, string text)
        {
            Label label = new Label();
            label.AutoSize = false;
            label.Font = font;
            label.ForeColor = color;
            label.Location = new Point(x, y);
            label.Size = new Size(width, 14);
            label.Text = text;
            Controls.Add(label);
            return label;
        }

        private Button NewButton(int x, int y, string text, EventHandler click)
        {
            Button button = new Button();
            button.FlatStyle = FlatStyle.Flat;
            button.ForeColor = Color.White;
            button.Font = new Font("Tahoma", 7F);
            button.Location = new Point(x, y);
            button.Size = new Size(44, 24);
            button.Name = "btn" + text;
            button.Text = text;
            button.Click += click;
            Controls.Add(button);
            return button;
        }

        private void InitializeComponent()
        {
            SuspendLayout();
            BackColor = Color.FromArgb(38, 38, 38);
            Font small = new Font("Tahoma", 7F);

            ringLite1 = new RingLite();
            ringLite1.Location = new Point(2, 2);
            Controls.Add(ringLite1);
            lblPair = NewLabel(26, 4, 110, new Font("Tahoma", 8F, FontStyle.Bold), Color.White, "");
            lblPair.Height = 16;
            chkAllow = new CheckBox();
            chkAllow.Name = "chkAllow";
            chkAllow.Font = small;
            chkAllow.ForeColor = Color.Orange;
            chkAllow.Location = new Point(140, 2);
            chkAllow.Size = new Size(90, 18);
            chkAllow.Text = "Allow trading";
            chkAllow.Checked = true;
            chkAllow.Click += new EventHandler(chkAllow_Click);
            Controls.Add(chkAllow);
            lblPrice = NewLabel(4, 22, 226, small, Color.Aqua, "");
            lblTrade = NewLabel(4, 34, 226, small, Color.Aquamarine, "No open trade");
            lblLevels = NewLabel(4, 46, 226, small, Color.Silver, "");

            btnBuy = NewButton(232, 2, "Buy", new EventHandler(btnBuy_Click));
            btnSell = NewButton(278, 2, "Sell", new EventHandler(btnSell_Click));
            btnClose = NewButton(232, 30, "Close", new EventHandler(btnClose_Click));
            btnLogic = NewButton(278, 30, "Logic", new EventHandler(btnLogic_Click));

            trendIndicator1 = new TrendIndicator();
            anchorChart1 = new AnchorChart();
            stochasticIndicator1 = new StochasticIndicator();
            rsiIndicator1 = new RSIIndicator();
            pivotDaily = new PivotIndicator();
            pivotCurrent = new PivotIndicator();
            pivotMajor = new PivotIndicator();
            chartPatternIndicator1 = new ChartPatternIndicator();

            int x = 326;
            foreach (Control indicator in new Control[] { trendIndicator1, anchorChart1, stochasticIndicator1, rsiIndicator1, pivotDaily, pivotCurrent, pivotMajor, chartPatternIndicator1 })
            {
                indicator.Location = new Point(x, 2);
                indicator.Height = 55;
                Controls.Add(indicator);
                x += indicator.Width + 2;
            }

            Name = "CurrencyPairOutlay";
            Size = new Size(x, 60);
            ResumeLayout(false);
        }

        #endregion
    }
}
