/*
 * Turns price bars, indexed with 0 as the newest bar and higher indices going back in time, into
 * trading readings: slow stochastic and RSI series with divergence and overbought/oversold calls,
 * three kinds of support and resistance levels (daily pivots, swing levels, round numbers),
 * Bollinger bands and moving averages, a news score, market session timing and per-currency
 * momentum. Both oscillators pass their series to GetHighLowSeries, which walks from an older
 * index toward 0 collecting swing highs and lows, and then judge divergence from those swings with
 * the same rules. The three level finders share one set of cross, warning and retracement tests,
 * sized in average bars that PipVal converts from pips to price. The rest are stateless converters
 * between strings, enums, pips and times; the class has no fields except a constant, so no call
 * depends on another having run first.
 */
using System;
using System.Collections.Generic;


namespace ValneNor
{
    public class Logic
    {
        /// <summary>
        /// Points taken off a news item for each whole hour since its release in GetFundamentals:
        /// the weight is 100 minus hours times 10, so an item released 3 hours ago weighs 70 and
        /// one 10 or more hours old weighs 0.
        /// </summary>
        public const int UNIV_PIP_UNIT = 10;


        /// <summary>
        /// Builds a 14-bar slow stochastic from bars, reads its swing points and labels the chart
        /// as a divergence, overbought, oversold or none, with a matching direction and
        /// probability. GetHighLowSeries is called with lookback 100 on SlowK and reads SlowK[101],
        /// so bars needs at least 103 entries.
        /// </summary>
        public static SlowStochDataSet SlowStochastic(Bar[] bars)
        {
            // KPeriod is the raw %K window; KLimit and DPeriod are the two 3-value smoothing
            // passes that turn %K into SlowK and then SlowD.
            int KPeriod = 14;
            int KLimit = 3;
            int DPeriod = 3;

            SlowStochDataSet ss = new SlowStochDataSet();

            // At most 325 values are computed; with fewer bars the count drops to one less than
            // the bar count, and the window loop below then stays inside the array.
            int nLookback = 325;
            if (bars.Length < 325) nLookback = bars.Length - 1;

            // One %K per bar; the loop never fills the last KPeriod slots, so they stay zero, and
            // those zeros also enter the two moving averages for the oldest values.
            double[] KValues = new double[nLookback];

            #region "Calculate the Slow Stochastic"
            // Each %K compares bar i's close with the highest High and lowest Low of bars i to
            // i+13, that is the bar itself and the 13 older ones.
            for (int i = 0; i < nLookback - KPeriod; i++)
            {
                int LookbackEnd = i + KPeriod;
                // The search starts at 0 for the maximum and at double.MaxValue for the minimum,
                // so any positive High and any Low replace them on the first bar of the window.
                double highestclosevalue = 00.0;
                double lowestclosevalue = double.MaxValue;
                for (int j = i; j < LookbackEnd; j++)
                {
                    if (bars[j].High > highestclosevalue) highestclosevalue = bars[j].High;
                    if (bars[j].Low < lowestclosevalue) lowestclosevalue = bars[j].Low;

                }
                // Example: highs up to 1.2100, lows down to 1.2000 and a close of 1.2075 give 100
                // * 0.0075 / 0.0100 = 75, so %K runs from 0 at the window low to 100 at the window
                // high.
                KValues[i] = 100 * ((bars[i].Close - lowestclosevalue) / (highestclosevalue - lowestclosevalue));

            }

            // SlowK[d] is the mean of KValues[d..d+2] and SlowD[d] the mean of SlowK[d..d+2];
            // GetMovingAverage leaves its last period-1 entries at zero.
            ss.SlowK = Logic.GetMovingAverage(KLimit, KValues);
            ss.SlowD = Logic.GetMovingAverage(DPeriod, ss.SlowK);
            #endregion



            #region "Look for divergences"

            // Strength is the newest SlowK, truncated toward zero to an int.
            ss.PercentStrength = (int)ss.SlowK[0];




            // Counters of confirmed bullish and bearish divergences; only whether each is above
            // zero matters below.
            int nPositiveData = 0;
            int nNegativeData = 0;

            //- Determine the stochastics chart trendline
            LocalHighLowSeries Trendline = Logic.GetHighLowSeries(ss.SlowK, 100, 15);

            //- Determine the local high low divergence patterns
            StochasticPattern Sp = StochasticPattern.None;

            // The swing lists run oldest to newest, so this walks back from the most recent swing
            // low, comparing each with the one before it. Only an unbroken run of rising lows
            // ending at the newest one counts: the first pair that does not rise ends the scan.
            for (int i = Trendline.LowValues.Length - 1; i > 0; i--)
            {
                // Only lows in the lower half of the 0 to 100 scale take part; the first low above
                // 50 stops the scan.
                if (Trendline.LowValues[i] > 50) break;
                // A bullish divergence needs the oscillator low to rise by more than 3 points
                // while the close at that bar is lower than at the earlier low. Example: lows of
                // 22 at bar 40 and 30 at bar 12, with closes 1.2000 and 1.1950, count one
                // divergence.
                if (Trendline.LowValues[i] > Trendline.LowValues[i - 1] + 3)
                {
                    // LowIndices are positions in SlowK, and they line up with bar indices because
                    // SlowK[d] is built from bars starting at d.
                    if (bars[Trendline.LowIndices[i]].Close < bars[Trendline.LowIndices[i - 1]].Close)
                    {
                        //- Make sure were not on the current bar
                        if (Trendline.LowIndices[i] != 0)
                            nPositiveData++;
                    }
                }
                else
                {
                    break;
                }
            }

            //- Check for bullish divergences

            if (nPositiveData > 0)
                Sp = StochasticPattern.Bullish_Divergence;
            else
            {
                //- Now look for local top divergences
                for (int i = Trendline.HighValues.Length - 1; i > 0; i--)
                {
                    // The bearish scan mirrors the bullish one and runs only when no bullish
                    // divergence was found: highs must sit at 50 or above, each must fall more
                    // than 3 points below the previous one, and the close at the newer high must
                    // be above the close at the older one.
                    if (Trendline.HighValues[i] < 50) break;
                    if (Trendline.HighValues[i] < Trendline.HighValues[i - 1] - 3)
                    {
                        if (bars[Trendline.HighIndices[i]].Close > bars[Trendline.HighIndices[i - 1]].Close)
                        {
                            //- Make sure were not on the current bar
                            if (Trendline.HighIndices[i] != 0)
                                nNegativeData++;
                        }
                    }
                    else
                    {
                        break;
                    }
                }
            }

            //- Check for bearish divergences
            if (nNegativeData > 0)
                Sp = StochasticPattern.Bearish_Divergence;

            //- Determine Fallback
            //- These occur if there are no divergences
            if (Sp == StochasticPattern.None)
            {
                //- No Divergences, check for overbought or oversold conditions
                if (ss.SlowK[0] > 80) Sp = StochasticPattern.Overbought;
                // The 80 and 20 thresholds apply only when no divergence was found, so a
                // divergence label takes precedence over an extreme reading.
                if (ss.SlowK[0] < 20) Sp = StochasticPattern.Oversold;
            }

            //- Determine percent probability
            if (!(Sp == StochasticPattern.None))
            {
                // idiff is how far the newest SlowK sits below the 50 midline; a negative value
                // means above it. When no pattern was found this block is skipped and
                // PercentProbability is not assigned here.
                double idiff = 50 - ss.SlowK[0];

                // Above the midline a bullish divergence scores 100; any other pattern scores 100
                // - (int)((100 - 2 * (K - 50)) * 0.9). Example: an overbought K of 85 gives 100 -
                // (int)(30 * 0.9) = 100 - 27 = 73.
                if (idiff < 0)
                {
                    if (Sp == StochasticPattern.Bullish_Divergence)
                        ss.PercentProbability = 100;
                    else
                        ss.PercentProbability = 100 - (int)((100 - (idiff * -2)) * 0.90);
                }
                else
                {
                    // At or below the midline a bearish divergence scores 100 and the rest use the
                    // mirrored formula. Example: an oversold K of 10 gives idiff 40, so 100 -
                    // (int)((100 - 80) * 0.9) = 100 - 18 = 82.
                    if (Sp == StochasticPattern.Bearish_Divergence)
                        ss.PercentProbability = 100;
                    else
                        ss.PercentProbability = 100 - (int)((100 - (idiff * 2)) * 0.90);
                }
            }

            #endregion


            //- Pass through the Trendline
            ss.Condition = Sp;
            // The swing values and their SlowK indices go into the result so callers see the
            // points that drove the divergence test.
            ss.LocalHigh = Trendline.HighValues;
            ss.LocalLow = Trendline.LowValues;
            ss.HighBars = Trendline.HighIndices;
            ss.LowBars = Trendline.LowIndices;


            //- Determine Direction
            if (Sp == StochasticPattern.Bearish_Divergence)
                ss.ChartDirection = Direction.Bear;
            else if (Sp == StochasticPattern.Bullish_Divergence)
                ss.ChartDirection = Direction.Bull;
            else if (Sp == StochasticPattern.Overbought)
                ss.ChartDirection = Direction.Bear;
            else if (Sp == StochasticPattern.Oversold)
                ss.ChartDirection = Direction.Bull;
            else
                ss.ChartDirection = ValneNor.Direction.Even;


            return ss;
        }


        /// <summary>
        /// Computes a 14-period RSI from bar bodies (Close minus Open of each bar, not
        /// close-to-close changes) with Wilder smoothing, then runs the same swing divergence and
        /// extreme tests as SlowStochastic, with 70 and 30 as the extremes. Unlike SlowStochastic,
        /// the 325-value lookback is fixed, so the seed window reads bars up to index 323 and needs
        /// at least 324 bars.
        /// </summary>
        public static RSIDataSet RSI(Bar[] bars)
        {

            int nRSIPeriod = 14;
            int nLookback = 325;
            // Index 310 is the oldest RSI computed; its seed uses bars 310 to 323, and RSI slots
            // 311 to 324 stay zero.
            int nRelativeStart = nLookback - nRSIPeriod - 1;
            double AUp = 0;
            double ADown = 0;
            double[] RSI = new double[nLookback];

            // Walks from old to new because each smoothed average depends on the one computed for
            // the next older bar, carried in AUp and ADown.
            for (int i = nRelativeStart; i >= 0; i--)
            {
                //===== Calcuate the change from current price (1) to prior (0)
                double Up = 0;
                double Down = 0;
                double sUp = 0;
                double sDown = 0;

                // The oldest point is seeded with plain averages of the 14 up and down bodies; a
                // bar whose Open equals its Close adds zero to the up sum.
                if (i == nRelativeStart)
                {
                    for (int j = i; j < i + nRSIPeriod; j++)
                    {
                        if (bars[j].Open > bars[j].Close)

                            Down += bars[j].Open - bars[j].Close;
                        else
                            Up += bars[j].Close - bars[j].Open;
                    }

                    sUp = Up / nRSIPeriod;
                    sDown = Down / nRSIPeriod;
                }

                else
                {
                    double d1 = 0;
                    double d2 = 0;

                    if (bars[i].Open > bars[i].Close) d2 = bars[i].Open - bars[i].Close; else d1 = bars[i].Close - bars[i].Open;
                    // Wilder smoothing: new average = (previous * 13 + this bar's move) / 14.
                    // Example: a previous up average of 0.0006 and a 0.0020 up body give (0.0078 +
                    // 0.0020) / 14 = 0.0007.
                    sUp = ((AUp * (nRSIPeriod - 1)) + d1) / nRSIPeriod;
                    sDown = ((ADown * (nRSIPeriod - 1)) + d2) / nRSIPeriod;

                }

                // Both the seed and the smoothing step store their result here, so the next, newer
                // bar always builds on the one just computed.
                AUp = sUp;
                ADown = sDown;


                // RSI = 100 - 100 / (1 + up / down). Example: averages of 0.0006 up and 0.0003
                // down give a ratio of 2 and an RSI of 66.7. With a zero down average and a
                // positive up average the ratio is positive infinity in double arithmetic and the
                // RSI comes out at 100.
                RSI[i] = 100 - (100 / (1 + (sUp / sDown)));
            }

            //- Save data to series

            RSIDataSet RS = new RSIDataSet();
            RS.RSI = RSI;
            // Strength is the newest RSI truncated to an int.
            RS.PercentStrength = (int)RSI[0];


            #region "Check for overbought/oversold conditions."

            // Swing search over RSI values back from index 100 with a 15-point tolerance, the same
            // settings the stochastic uses.
            LocalHighLowSeries Trendline = Logic.GetHighLowSeries(RSI, 100, 15);

            int nPositiveData = 0;
            int nNegativeData = 0;

            StochasticPattern Sp = StochasticPattern.None;

            //- Look for local lows (oversold) thats rise in RSI while price continues

            for (int i = Trendline.LowValues.Length - 1; i > 0; i--)
            {
                // Same rules as the stochastic scan: consecutive rising lows at or below 50, each
                // more than 3 points above the previous while the close made a lower low, and not
                // at bar 0.
                if (Trendline.LowValues[i] > 50) break;
                if (Trendline.LowValues[i] > Trendline.LowValues[i - 1] + 3)
                {
                    if (bars[Trendline.LowIndices[i]].Close < bars[Trendline.LowIndices[i - 1]].Close)
                    {
                        //- Make sure were not on the current bar
                        if (Trendline.LowIndices[i] != 0)
                            nPositiveData++;
                    }
                }
                else
                {
                    break;
                }
            }

            //- Check for bullish divergences

            if (nPositiveData > 0)
                Sp = StochasticPattern.Bullish_Divergence;
            else
            {
                //- Now look for local top divergences
                for (int i = Trendline.HighValues.Length - 1; i > 0; i--)
                {
                    // Mirror of the low scan for highs at or above 50 that fall more than 3 points
                    // while the close makes a higher high; it runs only when no bullish divergence
                    // was found.
                    if (Trendline.HighValues[i] < 50) break;

                    if (Trendline.HighValues[i] < Trendline.HighValues[i - 1] - 3)
                    {
                        if (bars[Trendline.HighIndices[i]].Close > bars[Trendline.HighIndices[i - 1]].Close)
                        {
                            //- Make sure were not on the current bar
                            if (Trendline.HighIndices[i] != 0)
                                nNegativeData++;
                        }
                    }
                    else
                    {
                        break;
                    }
                }
            }

            //- Check for bearish divergences RSI
            if (nNegativeData > 0)
                Sp = StochasticPattern.Bearish_Divergence;

            //- Determine Fallback
            //- These occur if there are no divergences
            if (Sp == StochasticPattern.None)
            {
                //- No Divergences, check for overbought or oversold conditions
                if (RSI[0] > 70) Sp = StochasticPattern.Overbought;
                // 70 and 30 are the extremes here; PercentProbability is set to 0 in this branch,
                // and if an extreme was just found the block below replaces that 0.
                if (RSI[0] < 30) Sp = StochasticPattern.Oversold;
                RS.PercentProbability = 0;
            }


            //- Determine percent probability
            if (!(Sp == StochasticPattern.None))
            {
                // Same scoring as the stochastic. Example: an overbought RSI of 75 gives idiff
                // -25, so 100 - (int)((100 - 50) * 0.9) = 55.
                double idiff = 50 - RSI[0];

                if (idiff < 0)
                {
                    if (Sp == StochasticPattern.Bullish_Divergence)
                        RS.PercentProbability = 100;
                    else
                        RS.PercentProbability = 100 - (int)((100 - (idiff * -2)) * 0.90);
                }
                else
                {
                    if (Sp == StochasticPattern.Bearish_Divergence)
                        RS.PercentProbability = 100;
                    else
                        RS.PercentProbability = 100 - (int)((100 - (idiff * 2)) * 0.90);
                }
            }

            #endregion

            //- Pass through the Trendline
            RS.Condition = Sp;
            // The RSI swings and their indices go into the result alongside the condition they
            // produced.
            RS.LocalHigh = Trendline.HighValues;
            RS.LocalLow = Trendline.LowValues;
            RS.HighBars = Trendline.HighIndices;
            RS.LowBars = Trendline.LowIndices;


            //- Determine Direction
            if (Sp == StochasticPattern.Bearish_Divergence)
                RS.ChartDirection = Direction.Bear;
            else if (Sp == StochasticPattern.Bullish_Divergence)
                RS.ChartDirection = Direction.Bull;
            else if (Sp == StochasticPattern.Overbought)
                RS.ChartDirection = Direction.Bear;
            else if (Sp == StochasticPattern.Oversold)
                RS.ChartDirection = Direction.Bull;
            else
                RS.ChartDirection = ValneNor.Direction.Even;

            return RS;
        }



        /// <summary>
        /// Computes daily floor pivots from the high, low and close held in pairinformation.Pivots
        /// and classifies the newest bar's close against them as a cross, a warning near a level,
        /// or a retracement, with a direction and probability in the returned Signal. Distances are
        /// measured in average bars converted to price by PipVal; the retracement tests read
        /// barsold[2], so at least three bars are needed.
        /// </summary>
        public static PivotPoints GetPivotPoints(ref PairInformation pairinformation)
        {

            //--- Generate R1,R2,R3 and S1,S2,S3 pivot points using a Day by Day data set

            //==== Setup References
            PivotPoints q = pairinformation.Pivots;
            Bar[] barsold = pairinformation.Bars;

            //==== Data Copy
            int nBarLeadIn = 1; //- Controls lead in offset for calculations
            Bar[] Data = new Bar[barsold.Length - nBarLeadIn];
            for (int i = nBarLeadIn; i < Data.Length; i++)
                Data[i - nBarLeadIn] = barsold[i];


            //==== Inner Variables

            PivotPoints pbuf = new PivotPoints();
            PivotSignal sig = new PivotSignal();


            // P is the typical price of the reference period. Example: high 1.2100, low 1.2000 and
            // close 1.2060 give P 1.20533, R1 1.21067, S1 1.20067, R2 1.21533, S2 1.19533, R3
            // 1.22533 and S3 1.18533.
            double close = (q.High + q.Low + q.Close) / 3;

            pbuf.P = close;
            pbuf.R1 = (close * 2) - q.Low;
            pbuf.S1 = (close * 2) - q.High;
            // R2 and S2 sit one full high-low range from P and R3 and S3 two ranges, because R1 -
            // S1 equals High - Low.
            pbuf.R2 = close - pbuf.S1 + pbuf.R1;
            pbuf.S2 = close - (pbuf.R1 - pbuf.S1);
            pbuf.R3 = close - pbuf.S2 + pbuf.R2;
            pbuf.S3 = close - (pbuf.R2 - pbuf.S2);

            // The inputs are carried into the result so it holds both the levels and the data they
            // came from.
            pbuf.High = q.High;
            pbuf.Low = q.Low;
            pbuf.Close = q.Close;
            pbuf.Price = q.Price;
            pbuf.CurrentHigh = q.CurrentHigh;
            pbuf.CurrentLow = q.CurrentLow;

            // Condition Mid, direction Even and probability 0 stand unless one of the tests below
            // matches.
            pbuf.PType = PivotType.Daily;
            pbuf.Condition = PivotCondition.Mid;

            sig.Percentprobability = 00;
            sig.MarketDirection = Direction.Even;


            // One average bar in price units: AverageBarSize is truncated to whole pips before
            // PipVal converts it. Example: 12.7 becomes 12 pips, 0.0012 for a price below 50.
            double percentRangeExt = Logic.PipVal(barsold[0].Close, (int)(pairinformation.AverageBarSize * 1.0));

            // Cross scores measure how far the close has gone past a level as a percentage of 2.66
            // average bars. Example: a close of 1.2110 over R1 1.21067 with a 0.0012 bar gives
            // 0.00033 / 0.003192 * 100, truncated to 10. Scores are capped at 100 just below, with
            // no lower bound.
            int cp1 = (int)(((barsold[0].Close - pbuf.R1) / (percentRangeExt * 2.66)) * 100);
            int cp2 = (int)(((barsold[0].Close - pbuf.R2) / (percentRangeExt * 2.66)) * 100);
            int cp3 = (int)(((barsold[0].Close - pbuf.R3) / (percentRangeExt * 2.66)) * 100);
            int cs1 = (int)(((pbuf.S1 - barsold[0].Close) / (percentRangeExt * 2.66)) * 100);
            int cs2 = (int)(((pbuf.S2 - barsold[0].Close) / (percentRangeExt * 2.66)) * 100);
            int cs3 = (int)(((pbuf.S3 - barsold[0].Close) / (percentRangeExt * 2.66)) * 100);

            if (cp1 > 100) cp1 = 100;
            if (cp2 > 100) cp2 = 100;
            if (cp3 > 100) cp3 = 100;

            if (cs1 > 100) cs1 = 100;
            if (cs2 > 100) cs2 = 100;
            if (cs3 > 100) cs3 = 100;

            #region "Price Trail 1, cross and breach points"

            // The resistance tests run in rising order and each overwrites the last, so the
            // highest level crossed decides the condition and score; the support tests after them
            // work the same way downward.
            if (barsold[0].Close > pbuf.R1)
            {
                pbuf.Condition = PivotCondition.R1_Cross; sig.MarketDirection = Direction.Bull;
                sig.Percentprobability = cp1;
            }
            if (barsold[0].Close > pbuf.R2)
            {
                pbuf.Condition = PivotCondition.R2_Cross; sig.MarketDirection = Direction.Bull;
                sig.Percentprobability = cp2;
            }
            if (barsold[0].Close > pbuf.R3)
            {
                pbuf.Condition = PivotCondition.R3_Cross; sig.MarketDirection = Direction.Bull;
                sig.Percentprobability = cp3;
            }


            if (barsold[0].Close < pbuf.S1)
            {
                pbuf.Condition = PivotCondition.S1_Cross; sig.MarketDirection = Direction.Bear;
                sig.Percentprobability = cs1;
            }
            if (barsold[0].Close < pbuf.S2)
            {
                pbuf.Condition = PivotCondition.S2_Cross; sig.MarketDirection = Direction.Bear;
                sig.Percentprobability = cs2;
            }
            if (barsold[0].Close < pbuf.S3)
            {
                pbuf.Condition = PivotCondition.S3_Cross; sig.MarketDirection = Direction.Bear;
                sig.Percentprobability = cs3;
            }

            #endregion
            #region "Warnings"

            // A warning means the close is still short of a level but within one average bar of
            // it; it replaces any cross condition but leaves the signal's direction and
            // probability as they were. R2 and R3 warnings also need the levels in rising order,
            // and the support warnings, checked last, take precedence over resistance ones.
            if (barsold[0].Close < pbuf.R1 && barsold[0].Close + percentRangeExt > pbuf.R1) pbuf.Condition = PivotCondition.R1_Warning;
            if (barsold[0].Close < pbuf.R2 && barsold[0].Close + percentRangeExt > pbuf.R2 && pbuf.R2 > pbuf.R1) pbuf.Condition = PivotCondition.R2_Warning;
            if (barsold[0].Close < pbuf.R3 && barsold[0].Close + percentRangeExt > pbuf.R3 && pbuf.R3 > pbuf.R2) pbuf.Condition = PivotCondition.R3_Warning;

            if (barsold[0].Close > pbuf.S1 && barsold[0].Close - percentRangeExt < pbuf.S1) pbuf.Condition = PivotCondition.S1_Warning;
            if (barsold[0].Close > pbuf.S2 && barsold[0].Close - percentRangeExt < pbuf.S2 && pbuf.S2 < pbuf.S1) pbuf.Condition = PivotCondition.S2_Warning;
            if (barsold[0].Close > pbuf.S3 && barsold[0].Close - percentRangeExt < pbuf.S3 && pbuf.S3 < pbuf.S2) pbuf.Condition = PivotCondition.S3_Warning;

            #endregion
            #region "Retracement levels"

            // Retracement scores give how far the close has come back from a level toward P, as a
            // percentage of that distance divided by 1.66. Example: P 1.20533, S1 1.20067 and a
            // close of 1.2020 give 0.00133 / 0.002807 * 100 = 47. They are not capped.
            int cr1 = (int)(((barsold[0].Close - pbuf.S1) / ((pbuf.P - pbuf.S1) / 1.66)) * 100);
            int cr2 = (int)(((barsold[0].Close - pbuf.S2) / ((pbuf.P - pbuf.S2) / 1.66)) * 100);
            int cr3 = (int)(((barsold[0].Close - pbuf.S3) / ((pbuf.P - pbuf.S3) / 1.66)) * 100);

            int ss1 = (int)(((pbuf.R1 - barsold[0].Close) / ((pbuf.R1 - pbuf.P) / 1.66)) * 100);
            int ss2 = (int)(((pbuf.R2 - barsold[0].Close) / ((pbuf.R2 - pbuf.P) / 1.66)) * 100);
            int ss3 = (int)(((pbuf.R3 - barsold[0].Close) / ((pbuf.R3 - pbuf.P) / 1.66)) * 100);


            // A resistance retracement needs the bar two back to have traded above the level while
            // the newest bar opened and closed under it; these tests read the levels in q, the
            // pivots passed in, not pbuf. A match sets Bear with the matching ss score, and later
            // matches overwrite earlier ones.
            if (barsold[2].High > q.R1 && barsold[0].Open < q.R1 && barsold[0].Close < q.R1)
            {
                pbuf.Condition = PivotCondition.R1_Retrace;
                sig.MarketDirection = Direction.Bear;
                sig.Percentprobability = ss1;
            }
            if (barsold[2].High > q.R2 && barsold[0].Open < q.R2 && barsold[0].Close < q.R2)
            {
                pbuf.Condition = PivotCondition.R2_Retrace;
                sig.MarketDirection = Direction.Bear;
                sig.Percentprobability = ss2;
            }
            if (barsold[2].High > q.R3 && barsold[0].Open < q.R3 && barsold[0].Close < q.R3)
            {
                pbuf.Condition = PivotCondition.R3_Retrace;
                sig.MarketDirection = Direction.Bear;
                sig.Percentprobability = ss3;
            }

            // Support retracements mirror this upward and are checked last, so they override any
            // earlier condition and set Bull.
            if (barsold[2].Low < q.S1 && barsold[0].Open > q.S1 && barsold[0].Close > q.S1)
            {
                pbuf.Condition = PivotCondition.S1_Retrace;
                sig.MarketDirection = Direction.Bull;
                sig.Percentprobability = cr1;
            }
            if (barsold[2].Low < q.S2 && barsold[0].Open > q.S2 && barsold[0].Close > q.S2)
            {
                pbuf.Condition = PivotCondition.S2_Retrace;
                sig.MarketDirection = Direction.Bull;
                sig.Percentprobability = cr2;
            }
            if (barsold[2].Low < q.S3 && barsold[0].Open > q.S3 && barsold[0].Close > q.S3)
            {
                pbuf.Condition = PivotCondition.S3_Retrace;
                sig.MarketDirection = Direction.Bull;
                sig.Percentprobability = cr3;
            }

            // MidRangePct places the close between S1 and R1: 0 at or above R1, 100 at or below
            // S1. Example: R1 1.21067, S1 1.20067 and a close of 1.2060 give 100 * 0.00467 / 0.01
            // = 46.7.
            double rRange = (pbuf.R1 - pbuf.S1);
            double rRangeCur = (pbuf.R1 - barsold[0].Close);
            double pRCurPct = (100 * rRangeCur) / rRange;
            if (pRCurPct < 0) pRCurPct = 0.0;
            if (pRCurPct > 100) pRCurPct = 100.0;
            pbuf.MidRangePct = pRCurPct;

            #endregion


            pbuf.Signal = sig;

            return pbuf;

        }


        /// <summary>
        /// Builds support and resistance from swing points in the 52 closes before the newest bar
        /// instead of from a formula: swing highs above and swing lows below the previous close are
        /// picked, padded to three on each side, mapped to R1-R3 and S1-S3, and then run through
        /// the same cross, warning and retracement tests as GetPivotPoints against the newest bar.
        /// </summary>
        public static PivotPoints GetSupportResistance(ref PairInformation pairinformation)
        {

            //- This algorythm whittles down the peaks and cuts them off using a tolerance threshold.
            //- The three closest levels above and below the current price are returned as resistance and support.

            //==== Setup References
            Bar[] barsold = pairinformation.Bars;
            PivotPoints q = pairinformation.Pivots;
            int nBarLeadIn = 5;
            nBarLeadIn = 1;

            //==== Data Copy
            Bar[] Data = new Bar[barsold.Length - nBarLeadIn];
            // Shifts the bars by one, so Data[k] is barsold[k + 1] and Data[0] is the previous
            // bar; the swing search reads Data[51], which needs at least 54 entries in barsold.
            for (int i = nBarLeadIn; i < Data.Length; i++)
                Data[i - nBarLeadIn] = barsold[i];


            PivotPoints Piv = new PivotPoints();
            PivotSignal PivSig = new PivotSignal();
            // This data set only holds the swing highs from pass 0 and the swing lows from pass 1.
            RSIDataSet PR = new RSIDataSet();
            PR.LocalHigh = new double[0];
            PR.LocalLow = new double[0];

            int nDistLeadIn = 300;
            // The swing search covers Data[50] down to Data[0], reading Data[51] for the first
            // direction.
            nDistLeadIn = 50;
            // Swing tolerance and level spacing: two average bars in price, taken at the current
            // open. Example: 12.7 gives (int)25.4 = 25 pips, 0.0025.
            double nThreshold = Logic.PipVal(barsold[0].Open, (int)(pairinformation.AverageBarSize * 2.0));

            // Both passes run the same swing search over the same closes; pass 0 keeps only its
            // highs and pass 1 only its lows. The one difference is the start: on a rising first
            // step pass 0 starts Bull and sees no turn, while pass 1 starts Bear and takes
            // Data[51] as an opening low.
            for (int pass = 0; pass < 2; pass++)
            {
                #region "High Low Precompiling"
                //- Pass 0 Highs, 1 Lows
                if (pass == 0)
                {

                    List<double> LocalHigh = new List<double>();
                    List<double> LocalLow = new List<double>();
                    List<int> LocalHighIndices = new List<int>();
                    List<int> LocalLowIndices = new List<int>();

                    Direction V1Dir = Direction.Bear;

                    // Both lists are seeded with the oldest close so that the first tolerance test
                    // on each side has a reference.
                    LocalHigh.Add(Data[nDistLeadIn].Close);
                    LocalLow.Add(Data[nDistLeadIn].Close);
                    LocalHighIndices.Add(nDistLeadIn);
                    LocalLowIndices.Add(nDistLeadIn);

                    Direction curdir = Direction.Bull;
                    // Runs oldest to newest; a change between rising and falling closes at step i
                    // marks a turning point at the previous bar, i + 1.
                    for (int i = nDistLeadIn; i >= 0; i--)
                    {
                        if (i == nDistLeadIn)
                        {
                            //- First Bar
                            if (Data[i].Close < Data[i + 1].Close) curdir = Direction.Bear;
                        }
                        Direction V2Dir;

                        //- Deterimine trend change
                        if (Data[i].Close < Data[i + 1].Close) V2Dir = Direction.Bear; else V2Dir = Direction.Bull;


                        if (V2Dir != curdir)
                        {
                            // At a top (the run was rising), the close at i + 1 becomes a swing
                            // high if it clears the last low by the tolerance; if the last swing
                            // kept was also a high, the new one replaces it only when higher and
                            // is dropped otherwise, so highs and lows alternate. Example:
                            // tolerance 0.0025 and last low 1.2000: a top of 1.2030 is added, a
                            // following 1.2028 is dropped, a following 1.2045 replaces 1.2030.
                            if (curdir == Direction.Bull)
                            {
                                //{ Low Pass }
                                if (LocalHigh.Count == 1)
                                {
                                    // The first top after the seed is taken without a tolerance
                                    // test.
                                    LocalHigh.Add(Data[i + 1].Close);
                                    LocalHighIndices.Add(i + 1);
                                    V1Dir = Direction.Bull;
                                }
                                else
                                {
                                    double tolerance = nThreshold;
                                    double difflow = Data[i + 1].Close - LocalLow[LocalLow.Count - 1];

                                    //- Do the check
                                    if (difflow >= tolerance)
                                    {
                                        bool bAllowInsert = true;
                                        if (V1Dir == Direction.Bull)
                                        {
                                            //- If the high is exceeding the last high, then extend the line, else discard it and allow price to extend
                                            if (Data[i + 1].Close > LocalHigh[LocalHigh.Count - 1])
                                            {
                                                LocalHigh.RemoveAt(LocalHigh.Count - 1);
                                                LocalHighIndices.RemoveAt(LocalHighIndices.Count - 1);
                                            }
                                            else
                                                bAllowInsert = false;
                                        }
                                        if (bAllowInsert)
                                        {
                                            LocalHigh.Add(Data[i + 1].Close);
                                            LocalHighIndices.Add(i + 1);
                                            V1Dir = Direction.Bull;

                                        }
                                    }
                                }
                            }
                            else
                            {
                                double tolerance = nThreshold;
                                //- High Pass
                                if (LocalHigh.Count == 1)
                                {
                                    // This branch also tests LocalHigh.Count, so until a high
                                    // beyond the seed exists every bottom is appended to the lows
                                    // without a tolerance check.
                                    LocalLow.Add(Data[i + 1].Close);
                                    LocalLowIndices.Add(i + 1);
                                    V1Dir = Direction.Bear;
                                }
                                else
                                {


                                    // A bottom must lie at least the tolerance below the last
                                    // high; after another low it replaces that low only if lower,
                                    // mirroring the top branch.
                                    double difflow = LocalHigh[LocalHigh.Count - 1] - Data[i + 1].Close;
                                    if (difflow >= tolerance)
                                    {
                                        bool bAllowInsert = true;
                                        if (V1Dir == Direction.Bear)
                                        {
                                            //- If the low is below the last low, then extend the line, else discard it and allow price to extend
                                            if (Data[i + 1].Close < LocalLow[LocalLow.Count - 1])
                                            {
                                                LocalLow.RemoveAt(LocalLow.Count - 1);
                                                LocalLowIndices.RemoveAt(LocalLowIndices.Count - 1);
                                            }
                                            else
                                                bAllowInsert = false;
                                        }
                                        if (bAllowInsert)
                                        {
                                            LocalLow.Add(Data[i + 1].Close);
                                            LocalLowIndices.Add(i + 1);
                                            V1Dir = Direction.Bear;
                                        }
                                    }
                                }
                            }
                        }

                        curdir = V2Dir;

                    }

                    // Only the highs of this pass are kept; its lows are discarded.
                    PR.LocalHigh = LocalHigh.ToArray();

                }
                else
                {
                    //- Else, take the lows from the higher and form a supporting line structure

                    List<double> LocalHigh = new List<double>();
                    List<double> LocalLow = new List<double>();
                    List<int> LocalHighIndices = new List<int>();
                    List<int> LocalLowIndices = new List<int>();

                    Direction V1Dir = Direction.Bear;

                    LocalHigh.Add(Data[nDistLeadIn].Close);
                    LocalLow.Add(Data[nDistLeadIn].Close);
                    LocalHighIndices.Add(nDistLeadIn);
                    LocalLowIndices.Add(nDistLeadIn);

                    Direction V2Dir;
                    // Starting Bear here, where pass 0 starts Bull, is the only difference between
                    // the two passes.
                    Direction curdir = Direction.Bear;
                    for (int i = nDistLeadIn; i >= 0; i--)
                    {
                        if (i == nDistLeadIn)
                        {
                            //- First Bar
                            if (Data[i].Close < Data[i + 1].Close) curdir = Direction.Bear;
                        }

                        //- Deterimine trend change
                        if (Data[i].Close < Data[i + 1].Close) V2Dir = Direction.Bear; else V2Dir = Direction.Bull;


                        if (V2Dir != curdir)
                        {
                            if (curdir == Direction.Bull)
                            {
                                //{ Low Pass }
                                if (LocalHigh.Count == 1)
                                {
                                    LocalHigh.Add(Data[i + 1].Close);
                                    LocalHighIndices.Add(i + 1);
                                    V1Dir = Direction.Bull;
                                }
                                else
                                {
                                    double tolerance = nThreshold;
                                    double difflow = Data[i + 1].Close - LocalLow[LocalLow.Count - 1];

                                    //- Do the check
                                    if (difflow >= tolerance)
                                    {
                                        bool bAllowInsert = true;
                                        if (V1Dir == Direction.Bull)
                                        {
                                            //- If the high is exceeding the last high, then extend the line, else discard it and allow price to extend
                                            if (Data[i + 1].Close > LocalHigh[LocalHigh.Count - 1])
                                            {
                                                LocalHigh.RemoveAt(LocalHigh.Count - 1);
                                                LocalHighIndices.RemoveAt(LocalHighIndices.Count - 1);
                                            }
                                            else
                                                bAllowInsert = false;
                                        }
                                        if (bAllowInsert)
                                        {
                                            LocalHigh.Add(Data[i + 1].Close);
                                            LocalHighIndices.Add(i + 1);
                                            V1Dir = Direction.Bull;

                                        }
                                    }
                                }
                            }
                            else
                            {
                                double tolerance = nThreshold;
                                //- High Pass
                                if (LocalHigh.Count == 1)
                                {
                                    LocalLow.Add(Data[i + 1].Close);
                                    LocalLowIndices.Add(i + 1);
                                    V1Dir = Direction.Bear;
                                }
                                else
                                {


                                    double difflow = LocalHigh[LocalHigh.Count - 1] - Data[i + 1].Close;
                                    if (difflow >= tolerance)
                                    {
                                        bool bAllowInsert = true;
                                        if (V1Dir == Direction.Bear)
                                        {
                                            //- If the low is below the last low, then extend the line, else discard it and allow price to extend
                                            if (Data[i + 1].Close < LocalLow[LocalLow.Count - 1])
                                            {
                                                LocalLow.RemoveAt(LocalLow.Count - 1);
                                                LocalLowIndices.RemoveAt(LocalLowIndices.Count - 1);
                                            }
                                            else
                                                bAllowInsert = false;
                                        }
                                        if (bAllowInsert)
                                        {
                                            LocalLow.Add(Data[i + 1].Close);
                                            LocalLowIndices.Add(i + 1);
                                            V1Dir = Direction.Bear;
                                        }
                                    }
                                }
                            }
                        }


                        curdir = V2Dir;

                    }

                    // Only the lows of this pass are kept.
                    PR.LocalLow = LocalLow.ToArray();
                }
                #endregion;
            }


            // plist gathers the chosen levels in rising order: resistances are appended going up
            // and supports inserted at the front going down.
            List<double> plist = new List<double>();
            int pmidpoint = 0;
            int psum = 0;

            //- Determine the divergence from the mid line
            for (int i = PR.LocalHigh.Length - 1; i >= 0; i--)
            {
                // At most three resistances, scanning from the newest swing high back. The first
                // must clear the previous close by the threshold; each later one must be above the
                // close and at least the threshold above the last level kept.
                if (psum == 3) break;
                int curindex = PR.LocalHigh.Length - 1 - i;
                // Example: close 1.2050, threshold 0.0025, highs newest first 1.2060, 1.2090,
                // 1.2100, 1.2130: 1.2060 is under 1.2075 and skipped, 1.2090 is kept, 1.2100 is
                // within 0.0025 of it and skipped, 1.2130 is kept.
                if (psum == 0 && PR.LocalHigh[i] > Data[0].Close + nThreshold)
                {
                    plist.Add(PR.LocalHigh[i]);
                    psum++;
                }
                else if (psum > 0)
                {
                    if (PR.LocalHigh[i] > Data[0].Close)
                    {
                        if (PR.LocalHigh[i] > plist[plist.Count - 1] + nThreshold)
                        {
                            plist.Add(PR.LocalHigh[i]);
                            psum++;
                        }
                    }
                }
            }

            // The count restarts for supports; plist keeps the resistances already chosen.
            psum = 0;

            for (int i = PR.LocalLow.Length - 1; i >= 0; i--)
            {
                if (psum == 3) break;
                int curindex = PR.LocalLow.Length - 1 - i;
                // Supports mirror the resistances: the first must be the threshold below the
                // close, later ones the threshold below plist[0], which once a support has been
                // inserted is the lowest support kept so far.
                if (psum == 0 && PR.LocalLow[i] < Data[0].Close - nThreshold)
                {
                    plist.Insert(0, PR.LocalLow[i]);
                    psum++;
                }
                else if (psum > 0)
                {
                    if (PR.LocalLow[i] < Data[0].Close)
                    {
                        if (PR.LocalLow[i] < plist[0] - nThreshold)
                        {
                            plist.Insert(0, PR.LocalLow[i]);
                            psum++;
                        }
                    }
                }
            }

            // pmidpoint becomes the number of levels below the previous close, which is the index
            // of the first level above it, or plist.Count if no level lies above the close. With
            // no level at all, the close itself is the one level the padding starts from.
            if (plist.Count == 0) plist.Add(Data[0].Close);
            pmidpoint = plist.Count;
            for (int i = 0; i < plist.Count; i++)

            {
                if (Data[0].Close < plist[i])
                {
                    pmidpoint = i;
                    break;
                }
            }
            // The count before padding fixes the resistance loop's bound so it does not shift
            // while levels are added.
            int dplistcache = plist.Count;

            // Pads the resistance side to three, each new level three average bars above the
            // current top, or above the close when every level lies below it. Example: a top of
            // 1.2060 and a bar size of 12.7 give 38 pips, so 1.2098 and 1.2136 are added.
            for (int i = dplistcache - pmidpoint; i < 3; i++)
            {
                double next;
                // PipVal is taken at the current top, so the step uses 0.01 units per pip when
                // that level is above 50.
                next = Math.Max(plist[plist.Count - 1], Data[0].Close) + Logic.PipVal(plist[plist.Count - 1], (int)(pairinformation.AverageBarSize * 3.0));
                plist.Add(next);
            }

            // Pads supports to three below the first resistance, each three average bars under the
            // current bottom; pmidpoint moves up with every insert so it still points at R1.
            // Example: a bottom of 1.2000 with a bar size of 12.7 gets 1.1962 in front.
            for (int i = pmidpoint; i < 3; i++)
            {
                double next;
                next = plist[0] - Logic.PipVal(plist[0], (int)(pairinformation.AverageBarSize * 3.0));
                plist.Insert(0, next);  //adds to start
                pmidpoint++;
            }
            #region "Majors speedup"
            if (pairinformation.Currency == "EURGBP")
                nDistLeadIn = 56;
            #endregion
            // After padding at least three levels lie on each side of pmidpoint, so the list has
            // six or more and this block always sets the levels.
            if (plist.Count > 5)
            {
                int i = pmidpoint;
                // Reads the six levels around pmidpoint: R1 to R3 at pmidpoint and above, S1 to S3
                // below. Example: [1.1962, 1.2000, 1.2030, 1.2090, 1.2130, 1.2168] with pmidpoint
                // 3 gives S3 1.1962, S2 1.2000, S1 1.2030, R1 1.2090, R2 1.2130, R3 1.2168.
                for (int j = i - 3; j < i + 3; j++)
                {
                    if (j == i) Piv.R1 = plist[j];
                    if (j == i + 1) Piv.R2 = plist[j];
                    if (j == i + 2) Piv.R3 = plist[j];

                    if (j == i - 1) Piv.S1 = plist[j];
                    if (j == i - 2) Piv.S2 = plist[j];
                    if (j == i - 3) Piv.S3 = plist[j];

                }
                // P is halfway between the nearest support and resistance, unlike the
                // typical-price P of GetPivotPoints; the retracement scores below depend on it.
                Piv.P = (Piv.R1 + Piv.S1) / 2;
                Piv.Price = Data[0].Close;
                Piv.PType = PivotType.Locals;
            }

            #region "Condition Tests"
            Piv.Condition = PivotCondition.Mid;
            PivSig.Percentprobability = 00;
            PivSig.MarketDirection = Direction.Even;


            //- Determine crossovers and fallback pivots
            double percentRangeExt = Logic.PipVal(barsold[0].Open, (int)(pairinformation.AverageBarSize * 1));
            // Cross scores as in GetPivotPoints: distance past a level over 2.66 average bars,
            // capped at 100, with one average bar taken at the current open. The newest bar,
            // barsold[0], is judged against levels built only from earlier bars.
            int cp1 = (int)(((barsold[0].Close - Piv.R1) / (percentRangeExt * 2.66)) * 100);
            int cp2 = (int)(((barsold[0].Close - Piv.R2) / (percentRangeExt * 2.66)) * 100);
            int cp3 = (int)(((barsold[0].Close - Piv.R3) / (percentRangeExt * 2.66)) * 100);

            int cs1 = (int)(((Piv.S1 - barsold[0].Close) / (percentRangeExt * 2.66)) * 100);
            int cs2 = (int)(((Piv.S2 - barsold[0].Close) / (percentRangeExt * 2.66)) * 100);
            int cs3 = (int)(((Piv.S3 - barsold[0].Close) / (percentRangeExt * 2.66)) * 100);

            if (cp1 > 100) cp1 = 100;
            if (cp2 > 100) cp2 = 100;
            if (cp3 > 100) cp3 = 100;

            if (cs1 > 100) cs1 = 100;
            if (cs2 > 100) cs2 = 100;
            if (cs3 > 100) cs3 = 100;
            percentRangeExt = Logic.PipVal(barsold[0].Open, (int)(pairinformation.AverageBarSize * 1));
            // The highest resistance crossed sets the condition, then supports are checked and
            // override; each cross brings its own direction and score.
            if (barsold[0].Close > Piv.R1)
            {
                Piv.Condition = PivotCondition.R1_Cross; PivSig.MarketDirection = Direction.Bull;
                PivSig.Percentprobability = cp1;
            }
            if (barsold[0].Close > Piv.R2)
            {
                Piv.Condition = PivotCondition.R2_Cross; PivSig.MarketDirection = Direction.Bull;
                PivSig.Percentprobability = cp2;
            }
            if (barsold[0].Close > Piv.R3)
            {
                Piv.Condition = PivotCondition.R3_Cross; PivSig.MarketDirection = Direction.Bull;
                PivSig.Percentprobability = cp3;
            }

            if (barsold[0].Close < Piv.S1)
            {
                Piv.Condition = PivotCondition.S1_Cross; PivSig.MarketDirection = Direction.Bear;
                PivSig.Percentprobability = cs1;
            }
            if (barsold[0].Close < Piv.S2)
            {
                Piv.Condition = PivotCondition.S2_Cross; PivSig.MarketDirection = Direction.Bear;
                PivSig.Percentprobability = cs2;
            }
            if (barsold[0].Close < Piv.S3)
            {
                Piv.Condition = PivotCondition.S3_Cross; PivSig.MarketDirection = Direction.Bear;
                PivSig.Percentprobability = cs3;
            }

            #endregion

            #region "Warnings"

            // Warnings within one average bar of a level replace the condition only, keeping any
            // cross direction and score.
            if (barsold[0].Close < Piv.R1 && barsold[0].Close + percentRangeExt > Piv.R1) Piv.Condition = PivotCondition.R1_Warning;
            if (barsold[0].Close < Piv.R2 && barsold[0].Close + percentRangeExt > Piv.R2 && Piv.R2 > Piv.R1) Piv.Condition = PivotCondition.R2_Warning;
            if (barsold[0].Close < Piv.R3 && barsold[0].Close + percentRangeExt > Piv.R3 && Piv.R3 > Piv.R2) Piv.Condition = PivotCondition.R3_Warning;

            if (barsold[0].Close > Piv.S1 && barsold[0].Close - percentRangeExt < Piv.S1) Piv.Condition = PivotCondition.S1_Warning;
            if (barsold[0].Close > Piv.S2 && barsold[0].Close - percentRangeExt < Piv.S2 && Piv.S2 < Piv.S1) Piv.Condition = PivotCondition.S2_Warning;
            if (barsold[0].Close > Piv.S3 && barsold[0].Close - percentRangeExt < Piv.S3 && Piv.S3 < Piv.S2) Piv.Condition = PivotCondition.S3_Warning;

            #endregion
            #region "Retracement levels"

            // Retracement scores use P, the midpoint of S1 and R1. Example: S1 1.2030, R1 1.2090,
            // P 1.2060 and a close of 1.2040 give (0.0010 / (0.0030 / 1.66)) * 100 = 55.
            int cr1 = (int)(((barsold[0].Close - Piv.S1) / ((Piv.P - Piv.S1) / 1.66)) * 100);
            int cr2 = (int)(((barsold[0].Close - Piv.S2) / ((Piv.P - Piv.S2) / 1.66)) * 100);
            int cr3 = (int)(((barsold[0].Close - Piv.S3) / ((Piv.P - Piv.S3) / 1.66)) * 100);

            int ss1 = (int)(((Piv.R1 - barsold[0].Close) / ((Piv.R1 - Piv.P) / 1.66)) * 100);
            int ss2 = (int)(((Piv.R2 - barsold[0].Close) / ((Piv.R2 - Piv.P) / 1.66)) * 100);
            int ss3 = (int)(((Piv.R3 - barsold[0].Close) / ((Piv.R3 - Piv.P) / 1.66)) * 100);


            // Reads barsold[2], so at least three bars are needed; these tests use the levels in
            // Piv. A resistance retrace sets Bear and a support retrace, checked later, sets Bull
            // and overrides it.
            if (barsold[2].High > Piv.R1 && barsold[0].Open < Piv.R1 && barsold[0].Close < Piv.R1)
            {
                Piv.Condition = PivotCondition.R1_Retrace;
                PivSig.MarketDirection = Direction.Bear;
                PivSig.Percentprobability = ss1;
            }
            if (barsold[2].High > Piv.R2 && barsold[0].Open < Piv.R2 && barsold[0].Close < Piv.R2)
            {
                Piv.Condition = PivotCondition.R2_Retrace;
                PivSig.MarketDirection = Direction.Bear;
                PivSig.Percentprobability = ss2;
            }
            if (barsold[2].High > Piv.R3 && barsold[0].Open < Piv.R3 && barsold[0].Close < Piv.R3)
            {
                Piv.Condition = PivotCondition.R3_Retrace;
                PivSig.MarketDirection = Direction.Bear;
                PivSig.Percentprobability = ss3;
            }

            if (barsold[2].Low < Piv.S1 && barsold[0].Open > Piv.S1 && barsold[0].Close > Piv.S1)
            {
                Piv.Condition = PivotCondition.S1_Retrace;
                PivSig.MarketDirection = Direction.Bull;
                PivSig.Percentprobability = cr1;
            }
            if (barsold[2].Low < Piv.S2 && barsold[0].Open > Piv.S2 && barsold[0].Close > Piv.S2)
            {
                Piv.Condition = PivotCondition.S2_Retrace;
                PivSig.MarketDirection = Direction.Bull;
                PivSig.Percentprobability = cr2;
            }
            if (barsold[2].Low < Piv.S3 && barsold[0].Open > Piv.S3 && barsold[0].Close > Piv.S3)
            {
                Piv.Condition = PivotCondition.S3_Retrace;
                PivSig.MarketDirection = Direction.Bull;
                PivSig.Percentprobability = cr3;
            }

            // Same 0-to-100 position of the close between S1 and R1 as in GetPivotPoints.
            double rRange = (Piv.R1 - Piv.S1);
            double rRangeCur = (Piv.R1 - barsold[0].Close);
            double pRCurPct = (100 * rRangeCur) / rRange;
            if (pRCurPct < 0) pRCurPct = 0.0;
            if (pRCurPct > 100) pRCurPct = 100.0;
            Piv.MidRangePct = pRCurPct;
            #endregion

            // Price is set again from the newest close, replacing the previous close stored with
            // the levels above.
            Piv.Price = barsold[0].Close;
            Piv.Signal = PivSig;



            return Piv;
        }


        /// <summary>
        /// Treats the round numbers just above and below the previous close as R1 and S1
        /// (hundredths for most pairs, whole units for the listed codes) and tests the newest bar
        /// for crosses, warnings and retracements against them, with one and a half average bars as
        /// the near distance. R2, R3, S2 and S3 only repeat R1 and S1, so just one level on each
        /// side is tested.
        /// </summary>
        public static PivotPoints GetMajorPsyLevels(ref PairInformation pairinformation)
        {
            //- Determine if price is exceeding the nearest round levels and check for breach, cross or retracement conditions.

            //==== Setup References
            double dOpen = pairinformation.Bars[0].Close;
            string Pair = pairinformation.Currency;
            Bar[] barsold = pairinformation.Bars;
            int nBarLeadIn = 3;
            nBarLeadIn = 1;

            //==== Data Copy
            Bar[] Data = new Bar[barsold.Length - nBarLeadIn];
            // Data[k] is barsold[k + 1]; only Data[0], the previous bar, is read afterwards.
            for (int i = nBarLeadIn; i < Data.Length; i++)
                Data[i - nBarLeadIn] = barsold[i];

            // The levels come from the previous bar's close, overwriting the newest close read
            // first.
            dOpen = Data[0].Close;

            PivotPoints q = new PivotPoints();
            PivotSignal s = new PivotSignal();

            // nArrPos 2 rounds to hundredths and 0 to whole units. JPY must appear after the first
            // character to match, while the XAG, XAU, BTC and LTC codes match anywhere in the
            // name.
            int nArrPos = 2;
            if (Pair.IndexOf("JPY") > 0) nArrPos = 0;
            else if (Pair.IndexOf("XAG") >= 0) nArrPos = 0;
            else if (Pair.IndexOf("XAU") >= 0) nArrPos = 0;
            else if (Pair.IndexOf("BTC") >= 0) nArrPos = 0;
            else if (Pair.IndexOf("LTC") >= 0) nArrPos = 0;

            // Ceiling and floor give the round levels on each side. Example: 1.23456 gives R1 1.24
            // and S1 1.23; a pair matched to whole units at 147.35 gives 148 and 147.
            q.R1 = Math.Ceiling(dOpen * 100) / 100;

            if (nArrPos == 0)
                q.R1 = Math.Ceiling(dOpen);

            q.S1 = Math.Floor(dOpen * 100) / 100;
            if (nArrPos == 0)
                q.S1 = Math.Floor(dOpen);

            // P is the midpoint between the two round levels; the other levels copy R1 and S1.
            q.P = (q.R1 + q.S1) / 2;
            q.S2 = q.S1;
            q.S3 = q.S1;
            q.R2 = q.R1;
            q.R3 = q.R1;
            q.Price = dOpen;
            q.PType = PivotType.Majors;
            q.Condition = PivotCondition.Mid;
            s.Percentprobability = 00;
            s.MarketDirection = Direction.Even;
            // The near distance here is 1.5 average bars. Example: 12.7 gives (int)19.05 = 19
            // pips, 0.0019.
            double percentRangeExt = Logic.PipVal(barsold[0].Close, (int)(pairinformation.AverageBarSize * 1.5));

            int cp1 = (int)(((barsold[0].Close - q.R1) / (percentRangeExt * 2.66)) * 100);
            int cp2 = (int)(((barsold[0].Close - q.R2) / (percentRangeExt * 2.66)) * 100);
            int cp3 = (int)(((barsold[0].Close - q.R3) / (percentRangeExt * 2.66)) * 100);

            int cs1 = (int)(((q.S1 - barsold[0].Close) / (percentRangeExt * 2.66)) * 100);
            int cs2 = (int)(((q.S2 - barsold[0].Close) / (percentRangeExt * 2.66)) * 100);
            int cs3 = (int)(((q.S3 - barsold[0].Close) / (percentRangeExt * 2.66)) * 100);

            if (cp1 > 100) cp1 = 100;
            if (cp2 > 100) cp2 = 100;
            if (cp3 > 100) cp3 = 100;

            if (cs1 > 100) cs1 = 100;
            if (cs2 > 100) cs2 = 100;
            if (cs3 > 100) cs3 = 100;

            // Only R1 and S1 crosses are tested; the support test follows, so it decides the
            // result if both hold.
            if (barsold[0].Close > q.R1)
            {
                q.Condition = PivotCondition.R1_Cross; s.MarketDirection = Direction.Bull;
                s.Percentprobability = cp1;
            }


            if (barsold[0].Close < q.S1)
            {
                q.Condition = PivotCondition.S1_Cross; s.MarketDirection = Direction.Bear;
                s.Percentprobability = cs1;
            }

            #region "Warnings"
            // Within 1.5 average bars of a round level but not past it, the condition becomes a
            // warning; direction and score stay as set.
            if (barsold[0].Close < q.R1 && barsold[0].Close + percentRangeExt > q.R1) q.Condition = PivotCondition.R1_Warning;

            if (barsold[0].Close > q.S1 && barsold[0].Close - percentRangeExt < q.S1) q.Condition = PivotCondition.S1_Warning;

            #endregion
            #region "Retracement levels"


            // Retracement scores as in GetPivotPoints with P halfway between the round levels.
            // Example: S1 1.23, R1 1.24, P 1.235 and a close of 1.2320 give (0.002 / (0.005 /
            // 1.66)) * 100 = 66.
            int cr1 = (int)(((barsold[0].Close - q.S1) / ((q.P - q.S1) / 1.66)) * 100);
            int cr2 = (int)(((barsold[0].Close - q.S2) / ((q.P - q.S2) / 1.66)) * 100);
            int cr3 = (int)(((barsold[0].Close - q.S3) / ((q.P - q.S3) / 1.66)) * 100);

            int ss1 = (int)(((q.R1 - barsold[0].Close) / ((q.R1 - q.P) / 1.66)) * 100);
            int ss2 = (int)(((q.R2 - barsold[0].Close) / ((q.R2 - q.R1) / 1.66)) * 100);
            int ss3 = (int)(((q.R3 - barsold[0].Close) / ((q.R3 - q.R2) / 1.66)) * 100);


            // A retrace needs barsold[2] to have traded through the round level and the newest bar
            // to have opened and closed back on the other side; the support test runs second and
            // overrides.
            if (barsold[2].High > q.R1 && barsold[0].Open < q.R1 && barsold[0].Close < q.R1)
            {
                q.Condition = PivotCondition.R1_Retrace;
                s.MarketDirection = Direction.Bear;
                s.Percentprobability = ss1;
            }

            if (barsold[2].Low < q.S1 && barsold[0].Open > q.S1 && barsold[0].Close > q.S1)
            {
                q.Condition = PivotCondition.S1_Retrace;
                s.MarketDirection = Direction.Bull;
                s.Percentprobability = cr1;
            }


            // Same 0-to-100 position of the close between S1 and R1 as in the other level finders.
            double rRange = (q.R1 - q.S1);
            double rRangeCur = (q.R1 - barsold[0].Close);
            double pRCurPct = (100 * rRangeCur) / rRange;
            if (pRCurPct < 0) pRCurPct = 0.0;
            if (pRCurPct > 100) pRCurPct = 100.0;
            q.MidRangePct = pRCurPct;

            #endregion
            q.Signal = s;


            return q;
        }

        /// <summary>
        /// Computes for each bar the mean and population standard deviation of the closes from that
        /// bar back over period bars, and bands at one and two deviations. A running sum and sum of
        /// squares move from the oldest bar to the newest, so each bar costs constant work; the
        /// oldest period - 1 entries get no values.
        /// </summary>
        public static BolingerBands[] GetBollingerBands(int period, Bar[] bars)
        {
            double cumulative = 0.0;
            double cumulativeStdDev = 0.0;
            BolingerBands[] bands = new BolingerBands[bars.Length];

            for (int day = bars.Length - 1; day >= 0; day--)
            {
                cumulative += bars[day].Close;
                cumulativeStdDev += Math.Pow(bars[day].Close, 2);
                // Once day <= Length - period, the full window day..day+period-1 is in the sums.
                if (day <= bars.Length - period)
                {
                    double average = cumulative / period;
                    // Variance is (sum of squares - sum^2 / n) / n. Example: closes 1, 2 and 3
                    // give mean 2 and (14 - 12) / 3 = 0.667, a deviation of 0.816.
                    double stdev = Math.Sqrt((cumulativeStdDev - 1 * Math.Pow(cumulative, 2) / period) / period);
                    bands[day].MovingAverage20D = average;
                    bands[day].UpperFirst = average + 1 * stdev;
                    bands[day].LowerFirst = average - 1 * stdev;
                    bands[day].UpperSecond = average + 2 * stdev;
                    bands[day].LowerSecond = average - 2 * stdev;
                    // Removing the oldest close of this window leaves the sums ready for the next,
                    // newer bar.
                    cumulative -= bars[day + period - 1].Close;
                    cumulativeStdDev -= Math.Pow(bars[day + period - 1].Close, 2);
                }
            }
            return bands;

        }

        /// <summary>
        /// Simple moving average where osc[d] is the mean of bars[d] to bars[d + period - 1], built
        /// with one running sum from the oldest value toward index 0; the last period - 1 entries
        /// stay zero. Example: period 3 over [4, 5, 6, 7] gives [5, 6, 0, 0].
        /// </summary>
        public static double[] GetMovingAverage(int period, double[] bars)
        {
            double cumulative = 0.0;


            double[] osc = new double[bars.Length];


            for (int day = bars.Length - 1; day >= 0; day--)
            {
                cumulative += bars[day];

                if (day <= bars.Length - period)
                {
                    double average = cumulative / period;
                    osc[day] = average;

                    // Drops the oldest value of this window before the next, newer value is added.
                    cumulative -= bars[day + period - 1];
                }
            }
            return osc;
        }



        /// <summary>
        /// Returns an empty IDPattern when fewer than 150 bars are available; otherwise gets the
        /// high-low channel over 150 bars from PatternFilter and returns its squeeze result whether
        /// or not a pattern was found.
        /// </summary>
        public static IDPattern GetChartPattern(ref PairInformation pairinformation)
        {

            //= => RULES FOR BREAKOUTS/BREAKDOWNS
            //- For bull/bear breakouts make sure all points except the end point in the chart channel are inside of the bull/bear region.
            //- Make sure 3 patterns cross at the end. (Exit condition)
            //- Force a minimum of 4 points in the chart pattern to occur for breakouts.
            //- Ensure that the gradient hugs, make sure the last 4 points fit inside the channel width.


            int nLookback = 150;

            if (pairinformation.Bars.Length < 150)
                return new IDPattern();

            HighLowChannel channel = PatternFilter.GetChannel(ref pairinformation, nLookback);

            IDPattern pat = PatternFilter.IsSqueeze(ref pairinformation, channel);
            if (!(pat.PType == IDPattern_Type.None))
                return pat;


            return pat;

        }


        /// <summary>
        /// Scores the pair from news items on its two currencies. Each item weighs 100 minus 10 per
        /// whole hour since release, floored at 0, with strength scaled by impact; better results
        /// add, worse results subtract, and each currency's total gives it a direction. The two
        /// readings are then merged into one probability, strength and direction, each capped at
        /// 95.
        /// </summary>
        public static NewsSet GetFundamentals(ref PairInformation ChartData)
        {
            //- Note effect will gradually decay over time after the release date.

            //- Last release data
            DateTime Today = DateTime.Now.AddMinutes(ChartData.BarSkew * ChartData.Period);
            NewsSet ns = new NewsSet();
            // The reference time for every item is the local clock shifted by BarSkew times Period
            // minutes.
            ns.LocalBrokerTime = Today;
            ns.Period = ChartData.Period;
            ns.Currency = ChartData.Currency;

            BasicReading Bullbuf = new BasicReading();

            Bullbuf.ChartDirection = Direction.Even;
            Bullbuf.OutData = new News[0];
            Bullbuf.Pattern = ChartPattern.Range;
            Bullbuf.PercentProbability = 0;
            Bullbuf.PercentStrength = 0;

            int MarkdownRatio_Percentage_Probability = 0;
            int MarkdownRatio_Percentage_Strength = 0;
            News[] dData = (News[])ChartData.Fundamentals.BaseCurrency.OutData;

            // A null or empty list leaves the base reading at Range, Even and zero.
            if (dData != null)
            {
                if (dData.Length > 0)
                {
                    for (int i = 0; i < dData.Length; i++)
                    {
                        News n = dData[i];
                        TimeSpan t1 = Today - n.ReleaseDate;
                        // The cast truncates the hours, so an item 2.9 hours old loses only 20
                        // points. A release time after the reference gives negative hours and a
                        // weight above 100.
                        MarkdownRatio_Percentage_Probability = 100 - ((int)t1.TotalHours * Logic.UNIV_PIP_UNIT);
                        if (MarkdownRatio_Percentage_Probability < 0) MarkdownRatio_Percentage_Probability = 0;

                        // Impact scales strength: High keeps the weight, Medium halves it, Low
                        // quarters it. Example: a Medium item weighing 50 gives strength 25.
                        if (n.Impact == "High")
                            MarkdownRatio_Percentage_Strength = (int)(100.0f * (MarkdownRatio_Percentage_Probability * 0.01));
                        if (n.Impact == "Medium")
                            MarkdownRatio_Percentage_Strength = (int)(50.0f * (MarkdownRatio_Percentage_Probability * 0.01));
                        if (n.Impact == "Low")
                            MarkdownRatio_Percentage_Strength = (int)(25.0f * (MarkdownRatio_Percentage_Probability * 0.01));

                        // Results other than "worse" and "better" change neither total. Example: a
                        // High better item 3 hours old adds 70 and 70; a Medium worse item 5 hours
                        // old takes off 50 and 25, leaving 20 and 45.
                        if (n.Result == "worse")
                        {
                            Bullbuf.PercentProbability -= MarkdownRatio_Percentage_Probability;
                            Bullbuf.PercentStrength -= MarkdownRatio_Percentage_Strength;
                        }
                        else if (n.Result == "better")
                        {
                            Bullbuf.PercentProbability += MarkdownRatio_Percentage_Probability;
                            Bullbuf.PercentStrength += MarkdownRatio_Percentage_Strength;
                        }
                    }

                    Bullbuf.OutData = ChartData.Fundamentals.BaseCurrency.OutData;

                    // For the base currency a negative total means bearish: the sign is flipped so
                    // probability and strength are reported as sizes with the direction beside
                    // them.
                    if (Bullbuf.PercentProbability < 0)
                    {
                        Bullbuf.PercentProbability = Bullbuf.PercentProbability * (-1);
                        Bullbuf.PercentStrength = Math.Abs(Bullbuf.PercentStrength);
                        Bullbuf.Pattern = ChartPattern.BearTrend;
                        Bullbuf.ChartDirection = Direction.Bear;
                    }
                    else if (Bullbuf.PercentProbability > 0)
                    {
                        Bullbuf.PercentStrength = Math.Abs(Bullbuf.PercentStrength);
                        Bullbuf.Pattern = ChartPattern.BullTrend;
                        Bullbuf.ChartDirection = Direction.Bull;
                    }
                    else
                    {
                        Bullbuf.PercentStrength = 0;
                        Bullbuf.Pattern = ChartPattern.Range;
                        Bullbuf.ChartDirection = Direction.Even;
                    }


                }

            }

            ns.BaseCurrency = Bullbuf;

            //For a bear trend
            Bullbuf = new BasicReading();
            // The counter currency is scored the same way, but its direction is reversed below:
            // good news for the counter currency reads as Bear for the pair.
            Bullbuf.ChartDirection = Direction.Even;
            Bullbuf.OutData = new News[0];
            Bullbuf.Pattern = ChartPattern.Range;

            Bullbuf.PercentProbability = 0;
            Bullbuf.PercentStrength = 0;
            News[] eData = (News[])ChartData.Fundamentals.CounterCurrency.OutData;
            if (eData != null)
            {
                if (eData.Length > 0)
                {
                    for (int i = 0; i < eData.Length; i++)
                    {
                        News n = eData[i];
                        TimeSpan t1 = Today - n.ReleaseDate;

                        MarkdownRatio_Percentage_Probability = 100 - ((int)t1.TotalHours * Logic.UNIV_PIP_UNIT);
                        if (MarkdownRatio_Percentage_Probability < 0) MarkdownRatio_Percentage_Probability = 0;

                        if (n.Impact == "High")
                            MarkdownRatio_Percentage_Strength = (int)(100.0f * (MarkdownRatio_Percentage_Probability * 0.01));
                        if (n.Impact == "Medium")
                            MarkdownRatio_Percentage_Strength = (int)(50.0f * (MarkdownRatio_Percentage_Probability * 0.01));
                        if (n.Impact == "Low")
                            MarkdownRatio_Percentage_Strength = (int)(25.0f * (MarkdownRatio_Percentage_Probability * 0.01));

                        if (n.Result == "worse")
                        {
                            Bullbuf.PercentProbability -= MarkdownRatio_Percentage_Probability;
                            Bullbuf.PercentStrength -= MarkdownRatio_Percentage_Strength;
                        }
                        else if (n.Result == "better")
                        {
                            Bullbuf.PercentProbability += MarkdownRatio_Percentage_Probability;
                            Bullbuf.PercentStrength += MarkdownRatio_Percentage_Strength;
                        }

                    }

                    Bullbuf.OutData = ChartData.Fundamentals.CounterCurrency.OutData;

                    // A negative counter total means Bull for the pair, the reverse of the base
                    // case.
                    if (Bullbuf.PercentProbability < 0)
                    {
                        Bullbuf.PercentProbability = Bullbuf.PercentProbability * (-1);
                        Bullbuf.PercentStrength = Math.Abs(Bullbuf.PercentStrength);
                        Bullbuf.Pattern = ChartPattern.BullTrend;
                        Bullbuf.ChartDirection = Direction.Bull;
                    }
                    else if (Bullbuf.PercentProbability > 0)
                    {
                        Bullbuf.PercentStrength = Math.Abs(Bullbuf.PercentStrength);
                        Bullbuf.Pattern = ChartPattern.BearTrend;
                        Bullbuf.ChartDirection = Direction.Bear;
                    }
                    else
                    {
                        Bullbuf.PercentStrength = 0;
                        Bullbuf.Pattern = ChartPattern.Range;
                        Bullbuf.ChartDirection = Direction.Even;
                    }
                }
            }

            ns.CounterCurrency = Bullbuf;

            int probabilityDifference;

            // Agreeing directions add the two readings and keep 80 percent; two Even readings also
            // land here. Example: base Bull 70/45 and counter Bull 30/20 give probability 80 and
            // strength 52.
            if (ns.BaseCurrency.ChartDirection == ns.CounterCurrency.ChartDirection)
            {
                ns.Probability = (int)((ns.BaseCurrency.PercentProbability + ns.CounterCurrency.PercentProbability) * 0.8);
                ns.Strength = (int)((ns.BaseCurrency.PercentStrength + ns.CounterCurrency.PercentStrength) * 0.8);
                ns.ChartDirection = ns.BaseCurrency.ChartDirection;
            }
            else
            {
                // With disagreeing directions the larger probability decides, and probability and
                // strength become differences. Example: base Bull 70/45 against counter Bear 30/20
                // gives -40, so Bull with probability 40 and strength 25. Equal probabilities go
                // to the counter currency.
                probabilityDifference = ns.CounterCurrency.PercentProbability - ns.BaseCurrency.PercentProbability;
                if (probabilityDifference < 0)
                {
                    ns.Strength = ns.BaseCurrency.PercentStrength - ns.CounterCurrency.PercentStrength;
                    ns.Probability = Math.Abs(probabilityDifference);
                    ns.ChartDirection = ns.BaseCurrency.ChartDirection;
                }
                else
                {
                    ns.Strength = ns.CounterCurrency.PercentStrength - ns.BaseCurrency.PercentStrength;
                    ns.Probability = Math.Abs(probabilityDifference);
                    ns.ChartDirection = ns.CounterCurrency.ChartDirection;
                }
            }

            // Both outputs are capped at 95 but not floored.
            if (ns.Probability > 95)
                ns.Probability = 95;
            if (ns.Strength > 95)
                ns.Strength = 95;

            return ns;
        }




        /// <summary>
        /// Converts a pip count to a price distance: 0.01 per pip when the price is above 50,
        /// otherwise 0.0001. Example: 12 pips at 1.2 is 0.0012 and at 150 is 0.12.
        /// </summary>
        public static double PipVal(double Price, int Pips)
        {
            //- Return value equivolent to pips
            if (Price > 50)
                return (Pips * .01);
            else
                return (Pips * .0001);
        }

        /// <summary>
        /// Converts the gap between two prices to whole pips with the same above-50 rule on Ask,
        /// truncating toward zero. Example: 150.123 and 150.100 give 2.3, truncated to 2.
        /// </summary>
        public static int SpreadVal(double Ask, double Bid)
        {
            //- Return value equivolent to pips
            double diff = Ask - Bid;
            if (Ask > 50)
                return (int)(diff * 100);
            else
                return (int)(diff * 10000);
        }


        /// <summary>
        /// Largest element; an empty array gives 0, which cannot be told apart from a maximum of 0.
        /// </summary>
        public static double GetHighValue(double[] data)
        {
            //Get the highest value in observation

            if (data.Length == 0)
                return 0.0f;
            else
            {
                double csf = data[0];
                foreach (double Value in data)
                    if (Value > csf)
                        csf = Value;
                return csf;
            }
        }

        /// <summary>
        /// Smallest element; an empty array gives 0, which cannot be told apart from a minimum of
        /// 0.
        /// </summary>
        public static double GetLowValue(double[] data)
        {
            //Get the lowest value in observation
            if (data.Length == 0)
                return 0.0f;
            else
            {
                double csf = data[0];
                foreach (double Value in data)
                    if (Value < csf)
                        csf = Value;
                return csf;
            }
        }

        #region "HighLow Series Referance"

        /// <summary>
        /// Finds swing highs and lows in Data from index Lookback down to 0, keeping a point only
        /// if it moves at least Tolerance from the last opposite swing, settles the newest point,
        /// and fills two arrays with straight lines through the highs and through the lows. Data
        /// needs at least Lookback + 2 values because Data[Lookback + 1] sets the first direction.
        /// Returned lists run oldest to newest, each index pointing into Data.
        /// </summary>
        public static LocalHighLowSeries GetHighLowSeries(double[] Data, int Lookback, double Tolerance)
        {
            LocalHighLowSeries ch = new LocalHighLowSeries();

            int nLookback = Lookback;
            double tolerance = Tolerance;

            //- Lists rather than arrays
            List<double> LocalHigh = new List<double>();
            List<double> LocalLow = new List<double>();

            List<int> LocalHighIndices = new List<int>();
            List<int> LocalLowIndices = new List<int>();

            Direction V1Dir = Direction.Bear;

            // Both lists start with the oldest value, giving each side a reference; every removal
            // below is followed by an add, so neither list is ever empty.
            LocalHigh.Add(Data[nLookback]);
            LocalLow.Add(Data[nLookback]);

            LocalHighIndices.Add(nLookback);
            LocalLowIndices.Add(nLookback);

            // Starting Bear means a rising first step counts as a turn at once and sends
            // Data[Lookback + 1] to the lows.
            Direction curdir = Direction.Bear;

            for (int i = nLookback; i >= 0; i--)
            {


                if (i == nLookback)
                {
                    //- First Bar
                    if (Data[i] < Data[i + 1]) curdir = Direction.Bear;
                }
                Direction V2Dir;

                //- Deterimine trend change
                if (Data[i] < Data[i + 1]) V2Dir = Direction.Bear; else V2Dir = Direction.Bull;


                if (V2Dir != curdir)
                {
                    // At a top, Data[i + 1] becomes a high if it is at least the tolerance above
                    // the last low; after another high it may only replace that high by being
                    // greater, so highs and lows alternate. Example: tolerance 15 and last low 25:
                    // a top of 45 is added, a following 42 is dropped, a following 50 replaces 45.
                    if (curdir == Direction.Bull)
                    {
                        //{ Low Pass }
                        if (LocalHigh.Count == 1)
                        {
                            LocalHigh.Add(Data[i + 1]);
                            LocalHighIndices.Add(i + 1);
                            V1Dir = Direction.Bull;
                        }
                        else
                        {

                            double difflow = Data[i + 1] - LocalLow[LocalLow.Count - 1];

                            //- Do the check
                            if (difflow >= tolerance)
                            {
                                bool bAllowInsert = true;
                                if (V1Dir == Direction.Bull)
                                {
                                    //- If the high is exceeding the last high, then extend the line, else discard it and allow price to extend
                                    if (Data[i + 1] > LocalHigh[LocalHigh.Count - 1])
                                    {
                                        LocalHigh.RemoveAt(LocalHigh.Count - 1);
                                        LocalHighIndices.RemoveAt(LocalHighIndices.Count - 1);
                                    }
                                    else
                                        bAllowInsert = false;
                                }
                                if (bAllowInsert)
                                {
                                    LocalHigh.Add(Data[i + 1]);
                                    LocalHighIndices.Add(i + 1);
                                    V1Dir = Direction.Bull;

                                }
                            }
                        }

                    }
                    else
                    {


                        //- High Pass
                        if (LocalHigh.Count == 1)
                        {
                            // This branch also checks LocalHigh.Count, so before any high beyond
                            // the seed every bottom is appended to the lows with no tolerance
                            // test.
                            LocalLow.Add(Data[i + 1]);
                            LocalLowIndices.Add(i + 1);
                            V1Dir = Direction.Bear;
                        }
                        else
                        {
                            double tolerance2 = tolerance;

                            // A bottom must lie at least the tolerance below the last high; after
                            // another low it replaces that low only if lower.
                            double difflow = LocalHigh[LocalHigh.Count - 1] - Data[i + 1];
                            if (difflow >= tolerance2)
                            {
                                bool bAllowInsert = true;
                                if (V1Dir == Direction.Bear)
                                {
                                    //- If the low is below the last low, then extend the line, else discard it and allow price to extend
                                    if (Data[i + 1] < LocalLow[LocalLow.Count - 1])
                                    {
                                        LocalLow.RemoveAt(LocalLow.Count - 1);
                                        LocalLowIndices.RemoveAt(LocalLowIndices.Count - 1);
                                    }
                                    else
                                        bAllowInsert = false;
                                }
                                if (bAllowInsert)
                                {
                                    LocalLow.Add(Data[i + 1]);
                                    LocalLowIndices.Add(i + 1);
                                    V1Dir = Direction.Bear;
                                }
                            }
                        }
                    }
                }


                // At the newest value the unfinished move is settled: after a low, Data[0] is
                // added as a high if it clears that low by the tolerance, or replaces the low if
                // lower; after a high the mirror rules apply. A turning point is otherwise only
                // seen one step after it happens, so without this index 0 could never be a swing.
                if (i == 0)
                {
                    if (V1Dir == Direction.Bear)
                    {
                        if (Data[0] > LocalLow[LocalLow.Count - 1] + tolerance)
                        {
                            LocalHigh.Add(Data[0]);
                            LocalHighIndices.Add(0);
                        }

                        if (Data[0] < LocalLow[LocalLow.Count - 1])
                        {
                            //- We want the LocalLow[LocalLow.Count-1] to be the lowest value found
                            LocalLow.RemoveAt(LocalLow.Count - 1);
                            LocalLowIndices.RemoveAt(LocalLowIndices.Count - 1);
                            LocalLow.Add(Data[0]);
                            LocalLowIndices.Add(0);
                        }


                    }
                    else
                    {
                        if (Data[0] < LocalHigh[LocalHigh.Count - 1] - tolerance)
                        {
                            LocalLow.Add(Data[0]);
                            LocalLowIndices.Add(0);
                        }

                        if (Data[0] > LocalHigh[LocalHigh.Count - 1])
                        {
                            LocalHigh.RemoveAt(LocalHigh.Count - 1);
                            LocalHighIndices.RemoveAt(LocalHighIndices.Count - 1);
                            LocalHigh.Add(Data[0]);
                            LocalHighIndices.Add(0);
                        }
                    }
                }

                curdir = V2Dir;
            }

            //- Create smoothing array


            ch.SmoothedHighValues = new double[Data.Length];
            // The smoothed arrays are as long as Data; entries no line reaches stay zero.
            ch.SmoothedLowValues = new double[Data.Length];

            int i4;
            // Fills each stretch between two neighbouring highs by linear interpolation, from the
            // newer index up to but not including the older one. Example: a high of 80 at index 10
            // and 60 at index 20 put 70 at index 15.
            for (i4 = LocalHighIndices.Count - 1; i4 > 0; i4--)
            {


                double y1 = LocalHigh[i4];
                double y2 = LocalHigh[i4 - 1];
                int m1 = LocalHighIndices[i4] - LocalHighIndices[i4 - 1];
                int tx = LocalHighIndices[i4];
                while (tx < LocalHighIndices[i4 - 1])
                {
                    double rise = (y1 - y2) / m1;
                    ch.SmoothedHighValues[tx] = y1 + rise * (tx - LocalHighIndices[i4]);
                    tx++;
                }



            }

            double cstart = Data[0];
            double offset = 0.0;
            int offcur = 0;
            // A zero at index 0 means no interpolated line reached it, as when the newest high is
            // not at index 0, so a line is drawn from that high to index 0. Its end value cstart
            // stays Data[0] unless Data[0] is below the last high; then it is projected over m1
            // bars from the slope of the last two highs, forward when Data[0] is above the last
            // low and mirrored otherwise. That projection needs at least two highs.
            if (ch.SmoothedHighValues[0] == 0.0)
            {
                //- Determine which direction the value would come from if not included in the bounds
                if (Data[0] < LocalHigh[LocalHigh.Count - 1])
                {
                    int m1 = LocalHighIndices[LocalHighIndices.Count - 1];
                    int spacing = LocalHighIndices[LocalHighIndices.Count - 2] - LocalHighIndices[LocalHighIndices.Count - 1];
                    if (spacing == 0) spacing = 1;
                    double y1 = LocalHigh[LocalHigh.Count - 1];
                    double y2 = LocalHigh[LocalHigh.Count - 2];
                    if (Data[0] > LocalLow[LocalLow.Count - 1])
                        cstart = ((y1 - y2) / spacing) * m1 + y1;
                    else
                        cstart = y1 - (y1 - y2) / spacing * m1;




                }
                //- Smooth Start


                offset = LocalHigh[LocalHigh.Count - 1];
                offcur = LocalHighIndices[LocalHighIndices.Count - 1];
                // An index of 0 is raised to 1 so the slope below never divides by zero.
                if (offcur == 0) offcur = 1;
                int highIndex = offcur;

                // Draws the line from (offcur, offset) to (0, cstart); at highIndex = 0 the formula
                // gives exactly cstart. Example: a high of 1.2100 at index 4 and cstart 1.2060
                // give a step of 0.0010, so index 2 gets 1.2080.
                while (highIndex >= 0)
                {
                    double rise = (offset - cstart) / (offcur);
                    ch.SmoothedHighValues[highIndex] = (offset + rise * (highIndex - offcur));
                    highIndex--;
                }

            }
            else ch.SmoothedHighValues[0] = LocalHigh[LocalHigh.Count - 1];

            //- Part 2 Linear Regression Interpolation on LocalLow Values
            for (i4 = 0; i4 < LocalLowIndices.Count - 1; i4++)
            {

                // Lows are interpolated oldest pair first, from the older index down to but not
                // including the newer one. Example: 20 at index 30 and 40 at index 10 give 30 at
                // index 20.
                double y1 = LocalLow[i4];
                double y2 = LocalLow[i4 + 1];
                int m1 = LocalLowIndices[i4 + 1] - LocalLowIndices[i4];
                int tx = LocalLowIndices[i4];
                while (tx > LocalLowIndices[i4 + 1])
                {
                    double rise = (y2 - y1) / m1;
                    ch.SmoothedLowValues[tx] = y1 + rise * (tx - LocalLowIndices[i4]);
                    tx--;
                }



            }


            // Unlike the highs, the lows always get a final line to index 0. Its end value is
            // Data[0] unless Data[0] is below the last low, in which case it is projected from the
            // slope of the last two lows over m1 bars; that needs at least two lows.
            cstart = Data[0];
            if (Data[0] < LocalLow[LocalLow.Count - 1])
            {

                int m1 = LocalLowIndices[LocalLowIndices.Count - 1];
                int spacing = LocalLowIndices[LocalLowIndices.Count - 2] - LocalLowIndices[LocalLowIndices.Count - 1];
                if (spacing == 0) spacing = 1;
                double y1 = LocalLow[LocalLow.Count - 1];
                double y2 = LocalLow[LocalLow.Count - 2];
                if (Data[0] > LocalLow[LocalLow.Count - 1])
                    cstart = ((y1 - y2) / spacing) * m1 + y1;
                else
                    cstart = y1 - (y1 - y2) / spacing * m1;
            }



            offset = LocalLow[LocalLow.Count - 1];
            offcur = LocalLowIndices[LocalLowIndices.Count - 1];
            // Same guard against dividing by zero as for the highs.
            if (offcur == 0) offcur = 1;
            int lowIndex = offcur;

            // Draws from (offcur, last low) to (0, cstart), overwriting anything already placed in
            // that stretch.
            while (lowIndex >= 0)
            {
                double rise = (offset - cstart) / offcur;
                ch.SmoothedLowValues[lowIndex] = offset + rise * (lowIndex - offcur);
                lowIndex--;
            }


            // Values and indices are paired position by position, oldest first.
            ch.HighIndices = LocalHighIndices.ToArray();
            ch.HighValues = LocalHigh.ToArray();

            ch.LowIndices = LocalLowIndices.ToArray();
            ch.LowValues = LocalLow.ToArray();

            return ch;
        }

        /// <summary>
        /// Runs the swing search of GetHighLowSeries on bar closes, without the settling step at
        /// index 0, and returns only the swing lows, oldest first. bars needs nLookback + 2
        /// entries; starting Bear means a rising first step records bars[nLookback + 1] as an early
        /// low.
        /// </summary>
        public static double[] GetLowSeries(Bar[] bars, int nLookback, double tolerance)
        {
            double nTolerance = tolerance;
            //- Lists rather than arrays
            List<double> LocalHigh = new List<double>();
            List<double> LocalLow = new List<double>();

            List<int> LocalHighIndices = new List<int>();
            List<int> LocalLowIndices = new List<int>();

            Direction V1Dir = Direction.Bear;

            LocalHigh.Add(bars[nLookback].Close);
            LocalLow.Add(bars[nLookback].Close);

            LocalHighIndices.Add(nLookback);
            LocalLowIndices.Add(nLookback);

            Direction curdir = Direction.Bear;

            for (int i = nLookback; i >= 0; i--)
            {
                if (i == nLookback)
                {
                    //- First Bar
                    if (bars[i].Close < bars[i + 1].Close) curdir = Direction.Bear;
                }
                Direction V2Dir;

                //- Deterimine trend change
                if (bars[i].Close < bars[i + 1].Close) V2Dir = Direction.Bear; else V2Dir = Direction.Bull;


                if (V2Dir != curdir)
                {
                    if (curdir == Direction.Bull)
                    {
                        //{ Low Pass }
                        if (LocalHigh.Count == 1)
                        {
                            LocalHigh.Add(bars[i + 1].Close);
                            LocalHighIndices.Add(i + 1);
                            V1Dir = Direction.Bull;
                        }
                        else
                        {
                            double tolerance2 = nTolerance;
                            double difflow = bars[i + 1].Close - LocalLow[LocalLow.Count - 1];

                            //- Do the check
                            if (difflow >= tolerance2)
                            {
                                bool bAllowInsert = true;
                                if (V1Dir == Direction.Bull)
                                {
                                    //- If the high is exceeding the last high, then extend the line, else discard it and allow price to extend
                                    if (bars[i + 1].Close > LocalHigh[LocalHigh.Count - 1])
                                    {
                                        LocalHigh.RemoveAt(LocalHigh.Count - 1);
                                        LocalHighIndices.RemoveAt(LocalHighIndices.Count - 1);
                                    }
                                    else
                                        bAllowInsert = false;
                                }
                                if (bAllowInsert)
                                {
                                    LocalHigh.Add(bars[i + 1].Close);
                                    LocalHighIndices.Add(i + 1);
                                    V1Dir = Direction.Bull;

                                }
                            }
                        }
                    }
                    else
                    {
                        double tolerance2 = nTolerance;
                        //- High Pass
                        if (LocalHigh.Count == 1)
                        {
                            LocalLow.Add(bars[i + 1].Close);
                            LocalLowIndices.Add(i + 1);
                            V1Dir = Direction.Bear;
                        }
                        else
                        {


                            double difflow = LocalHigh[LocalHigh.Count - 1] - bars[i + 1].Close;
                            if (difflow >= tolerance2)
                            {
                                bool bAllowInsert = true;
                                if (V1Dir == Direction.Bear)
                                {
                                    //- If the low is below the last low, then extend the line, else discard it and allow price to extend
                                    if (bars[i + 1].Close < LocalLow[LocalLow.Count - 1])
                                    {
                                        LocalLow.RemoveAt(LocalLow.Count - 1);
                                        LocalLowIndices.RemoveAt(LocalLowIndices.Count - 1);
                                    }
                                    else
                                        bAllowInsert = false;
                                }
                                if (bAllowInsert)
                                {
                                    LocalLow.Add(bars[i + 1].Close);
                                    LocalLowIndices.Add(i + 1);
                                    V1Dir = Direction.Bear;
                                }
                            }
                        }
                    }
                }
                curdir = V2Dir;
            }
            return LocalLow.ToArray();
        }

        /// <summary>
        /// Same search as GetLowSeries but starting Bull, so the first step never counts as a turn,
        /// and it returns only the swing highs, oldest first.
        /// </summary>
        public static double[] GetHighSeries(Bar[] bars, int nLookback, double tolerance)
        {
            double nTolerance = tolerance;

            //- Lists rather than arrays
            List<double> LocalHigh = new List<double>();
            List<double> LocalLow = new List<double>();

            List<int> LocalHighIndices = new List<int>();
            List<int> LocalLowIndices = new List<int>();

            Direction V1Dir = Direction.Bear;

            LocalHigh.Add(bars[nLookback].Close);
            LocalLow.Add(bars[nLookback].Close);

            LocalHighIndices.Add(nLookback);
            LocalLowIndices.Add(nLookback);

            Direction curdir = Direction.Bull;

            for (int i = nLookback; i >= 0; i--)
            {
                if (i == nLookback)
                {
                    //- First Bar
                    if (bars[i].Close < bars[i + 1].Close) curdir = Direction.Bear;
                }
                Direction V2Dir;

                //- Deterimine trend change
                if (bars[i].Close < bars[i + 1].Close) V2Dir = Direction.Bear; else V2Dir = Direction.Bull;


                if (V2Dir != curdir)
                {
                    if (curdir == Direction.Bull)
                    {
                        //{ Low Pass }
                        if (LocalHigh.Count == 1)
                        {
                            LocalHigh.Add(bars[i + 1].Close);
                            LocalHighIndices.Add(i + 1);
                            V1Dir = Direction.Bull;
                        }
                        else
                        {

                            double difflow = bars[i + 1].Close - LocalLow[LocalLow.Count - 1];

                            //- Do the check
                            if (difflow >= tolerance)
                            {
                                bool bAllowInsert = true;
                                if (V1Dir == Direction.Bull)
                                {
                                    //- If the high is exceeding the last high, then extend the line, else discard it and allow price to extend
                                    if (bars[i + 1].Close > LocalHigh[LocalHigh.Count - 1])
                                    {
                                        LocalHigh.RemoveAt(LocalHigh.Count - 1);
                                        LocalHighIndices.RemoveAt(LocalHighIndices.Count - 1);
                                    }
                                    else
                                        bAllowInsert = false;
                                }
                                if (bAllowInsert)
                                {
                                    LocalHigh.Add(bars[i + 1].Close);
                                    LocalHighIndices.Add(i + 1);
                                    V1Dir = Direction.Bull;

                                }
                            }
                        }

                    }
                    else
                    {


                        //- High Pass
                        if (LocalHigh.Count == 1)
                        {
                            LocalLow.Add(bars[i + 1].Close);
                            LocalLowIndices.Add(i + 1);
                            V1Dir = Direction.Bear;
                        }
                        else
                        {
                            double tolerance2 = nTolerance;
                            double difflow = LocalHigh[LocalHigh.Count - 1] - bars[i + 1].Close;
                            if (difflow >= tolerance2)
                            {
                                bool bAllowInsert = true;
                                if (V1Dir == Direction.Bear)
                                {
                                    //- If the low is below the last low, then extend the line, else discard it and allow price to extend
                                    if (bars[i + 1].Close < LocalLow[LocalLow.Count - 1])
                                    {
                                        LocalLow.RemoveAt(LocalLow.Count - 1);
                                        LocalLowIndices.RemoveAt(LocalLowIndices.Count - 1);
                                    }
                                    else
                                        bAllowInsert = false;
                                }
                                if (bAllowInsert)
                                {
                                    LocalLow.Add(bars[i + 1].Close);
                                    LocalLowIndices.Add(i + 1);
                                    V1Dir = Direction.Bear;
                                }
                            }
                        }
                    }
                }
                curdir = V2Dir;
            }
            return LocalHigh.ToArray();
        }
        #endregion

        /// <summary>
        /// Average High-to-Low range of the newest 50 bars in whole pips; SpreadVal truncates each
        /// bar's range before averaging, and at least 50 bars are needed. Example: ranges
        /// alternating 12 and 13 pips give 12.5.
        /// </summary>
        public static double AveBarSize(Bar[] bars)
        {
            int dist = 50;
            double ti = 0.0;
            for (int i = 0; i < dist; i++)
                ti += Math.Abs(Logic.SpreadVal(bars[i].High, bars[i].Low));
            return ti / dist;
        }

        public static int PatternLeadIn
        {
            get
            {
                return 2;
            }
        }

        /// <summary>
        /// Maps a period in minutes, given as text, to a TimeFrame. "00" gives UKN, and any other
        /// unlisted text, "10080" included, falls back to W1.
        /// </summary>
        public static TimeFrame ParseTimeFrame(string Period)
        {
            TimeFrame tframe = TimeFrame.W1;

            switch (Period)
            {
                case "1":
                    tframe = TimeFrame.M1;
                    break;
                case "5":
                    tframe = TimeFrame.M5;
                    break;
                case "15":
                    tframe = TimeFrame.M15;
                    break;
                case "30":
                    tframe = TimeFrame.M30;
                    break;
                case "60":
                    tframe = TimeFrame.H1;
                    break;
                case "240":
                    tframe = TimeFrame.H4;
                    break;
                case "1440":
                    tframe = TimeFrame.D1;
                    break;
                case "00":
                    tframe = TimeFrame.UKN;
                    break;
                default:
                    tframe = TimeFrame.W1;
                    break;
            }

            return tframe;
        }

        /// <summary>
        /// Matches the enum member name exactly, case included; unmatched text gives W1.
        /// </summary>
        public static TimeFrame ParseTimeFrameString(string tframe)
        {
            foreach (TimeFrame i in Enum.GetValues(typeof(TimeFrame)))
            {
                if (i.ToString() == tframe) return i;
            }
            return TimeFrame.W1;
        }

        /// <summary>
        /// Turns a TimeFrame back into minutes as text, with W1 as "10080". Any other value, such
        /// as UKN, gives an empty string, which ParseTimeFrame would read back as W1.
        /// </summary>
        public static string TimeFrameToString(TimeFrame Period)
        {
            string tf = "";
            switch (Period)
            {
                case TimeFrame.W1:
                    tf = "10080";
                    break;
                case TimeFrame.M1:
                    tf = "1";
                    break;
                case TimeFrame.M5:
                    tf = "5";
                    break;
                case TimeFrame.M15:
                    tf = "15";
                    break;
                case TimeFrame.M30:
                    tf = "30";
                    break;
                case TimeFrame.H1:
                    tf = "60";
                    break;
                case TimeFrame.H4:
                    tf = "240";
                    break;
                case TimeFrame.D1:
                    tf = "1440";
                    break;
            }
            return tf;
        }
        #region "String Conversions"
        /// <summary>
        /// Only the exact strings "Bull" and "Bear" map to those values; anything else, null
        /// included, is Even.
        /// </summary>
        public static Direction ParseDirection(string movement)
        {
            if (movement == "Bull") return Direction.Bull;
            else if (movement == "Bear") return Direction.Bear;
            else return Direction.Even;
        }

        /// <summary>
        /// Anything but "Short" is Long.
        /// </summary>
        public static TradePosition ParseTradePosition(string position)
        {
            if (position == "Short") return TradePosition.Short; else return TradePosition.Long;
        }

        /// <summary>
        /// Unmatched text gives Range.
        /// </summary>
        public static ChartPattern ParseChartPattern(string pattern)
        {
            if (pattern == "BearTrend") return ChartPattern.BearTrend;
            else if (pattern == "BullTrend") return ChartPattern.BullTrend;
            else return ChartPattern.Range;

        }

        /// <summary>
        /// Unmatched text gives Bullish_Divergence, not None, so an unknown name reads as a
        /// pattern.
        /// </summary>
        public static StochasticPattern ParseStochasticPattern(string pattern)
        {
            foreach (StochasticPattern i in Enum.GetValues(typeof(StochasticPattern)))
            {
                if (i.ToString() == pattern) return i;
            }
            return StochasticPattern.Bullish_Divergence;
        }

        /// <summary>
        /// Unmatched text gives CT_Bearish_Breakout.
        /// </summary>
        public static IDPattern_Type ParseIDPattern_Type(string pattern)
        {
            foreach (IDPattern_Type i in Enum.GetValues(typeof(IDPattern_Type)))
            {
                if (i.ToString() == pattern) return i;
            }
            return IDPattern_Type.CT_Bearish_Breakout;
        }

        /// <summary>
        /// Unmatched text gives Mid.
        /// </summary>
        public static PivotCondition ParsePivotCondition(string pattern)
        {
            foreach (PivotCondition i in Enum.GetValues(typeof(PivotCondition)))
            {
                if (i.ToString() == pattern) return i;
            }
            return PivotCondition.Mid;
        }

        /// <summary>
        /// Anything but "OpenOrders" is CloseOrders.
        /// </summary>
        public static TradeAction ParseTradeAction(string pattern)
        {
            if (pattern == "OpenOrders") return TradeAction.OpenOrders; else return TradeAction.CloseOrders;
        }

        /// <summary>
        /// Unmatched text gives Close.
        /// </summary>
        public static MarketTiming ParseMarketTimings(string timing)
        {
            foreach (MarketTiming i in Enum.GetValues(typeof(MarketTiming)))
            {
                if (i.ToString() == timing) return i;
            }
            return MarketTiming.Close;

        }

        /// <summary>
        /// Counts whole bars between two times: minutes from TimeEnd to TimeStart divided by the
        /// period, rounded down. Example: 150 minutes at "60" gives 2, and a span of -90 minutes
        /// gives -2. int.Parse throws on text that is not a number.
        /// </summary>
        public static int ParseTimeSpanToBars(DateTime TimeStart, DateTime TimeEnd, string Period)
        {

            int nBars = 0;
            TimeSpan TimeElapsed = TimeStart - TimeEnd;
            int nPeriod = int.Parse(Period);

            nBars = (int)Math.Floor(TimeElapsed.TotalMinutes / nPeriod);

            return nBars;
        }
        #endregion

        /// <summary>
        /// Works out for Sydney, Tokyo, London and New York whether each session is open, treating
        /// each as 08:00 to 17:00 local time on weekdays, and records opens and closes as
        /// machine-local times. It then derives minutes since the weekly open, minutes until the
        /// weekly close and a MarketTiming phase. Closings supplies per-session closed flags, which
        /// keep a session out of the open list and are copied to the result.
        /// </summary>
        public static MarketHours GetTimeOfWeek(MarketHours Closings)
        {
            //Calculates both the day and time of the week for each market location
            DateTime Today = DateTime.Now;

            // Windows time zone IDs; FindSystemTimeZoneById throws TimeZoneNotFoundException where
            // an ID is not defined.
            TimeZoneInfo sydneyzone = TimeZoneInfo.FindSystemTimeZoneById("AUS Eastern Standard Time");
            DateTime sydneytime = TimeZoneInfo.ConvertTimeFromUtc(DateTime.UtcNow, sydneyzone);

            TimeZoneInfo tokyozone = TimeZoneInfo.FindSystemTimeZoneById("Tokyo Standard Time");
            DateTime tokyotime = TimeZoneInfo.ConvertTimeFromUtc(DateTime.UtcNow, tokyozone);

            TimeZoneInfo londonzone = TimeZoneInfo.FindSystemTimeZoneById("GMT Standard Time");
            DateTime londontime = TimeZoneInfo.ConvertTimeFromUtc(DateTime.UtcNow, londonzone);


            TimeZoneInfo newyorkzone = TimeZoneInfo.FindSystemTimeZoneById("Eastern Standard Time");
            DateTime newyorktime = TimeZoneInfo.ConvertTimeFromUtc(DateTime.UtcNow, newyorkzone);

            //Define day and hour variables for each market location.
            MarketHours m = new MarketHours();
            // Codes S, T, L and N are appended for each open session, so an empty string means
            // none is open.
            m.OpenmarketCodes = "";

            TimeSpan currenttime = new TimeSpan();
            //sydney

            currenttime = sydneytime.TimeOfDay;
            // Offset of the Sydney clock from 08:00 today; negative before 08:00 and above 540
            // minutes after 17:00.
            TimeSpan diffsydney = currenttime - DateTime.Parse("8:00:00").TimeOfDay;

            // Turns that offset into the machine-local time at which Sydney last read, or next
            // reads, 08:00: the floor of the offset in hours is taken off now and the minutes and
            // seconds are cleared. Example: Sydney at 10:25 with the machine at 23:25 gives 21:00;
            // Sydney at 06:10 with the machine at 19:10 also gives 21:00.
            m.SydneyOpen = (Today.AddHours(Math.Floor(diffsydney.TotalHours) * -1)).AddMinutes((Today.Minute * -1)).AddSeconds(Today.Second * -1);
            // On a machine-local Saturday the Sydney open is pushed one day later.
            if (DateTime.Today.DayOfWeek == DayOfWeek.Saturday) m.SydneyOpen = m.SydneyOpen.AddDays(1);

            // Each session lasts nine hours, matching the 540 minutes tested below.
            m.SydneyClose = m.SydneyOpen.AddHours(9);
            m.SydneyCurrent = sydneytime;
            // A session counts as open only on a local weekday, strictly inside the window, and
            // when not flagged closed in Closings.
            if (diffsydney.TotalMinutes > 0 && diffsydney.TotalMinutes < 540
                && m.SydneyCurrent.DayOfWeek != DayOfWeek.Saturday && m.SydneyCurrent.DayOfWeek != DayOfWeek.Sunday && !Closings.SydneyClosed)
                m.OpenmarketCodes += "S";

            //TOkyo
            currenttime = tokyotime.TimeOfDay;
            // Tokyo, London and New York repeat the Sydney steps, each with its own clock and
            // closed flag and without the Saturday shift.
            TimeSpan difftokyo = currenttime - DateTime.Parse("8:00:00").TimeOfDay;
            m.TokyoOpen = (Today.AddHours(Math.Floor(difftokyo.TotalHours) * -1)).AddMinutes((Today.Minute * -1)).AddSeconds(Today.Second * -1);
            m.TokyoClose = m.TokyoOpen.AddHours(9);
            m.TokyoCurrent = tokyotime;
            if (difftokyo.TotalMinutes > 0 && difftokyo.TotalMinutes < 540
                && m.TokyoCurrent.DayOfWeek != DayOfWeek.Saturday && m.TokyoCurrent.DayOfWeek != DayOfWeek.Sunday && !Closings.TokyoClosed)
                m.OpenmarketCodes += "T";

            //London
            currenttime = londontime.TimeOfDay;
            TimeSpan difflondon = currenttime - DateTime.Parse("8:00:00").TimeOfDay;
            m.LondonOpen = (Today.AddHours(Math.Floor(difflondon.TotalHours) * -1)).AddMinutes((Today.Minute * -1)).AddSeconds(Today.Second * -1);
            m.LondonClose = m.LondonOpen.AddHours(9);
            m.LondonCurrent = londontime;
            if (difflondon.TotalMinutes > 0 && difflondon.TotalMinutes < 540
                && m.LondonCurrent.DayOfWeek != DayOfWeek.Saturday && m.LondonCurrent.DayOfWeek != DayOfWeek.Sunday && !Closings.LondonClosed)
                m.OpenmarketCodes += "L";


            //NY
            currenttime = newyorktime.TimeOfDay;
            TimeSpan diffny = currenttime - DateTime.Parse("8:00:00").TimeOfDay;
            m.NewYorkOpen = (Today.AddHours(Math.Floor(diffny.TotalHours) * -1)).AddMinutes((Today.Minute * -1)).AddSeconds(Today.Second * -1);
            m.NewYorkClose = m.NewYorkOpen.AddHours(9);
            m.NewYorkCurrent = newyorktime;
            if (diffny.TotalMinutes > 0 && diffny.TotalMinutes < 540
                && m.NewYorkCurrent.DayOfWeek != DayOfWeek.Saturday && m.NewYorkCurrent.DayOfWeek != DayOfWeek.Sunday && !Closings.NewYorkClosed)
                m.OpenmarketCodes += "N";

            if (m.OpenmarketCodes.Length == 0)
            {
                TimeSpan diff = m.SydneyOpen - DateTime.Now; m.MinutesTillOpen = (int)diff.TotalMinutes; m.MinutesTillClose = 0; m.MinutesOpen = 0;
            }
            else
            {
                m.MinutesTillOpen = 0;
                TimeSpan diff = m.NewYorkClose - DateTime.Now; m.MinutesTillClose = (int)diff.TotalMinutes;
                diff = DateTime.Now - m.SydneyOpen;
                m.MinutesOpen = (int)diff.TotalMinutes;
            }

            // The closed flags are passed through unchanged.
            m.SydneyClosed = Closings.SydneyClosed;
            m.TokyoClosed = Closings.TokyoClosed;
            m.LondonClosed = Closings.LondonClosed;
            m.NewYorkClosed = Closings.NewYorkClosed;


            //- Weekly open based on the Sydney session

            DateTime weekOpen = m.SydneyOpen;
            // The weekly open is the Sydney open moved back one day per weekday after Monday,
            // judged by the Sydney day of week; Monday, Saturday and Sunday leave it as is.
            if (m.SydneyCurrent.DayOfWeek == DayOfWeek.Tuesday) weekOpen = weekOpen.AddDays(-1);
            if (m.SydneyCurrent.DayOfWeek == DayOfWeek.Wednesday) weekOpen = weekOpen.AddDays(-2);
            if (m.SydneyCurrent.DayOfWeek == DayOfWeek.Thursday) weekOpen = weekOpen.AddDays(-3);
            if (m.SydneyCurrent.DayOfWeek == DayOfWeek.Friday) weekOpen = weekOpen.AddDays(-4);

            TimeSpan openspan = Today - weekOpen;
            // MinutesOpen is recomputed here from the weekly open, replacing the per-session
            // figure set above.
            m.MinutesOpen = (int)openspan.TotalMinutes;





            // A weekly open still ahead gives a negative span, which becomes minutes until open
            // with MinutesOpen held at 0. Example: a span of -90 gives MinutesTillOpen 90.
            if (m.MinutesOpen < 1)
            {
                m.MinutesTillOpen = m.MinutesOpen * -1;
                m.MinutesOpen = 0;
            }
            else
                m.MinutesTillOpen = 0;


            // The weekly close is the New York close moved forward by a day count picked from the
            // machine's local weekday, with Monday unshifted. Example: on a Wednesday two days are
            // added.
            DateTime weekClose = m.NewYorkClose;

            if (Today.DayOfWeek == DayOfWeek.Saturday) weekClose = weekClose.AddDays(5);
            if (Today.DayOfWeek == DayOfWeek.Sunday) weekClose = weekClose.AddDays(6);
            if (Today.DayOfWeek == DayOfWeek.Friday) weekClose = weekClose.AddDays(4);
            if (Today.DayOfWeek == DayOfWeek.Tuesday) weekClose = weekClose.AddDays(3);
            if (Today.DayOfWeek == DayOfWeek.Wednesday) weekClose = weekClose.AddDays(2);
            if (Today.DayOfWeek == DayOfWeek.Thursday) weekClose = weekClose.AddDays(1);

            // Minutes to the weekly close are clamped at 0 and forced to 0 while the week has not
            // opened.
            openspan = weekClose - m.NewYorkCurrent;

            m.MinutesTillClose = (int)openspan.TotalMinutes;
            if (m.MinutesTillClose < 1) m.MinutesTillClose = 0;
            if (m.MinutesOpen <= 0)
                m.MinutesTillClose = 0;


            //Set Timing Constants

            if (m.MinutesOpen > 0 && m.MinutesOpen < 60)
                m.TimePoint = MarketTiming.Open;
            else
                if (m.MinutesTillOpen > 0)
                    m.TimePoint = MarketTiming.Close;
                else
                    if (diffsydney.TotalMinutes > 0 && diffsydney.TotalMinutes < 60)
                        m.TimePoint = MarketTiming.P1;
                    else if (diffsydney.TotalMinutes >= 60 && diffsydney.TotalMinutes < 120)
                        m.TimePoint = MarketTiming.P2;
                    else if (difftokyo.TotalMinutes > 0 && difftokyo.TotalMinutes < 60)
                        m.TimePoint = MarketTiming.P3;
                    else if (difftokyo.TotalMinutes >= 60 && diffsydney.TotalMinutes < 480)
                        m.TimePoint = MarketTiming.P4;
                    else if (diffsydney.TotalMinutes >= 480 && diffsydney.TotalMinutes < 540)
                        m.TimePoint = MarketTiming.P5;
                    else if (diffsydney.TotalMinutes >= 540 && diffsydney.TotalMinutes < 600)
                        m.TimePoint = MarketTiming.P6;
                    else if (difflondon.TotalMinutes > 0 && difflondon.TotalMinutes < 60)
                        m.TimePoint = MarketTiming.P7;
                    else if (difflondon.TotalMinutes >= 60 && diffny.TotalMinutes <= 0)
                        m.TimePoint = MarketTiming.P8;
                    else if (diffny.TotalMinutes > 0 && diffny.TotalMinutes < 60)
                        m.TimePoint = MarketTiming.P9;
                    else if (diffny.TotalMinutes >= 60 && diffny.TotalMinutes < 120)
                        m.TimePoint = MarketTiming.P10;
                    else if (difflondon.TotalMinutes >= 480 && difflondon.TotalMinutes < 540)
                        m.TimePoint = MarketTiming.P11;
                    else if (difflondon.TotalMinutes >= 540 && diffny.TotalMinutes < 480)
                        m.TimePoint = MarketTiming.P12;
                    else if (diffny.TotalMinutes >= 480 && diffny.TotalMinutes < 540)
                        m.TimePoint = MarketTiming.P13;


            // TimePoint, set just above, is Open in the first hour after the weekly open, Close
            // before it, and otherwise the first of P1 to P13 whose session offsets match, tested
            // in order; when none matches it is not assigned. Example: 75 minutes after the Sydney
            // open, with the week open over an hour, gives P2.
            return m;

        }


        /// <summary>
        /// Averages momentum per currency over all pairs that contain it: a pair's strength counts
        /// for its first three letters and, negated, for the next three. Codes outside the eight
        /// listed are ignored, and a currency seen in no pair keeps its initial values. Example:
        /// EURUSD at 40 and USDJPY at 20 give USD (-40 + 20) / 2 = -10, EUR 40 and JPY -20.
        /// </summary>
        public static GlobalMomentum GetMomentum(List<Momentum> moms)
        {
            GlobalMomentum mtemp = new GlobalMomentum();
            foreach (Momentum mom in moms)
            {
                // Substring(3, 3) needs names of at least six characters; shorter ones throw
                // ArgumentOutOfRangeException.
                if (mom.Currency.Substring(0, 3) == "USD")
                { mtemp.USD.Ct++; mtemp.USD.Strength += mom.Strength; }

                if (mom.Currency.Substring(3, 3) == "USD")
                { mtemp.USD.Ct++; mtemp.USD.Strength += mom.Strength * -1; }

                if (mom.Currency.Substring(0, 3) == "EUR")
                { mtemp.EUR.Ct++; mtemp.EUR.Strength += mom.Strength; }

                if (mom.Currency.Substring(3, 3) == "EUR")
                { mtemp.EUR.Ct++; mtemp.EUR.Strength += mom.Strength * -1; }

                if (mom.Currency.Substring(0, 3) == "GBP")
                { mtemp.GBP.Ct++; mtemp.GBP.Strength += mom.Strength; }

                if (mom.Currency.Substring(3, 3) == "GBP")
                { mtemp.GBP.Ct++; mtemp.GBP.Strength += mom.Strength * -1; }

                if (mom.Currency.Substring(0, 3) == "CHF")
                { mtemp.CHF.Ct++; mtemp.CHF.Strength += mom.Strength; }

                if (mom.Currency.Substring(3, 3) == "CHF")
                { mtemp.CHF.Ct++; mtemp.CHF.Strength += mom.Strength * -1; }

                if (mom.Currency.Substring(0, 3) == "JPY")
                { mtemp.JPY.Ct++; mtemp.JPY.Strength += mom.Strength; }

                if (mom.Currency.Substring(3, 3) == "JPY")
                { mtemp.JPY.Ct++; mtemp.JPY.Strength += mom.Strength * -1; }

                if (mom.Currency.Substring(0, 3) == "AUD")
                { mtemp.AUD.Ct++; mtemp.AUD.Strength += mom.Strength; }

                if (mom.Currency.Substring(3, 3) == "AUD")
                { mtemp.AUD.Ct++; mtemp.AUD.Strength += mom.Strength * -1; }

                if (mom.Currency.Substring(0, 3) == "CAD")
                { mtemp.CAD.Ct++; mtemp.CAD.Strength += mom.Strength; }

                if (mom.Currency.Substring(3, 3) == "CAD")
                { mtemp.CAD.Ct++; mtemp.CAD.Strength += mom.Strength * -1; }

                if (mom.Currency.Substring(0, 3) == "NZD")
                { mtemp.NZD.Ct++; mtemp.NZD.Strength += mom.Strength; }

                if (mom.Currency.Substring(3, 3) == "NZD")
                { mtemp.NZD.Ct++; mtemp.NZD.Strength += mom.Strength * -1; }

            }

            // The division runs only where a count exists, so a currency never seen is not divided
            // by zero.
            if (mtemp.USD.Ct > 0) mtemp.USD.Strength = mtemp.USD.Strength / mtemp.USD.Ct;
            if (mtemp.EUR.Ct > 0) mtemp.EUR.Strength = mtemp.EUR.Strength / mtemp.EUR.Ct;
            if (mtemp.CHF.Ct > 0) mtemp.CHF.Strength = mtemp.CHF.Strength / mtemp.CHF.Ct;
            if (mtemp.GBP.Ct > 0) mtemp.GBP.Strength = mtemp.GBP.Strength / mtemp.GBP.Ct;
            if (mtemp.JPY.Ct > 0) mtemp.JPY.Strength = mtemp.JPY.Strength / mtemp.JPY.Ct;
            if (mtemp.AUD.Ct > 0) mtemp.AUD.Strength = mtemp.AUD.Strength / mtemp.AUD.Ct;
            if (mtemp.CAD.Ct > 0) mtemp.CAD.Strength = mtemp.CAD.Strength / mtemp.CAD.Ct;
            if (mtemp.NZD.Ct > 0) mtemp.NZD.Strength = mtemp.NZD.Strength / mtemp.NZD.Ct;
            return mtemp;
        }


    }



}
