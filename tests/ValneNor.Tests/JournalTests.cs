/*
 * Journal tests. Compare is fed the current open trades: it adds new ones, updates known ones from
 * their values, and closes any that no longer appear. SaveJournal writes the open and closed
 * journal files, and a new Journal reads them back. Each test runs in its own DataFolder.
 */
using System.Globalization;
using System.IO;
using System.Threading;
using Xunit;

namespace ValneNor.Tests
{
    public class JournalTests
    {
        /// <summary>
        /// Builds a one-lot long trade whose magic also names its setup and ticket. The stop sits
        /// 0.005 below entry and the target 0.01 above. MaxPipGain 12 and MaxPipLoss −4 are fixed
        /// so a read-back can be checked, and PL decides win or loss once the trade closes.
        /// </summary>
        static TradeData Open(string currency, TimeFrame period, int magic, double pl, double entry)
        {
            Lot lot = new Lot { Currency = currency, Period = period, Magic = magic, EntryPrice = entry, Stop = entry - 0.005, Target = entry + 0.01, SetupName = "Setup " + magic, MetaTraderTicket = "T" + magic, Position = TradePosition.Long };
            TradeData trade = new TradeData { Currency = currency, Period = period, EntryPrice = entry, Lots = new[] { lot }, SetupName = lot.SetupName };
            trade.Values.EligibleForJournalUpdate = true;
            trade.Values.PL = pl;
            trade.Values.MaxPipGain = 12;
            trade.Values.MaxPipLoss = -4;
            return trade;
        }

        [Fact]
        public void Two_open_trades_are_saved_and_read_back_also_where_the_culture_writes_decimal_commas()
        {
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            // German culture formats 1.1 as "1,1", which a culture-dependent write would put
            // inside the comma-separated journal fields; the test requires the round trip still to
            // yield 1.1.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                using (DataFolder data = new DataFolder())
                {
                    TradeData[] trades = { Open("EURUSD", TimeFrame.H1, 1000, 5, 1.1), Open("GBPUSD", TimeFrame.M15, 1002, -5, 1.25) };
                    Journal journal = new Journal();
                    journal.Compare(trades);   // adds
                    journal.Compare(trades);   // updates with the trade's values
                    journal.SaveJournal();

                    Journal reopened = new Journal();
                    // Lookup keys join the pair and the period in minutes, so H1 gives "EURUSD-60"
                    // and M15 gives "GBPUSD-15".
                    TradeValues eur = reopened.GetStartupMinMix("EURUSD-60");
                    TradeValues gbp = reopened.GetStartupMinMix("GBPUSD-15");
                    Assert.Equal(1.1, eur.EntryPrice);
                    Assert.Equal(12, eur.MaxPipGain);
                    Assert.Equal(-4, eur.MaxPipLoss);
                    Assert.Equal(1.25, gbp.EntryPrice);
                }
            }
            finally
            {
                // Restoring the culture keeps later tests on this thread from running under de-DE.
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        [Fact]
        public void A_vanished_trade_is_closed_as_win_or_loss()
        {
            using (DataFolder data = new DataFolder())
            {
                TradeData[] trades = { Open("EURUSD", TimeFrame.H1, 1000, 5, 1.1), Open("GBPUSD", TimeFrame.M15, 1002, -5, 1.25) };
                Journal journal = new Journal();
                journal.Compare(trades);
                journal.Compare(trades);

                // An empty set means both trades vanished, so Compare closes them: PL 5 becomes
                // Win and PL −5 becomes Loss, in the order they were added.
                journal.Compare(new TradeData[0]);
                journal.SaveJournal();

                string[] closed = File.ReadAllText(data.PathOf(@"Evraria\Logs\Journal_Closed.dat")).Split(new[] { "\r\n" }, System.StringSplitOptions.RemoveEmptyEntries);
                Assert.Equal(2, closed.Length);
                Assert.StartsWith("EURUSD,H1,", closed[0]);
                Assert.EndsWith(",Win", closed[0]);
                Assert.StartsWith("GBPUSD,M15,", closed[1]);
                Assert.EndsWith(",Loss", closed[1]);
                // Once every trade is closed, the open journal is written as an empty file rather
                // than removed.
                Assert.Equal("", File.ReadAllText(data.PathOf(@"Evraria\Logs\Journal_Open.dat")));
            }
        }
    }
}
