/*
 * Tests for the indicator layer. One end-to-end test starts a ChartWorker on files written by
 * DataFolder, waits until the CurrencyPairOutlay panel has bars, and then checks everything the
 * worker put into PairInformation. The other tests call Logic directly on synthetic bar arrays.
 * Logic and PairInformation hold bars newest first, while DataFolder series and WriteMarket output
 * run oldest first, so that data is reversed through NewestFirst before use. Workers run in the
 * background, so each worker test polls with Waiting.Until and disposes the worker in a finally
 * block even when an assert fails.
 */
using System;
using System.Linq;
using Xunit;

namespace ValneNor.Tests
{
    public class IndicatorTests
    {
        [Fact]
        public void A_worker_reads_the_chart_files_and_computes_every_indicator()
        {
            using (DataFolder data = new DataFolder())
            {
                // WriteMarket returns the written bars oldest first, so the newest bar is the last
                // element; the worker's data must show it as pair.Bars[0].
                Bar[] bars = data.WriteMarket("EURUSD-60");
                Bar newest = bars[bars.Length - 1];
                CurrencyPairOutlay panel = new CurrencyPairOutlay();
                ChartWorker worker = new ChartWorker("EURUSD-60", "USD", panel);
                worker.Account = DataFolder.Account();
                worker.LoadSetups = new Setups();
                try
                {
                    // Panel bars become non-null only after the worker finishes a cycle, so the
                    // Data read below is a completed computation. Until's result is asserted, so a
                    // worker that never delivers fails the test.
                    Assert.True(Waiting.Until(() => panel.Bars != null));
                    PairInformation pair = worker.Data;

                    Assert.Equal(400, pair.Bars.Length);
                    Assert.Equal(newest.Close, pair.Bars[0].Close);
                    Assert.Equal(newest.CloseTime, pair.Bars[0].CloseTime);
                    // The ask is checked against the newest close plus 0.0001 to six decimals,
                    // which ties the quote to the same close as bar 0.
                    Assert.Equal(newest.Close + 0.0001, pair.Ask, 6);

                    BolingerBands[] bands = (BolingerBands[])pair.Bands.OutData;
                    // The middle band must equal the plain average of the newest 13 closes, which
                    // are the last 13 of the oldest-first array, even though the field is named
                    // MovingAverage20D. The other bands must stack outward from that mean.
                    double mean = bars.Skip(bars.Length - 13).Average(b => b.Close);
                    Assert.Equal(mean, bands[0].MovingAverage20D, 6);
                    Assert.True(bands[0].UpperSecond > bands[0].UpperFirst && bands[0].UpperFirst > mean && mean > bands[0].LowerFirst);

                    // Oscillator values are only range-checked here; their direction is tested on
                    // trending series below.
                    Assert.InRange(pair.RSI.RSI[0], 0, 100);
                    Assert.InRange(pair.SlowStochastic.SlowK[0], 0, 100);

                    // P must be the mean of the pivot high, low and close. CurrentHigh is expected
                    // 0.0010 above the newest close, and the current support and resistance set
                    // shares that high.
                    Assert.Equal((pair.Pivots.High + pair.Pivots.Low + pair.Pivots.Close) / 3, pair.Pivots.P, 9);
                    Assert.Equal(newest.Close + 0.0010, pair.Pivots.CurrentHigh, 6);
                    Assert.True(pair.CurrentSR.S1 < pair.CurrentSR.R1);
                    Assert.Equal(pair.Pivots.CurrentHigh, pair.CurrentSR.CurrentHigh);
                    // Major psychological levels bracket the last completed bar (index 1, not the
                    // forming bar 0) at the next and previous hundredth: a close of 1.1037 gives
                    // R1 1.11 and S1 1.10.
                    Assert.Equal(Math.Ceiling(pair.Bars[1].Close * 100) / 100, pair.MajorPsyLevels.R1, 6);
                    Assert.Equal(Math.Floor(pair.Bars[1].Close * 100) / 100, pair.MajorPsyLevels.S1, 6);

                    // A 60-minute chart is anchored to 100 candles of 240 minutes, and the newest
                    // anchor close equals the last completed hourly close.
                    Assert.Equal(240, pair.AnchorPeriod);
                    Assert.Equal(100, pair.AnchorChart.Bars.Length);
                    Assert.Equal(pair.Bars[1].Close, pair.AnchorChart.Bars[0].Close);
                    Assert.True(pair.AverageBarSize > 0);
                    // The pattern only needs to be a defined IDPattern_Type value here; specific
                    // patterns are checked in the squeeze test.
                    Assert.True(Enum.IsDefined(typeof(IDPattern_Type), pair.Pattern.PType));

                    // The panel shows what the worker computed.
                    Assert.Equal(pair.Bars[0].Close, panel.Data.Bars[0].Close);
                }
                finally
                {
                    worker.Dispose();
                }
            }
        }

        /// <summary>
        /// Reverses an oldest-first series into the newest-first order Logic reads, returning a new
        /// array and leaving the input as it was.
        /// </summary>
        static Bar[] NewestFirst(Bar[] oldestFirst)
        {
            return oldestFirst.Reverse().ToArray();
        }

        [Fact]
        public void RSI_and_stochastic_read_high_in_a_rise_and_low_in_a_fall()
        {
            // Series results are oldest first, and reversing them puts the last generated bar at
            // index 0.
            Bar[] rising = NewestFirst(DataFolder.Series(400, 0.0008));
            Bar[] falling = NewestFirst(DataFolder.Series(400, -0.0008));

            // A rise must push RSI above 70 and a fall must push it below 30, and the stochastic K
            // must land on the matching side of 50.
            Assert.True(Logic.RSI(rising).RSI[0] > 70);
            Assert.True(Logic.RSI(falling).RSI[0] < 30);
            Assert.True(Logic.SlowStochastic(rising).SlowK[0] > 50);
            Assert.True(Logic.SlowStochastic(falling).SlowK[0] < 50);

            // Overbought probability grows with the distance of the stochastic line from 50.
            SlowStochDataSet ss = Logic.SlowStochastic(NewestFirst(DataFolder.Series(400, 0.0002)));
            Assert.Equal(StochasticPattern.Overbought, ss.Condition);
            // Worked example: with SlowK at 80, (100 − 30·2)·0.90 truncates to 36, so
            // PercentProbability is 64; at K 50 it is 100 − 90 = 10.
            Assert.Equal(100 - (int)((100 - (ss.SlowK[0] - 50) * 2) * 0.90), ss.PercentProbability);

            // Swings and divergences are read off the stochastic line itself.
            Assert.Equal(StochasticPattern.Bullish_Divergence, Logic.SlowStochastic(NewestFirst(DataFolder.Series(400, 0, 3))).Condition);
        }

        [Fact]
        public void A_coin_priced_in_the_thousands_gets_its_stochastic_and_anchor_candles_from_its_own_prices()
        {
            using (DataFolder data = new DataFolder())
            {
                // The unscaled series is kept so its stochastic can be compared with the scaled
                // coin's.
                Bar[] bars = DataFolder.Series(400);
                // Every price is multiplied by 30000 while volume stays the same. The stochastic
                // compares the close with the high–low range, so the scaling cancels and the
                // worker's SlowK must match the unscaled series to six decimals.
                Bar[] coin = bars.Select(b => new Bar { CloseTime = b.CloseTime, Open = b.Open * 30000, Close = b.Close * 30000, High = b.High * 30000, Low = b.Low * 30000, Volume = b.Volume }).ToArray();
                Bar last = coin[coin.Length - 1];
                data.WriteChart("BTCUSD-60", coin);
                // Quote and pivot files are written explicitly around the coin's last close,
                // because only the chart comes from the scaled series.
                data.WriteQuote("BTCUSD", last.Close + 10, last.Close);
                data.WritePivots("BTCUSD", last.Close + 100, last.Close - 100, last.Close, last.Close + 50, last.Close - 50);
                CurrencyPairOutlay panel = new CurrencyPairOutlay();
                ChartWorker worker = new ChartWorker("BTCUSD-60", "USD", panel);
                worker.Account = DataFolder.Account();
                worker.LoadSetups = new Setups();
                try
                {
                    Assert.True(Waiting.Until(() => panel.Bars != null));
                    PairInformation pair = worker.Data;

                    Assert.Equal(Logic.SlowStochastic(NewestFirst(bars)).SlowK[0], pair.SlowStochastic.SlowK[0], 6);
                    // One 240-minute anchor candle spans four hourly bars, so its low is the
                    // lowest low of completed bars 1 to 4, skipping the forming bar 0.
                    Assert.Equal(pair.Bars.Skip(1).Take(4).Min(b => b.Low), pair.AnchorChart.Bars[0].Low);
                }
                finally
                {
                    worker.Dispose();
                }
            }
        }

        [Fact]
        public void A_steady_climb_reads_overbought_on_both_oscillators()
        {
            // The array is built newest first directly: index 0 gets the highest open, 1.1 +
            // 0.0010·400 = 1.5, and each older bar opens 0.0010 lower.
            Bar[] climb = new Bar[400];
            for (int i = 0; i < climb.Length; i++)
            {
                double open = 1.1 + 0.0010 * (climb.Length - i);
                // Each bar closes at its high, so every close sits at the top of its own range,
                // the extreme case for both oscillators.
                climb[i] = new Bar { Open = open, Close = open + 0.0010, High = open + 0.0010, Low = open };
            }

            Assert.Equal(StochasticPattern.Overbought, Logic.RSI(climb).Condition);
            Assert.Equal(StochasticPattern.Overbought, Logic.SlowStochastic(climb).Condition);
        }

        [Fact]
        public void A_current_value_just_under_the_last_swing_high_is_no_new_low()
        {
            // Oldest first: a low at 20, a high at 80, then the current value.
            double[] rise = { 50, 40, 30, 20, 40, 60, 80, 78 };
            // The array is reversed so that data[0] is the current value 78 and index 1 is the
            // swing high 80.
            double[] data = rise.Reverse().ToArray();

            LocalHighLowSeries series = Logic.GetHighLowSeries(data, 6, 15);
            // At 78 the current value is just under the high at 80, so index 0 must not be listed
            // as a low.
            Assert.DoesNotContain(0, series.LowIndices);

            // At 60 the current value has fallen back from 80 and must now be the last entry in
            // LowIndices.
            data[0] = 60;
            series = Logic.GetHighLowSeries(data, 6, 15);
            Assert.Equal(0, series.LowIndices.Last());
        }

        [Fact]
        public void Support_and_resistance_sit_around_the_close_in_a_quiet_market_and_at_a_new_high()
        {
            // In the flat market every close is 1.1 and every range is two pips, 1.0999 to 1.1001.
            Bar[] flat = new Bar[100];
            for (int i = 0; i < flat.Length; i++)
                flat[i] = new Bar { Open = 1.1, Close = 1.1, High = 1.1001, Low = 1.0999 };
            Bar[] top = NewestFirst(DataFolder.Series(100));
            // Bar 1, the last completed bar, is lifted 0.0050 above every close in the series,
            // making a fresh high.
            top[1].Close = top.Max(b => b.Close) + 0.0050;

            foreach (Bar[] bars in new[] { flat, top })
            {
                // AverageBarSize is set directly because no worker computes it here.
                PairInformation pair = new PairInformation { Currency = "EURUSD", Bars = bars, AverageBarSize = 10 };
                PivotPoints sr = Logic.GetSupportResistance(ref pair);
                // The levels must bracket bar 1's close, with S1 inclusive and R1 exclusive; the
                // failure message prints S1 and R1.
                Assert.True(sr.S1 <= bars[1].Close && bars[1].Close < sr.R1, sr.S1 + " " + sr.R1);
                Assert.True(sr.S3 < sr.S2 && sr.S2 < sr.S1 && sr.R1 < sr.R2 && sr.R2 < sr.R3);
            }
        }

        [Fact]
        public void Floor_pivots_follow_the_classic_formula()
        {
            PairInformation pair = new PairInformation();
            pair.Bars = NewestFirst(DataFolder.Series(100));
            pair.Pivots.High = 1.2100;
            pair.Pivots.Low = 1.2000;
            pair.Pivots.Close = 1.2060;

            // Worked from H 1.2100, L 1.2000 and C 1.2060: P = 3.6160/3 = 1.20533, R1 = 2P − L =
            // 1.21067, S1 = 2P − H = 1.20067, R2 and S2 = P ± 0.0100, and R3 and S3 = P ± 0.0200.
            PivotPoints p = Logic.GetPivotPoints(ref pair);

            Assert.Equal(1.20533, p.P, 5);
            Assert.Equal(1.21067, p.R1, 5);
            Assert.Equal(1.20067, p.S1, 5);
            Assert.Equal(1.21533, p.R2, 5);
            Assert.Equal(1.19533, p.S2, 5);
            Assert.Equal(1.22533, p.R3, 5);
            Assert.Equal(1.18533, p.S3, 5);
        }

        [Fact]
        public void Psy_levels_are_whole_units_for_yen_pairs()
        {
            PairInformation pair = new PairInformation();
            pair.Currency = "USDJPY";
            pair.Bars = NewestFirst(DataFolder.Series(100));
            // Only bar 1, the last completed bar, feeds the levels. For a yen pair they step in
            // whole units rather than hundredths, so 151.37 gives R1 152 and S1 151.
            pair.Bars[1].Close = 151.37;

            PivotPoints p = Logic.GetMajorPsyLevels(ref pair);

            Assert.Equal(152, p.R1, 6);
            Assert.Equal(151, p.S1, 6);
        }

        [Fact]
        public void Tight_bands_are_a_squeeze_and_a_jump_out_of_them_a_breakout()
        {
            // Closes alternate between 1.1000 at even indices and 1.1002 at odd ones, so any
            // 13-close window spans only 0.0002 and the bands stay narrow.
            Bar[] bars = new Bar[200];
            for (int i = 0; i < bars.Length; i++)
            {
                double close = 1.1000 + (i % 2) * 0.0002;
                bars[i] = new Bar { Open = close, Close = close, High = close + 0.0001, Low = close - 0.0001 };
            }
            PairInformation pair = new PairInformation { Currency = "EURUSD", Bars = bars, AverageBarSize = 10 };
            // The bands are computed over 13 closes and stored in pair.Bands.OutData, which is
            // where GetChartPattern reads them; that is why they are recomputed after every change
            // to the bars.
            pair.Bands.OutData = Logic.GetBollingerBands(13, bars);

            Assert.Equal(IDPattern_Type.Squeeze, Logic.GetChartPattern(ref pair).PType);

            // Moving the newest close 0.0100 above the cluster turns the squeeze into a bullish
            // breakout.
            bars[0].Close = 1.1100;
            pair.Bands.OutData = Logic.GetBollingerBands(13, bars);
            Assert.Equal(IDPattern_Type.SQ_Bullish_Breakout, Logic.GetChartPattern(ref pair).PType);

            // The same jump downward, 0.0100 below 1.1000, must read as a bearish breakout.
            bars[0].Close = 1.0900;
            pair.Bands.OutData = Logic.GetBollingerBands(13, bars);
            Assert.Equal(IDPattern_Type.SQ_Bearish_Breakout, Logic.GetChartPattern(ref pair).PType);
        }
    }
}
