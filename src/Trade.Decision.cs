/*
 * Screens each active setup rule against a snapshot of one currency pair, per-currency global
 * momentum and account settings, and returns a trade decision built from the best rule found.
 * EnterTrade walks setup.ActiveSetups in order. For each candidate it runs every enabled filter:
 * chart pattern, fundamentals, major levels, today's and yesterday's pivots, RSI, stochastic,
 * trend, volume, currency, market timing, anchor chart, candle direction and global momentum. Each
 * filter can only clear the candidate's valid flag, and some failures also add to a penalty
 * counter. Passing candidates compete on TradeStrengthWeight; while none has been stored with a
 * real action, a failing candidate can be recorded with Action None, ranked by its penalty.
 */
using System;
using System.Windows.Forms;
using System.Media;
using System.Drawing;
using System.Text.RegularExpressions;

namespace ValneNor
{
    public partial class Trade
    {
        /// <summary>
        /// Writes only to its own locals and to the decision it creates; the inputs are only read.
        /// With an empty ActiveSetups list the loop never runs, and the result keeps the
        /// placeholder rule and Action None set up below.
        /// </summary>
        public static TradeDecision EnterTrade(Setups setup, PairInformation pairinformation, GlobalMomentum global, AccountData account)
        {
            // valid is only ever set to false inside the loop, so a candidate counts as passing
            // only when no enabled filter rejected it.
            bool valid = true;
            TradePosition pos = TradePosition.Short;
            TradeDecision decision = new TradeDecision();
            // A fresh rule is put in decision.Rule so the result carries a Rule object even when
            // no candidate is ever recorded.
            Setup_Rules rule = new Setup_Rules();
            // The placeholder's own Action is None too, so decision.Rule.Action reads None when
            // nothing was recorded.
            rule.Action = TradeAction.None;
            decision.Rule = rule;
            decision.Action = TradeAction.None;
            // pass and counter are per-candidate scores. Within this method pass stays 0, while
            // counter only grows as penalised filters fail, so the fallback score pass - counter
            // is zero or negative.
            int pass = 0;
            int counter = 0;

            // Candidates are tried in list order, which decides ties: a later passing rule
            // replaces a stored one only with a strictly higher TradeStrengthWeight.
            foreach (Setup_Rules candidate in setup.ActiveSetups)
            {
                // Reset per candidate so one rule's rejections and penalties never carry into the
                // next.
                valid = true;
                pass = 0;
                counter = 0;

                //Chart Patterns Current
                if (candidate.ChartPatternsCurrent.Use)
                {
                    // Positive pattern filter: the pair's current pattern type must equal the
                    // configured one exactly.
                    if (candidate.ChartPatternsCurrent.Pattern != pairinformation.Pattern.PType)
                    {
                        valid = false;
                    }
                }

                // Not1 and Not2 each reject one excluded pattern on their own, so enabling both
                // excludes two patterns.
                if (candidate.ChartPatternsCurrent_Not1.Use)
                {
                    if (candidate.ChartPatternsCurrent_Not1.Pattern == pairinformation.Pattern.PType)
                    {
                        valid = false;
                    }
                }

                if (candidate.ChartPatternsCurrent_Not2.Use)
                {
                    if (candidate.ChartPatternsCurrent_Not2.Pattern == pairinformation.Pattern.PType)
                    {
                        valid = false;
                    }
                }

                //Fundamental
                if (candidate.Fundamentals.Use)
                {
                    // The pair's fundamental direction must agree with the order side (Long with
                    // Bull, Short with Bear); any other combination falls to the else branch and
                    // rejects. Within an agreeing direction the candidate is rejected only when
                    // both probability and strength fall below their thresholds, so meeting either
                    // one is enough. With thresholds 60 and 50, a pair at 55 probability and 70
                    // strength passes.
                    if (candidate.OrderType == TradePosition.Long && pairinformation.Fundamentals.ChartDirection == Direction.Bull)
                    {
                        if (pairinformation.Fundamentals.Probability < candidate.Fundamentals.Probability && pairinformation.Fundamentals.Strength < candidate.Fundamentals.Strength)
                        {
                            valid = false;
                        }
                    }
                    else if (candidate.OrderType == TradePosition.Short && pairinformation.Fundamentals.ChartDirection == Direction.Bear)
                    {
                        if (pairinformation.Fundamentals.Probability < candidate.Fundamentals.Probability && pairinformation.Fundamentals.Strength < candidate.Fundamentals.Strength)
                        {
                            valid = false;
                        }
                    }
                    else
                    {
                        valid = false;
                    }
                }

                //Fundamental
                if (candidate.Fundamentals_Not1.Use)
                {
                    // Counter-direction veto: a Long facing Bear, or a Short facing Bull, is
                    // rejected only if both probability and strength exceed the Not1 thresholds.
                    // An agreeing direction, or any other direction value, leaves this filter
                    // silent.
                    if (candidate.OrderType == TradePosition.Long && pairinformation.Fundamentals.ChartDirection == Direction.Bear)
                    {
                        if (pairinformation.Fundamentals.Probability > candidate.Fundamentals_Not1.Probability && pairinformation.Fundamentals.Strength > candidate.Fundamentals_Not1.Strength)
                        {
                            valid = false;
                        }
                    }
                    else if (candidate.OrderType == TradePosition.Short && pairinformation.Fundamentals.ChartDirection == Direction.Bull)
                    {
                        if (pairinformation.Fundamentals.Probability > candidate.Fundamentals_Not1.Probability && pairinformation.Fundamentals.Strength > candidate.Fundamentals_Not1.Strength)
                        {
                            valid = false;
                        }
                    }
                }

                //Major Levels
                if (candidate.MajorLevels.Use)
                {
                    // The major psychological level condition must match exactly; the Not1 to Not3
                    // entries below each exclude one more condition.
                    if (candidate.MajorLevels.Condition != pairinformation.MajorPsyLevels.Condition)
                    {
                        valid = false;
                    }
                }

                //Major Levels Mid point
                if (candidate.MajorLevelsMidPoint.Use)
                {
                    // Midpoint filters bound MidRangePct by order side: a Long needs it at or
                    // above Strength, a Short at or below. With Strength 30, a Long passes at 40
                    // and fails at 25, a Short passes at 25 and fails at 40, and equality passes
                    // both.
                    if (candidate.OrderType == TradePosition.Long)
                    {
                        if (candidate.MajorLevelsMidPoint.Strength > pairinformation.MajorPsyLevels.MidRangePct)
                        {
                            valid = false;
                        }
                    }
                    else
                    {
                        if (candidate.MajorLevelsMidPoint.Strength < pairinformation.MajorPsyLevels.MidRangePct)
                        {
                            valid = false;
                        }
                    }
                }

                //Major Levels
                if (candidate.MajorLevels_Not1.Use)
                {
                    if (candidate.MajorLevels_Not1.Condition == pairinformation.MajorPsyLevels.Condition)
                    {
                        valid = false;
                    }
                }

                if (candidate.MajorLevels_Not2.Use)
                {
                    if (candidate.MajorLevels_Not2.Condition == pairinformation.MajorPsyLevels.Condition)
                    {
                        valid = false;
                    }
                }

                if (candidate.MajorLevels_Not3.Use)
                {
                    if (candidate.MajorLevels_Not3.Condition == pairinformation.MajorPsyLevels.Condition)
                    {
                        valid = false;
                    }
                }

                //Today Pivots
                if (candidate.TodayPivots.Use)
                {
                    // Same exact-match and three-exclusion scheme as the major levels, applied to
                    // pairinformation.CurrentSR.
                    if (candidate.TodayPivots.Condition != pairinformation.CurrentSR.Condition)
                    {
                        valid = false;
                    }
                }

                //Today Pivots Mid Point
                if (candidate.TodayPivotsMidPoint.Use)
                {
                    // Same side-dependent midpoint bound as for major levels, measured on
                    // CurrentSR.MidRangePct.
                    if (candidate.OrderType == TradePosition.Long)
                    {
                        if (candidate.TodayPivotsMidPoint.Strength > pairinformation.CurrentSR.MidRangePct)
                        {
                            valid = false;
                        }
                    }
                    else
                    {
                        if (candidate.TodayPivotsMidPoint.Strength < pairinformation.CurrentSR.MidRangePct)
                        {
                            valid = false;
                        }
                    }
                }

                //Today Pivots
                if (candidate.TodayPivots_Not1.Use)
                {
                    if (candidate.TodayPivots_Not1.Condition == pairinformation.CurrentSR.Condition)
                    {
                        valid = false;
                    }
                }

                if (candidate.TodayPivots_Not2.Use)
                {
                    if (candidate.TodayPivots_Not2.Condition == pairinformation.CurrentSR.Condition)
                    {
                        valid = false;
                    }
                }

                if (candidate.TodayPivots_Not3.Use)
                {
                    if (candidate.TodayPivots_Not3.Condition == pairinformation.CurrentSR.Condition)
                    {
                        valid = false;
                    }
                }

                //Yesterday Pivots
                if (candidate.YesterdayPivots.Use)
                {
                    // Yesterday's pivots use pairinformation.Pivots with the same exact match,
                    // midpoint bound and three exclusions as above.
                    if (candidate.YesterdayPivots.Condition != pairinformation.Pivots.Condition)
                    {
                        valid = false;
                    }
                }

                //YesterdayPivots Mid Point
                if (candidate.YesterdayPivotsMidPoint.Use)
                {
                    if (candidate.OrderType == TradePosition.Long)
                    {
                        if (candidate.YesterdayPivotsMidPoint.Strength > pairinformation.Pivots.MidRangePct)
                        {
                            valid = false;
                        }
                    }
                    else
                    {
                        if (candidate.YesterdayPivotsMidPoint.Strength < pairinformation.Pivots.MidRangePct)
                        {
                            valid = false;
                        }
                    }
                }

                //Yesterday Pivots
                if (candidate.YesterdayPivots_Not1.Use)
                {
                    if (candidate.YesterdayPivots_Not1.Condition == pairinformation.Pivots.Condition)
                    {
                        valid = false;
                    }
                }

                if (candidate.YesterdayPivots_Not2.Use)
                {
                    if (candidate.YesterdayPivots_Not2.Condition == pairinformation.Pivots.Condition)
                    {
                        valid = false;
                    }
                }

                if (candidate.YesterdayPivots_Not3.Use)
                {
                    if (candidate.YesterdayPivots_Not3.Condition == pairinformation.Pivots.Condition)
                    {
                        valid = false;
                    }
                }

                //RSI
                if (candidate.RSI.Use)
                {
                    // The RSI condition must match. The strength bound runs opposite to the
                    // midpoint filters: a Long needs PercentStrength at or below Strength, a Short
                    // at or above. With Strength 70, a Long fails at 75 and a Short fails at 65.
                    if (candidate.RSI.Pattern != pairinformation.RSI.Condition)
                    {
                        valid = false;
                    }

                    if (candidate.RSI.Strength < pairinformation.RSI.PercentStrength && candidate.OrderType == TradePosition.Long)
                    {
                        valid = false;
                    }
                    else if (candidate.RSI.Strength > pairinformation.RSI.PercentStrength && candidate.OrderType == TradePosition.Short)
                    {
                        valid = false;
                    }
                }

                // The exclusion entries reject a matching RSI condition. They also apply their own
                // Strength as the same side-dependent bound as the positive entry, not its
                // inverse, so each enabled Not entry adds one more ceiling (Long) or floor (Short)
                // on PercentStrength.
                if (candidate.RSI_Not1.Use)
                {
                    if (candidate.RSI_Not1.Pattern == pairinformation.RSI.Condition)
                    {
                        valid = false;
                    }

                    if (candidate.RSI_Not1.Strength < pairinformation.RSI.PercentStrength && candidate.OrderType == TradePosition.Long)
                    {
                        valid = false;
                    }
                    else if (candidate.RSI_Not1.Strength > pairinformation.RSI.PercentStrength && candidate.OrderType == TradePosition.Short)
                    {
                        valid = false;
                    }
                }

                if (candidate.RSI_Not2.Use)
                {
                    if (candidate.RSI_Not2.Pattern == pairinformation.RSI.Condition)
                    {
                        valid = false;
                    }

                    if (candidate.RSI_Not2.Strength < pairinformation.RSI.PercentStrength && candidate.OrderType == TradePosition.Long)
                    {
                        valid = false;
                    }
                    else if (candidate.RSI_Not2.Strength > pairinformation.RSI.PercentStrength && candidate.OrderType == TradePosition.Short)
                    {
                        valid = false;
                    }
                }

                //Stochastic
                if (candidate.Stochastic.Use)
                {
                    // Stochastic filters repeat the RSI scheme on pairinformation.SlowStochastic,
                    // including the same strength bound on the Not entries.
                    if (candidate.Stochastic.Pattern != pairinformation.SlowStochastic.Condition)
                    {
                        valid = false;
                    }

                    if (candidate.Stochastic.Strength < pairinformation.SlowStochastic.PercentStrength && candidate.OrderType == TradePosition.Long)
                    {
                        valid = false;
                    }
                    else if (candidate.Stochastic.Strength > pairinformation.SlowStochastic.PercentStrength && candidate.OrderType == TradePosition.Short)
                    {
                        valid = false;
                    }
                }

                if (candidate.Stochastic_Not1.Use)
                {
                    if (candidate.Stochastic_Not1.Pattern == pairinformation.SlowStochastic.Condition)
                    {
                        valid = false;
                    }

                    if (candidate.Stochastic_Not1.Strength < pairinformation.SlowStochastic.PercentStrength && candidate.OrderType == TradePosition.Long)
                    {
                        valid = false;
                    }
                    else if (candidate.Stochastic_Not1.Strength > pairinformation.SlowStochastic.PercentStrength && candidate.OrderType == TradePosition.Short)
                    {
                        valid = false;
                    }
                }

                if (candidate.Stochastic_Not2.Use)
                {
                    if (candidate.Stochastic_Not2.Pattern == pairinformation.SlowStochastic.Condition)
                    {
                        valid = false;
                    }

                    if (candidate.Stochastic_Not2.Strength < pairinformation.SlowStochastic.PercentStrength && candidate.OrderType == TradePosition.Long)
                    {
                        valid = false;
                    }
                    else if (candidate.Stochastic_Not2.Strength > pairinformation.SlowStochastic.PercentStrength && candidate.OrderType == TradePosition.Short)
                    {
                        valid = false;
                    }
                }

                //Trend Indicator
                if (candidate.Trend.Use)
                {
                    // The Bands pattern must match, and Bands.PercentStrength must reach Strength.
                    // Only the strength shortfall is penalised: Strength 70 against 55 adds 15 to
                    // counter, while a pattern mismatch rejects with no penalty.
                    if (candidate.Trend.Pattern != pairinformation.Bands.Pattern)
                    {
                        valid = false;
                    }

                    if (candidate.Trend.Strength > pairinformation.Bands.PercentStrength)
                    {
                        valid = false;
                        counter += candidate.Trend.Strength - pairinformation.Bands.PercentStrength;
                    }
                }

                //Volume
                if (candidate.Volume.Use)
                {
                    // Volume.Volume is a floor on VolumePct, and the shortfall is penalised: a
                    // floor of 40 against 25 adds 15. Equal values pass.
                    if (candidate.Volume.Volume > pairinformation.VolumePct)
                    {
                        valid = false;
                        counter += candidate.Volume.Volume - pairinformation.VolumePct;
                    }
                }

                //Volume Not1
                if (candidate.Volume_Not1.Use)
                {
                    // Volume_Not1 is a ceiling on VolumePct, and the excess is added to counter:
                    // 80 against a ceiling of 60 adds 20.
                    if (candidate.Volume_Not1.Volume < pairinformation.VolumePct)
                    {
                        valid = false;
                        counter += pairinformation.VolumePct - candidate.Volume_Not1.Volume;
                    }
                }

                //Currency Match
                if (candidate.MatchCurrency.Use)
                {
                    // string.Contains does an ordinal, case-sensitive substring search over the
                    // whole symbol, so a three-letter code matches on either side of the pair.
                    if (!pairinformation.Currency.Contains(candidate.MatchCurrency.Currency))
                    {
                        valid = false;
                    }
                }

                //Currency Not
                if (candidate.NotCurrency.Use)
                {
                    if (pairinformation.Currency.Contains(candidate.NotCurrency.Currency))
                    {
                        valid = false;
                    }
                }

                //Timing Use
                if (candidate.Timing.use)
                {
                    // TimePoint is compared for exact equality: one required time point, then up
                    // to ten excluded ones, each checked independently.
                    if (pairinformation.MarketTime.TimePoint != candidate.Timing.Timing)
                    {
                        valid = false;
                    }
                }

                // Several Not entries holding the same time point exclude it no more than one
                // would.
                if (candidate.Timing_Not1.use)
                {
                    if (pairinformation.MarketTime.TimePoint == candidate.Timing_Not1.Timing)
                    {
                        valid = false;
                    }
                }

                if (candidate.Timing_Not2.use)
                {
                    if (pairinformation.MarketTime.TimePoint == candidate.Timing_Not2.Timing)
                    {
                        valid = false;
                    }
                }

                if (candidate.Timing_Not3.use)
                {
                    if (pairinformation.MarketTime.TimePoint == candidate.Timing_Not3.Timing)
                    {
                        valid = false;
                    }
                }

                if (candidate.Timing_Not4.use)
                {
                    if (pairinformation.MarketTime.TimePoint == candidate.Timing_Not4.Timing)
                    {
                        valid = false;
                    }
                }

                if (candidate.Timing_Not5.use)
                {
                    if (pairinformation.MarketTime.TimePoint == candidate.Timing_Not5.Timing)
                    {
                        valid = false;
                    }
                }

                if (candidate.Timing_Not6.use)
                {
                    if (pairinformation.MarketTime.TimePoint == candidate.Timing_Not6.Timing)
                    {
                        valid = false;
                    }
                }

                if (candidate.Timing_Not7.use)
                {
                    if (pairinformation.MarketTime.TimePoint == candidate.Timing_Not7.Timing)
                    {
                        valid = false;
                    }
                }

                if (candidate.Timing_Not8.use)
                {
                    if (pairinformation.MarketTime.TimePoint == candidate.Timing_Not8.Timing)
                    {
                        valid = false;
                    }
                }

                if (candidate.Timing_Not9.use)
                {
                    if (pairinformation.MarketTime.TimePoint == candidate.Timing_Not9.Timing)
                    {
                        valid = false;
                    }
                }

                if (candidate.Timing_Not10.use)
                {
                    if (pairinformation.MarketTime.TimePoint == candidate.Timing_Not10.Timing)
                    {
                        valid = false;
                    }
                }

                //Anchor Time Frame Indicator
                if (candidate.Anchor.Use)
                {
                    // The anchor chart must show the configured pattern with PercentStrength at or
                    // above Strength; neither failure adds to counter.
                    if (candidate.Anchor.Pattern != pairinformation.AnchorChart.Pattern)
                    {
                        valid = false;
                    }

                    if (candidate.Anchor.Strength > pairinformation.AnchorChart.PercentStrength)
                    {
                        valid = false;
                    }
                }

                //Anchor Not Time Frame Indicator
                if (candidate.Anchor_Not.Use)
                {
                    // The anchor exclusion is conditional: a matching pattern rejects only when
                    // its PercentStrength exceeds Anchor_Not.Strength, so a weak match is
                    // tolerated. Strength 50 rejects a matching pattern at 60 but not at 50.
                    if (candidate.Anchor_Not.Pattern == pairinformation.AnchorChart.Pattern)
                    {
                        if (candidate.Anchor_Not.Strength < pairinformation.AnchorChart.PercentStrength)
                        {
                            valid = false;
                        }
                    }
                }

                //Obey Candle
                if (account.Settings.ObeyCandle)
                {
                    // Account-wide rule, applied to every candidate when enabled. A Long needs
                    // Bars[0] to close strictly above its open and a Short strictly below, so a
                    // bar with Close equal to Open rejects both sides. Each rejection adds 20.
                    if (candidate.OrderType == TradePosition.Long)
                    {
                        if (pairinformation.Bars[0].Close <= pairinformation.Bars[0].Open)
                        {
                            valid = false;
                            counter += 20;
                        }
                    }
                    else
                    {
                        if (pairinformation.Bars[0].Close >= pairinformation.Bars[0].Open)
                        {
                            valid = false;
                            counter += 20;
                        }
                    }
                }

                //Global Momemtum
                // Substring(0, 3) and Substring(3, 3) need a Currency of at least six characters,
                // otherwise ArgumentOutOfRangeException is thrown. The first three characters are
                // read as the base and the next three as the quote, compared ordinally and
                // case-sensitively. Each listed currency is checked on its own, so EURUSD faces
                // both the EUR base rule and the USD quote rule, and codes not listed add no
                // check.
                if (pairinformation.Currency.Substring(0, 3) == "USD")
                {
                    // Base-currency rule: a Long needs the currency's global strength not negative
                    // and a Short needs it not positive, so zero never rejects. Only the Long
                    // rejection is penalised; a Short rejected here adds nothing to counter.
                    if (global.USD.Strength < 0 && candidate.OrderType == TradePosition.Long)
                    {
                        valid = false;
                        counter += 20;
                    }
                    else if (global.USD.Strength > 0 && candidate.OrderType == TradePosition.Short)
                    {
                        valid = false;
                    }
                }
                else if (pairinformation.Currency.Substring(3, 3) == "USD")
                {
                    // The quote-currency rule reverses the signs: a Long is rejected when the
                    // strength is positive, a Short when it is negative, and both rejections add
                    // 20.
                    if (global.USD.Strength > 0 && candidate.OrderType == TradePosition.Long)
                    {
                        valid = false;
                        counter += 20;
                    }
                    else if (global.USD.Strength < 0 && candidate.OrderType == TradePosition.Short)
                    {
                        valid = false;
                        counter += 20;
                    }
                }

                // The same base and quote rules repeat for EUR, GBP, CHF, JPY, AUD, CAD and NZD.
                // As independent ifs, they check GBPJPY once as GBP base and once as JPY quote,
                // and penalties add up: a Long with GBP at -1 and JPY at +2 gets 40.
                if (pairinformation.Currency.Substring(0, 3) == "EUR")
                {
                    if (global.EUR.Strength < 0 && candidate.OrderType == TradePosition.Long)
                    {
                        valid = false;
                        counter += 20;
                    }
                    else if (global.EUR.Strength > 0 && candidate.OrderType == TradePosition.Short)
                    {
                        valid = false;
                    }
                }
                else if (pairinformation.Currency.Substring(3, 3) == "EUR")
                {
                    if (global.EUR.Strength > 0 && candidate.OrderType == TradePosition.Long)
                    {
                        valid = false;
                        counter += 20;
                    }
                    else if (global.EUR.Strength < 0 && candidate.OrderType == TradePosition.Short)
                    {
                        valid = false;
                        counter += 20;
                    }
                }

                if (pairinformation.Currency.Substring(0, 3) == "GBP")
                {
                    if (global.GBP.Strength < 0 && candidate.OrderType == TradePosition.Long)
                    {
                        valid = false;
                        counter += 20;
                    }
                    else if (global.GBP.Strength > 0 && candidate.OrderType == TradePosition.Short)
                    {
                        valid = false;
                    }
                }
                else if (pairinformation.Currency.Substring(3, 3) == "GBP")
                {
                    if (global.GBP.Strength > 0 && candidate.OrderType == TradePosition.Long)
                    {
                        valid = false;
                        counter += 20;
                    }
                    else if (global.GBP.Strength < 0 && candidate.OrderType == TradePosition.Short)
                    {
                        valid = false;
                        counter += 20;
                    }
                }

                if (pairinformation.Currency.Substring(0, 3) == "CHF")
                {
                    if (global.CHF.Strength < 0 && candidate.OrderType == TradePosition.Long)
                    {
                        valid = false;
                        counter += 20;
                    }
                    else if (global.CHF.Strength > 0 && candidate.OrderType == TradePosition.Short)
                    {
                        valid = false;
                    }
                }
                else if (pairinformation.Currency.Substring(3, 3) == "CHF")
                {
                    if (global.CHF.Strength > 0 && candidate.OrderType == TradePosition.Long)
                    {
                        valid = false;
                        counter += 20;
                    }
                    else if (global.CHF.Strength < 0 && candidate.OrderType == TradePosition.Short)
                    {
                        valid = false;
                        counter += 20;
                    }
                }

                if (pairinformation.Currency.Substring(0, 3) == "JPY")
                {
                    if (global.JPY.Strength < 0 && candidate.OrderType == TradePosition.Long)
                    {
                        valid = false;
                        counter += 20;
                    }
                    else if (global.JPY.Strength > 0 && candidate.OrderType == TradePosition.Short)
                    {
                        valid = false;
                    }
                }
                else if (pairinformation.Currency.Substring(3, 3) == "JPY")
                {
                    if (global.JPY.Strength > 0 && candidate.OrderType == TradePosition.Long)
                    {
                        valid = false;
                        counter += 20;
                    }
                    else if (global.JPY.Strength < 0 && candidate.OrderType == TradePosition.Short)
                    {
                        valid = false;
                        counter += 20;
                    }
                }

                if (pairinformation.Currency.Substring(0, 3) == "AUD")
                {
                    if (global.AUD.Strength < 0 && candidate.OrderType == TradePosition.Long)
                    {
                        valid = false;
                        counter += 20;
                    }
                    else if (global.AUD.Strength > 0 && candidate.OrderType == TradePosition.Short)
                    {
                        valid = false;
                    }
                }
                else if (pairinformation.Currency.Substring(3, 3) == "AUD")
                {
                    if (global.AUD.Strength > 0 && candidate.OrderType == TradePosition.Long)
                    {
                        valid = false;
                        counter += 20;
                    }
                    else if (global.AUD.Strength < 0 && candidate.OrderType == TradePosition.Short)
                    {
                        valid = false;
                        counter += 20;
                    }
                }

                if (pairinformation.Currency.Substring(0, 3) == "CAD")
                {
                    if (global.CAD.Strength < 0 && candidate.OrderType == TradePosition.Long)
                    {
                        valid = false;
                        counter += 20;
                    }
                    else if (global.CAD.Strength > 0 && candidate.OrderType == TradePosition.Short)
                    {
                        valid = false;
                    }
                }
                else if (pairinformation.Currency.Substring(3, 3) == "CAD")
                {
                    if (global.CAD.Strength > 0 && candidate.OrderType == TradePosition.Long)
                    {
                        valid = false;
                        counter += 20;
                    }
                    else if (global.CAD.Strength < 0 && candidate.OrderType == TradePosition.Short)
                    {
                        valid = false;
                        counter += 20;
                    }
                }

                if (pairinformation.Currency.Substring(0, 3) == "NZD")
                {
                    if (global.NZD.Strength < 0 && candidate.OrderType == TradePosition.Long)
                    {
                        valid = false;
                        counter += 20;
                    }
                    else if (global.NZD.Strength > 0 && candidate.OrderType == TradePosition.Short)
                    {
                        valid = false;
                    }
                }
                else if (pairinformation.Currency.Substring(3, 3) == "NZD")
                {
                    if (global.NZD.Strength > 0 && candidate.OrderType == TradePosition.Long)
                    {
                        valid = false;
                        counter += 20;
                    }
                    else if (global.NZD.Strength < 0 && candidate.OrderType == TradePosition.Short)
                    {
                        valid = false;
                        counter += 20;
                    }
                }

                // Every filter above runs even after valid is cleared, so counter holds the sum of
                // all penalties a failing candidate incurred, not just the first.
                if (valid)
                {
                    pos = candidate.OrderType;
                    rule = candidate;

                    // While decision.Action is still None, a passing candidate is taken whatever
                    // its weight, which also overrides any fallback entry recorded below. Once a
                    // non-None action is held, a later passer replaces it only with a strictly
                    // greater TradeStrengthWeight, and ties keep the earlier rule.
                    if (decision.Action == TradeAction.None)
                    {
                        // Probability takes pass, which stays 0 in this method, so a chosen
                        // passing rule is reported with Probability 0.
                        decision.Probability = pass;
                        decision.Strength = candidate.TradeStrengthWeight;
                        decision.Action = candidate.Action;
                        decision.Rule = candidate;
                    }
                    else
                    {
                        if (decision.Strength < candidate.TradeStrengthWeight)
                        {
                            decision.Probability = pass;
                            decision.Strength = candidate.TradeStrengthWeight;
                            decision.Action = candidate.Action;
                            decision.Rule = candidate;
                        }
                    }
                }
                else
                {
                    // Fallback for failing candidates, used only while decision.Action is None. A
                    // failing rule is recorded with Action None when it outweighs the stored
                    // Strength and its score pass - counter beats the stored Probability. Since
                    // pass is 0, the score is minus the penalty: a rule failing by 15 scores -15,
                    // beating a stored -40 but not a stored 0.
                    if (decision.Action == TradeAction.None)
                    {
                        if (decision.Strength < candidate.TradeStrengthWeight)
                        {
                            if (pass - counter > decision.Probability)
                            {
                                decision.Probability = pass - counter;
                                decision.Strength = candidate.TradeStrengthWeight;
                                decision.Action = TradeAction.None;
                                decision.Rule = candidate;
                            }
                        }
                    }
                }
            }


            // The result is either a passing rule with the strongest weight and its own Action, a
            // penalised near-miss with Action None, or the placeholder rule with Action None.
            return decision;
        }
    }
}
