/*
 * Checks that Setups keeps each rule both as its own XML file under Evraria\Setups and in a list
 * in memory, with each test working inside a DataFolder for its length. FullRule fills every
 * condition of a blank rule, so writing a rule and reading it back through a second Setups
 * instance has to return each of those values. The other tests cover deleting a setup and the
 * limit on active setups when none has been activated.
 */
using System.IO;
using System.Linq;
using Xunit;

namespace ValneNor.Tests
{
    public class SetupsTests
    {
        /// <summary>
        /// Every condition switched on with values other than the blank rule's, so a field that
        /// the writer and the reader handle differently shows.
        /// </summary>
        internal static Setup_Rules FullRule(Setups setups, string name)
        {
            // Starts from CreateBlankRule so the rule has the shape Setups expects, and only the
            // values set below differ from blank.
            Setup_Rules rule = setups.CreateBlankRule();
            rule.SetupName = name;
            rule.OrderType = TradePosition.Short;
            rule.TradeStrengthWeight = 80;
            rule.Action = TradeAction.OpenOrders;
            // Each number used here (11, 91 and 61 to 77) appears once, so a reader that fills one
            // condition from another's field yields a rule that fails the equality check in the
            // round-trip test.
            rule.Volume.Use = true; rule.Volume.Volume = 11;
            rule.Volume_Not1.Use = true; rule.Volume_Not1.Volume = 91;
            rule.MatchCurrency.Use = true; rule.MatchCurrency.Currency = "EURUSD";
            rule.NotCurrency.Use = true; rule.NotCurrency.Currency = "USDJPY";
            // Trend and Anchor_Not share BearTrend, but their strengths of 61 and 63 still tell
            // them apart.
            rule.Trend.Use = true; rule.Trend.Pattern = ChartPattern.BearTrend; rule.Trend.Strength = 61;
            rule.Anchor.Use = true; rule.Anchor.Pattern = ChartPattern.BullTrend; rule.Anchor.Strength = 62;
            rule.Anchor_Not.Use = true; rule.Anchor_Not.Pattern = ChartPattern.BearTrend; rule.Anchor_Not.Strength = 63;
            rule.Stochastic.Use = true; rule.Stochastic.Direction = Direction.Bear; rule.Stochastic.Pattern = StochasticPattern.Overbought; rule.Stochastic.Strength = 64;
            rule.Stochastic_Not1.Use = true; rule.Stochastic_Not1.Direction = Direction.Bull; rule.Stochastic_Not1.Pattern = StochasticPattern.Oversold; rule.Stochastic_Not1.Strength = 65;
            rule.Stochastic_Not2.Use = true; rule.Stochastic_Not2.Direction = Direction.Bear; rule.Stochastic_Not2.Pattern = StochasticPattern.Bearish_Divergence; rule.Stochastic_Not2.Strength = 66;
            rule.RSI.Use = true; rule.RSI.Direction = Direction.Bull; rule.RSI.Pattern = StochasticPattern.Oversold; rule.RSI.Strength = 67;
            rule.RSI_Not1.Use = true; rule.RSI_Not1.Direction = Direction.Bear; rule.RSI_Not1.Pattern = StochasticPattern.Overbought; rule.RSI_Not1.Strength = 68;
            rule.RSI_Not2.Use = true; rule.RSI_Not2.Direction = Direction.Bull; rule.RSI_Not2.Pattern = StochasticPattern.Bullish_Divergence; rule.RSI_Not2.Strength = 69;
            rule.ChartPatternsCurrent.Use = true; rule.ChartPatternsCurrent.Pattern = IDPattern_Type.Squeeze;
            rule.ChartPatternsCurrent_Not1.Use = true; rule.ChartPatternsCurrent_Not1.Pattern = IDPattern_Type.SQ_Bullish_Breakout;
            rule.ChartPatternsCurrent_Not2.Use = true; rule.ChartPatternsCurrent_Not2.Pattern = IDPattern_Type.CT_Bullish_Breakout;
            rule.YesterdayPivots.Use = true; rule.YesterdayPivots.Condition = PivotCondition.R1_Cross;
            rule.YesterdayPivotsMidPoint.Use = true; rule.YesterdayPivotsMidPoint.Strength = 71;
            rule.YesterdayPivots_Not1.Use = true; rule.YesterdayPivots_Not1.Condition = PivotCondition.S1_Cross;
            rule.YesterdayPivots_Not2.Use = true; rule.YesterdayPivots_Not2.Condition = PivotCondition.S2_Cross;
            rule.YesterdayPivots_Not3.Use = true; rule.YesterdayPivots_Not3.Condition = PivotCondition.S3_Cross;
            rule.TodayPivots.Use = true; rule.TodayPivots.Condition = PivotCondition.R2_Warning;
            rule.TodayPivotsMidPoint.Use = true; rule.TodayPivotsMidPoint.Strength = 72;
            rule.TodayPivots_Not1.Use = true; rule.TodayPivots_Not1.Condition = PivotCondition.R1_Retrace;
            rule.TodayPivots_Not2.Use = true; rule.TodayPivots_Not2.Condition = PivotCondition.R2_Retrace;
            rule.TodayPivots_Not3.Use = true; rule.TodayPivots_Not3.Condition = PivotCondition.R3_Retrace;
            rule.MajorLevels.Use = true; rule.MajorLevels.Condition = PivotCondition.S1_Warning;
            rule.MajorLevelsMidPoint.Use = true; rule.MajorLevelsMidPoint.Strength = 73;
            rule.MajorLevels_Not1.Use = true; rule.MajorLevels_Not1.Condition = PivotCondition.R1_Warning;
            rule.MajorLevels_Not2.Use = true; rule.MajorLevels_Not2.Condition = PivotCondition.S1_Retrace;
            rule.MajorLevels_Not3.Use = true; rule.MajorLevels_Not3.Condition = PivotCondition.S2_Retrace;
            rule.Fundamentals.Use = true; rule.Fundamentals.Sentiment = Direction.Bear; rule.Fundamentals.Strength = 74; rule.Fundamentals.Probability = 75;
            rule.Fundamentals_Not1.Use = true; rule.Fundamentals_Not1.Sentiment = Direction.Bull; rule.Fundamentals_Not1.Strength = 76; rule.Fundamentals_Not1.Probability = 77;
            // Timing uses a lower-case use flag. Only the Timing, Not1, Not5 and Not10 slots are
            // switched on here, so any other timing slots keep the blank rule's values.
            rule.Timing.use = true; rule.Timing.Timing = MarketTiming.P3;
            rule.Timing_Not1.use = true; rule.Timing_Not1.Timing = MarketTiming.P4;
            rule.Timing_Not5.use = true; rule.Timing_Not5.Timing = MarketTiming.P8;
            rule.Timing_Not10.use = true; rule.Timing_Not10.Timing = MarketTiming.P13;
            return rule;
        }

        [Fact]
        public void A_setup_added_reads_back_field_for_field_from_its_file()
        {
            using (DataFolder data = new DataFolder())
            {
                Setups setups = new Setups();
                // The name holds an ampersand, double quotes and angle brackets, which XML has to
                // escape. The file assert below expects the file to carry the name exactly as
                // given.
                Setup_Rules rule = FullRule(setups, "Breakout & \"retest\" <1>");
                // Overrides FullRule's currency with an angle-bracketed value, so a text field and
                // not just the name must come back unchanged through the XML.
                rule.NotCurrency.Currency = "<none>";
                setups.AddSetup(rule);

                Assert.True(File.Exists(data.PathOf(@"Evraria\Setups\Breakout & ""retest"" <1>.xml")));
                // A second Setups instance knows only what RefreshData finds on disk, so the
                // comparison below tests the file and not the list the first instance built.
                Setups fresh = new Setups();
                fresh.RefreshData();
                // Assert.Single also proves that one AddSetup call left exactly one setup to read
                // back.
                Setup_Rules back = Assert.Single(fresh.AllSetups);
                Assert.Equal(rule, back);
            }
        }

        [Fact]
        public void Delete_removes_the_file_and_the_setup()
        {
            using (DataFolder data = new DataFolder())
            {
                Setups setups = new Setups();
                Setup_Rules keep = setups.CreateBlankRule();
                keep.SetupName = "Keep";
                Setup_Rules drop = setups.CreateBlankRule();
                drop.SetupName = "Drop";
                setups.AddSetup(keep);
                setups.AddSetup(drop);

                // Two setups exist before the delete, so the checks below show that only the named
                // one goes.
                setups.DeleteSetup(drop);

                // Both the file and the in-memory entry have to go, and the remaining list is
                // compared by name and in order.
                Assert.False(File.Exists(data.PathOf(@"Evraria\Setups\Drop.xml")));
                Assert.Equal(new[] { "Keep" }, setups.AllSetups.Select(s => s.SetupName).ToArray());
            }
        }

        [Fact]
        public void Without_activation_only_two_setups_stay_active()
        {
            using (new DataFolder())
            {
                Setups setups = new Setups();
                // Three blank rules with distinct names, one more than the test expects to stay
                // active.
                foreach (string name in new[] { "One", "Two", "Three" })
                {
                    Setup_Rules rule = setups.CreateBlankRule();
                    rule.SetupName = name;
                    setups.AddSetup(rule);
                }

                // All three are kept in AllSetups, but ActiveSetups holds only two of them because
                // no setup has been activated.
                Assert.Equal(3, setups.AllSetups.Length);
                Assert.Equal(2, setups.ActiveSetups.Length);
            }
        }
    }
}
