using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ValneNor
{
    /// <summary>
    /// This class is used to display and manage news headlines for the traders
    /// </summary>
    public class HeadlineDisplay : UserControl
    {
        private RichTextBox m_Panel;
        private List<News> m_News;          // source of all news items
        private List<News> m_Upcoming;      // subset of news items that are scheduled to release in the near future
        private List<News> m_InEffect;      // subset of news items that have released and have a result
        private int m_nPosition;            // position for animation
        private int m_nCounter;             // counter for display frames
        private int m_nScroll;              // counter for vertical scroll direction

        private Timer m_Timer;              // win timer for main loop function
        private DateTime m_LocalBrokerTime; // stored broker time in local timezone
        /// <summary>
        /// Handler to clean up win resources
        /// </summary>
        /// <param name="disposing">call dispose true or false</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // The main loop timer stops with the control, so no tick writes to a disposed panel.
            if (disposing)
                m_Timer.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// construct the control visible components
        /// </summary>
        private void InitializeComponent()
        {
            this.m_Panel = new System.Windows.Forms.RichTextBox();
            this.SuspendLayout();
            // 
            // panel
            // 
            this.m_Panel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_Panel.BackColor = System.Drawing.Color.MidnightBlue;
            this.m_Panel.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.m_Panel.Font = new System.Drawing.Font("Lucida Console", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_Panel.Location = new System.Drawing.Point(-1, -1);
            this.m_Panel.Name = "m_Panel";
            this.m_Panel.ReadOnly = true;
            this.m_Panel.Size = new System.Drawing.Size(567, 160);
            this.m_Panel.TabIndex = 0;
            this.m_Panel.Text = "";
            // 
            // HeadlineDisplay
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(32)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.Controls.Add(this.m_Panel);
            this.DoubleBuffered = true;
            this.Name = "HeadlineDisplay";
            this.Size = new System.Drawing.Size(567, 160);
            this.ResumeLayout(false);

        }

        // object to house visible,tabbable components
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// create instance of HeadlineDisplay control, also sets up parameters for main loop timer
        /// </summary>
        public HeadlineDisplay()
        {
            this.InitializeComponent();
            // This overrides the dark red that InitializeComponent sets. The tick handler sets the
            // same color again on every tick.
            BackColor = Color.MidnightBlue;

            m_Upcoming = new List<News>();
            m_News = new List<News>();
            m_InEffect = new List<News>();

            m_Timer = new Timer();
            // The timer runs on the UI thread, so the handler can write to m_Panel directly.
            m_Timer.Interval = 50;     // in milliseconds, using 50ms seems to even out intervals better than 100ms.. suspect it syncs better with other things
            m_Timer.Enabled = true;
            m_Timer.Tick += new EventHandler(m_Timer_Tick);

            m_nCounter = 0;
            m_nPosition = 0;
            m_nScroll = 0;
        }

        /// <summary>
        /// Main loop timer handler, which when enabled is continously called and loops the content in a graceful manner
        /// Counter is used to determine which type of set to use (up-coming or result)
        /// </summary>
        private void m_Timer_Tick(object sender, EventArgs e)
        {
            //---Border color
            BackColor = Color.MidnightBlue;

            // The Fundamentals setter can replace this list at any time, so it is checked on every
            // tick.
            if (m_News == null)
                return;

            //---Produce all the event results in a serialized manner
            if (m_nCounter == 0)
                WriteEffect(1);
            if (m_nCounter == 100)
                WriteEffect(2);
            if (m_nCounter == 200)
                WriteEffect(3);
            if (m_nCounter == 300)
                WriteEffect(4);

            //---Writting up-coming events for a certain portion of the timer cycle
            if (m_nCounter == 400)
                WriteUpcoming(1);
            if (m_nCounter == 500)
                WriteUpcoming(2);
            if (m_nCounter == 600)
                WriteUpcoming(3);
            if (m_nCounter == 700)
                WriteUpcoming(4);
            
            //---Rest counter to create a cycle
            if (m_nCounter == 800)
                m_nCounter = -1;

            // The counter runs 0..800 and then wraps, so one cycle is 801 ticks, about 40 s at 50
            // ms. Each page stays up for 100 ticks, about 5 s.
            m_nCounter++;
        }

        #region Getters & Setters
        /// <summary>
        /// Store the broker time in local timezone
        /// </summary>
        public DateTime BrokerTime
        {
            // If this is never set, the value stays DateTime.MinValue. Every release without an
            // actual then falls after it and counts as upcoming.
            set { m_LocalBrokerTime = value; }
        }

        /// <summary>
        /// Store the news objects provided by a fundamental news provider
        /// additional split to break it into two unique sets
        /// </summary>
        public List<News> Fundamentals
        {
            set
            {
                // The caller's list is kept by reference. Later changes to it are not split until
                // this setter is called again.
                m_News = value;
                // The split uses the broker time held at this moment, so BrokerTime must be set
                // first. It is not re-run when BrokerTime changes later. A null list throws inside
                // NewsSplit.
                NewsSplit();
            }
        }
        #endregion

        #region Formatting
        private void WriteEffect(int mod)
        {
            int NUMBER_SET = 4;

            if (m_News.Count == 0)
            {
                // Adding 99 lets the closing increment land on the next page boundary, so that
                // page is drawn on the very next tick. With no news at all, the in-effect pages
                // are skipped in four quick ticks and the cycle continues at 400.
                m_nCounter += 99; // no need to look again until next mod = 1, there are upcoming
                return;
            }

            // Clearing the text and resetting the selection to zero length makes the header's font
            // and color apply to the text appended next.
            m_Panel.Text = "";
            m_Panel.SelectionStart = 0;
            m_Panel.SelectionLength = 0;
            m_Panel.SelectionColor = Color.White;
            m_Panel.SelectionFont = new Font("Lucida Console", 12, FontStyle.Italic);

            m_Panel.AppendText("Fundamental Prints - In Effect" + "\r\n\r\n");

            int start = NUMBER_SET * (mod - 1);
            int max = NUMBER_SET * mod;

            // A page with no items left leaves the header on screen until the next tick, when the
            // next page is drawn. A last short page shows what is left: with 6 items, page 1
            // shows four and page 2 the other two.
            if (m_InEffect.Count <= start)
            {
                max = 0;
                m_nCounter += 99;
            }
            else
            {
                if (m_InEffect.Count < max)
                    max = m_InEffect.Count;

                // Items are read from the end of the list backwards, so the last item in
                // m_InEffect appears first. With Count = 6 and mod = 1, k runs 5, 4, 3, 2.
                int a = m_InEffect.Count - 1 - start;
                for (int i = m_InEffect.Count - max, k = a; k >= i; k--)
                {
                    string text = "";
                    Color color = Color.Yellow;

                    // Yellow is the default for any result other than "worse" or "better".
                    if (m_InEffect[k].Result == "worse")
                        color = Color.Red;

                    if (m_InEffect[k].Result == "better")
                        color = Color.LightGreen;

                    // The marker is a fixed-width column, so every variant keeps the same length.
                    // An impact other than Medium or High falls back to a single mark.
                    string impact = "!    ";

                    if (m_InEffect[k].Impact == "Medium")
                        impact = "!!   ";

                    if (m_InEffect[k].Impact == "High")
                        impact = "!!!  ";

                    // Each field needs its own zero-length selection at the end of the text, so
                    // its color and font apply only to the text appended right after.
                    m_Panel.SelectionStart = m_Panel.TextLength;
                    m_Panel.SelectionLength = 0;
                    m_Panel.SelectionColor = Color.LightGray;
                    m_Panel.SelectionFont = new Font("Lucida Console", 8, FontStyle.Italic);

                    // Release dates are padded with the same ToString form that PadText measures,
                    // so the widths match whatever culture formatting applies.
                    text = PadText(m_InEffect[k].ReleaseDate.ToString(), 6, m_InEffect);
                    m_Panel.AppendText(text);

                    m_Panel.SelectionStart = m_Panel.TextLength;
                    m_Panel.SelectionLength = 0;
                    m_Panel.SelectionColor = Color.Azure;
                    m_Panel.SelectionFont = new Font("Lucida Console", 8, FontStyle.Italic);

                    text = PadText(m_InEffect[k].Currency, 1, m_InEffect);
                    m_Panel.AppendText(text);

                    m_Panel.SelectionStart = m_Panel.TextLength;
                    m_Panel.SelectionLength = 0;
                    m_Panel.SelectionColor = Color.Orange;
                    m_Panel.SelectionFont = new Font("Lucida Console", 8, FontStyle.Bold | FontStyle.Italic);
                    m_Panel.AppendText(impact);

                    m_Panel.SelectionStart = m_Panel.TextLength;
                    m_Panel.SelectionLength = 0;
                    m_Panel.SelectionColor = Color.LightGray;
                    m_Panel.SelectionFont = new Font("Lucida Console", 8, FontStyle.Italic);

                    text = PadText(m_InEffect[k].EventName, 2, m_InEffect);
                    m_Panel.AppendText(text);

                    m_Panel.SelectionStart = m_Panel.TextLength;
                    m_Panel.SelectionLength = 0;
                    m_Panel.SelectionColor = color;
                    m_Panel.SelectionFont = new Font("Lucida Console", 8, FontStyle.Italic);

                    text = PadText(m_InEffect[k].Actual, 0, m_InEffect);
                    m_Panel.AppendText("Actual: " + text);

                    m_Panel.SelectionStart = m_Panel.TextLength;
                    m_Panel.SelectionLength = 0;
                    m_Panel.SelectionColor = Color.Azure;
                    m_Panel.SelectionFont = new Font("Lucida Console", 8, FontStyle.Italic);

                    text = PadText(m_InEffect[k].Last, 4, m_InEffect);
                    m_Panel.AppendText("Last: " + text);

                    m_Panel.SelectionStart = m_Panel.TextLength;
                    m_Panel.SelectionLength = 0;
                    m_Panel.SelectionColor = Color.Azure;
                    m_Panel.SelectionFont = new Font("Lucida Console", 8, FontStyle.Italic);

                    text = PadText(m_InEffect[k].Predicted, 5, m_InEffect);
                    m_Panel.AppendText("Predicted: " + text);

                    m_Panel.AppendText("\r\n");
                }
            }
        }

        private void WriteUpcoming(int mod)
        {
            int NUMBER_SET = 4;

            if (m_News.Count == 0)
                return;

            string text = "";
            m_Panel.Text = "";
            m_Panel.SelectionStart = 0;
            m_Panel.SelectionLength = 0;
            m_Panel.SelectionColor = Color.White;
            m_Panel.SelectionFont = new Font("Lucida Console", 12, FontStyle.Italic);

            m_Panel.AppendText("Fundamental Prints - Upcoming" + "\r\n\r\n");

            int max = NUMBER_SET * mod;

            if (m_Upcoming.Count < max)
                max = m_Upcoming.Count;

            // Page 1 is drawn even when it has no items. Later pages are drawn while items are
            // left. With 6 upcoming items, page 1 shows items 0-3 and page 2 items 4-5.
            if (mod > 1 && max <= (NUMBER_SET * (mod - 1)))
            {
                m_nCounter += 99;
            }
            else
            {
                for (int i = NUMBER_SET * (mod - 1); i < max; i++)
                {
                    string color = "yellow";

                    if (m_Upcoming[i].Result == "worse")
                        color = "red";

                    if (m_Upcoming[i].Result == "better")
                        color = "green";

                    // The upcoming marker is one character wider than the in-effect marker. This
                    // makes up for the missing "Actual:" column.
                    string impact = "!     ";

                    if (m_Upcoming[i].Impact == "Medium")
                        impact = "!!    ";

                    if (m_Upcoming[i].Impact == "High")
                        impact = "!!!   ";

                    m_Panel.SelectionStart = m_Panel.TextLength;
                    m_Panel.SelectionLength = 0;
                    m_Panel.SelectionColor = Color.LightGray;
                    m_Panel.SelectionFont = new Font("Lucida Console", 8, FontStyle.Italic);

                    text = PadText(m_Upcoming[i].ReleaseDate.ToString(), 6, m_Upcoming);
                    m_Panel.AppendText(text);

                    m_Panel.SelectionStart = m_Panel.TextLength;
                    m_Panel.SelectionLength = 0;
                    m_Panel.SelectionColor = Color.Azure;
                    m_Panel.SelectionFont = new Font("Lucida Console", 8, FontStyle.Italic);

                    text = PadText(m_Upcoming[i].Currency, 1, m_Upcoming);
                    m_Panel.AppendText(text);

                    m_Panel.SelectionStart = m_Panel.TextLength;
                    m_Panel.SelectionLength = 0;
                    m_Panel.SelectionColor = Color.Orange;
                    m_Panel.SelectionFont = new Font("Lucida Console", 8, FontStyle.Bold | FontStyle.Italic);
                    m_Panel.AppendText(impact);

                    m_Panel.SelectionStart = m_Panel.TextLength;
                    m_Panel.SelectionLength = 0;
                    m_Panel.SelectionColor = Color.LightGray;
                    m_Panel.SelectionFont = new Font("Lucida Console", 8, FontStyle.Italic);

                    text = PadText(m_Upcoming[i].EventName, 2, m_Upcoming);
                    m_Panel.AppendText(text);

                    m_Panel.SelectionStart = m_Panel.TextLength;
                    m_Panel.SelectionLength = 0;
                    m_Panel.SelectionColor = Color.Azure;
                    m_Panel.SelectionFont = new Font("Lucida Console", 8, FontStyle.Italic);

                    text = PadText(m_Upcoming[i].Last, 4, m_Upcoming);
                    m_Panel.AppendText("Last: " + text);

                    m_Panel.SelectionStart = m_Panel.TextLength;
                    m_Panel.SelectionLength = 0;
                    m_Panel.SelectionColor = Color.Azure;
                    m_Panel.SelectionFont = new Font("Lucida Console", 8, FontStyle.Italic);

                    text = PadText(m_Upcoming[i].Predicted, 5, m_Upcoming);
                    m_Panel.AppendText("Predicted: " + text);

                    m_Panel.AppendText("\r\n");
                }
            }
        }

        /// <summary>
        /// Pad text with spaces to represent spacing commonly seen with other news data providers
        /// this is used for a visual presentation preference, would not be used for logic.
        /// </summary>
        private string PadText(string data, int item, List<News> set)
        {
            int max = 0;
            string compare = "";

            foreach (var n in set)
            {
                switch (item)
                {
                    case 0:
                        compare = n.Actual;
                        break;
                    case 1:
                        compare = n.Currency;
                        break;
                    case 2:
                        compare = n.EventName;
                        break;
                    case 3:
                        compare = n.Impact;
                        break;
                    case 4:
                        compare = n.Last;
                        break;
                    case 5:
                        compare = n.Predicted;
                        break;
                    case 6:
                        compare = n.ReleaseDate.ToString();
                        break;
                    case 7:
                        compare = n.Result;
                        break;
                }

                // Every field read here must be non-null for all items in the set, or this throws.
                if (compare.Length > max)
                    max = compare.Length;
            }

            int length = data.Length;

            // The column width is the longest value of that field across the whole set plus 3, so
            // rows in one page line up. If the longest currency is "USD" (3), every currency is
            // padded to 6. Data already at least that long is returned unchanged.
            for (int i = (max + 3); i > length; i--)
            {
                data += " ";
            }

            return data;
        }
        #endregion
        /// <summary>
        /// Splits the containing set of News objects into two unique sets items that have results and items that have not
        /// </summary>
        private void NewsSplit()
        {
            m_InEffect.Clear();
            m_Upcoming.Clear();

            foreach (News n in m_News)
            {

                // Actual must be non-null. A non-empty Actual is what marks a release as in
                // effect.
                if (n.Actual.Length > 0)
                    m_InEffect.Add(n);
                else
                {
                    //---calculate the deliver time between scheduled release and current: in order to catch events before and afterwards

                    TimeSpan diff = m_LocalBrokerTime - n.ReleaseDate;

                    // Only releases still ahead of the broker time count as upcoming. A release
                    // with no actual whose time has passed goes into neither list, so it is never
                    // shown.
                    if (diff.TotalMinutes < 0) // difference..  no discovery of time zone settings : local to server time
                        m_Upcoming.Add(n);                    
                }
            }
        }
    }
}
