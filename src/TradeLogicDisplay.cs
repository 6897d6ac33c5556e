/*
 * Keeps the last report text and hands it to the embedded browser. Refresh only raises
 * OnNeedUpdate, so a new report shows once data is set again.
 */
using System;
using System.Windows.Forms;

namespace ValneNor
{
    /// <summary>
    /// Shows the HTML report of the entry decision that Trade.EnterTradeDetail builds. Refresh
    /// asks the worker for a new one. The worker keeps one instance, so closing only hides it.
    /// </summary>
    public class TradeLogicDisplay : Form
    {
        public delegate void NeedUpdate();
        public event NeedUpdate OnNeedUpdate;

        private string m_sData;

        public TradeLogicDisplay()
        {
            InitializeComponent();
        }

        public string data
        {
            get { return m_sData; }
            set
            {
                m_sData = value;
                webBrowser1.DocumentText = value;
            }
        }

        private void btnRefresh_Click(object sender, EventArgs e)
        {
            // With no handler attached, Refresh does nothing.
            if (OnNeedUpdate != null)
                OnNeedUpdate();
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            // Only a close by the user is turned into hiding; closing for other reasons, such as
            // the application exiting, goes ahead.
            if (e.CloseReason == CloseReason.UserClosing)
            {
                e.Cancel = true;
                Hide();
            }
            base.OnFormClosing(e);
        }

        #region Control Setup

        private WebBrowser webBrowser1;
        private Button btnRefresh;

        /// <summary>
        /// webBrowser1 is added before btnRefresh because docking lays out the last added control
        /// first: the button takes the top strip and the browser fills the rest.
        /// </summary>
        private void InitializeComponent()
        {
            SuspendLayout();

            btnRefresh = new Button();
            btnRefresh.Name = "btnRefresh";
            btnRefresh.Dock = DockStyle.Top;
            btnRefresh.Text = "Refresh";
            btnRefresh.Click += new EventHandler(btnRefresh_Click);

            webBrowser1 = new WebBrowser();
            webBrowser1.Dock = DockStyle.Fill;

            Controls.Add(webBrowser1);
            Controls.Add(btnRefresh);
            ClientSize = new System.Drawing.Size(640, 600);
            Name = "TradeLogicDisplay";
            Text = "Trade Logic";
            ResumeLayout(false);
        }

        #endregion
    }
}
