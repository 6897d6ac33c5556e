/*
 * Runs a ChartWorker for EURUSD-60 over market files written by DataFolder, joined to a
 * CurrencyPairOutlay panel. The tests check what the worker leaves behind: semicolon-separated lot
 * files under Evraria\Trades, chart snapshots under Kontrollür\Logs, the allow setting, and the
 * windows that the panel's controls open. The worker updates the panel through its timers, so the
 * tests poll with Waiting.Until and dispose the worker in finally. Start fixes the order of steps:
 * the market file first, then the worker with its Account and LoadSetups, then UpdateTrades with
 * an empty trade, and finally a wait until bars reach the panel.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace ValneNor.Tests
{
    /// <summary>
    /// The pair worker over the terminal's files, with its panel and windows, as the main window
    /// joins them.
    /// </summary>
    public class WorkerTests
    {
        /// <summary>
        /// A blank rule switches on no condition, and the tests rely on it to open a long on the
        /// data written here.
        /// </summary>
        static Setups LongSetup(string name)
        {
            Setups setups = new Setups();
            Setup_Rules rule = setups.CreateBlankRule();
            rule.SetupName = name;
            setups.AddSetup(rule);
            return setups;
        }

        static ChartWorker Start(DataFolder data, CurrencyPairOutlay panel, Setups setups)
        {
            data.WriteMarket("EURUSD-60");
            ChartWorker worker = new ChartWorker("EURUSD-60", "USD", panel);
            worker.Account = DataFolder.Account();
            worker.LoadSetups = setups;
            worker.UpdateTrades(new TradeData());
            // panel.Bars is set once the worker has pushed its first update, so callers can act on
            // loaded data.
            Assert.True(Waiting.Until(() => panel.Bars != null));
            return worker;
        }

        static string[] Actions(DataFolder data)
        {
            // Field 8 of each file, counting from zero, holds the lot's action text, such as Place
            // Order or Close Order.
            return data.TradeFiles().Select(f => File.ReadAllText(data.PathOf(@"Evraria\Trades\" + f)).Split(';')[8]).ToArray();
        }

        [Fact]
        public void A_matching_setup_places_two_lots_and_saves_the_open_snapshots()
        {
            using (DataFolder data = new DataFolder())
            {
                CurrencyPairOutlay panel = new CurrencyPairOutlay();
                ChartWorker worker = Start(data, panel, LongSetup("Always long"));
                try
                {
                    // An entry writes one file per lot, so two files mean both lots were placed.
                    Assert.True(Waiting.Until(() => data.TradeFiles().Length == 2));
                    Assert.Equal(new[] { "Place Order", "Place Order" }, Actions(data));
                    // The setup's name is stored as its own field in each lot file.
                    Assert.All(data.TradeFiles(), f => Assert.Contains(";Always long;", File.ReadAllText(data.PathOf(@"Evraria\Trades\" + f))));
                    Assert.NotNull(panel.Trades.Lots);

                    // Snapshots go to a folder named by pair, timeframe and magic number. The
                    // chart image is polled for because it can appear after the trade files.
                    string logs = data.PathOf(@"Kontrollür\Logs\EURUSD_H1_1000");
                    Assert.True(Waiting.Until(() => File.Exists(Path.Combine(logs, "Chart_Open.png"))));
                    Assert.True(File.Exists(Path.Combine(logs, "Indicator_Grouping_Open.png")));

                    // The pending lots keep a second entry from being placed.
                    Waiting.Until(() => false, 3);
                    Assert.Equal(2, data.TradeFiles().Length);
                }
                finally
                {
                    worker.Dispose();
                }
            }
        }

        [Fact]
        public void The_pause_after_a_close_ends_once_more_bars_than_its_length_have_passed()
        {
            using (DataFolder data = new DataFolder())
            {
                data.WriteMarket("EURUSD-60");
                CurrencyPairOutlay panel = new CurrencyPairOutlay();
                ChartWorker worker = new ChartWorker("EURUSD-60", "USD", panel);
                try
                {
                    // A close ten hourly bars ago, with a pause of three bars.
                    FieldInfo field = typeof(ChartWorker).GetField("m_TradeStatus", BindingFlags.Instance | BindingFlags.NonPublic);
                    // The status is set through reflection before Account and setups are given, so
                    // the earlier close is in place before the worker first decides.
                    CurrentTradeStatus status = (CurrentTradeStatus)field.GetValue(worker);
                    status.TradeModifiers = TradeBoostResult.Close;
                    status.ModifyTime = DateTime.Now.AddHours(-10);
                    field.SetValue(worker, status);

                    worker.Account = DataFolder.Account();
                    worker.LoadSetups = LongSetup("Always long");
                    worker.UpdateTrades(new TradeData());

                    // Ten hourly bars exceed the three-bar pause, so entries resume and both lots
                    // are placed.
                    Assert.True(Waiting.Until(() => data.TradeFiles().Length == 2));
                }
                finally
                {
                    worker.Dispose();
                }
            }
        }

        [Fact]
        public void A_manual_buy_confirmed_in_the_order_window_places_two_lots_and_no_stop_places_none()
        {
            using (DataFolder data = new DataFolder())
            {
                CurrencyPairOutlay panel = new CurrencyPairOutlay();
                ChartWorker worker = Start(data, panel, new Setups());
                try
                {
                    // The click opens a ManualOrder window, taken as the last one open. Its quotes
                    // come from the worker, hence the wait for a positive ask.
                    Waiting.Click(Waiting.Find<Button>(panel, "btnBuy"));
                    ManualOrder order = Application.OpenForms.OfType<ManualOrder>().Last();
                    Assert.True(order.Visible);
                    Assert.True(Waiting.Until(() => order.Data.Ask > 0));

                    // The targets are set but the stop slider is left alone. With no stop, Place
                    // writes no file and keeps the window open.
                    Waiting.Find<TrackBar>(order, "trkT1").Value = 20;
                    Waiting.Find<TrackBar>(order, "trkT2").Value = 40;
                    Waiting.Click(Waiting.Find<Button>(order, "btnPlace"));
                    Assert.Empty(data.TradeFiles());
                    Assert.True(order.Visible);

                    // Slider values are pips of 0.0001: a stop of 15 sits 0.0015 below the bid,
                    // and a T1 of 20 sits 0.0020 above the ask.
                    Waiting.Find<TrackBar>(order, "trkStop").Value = 15;
                    TradeData selected = order.SelectedSettings;
                    Assert.Equal(order.Data.Bid - 0.0015, selected.Stop, 6);
                    Assert.Equal(order.Data.Ask + 0.0020, selected.T1, 6);
                    Waiting.Click(Waiting.Find<Button>(order, "btnPlace"));

                    // The second Place writes both lot files, which GetAllTrades reads back as one
                    // long trade named Manual Buy, and the window hides.
                    Assert.Equal(new[] { "Place Order", "Place Order" }, Actions(data));
                    TradeData trade = Assert.Single(Trade.GetAllTrades());
                    Assert.Equal(TradePosition.Long, trade.Position);
                    Assert.Equal("Manual Buy", trade.SetupName);
                    Assert.False(order.Visible);
                }
                finally
                {
                    worker.Dispose();
                }
            }
        }

        [Fact]
        public void Close_marks_every_lot_of_the_trade()
        {
            using (DataFolder data = new DataFolder())
            {
                CurrencyPairOutlay panel = new CurrencyPairOutlay();
                ChartWorker worker = Start(data, panel, new Setups());
                try
                {
                    double ask = worker.Data.Ask;
                    // A short with its stop 50 pips above the ask and targets 100 and 200 pips
                    // below it.
                    TradeData order = new TradeData { Currency = "EURUSD", Period = TimeFrame.H1, Position = TradePosition.Short, RiskPercent = 2, PercentStrength = 50, Stop = ask + 0.005, T1 = ask - 0.01, T2 = ask - 0.02, SetupName = "S" };
                    Trade.PlaceTrade(order, DataFolder.Account(), worker.Data.Ask, worker.Data.Bid, new LocalCurrencyQuote { CounterAsk = 1, CounterBid = 1 });
                    // The placed trade, read back from its files, is handed to the worker so that
                    // the panel's Close acts on it.
                    worker.UpdateTrades(Trade.GetAllTrades()[0]);

                    Waiting.Click(Waiting.Find<Button>(panel, "btnClose"));

                    // Both lot files are rewritten with Close Order, not just the first.
                    Assert.Equal(new[] { "Close Order", "Close Order" }, Actions(data));
                }
                finally
                {
                    worker.Dispose();
                }
            }
        }

        [Fact]
        public void Unticking_allow_is_saved_and_stops_entries()
        {
            using (DataFolder data = new DataFolder())
            {
                CurrencyPairOutlay panel = new CurrencyPairOutlay();
                data.WriteMarket("EURUSD-60");
                ChartWorker worker = new ChartWorker("EURUSD-60", "USD", panel);
                try
                {
                    CheckBox allow = Waiting.Find<CheckBox>(panel, "chkAllow");
                    // Unticked before the worker has an account or setups, so no entry can be made
                    // before the setting changes.
                    Waiting.Click(allow);
                    // The setting lives in a per-pair file named by the currency and the period in
                    // minutes.
                    Assert.Equal("False", File.ReadAllText(data.PathOf(@"Kontrollür\Settings\EURUSD_60_Allow.dat")).Trim());

                    worker.Account = DataFolder.Account();
                    worker.LoadSetups = LongSetup("Always long");
                    worker.UpdateTrades(new TradeData());
                    Assert.True(Waiting.Until(() => panel.Bars != null));
                    // Three seconds of pumping with a matching setup and loaded bars still writes
                    // no lot file.
                    Waiting.Until(() => false, 3);

                    Assert.Empty(data.TradeFiles());
                    Assert.False(panel.Data.AllowTrading);
                }
                finally
                {
                    worker.Dispose();
                }
            }
        }

        [Fact]
        public void The_logic_window_gets_a_report_naming_the_setup()
        {
            using (DataFolder data = new DataFolder())
            {
                CurrencyPairOutlay panel = new CurrencyPairOutlay();
                ChartWorker worker = Start(data, panel, LongSetup("Report me"));
                try
                {
                    Waiting.Click(Waiting.Find<Button>(panel, "btnLogic"));

                    TradeLogicDisplay logic = Application.OpenForms.OfType<TradeLogicDisplay>().Last();
                    Assert.True(logic.Visible);
                    // The report names both the setup and the pair, and the loop counter
                    // placeholder has been filled in.
                    Assert.Contains("Report me", logic.data);
                    Assert.Contains("EURUSD", logic.data);
                    Assert.DoesNotContain("[LOOPCOUNT]", logic.data);
                    // Close leaves the form undisposed, so the window handles its own closing
                    // rather than being destroyed.
                    logic.Close();
                    Assert.False(logic.IsDisposed);
                }
                finally
                {
                    worker.Dispose();
                }
            }
        }

        [Fact]
        public void The_RSI_and_pattern_indicators_open_the_chart_window_for_the_pair()
        {
            using (DataFolder data = new DataFolder())
            {
                CurrencyPairOutlay panel = new CurrencyPairOutlay();
                ChartWorker worker = Start(data, panel, new Setups());
                try
                {
                    RSIChart rsi = panel.Controls.OfType<RSIIndicator>().Single().Controls.OfType<RSIChart>().Single();
                    // Raises the RSI chart's protected double-click through reflection, as
                    // Waiting.Click does for Click.
                    typeof(Control).GetMethod("OnDoubleClick", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(rsi, new object[] { EventArgs.Empty });
                    RSIDisplay display = Application.OpenForms.OfType<RSIDisplay>().Last();
                    // The window title joins the pair with its timeframe, which is H1 for the
                    // 60-minute chart.
                    Assert.Equal("EURUSD H1", display.Text);
                    display.Close();

                    // Clicking the pattern indicator's label opens the same kind of window for the
                    // same pair.
                    Waiting.Click(Waiting.Find<Label>(panel.Controls.OfType<ChartPatternIndicator>().Single(), "lbl_Data"));
                    display = Application.OpenForms.OfType<RSIDisplay>().Last();
                    Assert.Equal("EURUSD H1", display.Text);
                    display.Close();
                }
                finally
                {
                    worker.Dispose();
                }
            }
        }
    }
}
