/*
 * Draws a 24-hour strip of the Sydney, Tokyo, London and New York sessions with a local-time
 * marker, and labels that list open markets and minute counts, all taken from a MarketHours value.
 * A half-second Windows Forms timer drives everything. Each tick advances a four-step indicator,
 * then CalculateTimings refreshes the labels and invalidates the control so OnPaint redraws the
 * strip. The timer is enabled in the constructor. Markets should therefore be set before the first
 * tick and the first paint, since both read m_Market's members.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace ValneNor
{
    public partial class TimeOfWeek : UserControl
    {
        int m_MinTillOpen = 0,
            m_MinOpen = 0,
            m_MinTillClose = 0;

        MarketHours m_Market;
        Timer m_Timer;


        public TimeOfWeek()
        {
            InitializeComponent();
            // A Windows Forms timer raises Tick on the UI thread, so the handler can set label
            // text directly; at 500 ms the indicator completes a cycle every 2 seconds.
            m_Timer = new Timer();
            m_Timer.Interval = 500;
            m_Timer.Enabled = true;
            m_Timer.Tick+=new EventHandler(m_Timer_Tick);

            // The designer gives each indicator the text "n"; clearing them leaves all four blank
            // until the first tick lights one.
            m_B1.Text = "";
            m_B2.Text = "";
            m_B3.Text = "";
            m_B4.Text = "";
        }

        /// <summary>
        /// Starts at -1 so the first tick moves it to 0 and lights m_B1.
        /// </summary>
        int m_nBlip = -1;
        void m_Timer_Tick(object sender, EventArgs e)
        {
            m_nBlip++;
            // Keeps the counter in 0..3, so after each tick exactly one label holds "n", stepping
            // from the top label (m_B1) down to the bottom one (m_B4).
            if (m_nBlip == 4) m_nBlip = 0;
            m_B1.Text = "";
            m_B2.Text = "";
            m_B3.Text = "";
            m_B4.Text = "";

            switch (m_nBlip)
            {
                case 0: m_B1.Text = "n"; break;
                case 1: m_B2.Text = "n"; break;
                case 2: m_B3.Text = "n"; break;
                case 3: m_B4.Text = "n"; break;
            }

            CalculateTimings();
        }

        public MarketHours Markets
        {
            set
            {
                m_Market = value;
                // Repaints right away so new session hours show without waiting for the next tick.
                Invalidate();
            }
        }

        private void CalculateTimings()
        {
            // A null code string is replaced by an empty one, written back into m_Market, so the
            // Length and Contains calls below always have a string.
            if (m_Market.OpenmarketCodes == null) m_Market.OpenmarketCodes = "";
            // With no market open, only the countdown to SydneyOpen is set. On Saturday a day is
            // added: 40 minutes ahead becomes 1480.
            if (m_Market.OpenmarketCodes.Length == 0)
            {
                TimeSpan ts = m_Market.SydneyOpen - DateTime.Now;
                m_MinTillOpen = (int)ts.TotalMinutes;
                if (DateTime.Now.DayOfWeek == DayOfWeek.Saturday) m_MinTillOpen += 1440;
                m_MinTillClose = 0;
                m_MinOpen = 0;
            }
            else
            {
                // With at least one market open, the close count runs to NewYorkClose and the open
                // count runs from SydneyOpen. The int cast truncates, so 90.7 minutes becomes 90.
                m_MinTillOpen = 0;
                TimeSpan ts = m_Market.NewYorkClose - DateTime.Now;
                m_MinTillClose = (int)ts.TotalMinutes;
                ts = DateTime.Now - m_Market.SydneyOpen;
                m_MinOpen = (int)ts.TotalMinutes;
            }

            m_lblMinSinceOpen.Text = m_MinOpen.ToString();
            m_lblMinTillClose.Text = m_MinTillClose.ToString();
            m_lblMinTillOpen.Text = m_MinTillOpen.ToString();

            m_lblMinSinceOpen.Text = m_Market.MinutesOpen.ToString ();
            m_lblMinTillClose.Text = m_Market.MinutesTillClose.ToString ();
            m_lblMinTillOpen.Text = m_Market.MinutesTillOpen.ToString () ;

            // Names follow the check order, not the string order, each with two trailing spaces:
            // "NS" yields "SYD  NYC  ". Matching is case-sensitive.
            String s = "";
            if (m_Market.OpenmarketCodes.Contains("S")) s += "SYD  ";
            if (m_Market.OpenmarketCodes.Contains("T")) s += "TOK  ";
            if (m_Market.OpenmarketCodes.Contains("L")) s += "LON  ";
            if (m_Market.OpenmarketCodes.Contains("N")) s += "NYC  ";

            m_lblOpenMarkets.Text = s ;
            m_lblTimingPoint.Text = m_Market.TimePoint.ToString ();

            // Requests a repaint on every tick so the local-time marker keeps moving.
            Invalidate();
        }

        /// <summary>
        /// Each session bar spans a fixed 9 hours from the whole hour of its open time, ignoring
        /// the minutes. Bars are 5 pixels tall, in rows at y 65, 75, 85 and 95.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            DateTime dtE = DateTime.Now;
	        Graphics g = e.Graphics;
	
	        Font dashFont =new Font("Tahoma", 8, FontStyle.Italic);

            float nGridWidth = 200;
        	float nGridHeight =100;
	        // The grid is 200 pixels wide, so each hour is 200/24 ≈ 8.33 pixels.
	        float nHourWidth = nGridWidth/24;
	        float nXStart =20;
    	

	        
	        // The box runs from x = 3 to 243, enclosing the grid's 20–220 span.
	        RectangleF rcGraph = new RectangleF (3, 3, nGridWidth+40, nGridHeight);
	        g.FillRectangle(Brushes.Black, rcGraph);
	        g.DrawRectangle(new Pen(Color.White, 1),new Rectangle (3,3, (int) nGridWidth +40,(int) nGridHeight));

	        // 25 lines mark both ends of the 24 hours, from x = 20 through x = 220.
	        for (int i = 0; i < 25; i++)
	        {
		        int x = (int)(i * nHourWidth + nXStart);
		        g.DrawLine(new Pen(Color.DarkGray, 1), new Point(x, 65), new Point(x, 95));
	        }


	        // On Saturday no sessions are drawn; only the grid and the local-time marker appear.
	        if(dtE.DayOfWeek != DayOfWeek.Saturday)
	        {
		        // SYDNEY
		        // ===========================================================
		        float nTstart = m_Market.SydneyOpen.TimeOfDay.Hours * nHourWidth + nXStart;
		        // A 9-hour bar is 75 pixels long: open hour 8 gives a start of ≈86.7 and an end of
		        // ≈161.7.
		        float nTend = 9 * nHourWidth + nTstart;
		        float nOv = 0;
		        // A bar running past the right edge is clipped there, and the rest goes in nOv to
		        // be drawn from the left edge. Example: open hour 20 gives start ≈186.7 and end
		        // ≈261.7. The end is clipped to 220, and nOv ≈41.7 is filled from x = 20.
		        if (nTend > (nHourWidth*24) + nXStart)
		        {
			        nOv = nTend - (nHourWidth*24) - nXStart;
			        nTend = nHourWidth*24 + nXStart;
		        }

		        // Sydney and Tokyo skip the part on the open day on Friday and the wrapped part on
		        // Sunday. London and New York skip both parts on Sunday only.
		        if(dtE.DayOfWeek != DayOfWeek.Friday)
		        {
			            // A closed session keeps its bar, drawn in dark gray, and its white label
			            // reads "Closed" in place of the open time.
			            if(!m_Market.SydneyClosed)
                        {
			                g.FillRectangle (new SolidBrush(Color.FromArgb(240,120,120)) , new Rectangle(new Point((int)nTstart,65), new Size( (int) (nTend-nTstart),5)));
			                // Labels stack at y 5, 15, 25 and 35 for Sydney, Tokyo, London and New
			                // York, each starting at its bar's left end.
			                g.DrawString("SYD - " + m_Market.SydneyOpen.ToShortTimeString(), dashFont, new SolidBrush(Color.FromArgb(240,120,120)), new PointF(nTstart,5));
                        }
                        else
                        {
				            g.FillRectangle(new SolidBrush(Color.FromArgb(80,80,80)),new Rectangle(new Point((int)nTstart,65), new Size((int)(nTend-nTstart),5)));
				            g.DrawString("SYD - Closed", dashFont, Brushes.White,new PointF(nTstart,5));
                        }
		        }

		        if(dtE.DayOfWeek != DayOfWeek.Sunday)
		        {
			        // The wrapped remainder is drawn at the left edge of the same row and follows
			        // the same closed flag for its color.
			        if(nOv > 0)
			        {
				        if(!m_Market.SydneyClosed)
                        {
					        g.FillRectangle(new SolidBrush(Color.FromArgb(240,120,120)), new Rectangle(new Point((int)nXStart,65), new Size((int) nOv, 5)));
                        }
                        else
                        {
					        g.FillRectangle(new SolidBrush(Color.FromArgb(80,80,80)), new Rectangle(new Point((int)nXStart,65), new Size((int) nOv,5)));
                        }
			        }
		        }


		        // TOKYO
		        // ========================================================================

		        nTstart = m_Market.TokyoOpen.TimeOfDay.Hours * nHourWidth + nXStart;
		        nTend = 9 * nHourWidth + nTstart;
		        nOv = 0;
		        if (nTend > (nHourWidth*24) + nXStart)
		        {
			        nOv = nTend - (nHourWidth*24) - nXStart;
			        nTend = nHourWidth*24 + nXStart;
		        }
		        if(dtE.DayOfWeek != DayOfWeek.Friday)
		        {
			        if(!m_Market.TokyoClosed)
                    {
				        g.FillRectangle(new SolidBrush(Color.FromArgb(240,240,0)), new Rectangle(new Point((int)nTstart,75), new Size((int)(nTend-nTstart),5)));
				        g.DrawString("TOK - " + m_Market.TokyoOpen.ToShortTimeString(), dashFont,new SolidBrush(Color.FromArgb(240,240,0)), new PointF(nTstart,15));
                    }
                    else
                    {
        				g.FillRectangle(new SolidBrush(Color.FromArgb(80,80,80)), new Rectangle(new Point((int)nTstart,75), new Size((int)(nTend-nTstart),5)));
        				g.DrawString("TOK - Closed", dashFont,Brushes.White,new PointF(nTstart,15));
                    }
		        }

		        if(dtE.DayOfWeek != DayOfWeek.Sunday)
		        {
			        if(nOv > 0)
			        {
				        if(!m_Market.TokyoClosed)
                        {
                            g.FillRectangle(new SolidBrush(Color.FromArgb(240, 240, 0)), new Rectangle(new Point((int)nXStart, 75), new Size((int)nOv, 5)));
                        }
                        else
                        {
					        g.FillRectangle(new SolidBrush(Color.FromArgb(80,80,80)), new Rectangle(new Point((int)nXStart,75), new Size((int) nOv,5)));
                        }
			        }
        					
		        }

		        // LONDON
		        // ====================================================================
		        nTstart = m_Market.LondonOpen.TimeOfDay.Hours * nHourWidth + nXStart;
		        nTend = 9 * nHourWidth + nTstart;
		        nOv = 0;
		        if (nTend > (nHourWidth*24) + nXStart)
		        {
			        nOv = nTend - (nHourWidth*24) - nXStart;
			        nTend = nHourWidth*24 + nXStart;
		        }

		        if(dtE.DayOfWeek != DayOfWeek.Sunday)
		        {
			        if(!m_Market.LondonClosed)
			        {
				        g.FillRectangle(new SolidBrush(Color.FromArgb(0,240,240)), new Rectangle(new Point((int)nTstart,85), new Size((int)(nTend-nTstart),5)));
				        g.DrawString("LON - " + m_Market.LondonOpen.ToShortTimeString(), dashFont, new SolidBrush(Color.FromArgb(0,240,240)), new PointF(nTstart,25));
			        }else
			        {
        				g.FillRectangle(new SolidBrush(Color.FromArgb(80,80,80)), new Rectangle(new Point((int)nTstart,85), new Size((int)(nTend-nTstart),5)));
        				g.DrawString("LON - Closed", dashFont,Brushes.White, new PointF(nTstart,25));
			        }
		        }

		        if(dtE.DayOfWeek != DayOfWeek.Sunday)
		        {
			        if(nOv > 0)
			        {
				        if(!m_Market.LondonClosed)
                        {
                            g.FillRectangle(new SolidBrush(Color.FromArgb(0, 240, 240)), new Rectangle(new Point((int)nXStart, 85), new Size((int)nOv, 5)));
                        }
                        else
                        {
					        g.FillRectangle(new SolidBrush(Color.FromArgb(80, 80, 80)), new Rectangle(new Point((int)nXStart, 85), new Size((int)nOv, 5)));
                        }
			        }
			
		        }


		        // NEW YORK
		        // ===================================================================
		        nTstart = m_Market.NewYorkOpen.TimeOfDay.Hours * nHourWidth + nXStart;
		        nTend = 9 * nHourWidth + nTstart;
		        nOv = 0;
		        if (nTend > (nHourWidth*24) + nXStart)
		        {
			        nOv = nTend - (nHourWidth*24) - nXStart;
			        nTend = nHourWidth*24 + nXStart;
		        }

		        if(dtE.DayOfWeek != DayOfWeek.Sunday)
		        {
			        if(!m_Market.NewYorkClosed)
			        {
				        g.FillRectangle(new SolidBrush(Color.FromArgb(0,240,0)), new Rectangle(new Point((int)nTstart,95), new Size((int)(nTend-nTstart),5)));
				        g.DrawString("NYC - " + m_Market.NewYorkOpen.ToShortTimeString(), dashFont, new SolidBrush(Color.FromArgb(0,240,0)), new PointF(nTstart,35));
			        }else
			        {
				        g.FillRectangle(new SolidBrush(Color.FromArgb(80,80,80)), new Rectangle(new Point((int) nTstart, 95), new Size((int)(nTend-nTstart),5)));
				        g.DrawString("NYC - Closed", dashFont, Brushes.White, new PointF(nTstart,35));
			        }

		        }

		        if(dtE.DayOfWeek != DayOfWeek.Sunday)
		        {
			        if(nOv > 0)
			        {
				        if(!m_Market.NewYorkClosed)
                        {
                            g.FillRectangle(new SolidBrush(Color.FromArgb(0, 240, 0)), new Rectangle(new Point((int)nXStart, 95), new Size((int)nOv, 5)));
                        }
                        else
                        {
					        g.FillRectangle(new SolidBrush(Color.FromArgb(80,80,80)), new Rectangle(new Point((int)nXStart,95), new Size((int) nOv,5)));
                        }
			        }
			
		        }
	        }

	        // Minutes add a fraction of an hour: 14:30 gives 14.5 × 8.33 + 20 ≈ 140.
	        int nLoc = (int)((dtE.TimeOfDay.Hours + dtE.TimeOfDay.Minutes /60.0) * nHourWidth + nXStart );
            g.DrawLine(new Pen(Color.DodgerBlue, 2), new Point(nLoc, 65), new Point(nLoc, 100));
	        // Past x = 125 the label is shifted left by its own measured width, so it ends at the
	        // marker instead of starting there and stays inside the box. At 14:30, x = 140
	        // triggers this shift.
	        if(nLoc > 125 ) nLoc -= (int) g.MeasureString("Local - "+ dtE.ToShortTimeString(), dashFont).Width;
	        g.DrawString("Local - " + dtE.ToShortTimeString(), dashFont,new SolidBrush(Color.DodgerBlue),new PointF(nLoc,48));


	        // The base call comes last, so any Paint handlers draw on top of the chart.
	        base.OnPaint(e);
        }

        private void TimeOfWeek_Load(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// The designer attaches this handler and the other three to clicks on the indicator
        /// labels; clicking an indicator has no effect.
        /// </summary>
        private void m_B4_Click(object sender, EventArgs e)
        {

        }

        private void m_B2_Click(object sender, EventArgs e)
        {

        }

        private void m_B3_Click(object sender, EventArgs e)
        {

        }

        private void m_B1_Click(object sender, EventArgs e)
        {

        }
    }
}
