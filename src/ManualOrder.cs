using System;
using System.Drawing;
using System.Windows.Forms;

namespace ValneNor
{
    /// <summary>
    /// The manual order window. Sliders set the stop, T1 and T2 distances in pips from the live
    /// price, the risk percent and the strength; Place raises TradeMan and the worker reads
    /// SelectedSettings. Data is set from the worker's timer thread, so it is only stored here and
    /// the window's own timer shows it.
    /// </summary>
    public class ManualOrder : Form
    {
        public delegate void TradeEvent();
        public event TradeEvent TradeMan;

        private TradePosition m_OrderType;
        private AccountData m_Account;
        private PairInformation m_Data;

        public ManualOrder()
        {
            InitializeComponent();
            ResetSliders();
        }

        public TradePosition OrderType
        {
            get { return m_OrderType; }
            set
            {
                m_OrderType = value;
                Text = (value == TradePosition.Long ? "Manual Buy " : "Manual Sell ") + m_Data.Currency;
            }
        }

        public AccountData Account
        {
            get { return m_Account; }
            set { m_Account = value; }
        }

        public PairInformation Data
        {
            get { return m_Data; }
            set { m_Data = value; }
        }

        /// <summary>
        /// A long takes its targets from the ask and its stop from the bid, a short the reverse,
        /// as Trade.CalculateTradeLevels does. A stop distance of 0 gives Stop 0: not set.
        /// </summary>
        public TradeData SelectedSettings
        {
            get
            {
                TradeData data = new TradeData();
                data.Position = m_OrderType;
                data.RiskPercent = trkRisk.Value;
                data.PercentStrength = trkStrength.Value;

                double sign = m_OrderType == TradePosition.Long ? 1 : -1;
                double targetFrom = m_OrderType == TradePosition.Long ? m_Data.Ask : m_Data.Bid;
                double stopFrom = m_OrderType == TradePosition.Long ? m_Data.Bid : m_Data.Ask;

                if (trkStop.Value > 0)
                    data.Stop = stopFrom - sign * Logic.PipVal(m_Data.Ask, trkStop.Value);
                data.T1 = targetFrom + sign * Logic.PipVal(m_Data.Ask, trkT1.Value);
                data.T2 = targetFrom + sign * Logic.PipVal(m_Data.Ask, trkT2.Value);
                return data;
            }
        }

        public void ResetSliders()
        {
            trkStop.Value = 0;
            trkT1.Value = 0;
            trkT2.Value = 0;
            trkRisk.Value = 2;
            trkStrength.Value = 100;
            ShowSettings();
        }

        private void ShowSettings()
        {
            TradeData data = SelectedSettings;
            lblPrice.Text = m_Data.Currency + "   Bid " + m_Data.Bid.ToString() + "   Ask " + m_Data.Ask.ToString();
            lblStop.Text = "Stop " + trkStop.Value + " pips" + (trkStop.Value > 0 ? "  " + data.Stop.ToString("F5") : "  (not set)");
            lblT1.Text = "T1 " + trkT1.Value + " pips  " + data.T1.ToString("F5");
            lblT2.Text = "T2 " + trkT2.Value + " pips  " + data.T2.ToString("F5");
            lblRisk.Text = "Risk " + trkRisk.Value + " %";
            lblStrength.Text = "Strength " + trkStrength.Value + " %";
        }

        private void slider_Scroll(object sender, EventArgs e)
        {
            ShowSettings();
        }

        private void m_Refresh_Tick(object sender, EventArgs e)
        {
            ShowSettings();
        }

        private void btnPlace_Click(object sender, EventArgs e)
        {
            if (TradeMan != null)
                TradeMan();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            Hide();
        }

        /// <summary>
        /// The worker keeps one instance, so closing only hides it.
        /// </summary>
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            if (e.CloseReason == CloseReason.UserClosing)
            {
                e.Cancel = true;
                Hide();
            }
            base.OnFormClosing(e);
        }

        #region Control Setup

        private Label lblPrice;
        private Label lblStop;
        private Label lblT1;
        private Label lblT2;
        private Label lblRisk;
        private Label lblStrength;
        private TrackBar trkStop;
        private TrackBar trkT1;
        private TrackBar trkT2;
        private TrackBar trkRisk;
        private TrackBar trkStrength;
        private Button btnPlace;
        private Button btnCancel;
        private Timer m_Refresh;
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private TrackBar NewSlider(string name, int y, int min, int max, out Label label)
        {
            label = new Label();
            label.Location = new Point(8, y);
            label.Size = new Size(280, 15);
            Controls.Add(label);

            TrackBar slider = new TrackBar();
            slider.Name = name;
            slider.Location = new Point(8, y + 16);
            slider.Size = new Size(280, 30);
            slider.Minimum = min;
            slider.Maximum = max;
            slider.TickStyle = TickStyle.None;
            slider.Scroll += new EventHandler(slider_Scroll);
            Controls.Add(slider);
            return slider;
        }

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            SuspendLayout();

            lblPrice = new Label();
            lblPrice.Font = new Font("Tahoma", 8.25F, FontStyle.Bold);
            lblPrice.Location = new Point(8, 8);
            lblPrice.Size = new Size(280, 16);
            Controls.Add(lblPrice);

            trkStop = NewSlider("trkStop", 30, 0, 300, out lblStop);
            trkT1 = NewSlider("trkT1", 80, 0, 500, out lblT1);
            trkT2 = NewSlider("trkT2", 130, 0, 1000, out lblT2);
            trkRisk = NewSlider("trkRisk", 180, 1, 10, out lblRisk);
            trkStrength = NewSlider("trkStrength", 230, 10, 100, out lblStrength);

            btnPlace = new Button();
            btnPlace.Name = "btnPlace";
            btnPlace.Location = new Point(128, 284);
            btnPlace.Size = new Size(75, 25);
            btnPlace.Text = "Place";
            btnPlace.Click += new EventHandler(btnPlace_Click);
            Controls.Add(btnPlace);

            btnCancel = new Button();
            btnCancel.Location = new Point(213, 284);
            btnCancel.Size = new Size(75, 25);
            btnCancel.Text = "Cancel";
            btnCancel.Click += new EventHandler(btnCancel_Click);
            Controls.Add(btnCancel);

            m_Refresh = new Timer(components);
            m_Refresh.Interval = 500;
            m_Refresh.Enabled = true;
            m_Refresh.Tick += new EventHandler(m_Refresh_Tick);

            AcceptButton = btnPlace;
            CancelButton = btnCancel;
            ClientSize = new Size(296, 318);
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            Name = "ManualOrder";
            StartPosition = FormStartPosition.CenterScreen;
            ResumeLayout(false);
        }

        #endregion
    }
}
