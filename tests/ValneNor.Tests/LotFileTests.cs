/*
 * Tests for the lot files that stand for trades. PlaceTrade writes one file per lot, named from
 * the currency, the period in minutes and the magic, and GetAllTrades groups lot files back into
 * trades. WriteTradeLot, ReadTradeLot, NextMagic and CorrectFoundTrade manage single files. Each
 * test gets a fresh DataFolder, which is why magic numbers start at 1000 in every test.
 */
using System.IO;
using Xunit;

namespace ValneNor.Tests
{
    public class LotFileTests
    {
        /// <summary>
        /// Builds an order with fixed risk, strength, stop and two targets; PlaceTrade is expected
        /// to turn it into two lots.
        /// </summary>
        static TradeData Order(string currency, TradePosition position)
        {
            return new TradeData
            {
                Currency = currency, Period = TimeFrame.H1, Position = position, RiskPercent = 2, PercentStrength = 50,
                Stop = 1.0950, T1 = 1.1050, T2 = 1.1100, SetupName = "Setup A"
            };
        }

        [Fact]
        public void A_placed_trade_is_two_lots_that_read_back_as_one_trade()
        {
            using (DataFolder data = new DataFolder())
            {
                LocalCurrencyQuote local = new LocalCurrencyQuote { CounterAsk = 1, CounterBid = 1 };
                // The local quote of 1 for the counter ask and bid is passed together with the
                // account from DataFolder. The returned string is the first lot's magic.
                string magic = Trade.PlaceTrade(Order("EURUSD", TradePosition.Long), DataFolder.Account(), 1.1002, 1.1000, local);

                Assert.Equal("1000", magic);
                // The two files carry consecutive magics. The names are sorted ordinally so the
                // check does not depend on the order TradeFiles returns them in.
                Assert.Equal(new[] { "EURUSD_60_1000_.dat", "EURUSD_60_1001_.dat" }, Sorted(data.TradeFiles()));

                // Both lot files read back as a single trade carrying the order's stop, targets
                // and setup, with each lot flagged "Place Order" at 0.1 lots.
                TradeData trade = Assert.Single(Trade.GetAllTrades());
                Assert.Equal("EURUSD", trade.Currency);
                Assert.Equal(TimeFrame.H1, trade.Period);
                Assert.Equal(2, trade.Lots.Length);
                Assert.Equal(1.0950, trade.Stop, 6);
                Assert.Equal(1.1050, trade.T1, 6);
                Assert.Equal(1.1100, trade.T2, 6);
                Assert.Equal("Setup A", trade.SetupName);
                Assert.All(trade.Lots, l => Assert.Equal("Place Order", l.ActionToPerform));
                Assert.All(trade.Lots, l => Assert.Equal(0.1, l.LotSize, 6));
            }
        }

        [Fact]
        public void A_trade_whose_lots_cannot_be_written_is_not_placed()
        {
            using (DataFolder data = new DataFolder())
            {
                // Removing the Trades folder makes the lot writes fail, and PlaceTrade then
                // returns an empty string instead of a magic.
                System.IO.Directory.Delete(data.PathOf(@"Evraria\Trades"), true);
                LocalCurrencyQuote local = new LocalCurrencyQuote { CounterAsk = 1, CounterBid = 1 };

                Assert.Equal("", Trade.PlaceTrade(Order("EURUSD", TradePosition.Long), DataFolder.Account(), 1.1002, 1.1000, local));
            }
        }

        [Fact]
        public void A_lot_marked_DELETE_is_removed_and_skipped()
        {
            using (DataFolder data = new DataFolder())
            {
                Lot lot = new Lot { Currency = "EURUSD", Period = TimeFrame.H1, Magic = 1200, ActionToPerform = "DELETE", SetupName = "S" };
                // Writing a lot marked DELETE removes its file. Reading that name afterwards
                // yields a lot marked IGNORE, and GetAllTrades finds nothing.
                Trade.WriteTradeLot(lot);

                Assert.Equal("IGNORE", Trade.ReadTradeLot("EURUSD_60_1200_.dat").ActionToPerform);
                Assert.Empty(data.TradeFiles());
                Assert.Empty(Trade.GetAllTrades());
            }
        }

        [Fact]
        public void Magic_numbers_count_up_from_1000()
        {
            using (new DataFolder())
            {
                Assert.Equal(1000, Trade.NextMagic());
                Assert.Equal(1001, Trade.NextMagic());
                Assert.Equal(1002, Trade.NextMagic());
            }
        }

        [Fact]
        public void A_trade_saved_with_period_00_moves_to_its_chart()
        {
            using (DataFolder data = new DataFolder())
            {
                // A lot record is written by hand with 00 as the period in its file name; it loads
                // with period UKN.
                data.Write(@"Evraria\Trades\GBPUSD_00_1500_.dat", "GBPUSD;Short;1.25000;1.27000;0.1;1500;True;77;Sell;1.26;" + System.DateTime.Now + ";S;0;50");
                TradeData found = Assert.Single(Trade.GetAllTrades());
                Assert.Equal(TimeFrame.UKN, found.Period);

                // "240" is the chart period in minutes: the trade and its lots become H4 and the
                // file is renamed from _00_ to _240_, so the next scan also reads H4.
                TradeData moved = Trade.CorrectFoundTrade(found, "240");

                Assert.Equal(TimeFrame.H4, moved.Period);
                Assert.Equal(TimeFrame.H4, moved.Lots[0].Period);
                Assert.Equal(new[] { "GBPUSD_240_1500_.dat" }, data.TradeFiles());
                Assert.Equal(TimeFrame.H4, Assert.Single(Trade.GetAllTrades()).Period);
            }
        }

        /// <summary>
        /// Sorts the array in place with ordinal comparison and returns that same array.
        /// </summary>
        static string[] Sorted(string[] names)
        {
            System.Array.Sort(names, System.StringComparer.Ordinal);
            return names;
        }
    }
}
