/*
 * Exercises the static Trade calculations: choosing a setup for a pair, sizing lots, placing stop
 * and targets, trailing or closing an open trade, and tracking profit and pip extremes. Pair
 * builds an hourly EURUSD quote with a 0.0002 spread (ask 1.1002, bid 1.1000) and an average bar
 * size of 20, and varies only the Bands pattern and strength. TrendSetups turns flat name, weight
 * and pattern triples into rules that need a trend of strength 70. Tests that build Setups or
 * write lot files run inside a DataFolder.
 */
using Xunit;

namespace ValneNor.Tests
{
    public class TradeTests
    {
        static PairInformation Pair(ChartPattern pattern, int strength)
        {
            PairInformation pair = new PairInformation();
            pair.Currency = "EURUSD";
            pair.Period = 60;
            pair.Ask = 1.1002;
            pair.Bid = 1.1000;
            pair.Bars = DataFolder.Series(5);
            pair.Bands.Pattern = pattern;
            pair.Bands.PercentStrength = strength;
            // CalculateTradeLevels reads this as 0.0020 in price, so a multiplier of 1 puts the
            // stop 20 pips away.
            pair.AverageBarSize = 20;
            return pair;
        }

        static Setups TrendSetups(params object[] nameWeightPattern)
        {
            Setups setups = new Setups();
            // Steps through the flat argument list in threes. A count that is not a multiple of
            // three, or a value of the wrong type, throws at the index or at the cast.
            for (int i = 0; i < nameWeightPattern.Length; i += 3)
            {
                Setup_Rules rule = setups.CreateBlankRule();
                rule.SetupName = (string)nameWeightPattern[i];
                rule.TradeStrengthWeight = (int)nameWeightPattern[i + 1];
                rule.Trend.Use = true;
                rule.Trend.Pattern = (ChartPattern)nameWeightPattern[i + 2];
                // Every trend rule asks for 70, so a pair strength of 80 matches and a strength of
                // 60 does not.
                rule.Trend.Strength = 70;
                setups.AddSetup(rule);
            }
            return setups;
        }

        [Fact]
        public void The_matching_setup_opens_orders_and_the_report_names_it()
        {
            using (new DataFolder())
            {
                // Bear trend has the higher weight of 90, but its pattern does not match the
                // pair's BullTrend. The decision therefore has to fall to Bull trend, whose weight
                // of 50 becomes the decision's strength.
                Setups setups = TrendSetups("Bull trend", 50, ChartPattern.BullTrend, "Bear trend", 90, ChartPattern.BearTrend);
                PairInformation pair = Pair(ChartPattern.BullTrend, 80);

                TradeDecision decision = Trade.EnterTrade(setups, pair, new GlobalMomentum(), DataFolder.Account());
                // EnterTradeDetail takes the same inputs and must reach the same action, while
                // also writing a text report into LogicOutput.
                TradeDecision detail = Trade.EnterTradeDetail(setups, pair, new GlobalMomentum(), DataFolder.Account());

                Assert.Equal(TradeAction.OpenOrders, decision.Action);
                Assert.Equal("Bull trend", decision.Rule.SetupName);
                Assert.Equal(50, decision.Strength);
                Assert.Equal(TradeAction.OpenOrders, detail.Action);
                Assert.Contains("Bull trend", detail.LogicOutput);
                Assert.Contains("EURUSD", detail.LogicOutput);
            }
        }

        [Fact]
        public void Oscillator_checks_that_pass_let_the_report_open_orders_as_the_decision_does()
        {
            using (new DataFolder())
            {
                Setups setups = new Setups();
                Setup_Rules rule = setups.CreateBlankRule();
                rule.SetupName = "Oversold bounce";
                // The required Oversold matches the pair on both oscillators, while the Overbought
                // and Bearish_Divergence exclusions do not match, so every check passes.
                rule.RSI.Use = true; rule.RSI.Pattern = StochasticPattern.Oversold; rule.RSI.Strength = 30;
                rule.RSI_Not1.Use = true; rule.RSI_Not1.Pattern = StochasticPattern.Overbought; rule.RSI_Not1.Strength = 30;
                rule.RSI_Not2.Use = true; rule.RSI_Not2.Pattern = StochasticPattern.Bearish_Divergence; rule.RSI_Not2.Strength = 30;
                rule.Stochastic.Use = true; rule.Stochastic.Pattern = StochasticPattern.Oversold; rule.Stochastic.Strength = 30;
                rule.Stochastic_Not1.Use = true; rule.Stochastic_Not1.Pattern = StochasticPattern.Overbought; rule.Stochastic_Not1.Strength = 30;
                rule.Stochastic_Not2.Use = true; rule.Stochastic_Not2.Pattern = StochasticPattern.Bearish_Divergence; rule.Stochastic_Not2.Strength = 30;
                setups.AddSetup(rule);
                PairInformation pair = Pair(ChartPattern.Range, 0);
                // The pair's strength of 20 is below the rules' 30 and still passes. So on these
                // oscillator checks the rule strength does not act as a floor on the pair's value,
                // as the trend strength does in the next test.
                pair.RSI.Condition = StochasticPattern.Oversold; pair.RSI.PercentStrength = 20;
                pair.SlowStochastic.Condition = StochasticPattern.Oversold; pair.SlowStochastic.PercentStrength = 20;

                Assert.Equal(TradeAction.OpenOrders, Trade.EnterTrade(setups, pair, new GlobalMomentum(), DataFolder.Account()).Action);
                // Both entry paths are checked, so the detailed report cannot differ from the
                // plain decision on oscillator rules.
                Assert.Equal(TradeAction.OpenOrders, Trade.EnterTradeDetail(setups, pair, new GlobalMomentum(), DataFolder.Account()).Action);
            }
        }

        [Fact]
        public void A_setup_short_of_its_strength_opens_nothing()
        {
            using (new DataFolder())
            {
                Setups setups = TrendSetups("Bull trend", 50, ChartPattern.BullTrend);

                // A pair strength of 60 against the rule's 70 leaves the trend condition unmet.
                TradeDecision decision = Trade.EnterTrade(setups, Pair(ChartPattern.BullTrend, 60), new GlobalMomentum(), DataFolder.Account());

                Assert.Equal(TradeAction.None, decision.Action);
            }
        }

        [Fact]
        public void Global_momentum_against_the_base_currency_blocks_a_long()
        {
            using (new DataFolder())
            {
                Setups setups = TrendSetups("Bull trend", 50, ChartPattern.BullTrend);
                GlobalMomentum global = new GlobalMomentum();
                // EUR is the base currency of EURUSD. A strength of -30 there, with the trend
                // otherwise matching, turns the long this rule would open into no action.
                global.EUR.Strength = -30;

                TradeDecision decision = Trade.EnterTrade(setups, Pair(ChartPattern.BullTrend, 80), global, DataFolder.Account());

                Assert.Equal(TradeAction.None, decision.Action);
            }
        }

        [Fact]
        public void Lot_size_follows_risk_strength_and_margin()
        {
            // Short at 1.1000 with a stop 50 pips away risks 0.1 % of 10000 per 0.01 baseline,
            // so 2 % at strength 50 is 0.1 lots per order.
            LocalCurrencyQuote local = new LocalCurrencyQuote { CounterAsk = 1, CounterBid = 1 };
            AccountData account = DataFolder.Account();
            // The trailing 6 is the decimal precision of the comparison. For a short, the risk
            // runs from the ask of 1.1000 up to the stop at 1.1050, which is 50 pips.
            Assert.Equal(0.1, Trade.CalculateLotSize(account, 2, 50, 1.1000, 1.0998, 1.1050, local, TradePosition.Short), 6);

            // A long risks from the bid down to its stop.
            Assert.Equal(0.1, Trade.CalculateLotSize(account, 2, 50, 1.1002, 1.1000, 1.0950, local, TradePosition.Long), 6);

            // Both lots together must fit free margin times leverage, long or short.
            account.AccountFreeMargin = 100;
            account.AccountLeverage = 10;
            // With 100 free margin and leverage of 10, the account can carry 1000, which is too
            // little for the two 0.1-lot orders. The expected result is 0 rather than a smaller
            // lot.
            Assert.Equal(0, Trade.CalculateLotSize(account, 2, 50, 1.1000, 1.0998, 1.1050, local, TradePosition.Short));
            Assert.Equal(0, Trade.CalculateLotSize(account, 2, 50, 1.1002, 1.1000, 1.0950, local, TradePosition.Long));
        }

        [Fact]
        public void Trade_levels_come_from_the_average_bar_and_stop_at_a_wide_spread()
        {
            AccountData account = DataFolder.Account();
            // Multipliers of 1, 1.5 and 3 on the 20-pip average bar give distances of 0.0020,
            // 0.0030 and 0.0060.
            account.Settings.StopMultiplier = 1;
            account.Settings.T1Multiplier = 1.5;
            account.Settings.T2Multiplier = 3;
            PairInformation pair = Pair(ChartPattern.Range, 0);

            TradeData levels = Trade.CalculateTradeLevels(pair, new TradeData { Position = TradePosition.Long }, account);
            // A long's stop is measured down from the bid, and its targets are measured up from
            // the ask.
            Assert.Equal(1.1000 - 0.0020, levels.Stop, 6);
            Assert.Equal(1.1002 + 0.0030, levels.T1, 6);
            Assert.Equal(1.1002 + 0.0060, levels.T2, 6);

            levels = Trade.CalculateTradeLevels(pair, new TradeData { Position = TradePosition.Short }, account);
            // A short mirrors this: the stop goes up from the ask, and the target goes down from
            // the bid.
            Assert.Equal(1.1002 + 0.0020, levels.Stop, 6);
            Assert.Equal(1.1000 - 0.0030, levels.T1, 6);

            // An ask of 1.1010 widens the spread to 10 pips against a 20-pip average bar, and the
            // expected Stop of 0 means no levels are given.
            pair.Ask = 1.1010;
            Assert.Equal(0, Trade.CalculateTradeLevels(pair, new TradeData { Position = TradePosition.Long }, account).Stop);
        }

        [Fact]
        public void Boost_closes_at_the_stop_and_trails_a_single_lot_in_profit()
        {
            using (DataFolder data = new DataFolder())
            {
                AccountData account = DataFolder.Account();
                PairInformation pair = Pair(ChartPattern.Range, 0);
                Lot lot = new Lot { Currency = "EURUSD", Period = TimeFrame.H1, Magic = 1000, ActionToPerform = "Place Order" };
                TradeData trade = new TradeData { Currency = "EURUSD", Position = TradePosition.Long, EntryPrice = 1.0950, Stop = 1.0900, T1 = 1.1100, Lots = new[] { lot } };

                // 20-pip bars trail once price is 30 pips past entry, to 10 pips behind the bid.
                Assert.Equal(TradeBoostResult.RaiseStop, Trade.BoostT2Level(pair, ref trade, ref account));
                // BoostT2Level changes the stop on the caller's trade through ref, and it also
                // rewrites the lot's file.
                Assert.Equal(1.0990, trade.Stop, 6);
                // The lot file name joins the currency, the period in minutes and the magic
                // number.
                Assert.Equal("Modify Order", Trade.ReadTradeLot("EURUSD_60_1000_.dat").ActionToPerform);

                // A stop at 1.1000 equals the bid, so the trade is at its stop and is closed
                // rather than trailed.
                trade.Stop = 1.1000;
                Assert.Equal(TradeBoostResult.Close, Trade.BoostT2Level(pair, ref trade, ref account));
                Assert.Equal("Close Order", Trade.ReadTradeLot("EURUSD_60_1000_.dat").ActionToPerform);
            }
        }
    
        [Fact]
        public void Profit_and_pip_extremes_follow_the_side_of_the_trade()
        {
            AccountData account = DataFolder.Account();
            Lot up = new Lot { Position = TradePosition.Long, LotSize = 0.1, EntryPrice = 1.1000, CurrentPrice = 1.1050, Stop = 1.0950 };
            Lot down = new Lot { Position = TradePosition.Short, LotSize = 0.1, EntryPrice = 1.1000, CurrentPrice = 1.1050, Stop = 1.1100 };
            TradeData[] trades = { new TradeData { Lots = new[] { up } }, new TradeData { Lots = new[] { down } } };

            // Both lots move from 1.1000 to 1.1050, which is 50 pips at 0.1 lots: the long gains
            // 50 and the short loses the same.
            Trade.UpdateTradeMetrics(ref trades, ref account);

            Assert.Equal(50, trades[0].Profit, 6);
            Assert.Equal(-50, trades[1].Profit, 6);

            // A short's best and worst moves are kept across calls, as a long's are.
            TradeData shortTrade = new TradeData { Position = TradePosition.Short, LotSize = 0.1, EntryPrice = 1.1000, Stop = 1.1100, T1 = 1.0900, T2 = 1.0800, Lots = new[] { down } };
            LocalCurrencyQuote local = new LocalCurrencyQuote { CounterAsk = 1, CounterBid = 1 };
            CurrentTradeStatus status = new CurrentTradeStatus();
            // Against an entry of 1.1000, the first ask of 1.0980 is a 20-pip gain. The status
            // passed by ref carries that best move into later calls.
            Trade.GetTradeValues(shortTrade, local, 1.0980, 1.0978, account, ref status);
            TradeValues values = Trade.GetTradeValues(shortTrade, local, 1.0990, 1.0988, account, ref status);
            // The second ask of 1.0990 is only 10 pips in profit, yet the kept maximum stays at 20
            // and no loss has been seen yet.
            Assert.Equal(20, values.MaxPipGain);
            Assert.Equal(0, values.MaxPipLoss);
            // An ask of 1.1006 puts the short at a loss, which becomes the worst move recorded
            // while the best stays at 20.
            values = Trade.GetTradeValues(shortTrade, local, 1.1006, 1.1004, account, ref status);
            Assert.Equal(20, values.MaxPipGain);
            Assert.True(values.CurrentPips < 0);
            Assert.Equal(values.CurrentPips, values.MaxPipLoss);
        }
    }
}
