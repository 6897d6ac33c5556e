/*
 * UI tests drive MainForm over a DataFolder. The form builds a CurrencyPairOutlay per chart file
 * inside the "m_Pairs" flow panel, and its background cycle hands trades to the workers, keeps the
 * open and closed journals current, and delivers calendar news. Because cycles run on their own
 * schedule, every check on their output polls with Waiting.Until, and each form is closed before
 * its data folder is disposed. HeadlineDisplay paging is tested on its own by calling its private
 * writers through reflection.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace ValneNor.Tests
{
    /// <summary>
    /// The main window over a data folder, as the program starts it (settings from the test
    /// project's App.config).
    /// </summary>
    public class MainFormTests
    {
        /// <summary>
        /// Reads the panels currently in the flow panel, so each call sees panels added since the
        /// previous one.
        /// </summary>
        static CurrencyPairOutlay[] Panels(MainForm form)
        {
            return Waiting.Find<FlowLayoutPanel>(form, "m_Pairs").Controls.OfType<CurrencyPairOutlay>().ToArray();
        }

        static string[] Lines(DataFolder data, string relative)
        {
            // Splits on CRLF and drops empty entries, so an empty journal file yields no lines.
            return File.ReadAllText(data.PathOf(relative)).Split(new[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
        }

        [Fact]
        public void The_main_window_creates_the_folders_and_a_panel_per_chart()
        {
            using (DataFolder data = new DataFolder(false))
            using (MainForm form = new MainForm())
            {
                data.WriteMarket("EURUSD-60");
                form.Show();

                // Each of these folders must exist once the form is shown; the folder name is the
                // assert message on failure.
                foreach (string folder in new[] { @"Kontrollür\Settings", @"Kontrollür\Ping", @"Evraria\Trades", @"Evraria\Logs", @"Evraria\Setups" })
                    Assert.True(Directory.Exists(data.PathOf(folder)), folder);

                // The chart file written after the start gets its panel on the next cycle.
                Assert.True(Waiting.Until(() => Panels(form).Length == 1));
                // A panel exists before its worker has produced bars, so the bars are awaited
                // before the currency is read.
                Assert.True(Waiting.Until(() => Panels(form)[0].Bars != null));
                Assert.Equal("EURUSD", Panels(form)[0].Data.Currency);
                form.Close();
            }
        }

        [Fact]
        public void A_cycle_hands_the_trade_to_its_worker_and_journals_it_until_it_is_gone()
        {
            using (DataFolder data = new DataFolder())
            {
                data.WriteMarket("EURUSD-60");
                data.WriteAccount(10000, 9000, 100);
                // Two lots of one trade, with magics 1000 and 1001, tickets 8000 and 8001 and
                // entry 1.09000, are written before the form starts so that its first cycle finds
                // them.
                foreach (int magic in new[] { 1000, 1001 })
                    data.Write(@"Evraria\Trades\EURUSD_60_" + magic + "_.dat",
                        "EURUSD;Long;1.10000;1.08000;0.1;" + magic + ";True;" + (7000 + magic) + ";Order Placed;1.09000;" + DateTime.Now + ";Setup A;0;50");

                using (MainForm form = new MainForm())
                {
                    form.Show();
                    // The chart was written before the form was built, so its panel is there right
                    // after Show.
                    CurrencyPairOutlay panel = Panels(form)[0];

                    // Both lots reach the worker as one trade carrying the entry price from the
                    // files.
                    Assert.True(Waiting.Until(() => panel.Trades.Lots != null && panel.Trades.Lots.Length == 2));
                    Assert.Equal(1.09, panel.Trades.EntryPrice);
                    // The cycle then journals the trade, and the open journal must hold two lines
                    // for the two lots.
                    Assert.True(Waiting.Until(() => Lines(data, @"Evraria\Logs\Journal_Open.dat").Length == 2));
                    Assert.StartsWith("EURUSD,H1,", Lines(data, @"Evraria\Logs\Journal_Open.dat")[0]);

                    // Deleting the lot files makes the trade vanish from the next scan.
                    foreach (string file in data.TradeFiles())
                        File.Delete(data.PathOf(@"Evraria\Trades\" + file));

                    // The vanished lots move to the closed journal, the open journal empties, and
                    // the panel drops its lots.
                    Assert.True(Waiting.Until(() => Lines(data, @"Evraria\Logs\Journal_Closed.dat").Length == 2));
                    Assert.Empty(Lines(data, @"Evraria\Logs\Journal_Open.dat"));
                    Assert.True(Waiting.Until(() => panel.Trades.Lots.Length == 0));
                    form.Close();
                }
            }
        }

        /// <summary>
        /// Four events: a released EUR event, two released USD events (the second without a time),
        /// and a USD event with no actual value. Dates are written month first.
        /// </summary>
        const string Calendar = @"<weeklyevents>
  <event><title>Factory Orders</title><country>EUR</country><date>12-07-2026</date><time>7:00am</time><impact>Medium</impact><forecast>0.4%</forecast><previous>-0.2%</previous><actual>0.9%</actual><result>better</result></event>
  <event><title>Payrolls</title><country>USD</country><date>12-11-2026</date><time>1:30pm</time><impact>High</impact><forecast>185K</forecast><previous>150K</previous><actual>142K</actual><result>worse</result></event>
  <event><title>Unemployment Rate</title><country>USD</country><date>12-11-2026</date><time></time><impact>High</impact><forecast>4.2%</forecast><previous>4.2%</previous><actual>4.3%</actual><result>worse</result></event>
  <event><title>CPI</title><country>USD</country><date>12-16-2026</date><time>1:30pm</time><impact>High</impact><forecast>0.3%</forecast><previous>0.2%</previous></event>
</weeklyevents>";

        /// <summary>
        /// Starts a full MainForm over a fresh folder with the given calendar and returns the news
        /// its EURUSD panel received. calendar.xml is written relative to the current directory, so
        /// the directory is switched to the data root first and restored in finally.
        /// </summary>
        static NewsSet NewsOfPanel(string calendar)
        {
            using (DataFolder data = new DataFolder())
            {
                data.WriteMarket("EURUSD-60");
                string saved = Environment.CurrentDirectory;
                Environment.CurrentDirectory = data.Root;
                File.WriteAllText("calendar.xml", calendar);
                try
                {
                    using (MainForm form = new MainForm())
                    {
                        form.Show();
                        CurrencyPairOutlay panel = Panels(form)[0];
                        Assert.True(Waiting.Until(() => panel.Bars != null));
                        form.Close();
                        return panel.Data.Fundamentals;
                    }
                }
                finally
                {
                    Environment.CurrentDirectory = saved;
                }
            }
        }

        /// <summary>
        /// Builds a high-impact USD item dated the given number of days from now; the test below
        /// passes an actual value only for past items.
        /// </summary>
        static News Item(string name, string actual, int days)
        {
            return new News { EventName = name, Actual = actual, Currency = "USD", Impact = "High", Result = "", Last = "0.2%", Predicted = "0.1%", ReleaseDate = DateTime.Now.AddDays(days) };
        }

        [Fact]
        public void Headline_pages_show_a_short_last_page_of_releases_and_of_upcoming_events()
        {
            List<News> news = new List<News>();
            for (int i = 0; i < 3; i++)
                news.Add(Item("Released " + i, "1.0%", -1));
            for (int i = 0; i < 6; i++)
                news.Add(Item("Coming " + i, "", 1));
            using (HeadlineDisplay display = new HeadlineDisplay())
            {
                // The released items fall one day before BrokerTime and the upcoming ones one day
                // after it.
                display.BrokerTime = DateTime.Now;
                display.Fundamentals = news;
                RichTextBox text = display.Controls.OfType<RichTextBox>().Single();
                BindingFlags flags = BindingFlags.Instance | BindingFlags.NonPublic;

                // WriteEffect and WriteUpcoming are private and take a page number; page 1 of the
                // three releases must show all of them.
                typeof(HeadlineDisplay).GetMethod("WriteEffect", flags).Invoke(display, new object[] { 1 });
                Assert.All(new[] { "Released 0", "Released 1", "Released 2" }, n => Assert.Contains(n, text.Text));

                // With six upcoming items, page 2 must show Coming 4 and 5 but not Coming 3, which
                // fits four items per page in list order.
                typeof(HeadlineDisplay).GetMethod("WriteUpcoming", flags).Invoke(display, new object[] { 2 });
                Assert.Contains("Coming 4", text.Text);
                Assert.Contains("Coming 5", text.Text);
                Assert.DoesNotContain("Coming 3", text.Text);
            }
        }

        [Fact]
        public void The_calendar_reaches_the_workers_and_a_broken_one_leaves_the_news_empty()
        {
            NewsSet news = NewsOfPanel(Calendar);

            // EUR, the base currency, gets its one event, and a 7:00am time is read as 07:00.
            News eur = Assert.Single((News[])news.BaseCurrency.OutData);
            Assert.Equal("Factory Orders", eur.EventName);
            Assert.Equal(new DateTime(2026, 12, 7, 7, 0, 0), eur.ReleaseDate);
            // USD is the counter currency. The event with no actual value is left out, so two
            // remain, and 1:30pm is read as 13:30.
            News[] usd = (News[])news.CounterCurrency.OutData;
            Assert.Equal(2, usd.Length);
            // Released events only; the one without a time takes the time of the one before it.
            Assert.All(usd, n => Assert.Equal(new DateTime(2026, 12, 11, 13, 30, 0), n.ReleaseDate));
            Assert.Contains(usd, n => n.EventName == "Unemployment Rate" && n.Result == "worse" && n.Actual == "4.3%");

            // Unparsable XML leaves both news arrays empty, not null.
            news = NewsOfPanel("<weeklyevents><event><title>Broken");
            Assert.Empty((News[])news.BaseCurrency.OutData);
            Assert.Empty((News[])news.CounterCurrency.OutData);
        }
    }
}
