/*
 * Turns a trade signal into order records and manages them once they are open. PlaceTrade sizes
 * the position with CalculateLotSize, then writes two lots through WriteTradeLot that share entry,
 * stop and size but carry their own magic numbers and the targets T1 and T2; the first lot's magic
 * becomes the trade's handle. ModifyTrade and CloseTrade put an action string on every lot of a
 * TradeData and write each lot. BoostT2Level checks the live quote and closes the trade, trails
 * its stop or pushes T1 further, reusing those two methods. CalculateTradeLevels derives stop and
 * targets from average bar size and account multipliers, and the two template methods return HTML
 * with bracketed tokens for a trade-logic report.
 */
using System;

namespace ValneNor {
    public partial class Trade {
        /// <summary>
        /// Returns the first lot's magic number as a string, or "" when sizing gives 0 or the first
        /// write fails. Both lots get the same lot_size, so total exposure is twice that size,
        /// which matches the factor of 2 inside CalculateLotSize.
        /// </summary>
        public static string PlaceTrade(TradeData trade, AccountData account, double ask, double bid, LocalCurrencyQuote local_pairs) {
            string result = "";

            // The size comes from the trade's stop, risk and strength. It is 0 when the rounded
            // size is 0 or the margin check rejects it, and in that case no lot is written.
            double lot_size = CalculateLotSize(account, trade.RiskPercent, trade.PercentStrength, ask, bid, trade.Stop, local_pairs, trade.Position);

            if (lot_size == 0)
                return result;

            // Entry is ask by default and bid for Long. CalculateLotSize makes the same choice for
            // open_price, so the sizing and the recorded entry use the same price.
            double entryprice = ask;

            if (trade.Position == TradePosition.Long)
                entryprice = bid;

            Lot lot_1 = default(Lot);
            lot_1.Currency = trade.Currency;
            lot_1.Period = trade.Period;
            lot_1.Position = trade.Position;
            lot_1.EntryPrice = entryprice;
            lot_1.ActionToPerform = "Place Order";
            lot_1.LotSize = lot_size;
            // Each NextMagic call gives its lot its own identifier. The first one is kept as the
            // return value before anything is written.
            lot_1.Magic = Trade.NextMagic();
            result = lot_1.Magic.ToString();
            lot_1.Sequence = 1;
            // Lot 1 aims at T1. Lot 2 below differs only in its magic, Sequence 2 and target T2.
            lot_1.Target = trade.T1;
            lot_1.Stop = trade.Stop;
            lot_1.SetupName = trade.SetupName;
            lot_1.PercentProbability = trade.PercentProbability;
            lot_1.PercentStrength = trade.PercentStrength;

            // If the first lot cannot be written, the second is never attempted and the caller
            // gets "", so a trade with no written lot never returns a handle.
            if (!WriteTradeLot(lot_1))
                return "";

            Lot lot_2 = default(Lot);
            lot_2.Currency = trade.Currency;
            lot_2.Period = trade.Period;
            lot_2.Position = trade.Position;
            lot_2.EntryPrice = entryprice;
            lot_2.ActionToPerform = "Place Order";
            lot_2.LotSize = lot_size;
            lot_2.Magic = Trade.NextMagic();
            lot_2.Sequence = 2;
            lot_2.Target = trade.T2;
            lot_2.Stop = trade.Stop;
            lot_2.SetupName = trade.SetupName;
            lot_2.PercentProbability = trade.PercentProbability;
            lot_2.PercentStrength = trade.PercentStrength;

            // The outcome of the second write is not checked, and the first lot's magic is
            // returned either way.
            WriteTradeLot(lot_2);

            return result;
        }

        /// <summary>
        /// Copies trade.Stop and trade.T1 into every lot, marks each lot "Modify Order" and writes
        /// it. A Sequence 2 lot placed with T2 therefore ends up targeting T1 as well. An empty
        /// Lots array writes nothing, and a null one throws when Length is read. Write results are
        /// not checked.
        /// </summary>
        public static void ModifyTrade(ref TradeData trade) {
            for (int i = 0; i < trade.Lots.Length; i++) {
                trade.Lots[i].ActionToPerform = "Modify Order";
                trade.Lots[i].Stop = trade.Stop;
                trade.Lots[i].Target = trade.T1;
                WriteTradeLot(trade.Lots[i]);
            }
        }

        /// <summary>
        /// Marks every lot "Close Order" and writes it, leaving its stop and target as they are. As
        /// in ModifyTrade, write results are ignored and the lots stay in the array.
        /// </summary>
        public static void CloseTrade(ref TradeData trade) {
            for (int i = 0; i < trade.Lots.Length; i++) {
                trade.Lots[i].ActionToPerform = "Close Order";
                WriteTradeLot(trade.Lots[i]);
            }
        }

        /// <summary>
        /// Returns a per-lot size such that two lots stopped out lose about risk_pct percent of the
        /// balance, scaled by strength_pct and rounded to two decimals, or 0 when the margin check
        /// fails. Worked example: Long, bid 1.1000, stop 1.0950, CounterAsk 1.0, balance 10000,
        /// risk 2, strength 50. Then full_loss = 2000 * (1.0950 - 1.1000) / -1 = 10, lot_risk_pct =
        /// 0.1, and n_lot_size = 2 / 0.1 / 100 * 0.5 = 0.1.
        /// </summary>
        public static double CalculateLotSize(AccountData account, double risk_pct, int strength_pct, double ask, double bid, double stop_loss, LocalCurrencyQuote local_quote, TradePosition order_type) {
            // 0.01 serves as a reference lot. The code measures the loss of two such lots at the
            // stop and then scales that result to the risk budget.
            double lot_size = 0.01;
            double contract_size = 100000;
            double local_bid = local_quote.CounterBid;
            double open_price = ask;

            // For Long the counter ask is negated. Stop minus open is negative when the stop is
            // below the bid, so dividing by the negated ask gives a positive loss. Short keeps the
            // positive counter bid, with its stop above the ask.
            if (order_type == TradePosition.Long) {
                local_bid = -local_quote.CounterAsk;
                open_price = bid;
            }

            // This is the contract value of two reference lots at the open price: 0.01 * 2 *
            // 100000 = 2000 units times open_price.
            double total_contract = lot_size * 2 * contract_size * open_price;

            // Equals 2000 * (stop_loss - open_price) / local_bid, the loss of the two reference
            // lots converted by the counter quote. If stop_loss equals open_price this is 0, and
            // with positive risk and strength n_lot_size becomes infinite. The margin check below
            // then returns 0, as long as free margin times leverage is finite.
            double full_loss = ((lot_size * 2 * contract_size * stop_loss) - total_contract) / local_bid;

            double account_balance = account.AccountBalance;
            double lot_risk_pct = (full_loss / account_balance) * 100;

            // risk_pct / lot_risk_pct is how many reference lots fit in the risk budget. Dividing
            // by 100 turns that count into lots (count * 0.01). strength_pct / 100d is a double
            // division, so an int percent is not truncated to 0.
            double n_lot_size = (risk_pct / lot_risk_pct / 100) * (strength_pct / 100d);
            // Math.Round with two digits uses banker's rounding by default, so 0.125 becomes 0.12.
            // Any size below 0.005 rounds to 0, which PlaceTrade treats as no trade.
            lot_size = Math.Round(n_lot_size, 2);

            // Recomputes the contract value for two lots of the final size in local currency.
            // Math.Abs undoes the Long sign flip so the value is positive on both sides; for
            // example, 0.1 * 2 * 100000 * 1.1 / 1 = 22000.
            total_contract = lot_size * 2 * contract_size * open_price / Math.Abs(local_bid);

            // The size is dropped to 0 when that value exceeds free margin times leverage. For
            // example, 22000 fits under 5000 * 50 = 250000 and is kept.
            if (total_contract > account.AccountFreeMargin * account.AccountLeverage) {
                lot_size = 0;
            }

            return lot_size;
        }

        /// <summary>
        /// Builds a new TradeData holding only Stop, T1 and T2, with every other field at its
        /// default, so the caller has to merge these levels into its own trade. Only Position is
        /// read from the incoming trade.
        /// </summary>
        public static TradeData CalculateTradeLevels(PairInformation pairinformation, TradeData trade, AccountData account) {
            TradeData result = default(TradeData);
            result.Stop = 0;

            // When the spread measured by Logic.SpreadVal exceeds Settings.MaxSpread, the result
            // returns with Stop, T1 and T2 all 0.
            if (Logic.SpreadVal(pairinformation.Ask, pairinformation.Bid) > account.Settings.MaxSpread)
                return result;

            // Each pip distance is average bar size times a multiplier, truncated toward zero by
            // the int cast. For example, AverageBarSize 12.7 with StopMultiplier 1.5 gives 19.05,
            // which is stored as 19. The stop distance uses StopMultiplier, and the targets use
            // T1Multiplier and T2Multiplier.
            int tp1_left_pips = (int)(pairinformation.AverageBarSize * account.Settings.StopMultiplier);
            int tp1_right_pips = (int)(pairinformation.AverageBarSize * account.Settings.T1Multiplier);
            int tp2_right_pips = (int)(pairinformation.AverageBarSize * account.Settings.T2Multiplier);

            // For Long, the targets sit above Ask and the stop below Bid. Short mirrors this, with
            // targets below Bid and the stop above Ask. Every conversion passes Ask to
            // Logic.PipVal as the reference price, on both sides.
            if (trade.Position == TradePosition.Long) {
                result.T1 = pairinformation.Ask + Logic.PipVal(pairinformation.Ask, tp1_right_pips);
                result.T2 = pairinformation.Ask + Logic.PipVal(pairinformation.Ask, tp2_right_pips);
                result.Stop = pairinformation.Bid - Logic.PipVal(pairinformation.Ask, tp1_left_pips);
            }
            else {
                result.T1 = pairinformation.Bid - Logic.PipVal(pairinformation.Ask, tp1_right_pips);
                result.T2 = pairinformation.Bid - Logic.PipVal(pairinformation.Ask, tp2_right_pips);
                result.Stop = pairinformation.Ask + Logic.PipVal(pairinformation.Ask, tp1_left_pips);
            }

            return result;
        }

        /// <summary>
        /// Acts on an open trade against the current quote and returns what it did. The trade
        /// changes in place through ref and is written through ModifyTrade or CloseTrade. Checks
        /// run in this order: close near the stop for any lot count, then return None when there is
        /// more than one lot, then the stop-trail rule, then the T1 boost rule only if the trail's
        /// price test failed. account is only read.
        /// </summary>
        public static TradeBoostResult BoostT2Level(PairInformation pairinformation, ref TradeData trade, ref AccountData account) {
            TradeBoostResult result = TradeBoostResult.None;
            bool SaveTrade = false;
            // A boost unit is half the average bar size truncated to an int, so 13 gives 6. The
            // trail rule needs a move of 3 units, and the rules shift levels by 1 or 2 units.
            int BoostUnit = (int)(pairinformation.AverageBarSize * 0.5);
            double VolatilePipClose = account.Settings.VolatileBarClose * pairinformation.AverageBarSize;

            if (VolatilePipClose < account.Settings.MinimumVolatilePipClose)
                VolatilePipClose = account.Settings.MinimumVolatilePipClose;

            // When Logic.SpreadVal between the quote and the stop (Bid for Long, Ask for Short) is
            // under 1, every lot is sent "Close Order" and Close is returned without trying the
            // other rules.
            if (trade.Position == TradePosition.Long) {
                if (Logic.SpreadVal(pairinformation.Bid, trade.Stop) < 1) {
                    CloseTrade(ref trade); 
                    return TradeBoostResult.Close;
                }
            }
            else {
                if (Logic.SpreadVal(trade.Stop, pairinformation.Ask) < 1) {
                    CloseTrade(ref trade);
                    return TradeBoostResult.Close;
                }
            }
            
            // Only a trade with at most one lot, zero included, reaches the trail and boost rules.
            if (trade.Lots.Length > 1)
                return TradeBoostResult.None;

            if (trade.Position == TradePosition.Long) {
                // Long trail: Bid must be more than 3 units above entry and more than 3 units from
                // the stop. The stop then moves to 1 unit under Bid, 6 pips when BoostUnit is 6.
                // If EntryPrice is not positive nothing changes, and the boost rule is skipped
                // because this branch was taken.
                if (pairinformation.Bid > (trade.EntryPrice + Logic.PipVal(trade.EntryPrice, BoostUnit * 3)) && Logic.SpreadVal(pairinformation.Bid, trade.Stop) > BoostUnit * 3) {
                    if (trade.EntryPrice > 0) {
                        trade.Stop = pairinformation.Bid - Logic.PipVal(pairinformation.Bid, BoostUnit);
                        SaveTrade = true;
                        result = TradeBoostResult.RaiseStop;
                    }
                }
                else if (pairinformation.Bands.PercentProbability > 78) {
                    // Long boost runs only when Bands.PercentProbability exceeds 78. It needs a
                    // Bull direction and Bid above T1 minus 1 unit. T1 is raised by 2 units first.
                    // The stop is then set 2 units under Bid, converted with the already raised T1
                    // as the reference price.
                    if (pairinformation.Bands.ChartDirection == Direction.Bull && pairinformation.Bid > trade.T1 - Logic.PipVal(trade.T1, BoostUnit)) {
                        trade.T1 = trade.T1 + Logic.PipVal(trade.T1, BoostUnit * 2);
                        trade.Stop = pairinformation.Bid - Logic.PipVal(trade.T1, BoostUnit * 2);
                        SaveTrade = true; 
                        result = TradeBoostResult.BoostX1;
                    }
                }
            }
            else {
                // Short trail mirrors Long, but the entry test uses Ask while the distance to the
                // stop is measured from Bid. The new stop sits 1 unit above Ask, converted with
                // EntryPrice as the reference.
                if (pairinformation.Ask < (trade.EntryPrice - Logic.PipVal(trade.EntryPrice, BoostUnit * 3)) && Logic.SpreadVal(trade.Stop, pairinformation.Bid) > BoostUnit * 3) {
                    if (trade.EntryPrice > 0) {
                        trade.Stop = pairinformation.Ask + Logic.PipVal(trade.EntryPrice, BoostUnit);
                        SaveTrade = true;
                        result = TradeBoostResult.RaiseStop;
                    }
                }
                else if (pairinformation.Bands.PercentProbability > 78) {
                    // Short boost needs a Bear direction and Ask below T1 plus 1 unit. T1 is
                    // lowered by 2 units, then the stop is set 2 units above Ask, using the new T1
                    // as the reference.
                    if (pairinformation.Bands.ChartDirection == Direction.Bear && pairinformation.Ask < trade.T1 + Logic.PipVal(trade.T1, BoostUnit)) {
                        trade.T1 = trade.T1 - Logic.PipVal(trade.T1, BoostUnit * 2);
                        trade.Stop = pairinformation.Ask + Logic.PipVal(trade.T1, BoostUnit * 2);
                        SaveTrade = true;
                        result = TradeBoostResult.BoostX1;
                    }
                }
            }

            // Writes only when a trail or boost changed the trade. ModifyTrade copies the new Stop
            // and T1 onto every lot. If no rule applied, result stays None.
            if (SaveTrade) {
                ModifyTrade(ref trade);
            }

            return result;
        }

        /// <summary>
        /// Returns an HTML header row for the report. [SYMBOL] and [LOOPCOUNT] stay as literal
        /// tokens because nothing here replaces them, while the time is fixed when the string is
        /// built.
        /// </summary>
        public static string TradeLogicTemplate() {
            string tl = "<table width='100%'><tr>";
            tl = tl + "<td align='left'> <span style='font-family:tahoma; font-size:10px; color: black'>Running trade logic for: </span><span style='font-family:tahoma; font-size:10px; color: navy'>[SYMBOL]</span></td>";
            tl = tl + "<td align='right' style='width:100px'><span style='font-family:tahoma; font-size:10px; color: black'>Loop count: </span><span style='font-family:tahoma; font-size:10px; color: navy'>[LOOPCOUNT]</span></td>";
            // DateTime.Now.ToString() gives local time in the current culture's default format.
            tl = tl + "<td align='right' style='width:200px'><span style='font-family:tahoma; font-size:10px; color: black'>Time: </span><span style='font-family:tahoma; font-size:10px; color: navy'>" + DateTime.Now.ToString() + "</span></td>";
            tl = tl + "</table><br /><br />";
            return tl;
        }

        /// <summary>
        /// Returns an HTML block for one setup, laid out as a two-column table, and replaces none
        /// of its bracketed tokens. Most checks use a pair of tokens: one ending in USE for the
        /// status text, and one ending in CLASS placed inside a CSS color value. Whatever replaces
        /// a CLASS token must therefore be a valid color.
        /// </summary>
        public static string TradeLogicTemplate_Setup() {
            // A line of '=' characters opens each setup block, followed by the [SETUPNAME]
            // heading.
            string tl = "===========================================================================<br />";
            tl = tl + "<span style='font-family:tahoma; font-size:12px; color: black'>[SETUPNAME]</span><br /><br />";
            tl = tl + "<table width='100%'><tr>";
            // This left cell takes half the table width. In order, it holds the candle, trend,
            // anchor, volume, chart-pattern, fundamentals, major-handle, S/R-level and pivot-point
            // checks.
            tl = tl + "<td width='50%' align='left' valign='top'>";
            // Candle and symbol checks add a MATCH line. Trend-style checks add CONDITION and
            // STRENGTH lines, each indented by two non-breaking spaces.
            tl = tl + "<br /><span style='font-family:tahoma; font-size:10px; color: black'>Candle Match Check: </span><span style='font-family:tahoma; font-size:10px; color: [CANDLEUSECLASS]'>[CANDLEUSE]</span>";
            tl = tl + "<br />&nbsp; &nbsp; <span style='font-family:tahoma; font-size:10px; color: [CANDLEMATCHCLASS]'>[CANDLEMATCH]</span>";
            tl = tl + "<br /><br /><span style='font-family:tahoma; font-size:10px; color: black'>Trend Pattern Check: </span><span style='font-family:tahoma; font-size:10px; color: [TRENDUSECLASS]'>[TRENDUSE]</span>";
            tl = tl + "<br />&nbsp; &nbsp; <span style='font-family:tahoma; font-size:10px; color: [TRENDCONDITIONCLASS]'>[TRENDCONDITION]</span>";
            tl = tl + "<br />&nbsp; &nbsp; <span style='font-family:tahoma; font-size:10px; color: [TRENDSTRENGTHCLASS]'>[TRENDSTRENGTH]</span>";
            tl = tl + "<br /><br /><span style='font-family:tahoma; font-size:10px; color: black'>Anchor Trend Pattern Check: </span><span style='font-family:tahoma; font-size:10px; color: [ANCHORUSECLASS]'>[ANCHORUSE]</span>";
            tl = tl + "<br />&nbsp; &nbsp; <span style='font-family:tahoma; font-size:10px; color: [ANCHORCONDITIONCLASS]'>[ANCHORCONDITION]</span>";
            tl = tl + "<br />&nbsp; &nbsp; <span style='font-family:tahoma; font-size:10px; color: [ANCHORSTRENGTHCLASS]'>[ANCHORSTRENGTH]</span>";
            tl = tl + "<br /><br /><span style='font-family:tahoma; font-size:10px; color: black'>Anchor NOT Trend Pattern Check: </span><span style='font-family:tahoma; font-size:10px; color: [ANCHORNOTUSECLASS]'>[ANCHORNOTUSE]</span>";
            tl = tl + "<br />&nbsp; &nbsp; <span style='font-family:tahoma; font-size:10px; color: [ANCHORNOTCONDITIONCLASS]'>[ANCHORNOTCONDITION]</span>";
            tl = tl + "<br />&nbsp; &nbsp; <span style='font-family:tahoma; font-size:10px; color: [ANCHORNOTSTRENGTHCLASS]'>[ANCHORNOTSTRENGTH]</span>";
            tl = tl + "<br /><br /><span style='font-family:tahoma; font-size:10px; color: black'>Volume Check: </span><span style='font-family:tahoma; font-size:10px; color: [VOLUMEUSECLASS]'>[VOLUMEUSE]</span>";
            tl = tl + "<br />&nbsp; &nbsp; <span style='font-family:tahoma; font-size:10px; color: [VOLUMESTRENGTHCLASS]'>[VOLUMESTRENGTH]</span>";
            tl = tl + "<br /><br /><span style='font-family:tahoma; font-size:10px; color: black'>Volume NOT Check: </span><span style='font-family:tahoma; font-size:10px; color: [VOLUMENOTUSECLASS]'>[VOLUMENOTUSE]</span>";
            tl = tl + "<br />&nbsp; &nbsp; <span style='font-family:tahoma; font-size:10px; color: [VOLUMENOTSTRENGTHCLASS]'>[VOLUMENOTSTRENGTH]</span>";
            tl = tl + "<br /><br /><span style='font-family:tahoma; font-size:10px; color: black'>Chart Pattern Check: </span><span style='font-family:tahoma; font-size:10px; color: [CHARTPATTERNUSECLASS]'>[CHARTPATTERNUSE]</span>";
            tl = tl + "<br />&nbsp; &nbsp; <span style='font-family:tahoma; font-size:10px; color: [CHARTPATTERNCONDITIONCLASS]'>[CHARTPATTERNCONDITION]</span>";
            tl = tl + "<br /><br /><span style='font-family:tahoma; font-size:10px; color: black'>Chart Pattern NOT 1 Check: </span><span style='font-family:tahoma; font-size:10px; color: [CHARTPATTERNNOT1USECLASS]'>[CHARTPATTERNNOT1USE]</span>";
            tl = tl + "<br />&nbsp; &nbsp; <span style='font-family:tahoma; font-size:10px; color: [CHARTPATTERNNOT1CONDITIONCLASS]'>[CHARTPATTERNNOT1CONDITION]</span>";
            tl = tl + "<br /><br /><span style='font-family:tahoma; font-size:10px; color: black'>Chart Pattern NOT 2 Check: </span><span style='font-family:tahoma; font-size:10px; color: [CHARTPATTERNNOT2USECLASS]'>[CHARTPATTERNNOT2USE]</span>";
            tl = tl + "<br />&nbsp; &nbsp; <span style='font-family:tahoma; font-size:10px; color: [CHARTPATTERNNOT2CONDITIONCLASS]'>[CHARTPATTERNNOT2CONDITION]</span>";
            tl = tl + "<br /><br /><span style='font-family:tahoma; font-size:10px; color: black'>Fundamentals Check: </span><span style='font-family:tahoma; font-size:10px; color: [FUNDAMENTALUSECLASS]'>[FUNDAMENTALUSE]</span>";
            tl = tl + "<br />&nbsp; &nbsp; <span style='font-family:tahoma; font-size:10px; color: [FUNDAMENTALCONDITIONCLASS]'>[FUNDAMENTALCONDITION]</span>";
            tl = tl + "<br />&nbsp; &nbsp; <span style='font-family:tahoma; font-size:10px; color: [FUNDAMENTALSTRENGTHCLASS]'>[FUNDAMENTALSTRENGTH]</span>";
            tl = tl + "<br /><br /><span style='font-family:tahoma; font-size:10px; color: black'>Fundamentals NOT Check: </span><span style='font-family:tahoma; font-size:10px; color: [FUNDAMENTALNOTUSECLASS]'>[FUNDAMENTALNOTUSE]</span>";
            tl = tl + "<br />&nbsp; &nbsp; <span style='font-family:tahoma; font-size:10px; color: [FUNDAMENTALNOTCONDITIONCLASS]'>[FUNDAMENTALNOTCONDITION]</span>";
            tl = tl + "<br />&nbsp; &nbsp; <span style='font-family:tahoma; font-size:10px; color: [FUNDAMENTALNOTSTRENGTHCLASS]'>[FUNDAMENTALNOTSTRENGTH]</span>";
            // Major-handle status colors use names without USE, such as [MAJORCLASS] and
            // [MAJORNOT1CLASS], so substitution must use these exact token names.
            tl = tl + "<br /><br /><span style='font-family:tahoma; font-size:10px; color: black'>Major Handles Check: </span><span style='font-family:tahoma; font-size:10px; color: [MAJORCLASS]'>[MAJORUSE]</span>";
            tl = tl + "<br />&nbsp; &nbsp; <span style='font-family:tahoma; font-size:10px; color: [MAJORCONDITIONCLASS]'>[MAJORCONDITION]</span>";
            tl = tl + "<br /><br /><span style='font-family:tahoma; font-size:10px; color: black'>Major Handles Midpoint Check: </span><span style='font-family:tahoma; font-size:10px; color: [MAJORMIDCLASS]'>[MAJORMIDUSE]</span>";
            tl = tl + "<br />&nbsp; &nbsp; <span style='font-family:tahoma; font-size:10px; color: [MAJORMIDCONDITIONCLASS]'>[MAJORMIDCONDITION]</span>";
            tl = tl + "<br /><br /><span style='font-family:tahoma; font-size:10px; color: black'>Major Handles NOT 1 Check: </span><span style='font-family:tahoma; font-size:10px; color: [MAJORNOT1CLASS]'>[MAJORNOT1USE]</span>";
            tl = tl + "<br />&nbsp; &nbsp; <span style='font-family:tahoma; font-size:10px; color: [MAJORNOT1CONDITIONCLASS]'>[MAJORNOT1CONDITION]</span>";
            tl = tl + "<br /><br /><span style='font-family:tahoma; font-size:10px; color: black'>Major Handles NOT 2 Check: </span><span style='font-family:tahoma; font-size:10px; color: [MAJORNOT2CLASS]'>[MAJORNOT2USE]</span>";
            tl = tl + "<br />&nbsp; &nbsp; <span style='font-family:tahoma; font-size:10px; color: [MAJORNOT2CONDITIONCLASS]'>[MAJORNOT2CONDITION]</span>";
            tl = tl + "<br /><br /><span style='font-family:tahoma; font-size:10px; color: black'>Major Handles NOT 3 Check: </span><span style='font-family:tahoma; font-size:10px; color: [MAJORNOT3CLASS]'>[MAJORNOT3USE]</span>";
            tl = tl + "<br />&nbsp; &nbsp; <span style='font-family:tahoma; font-size:10px; color: [MAJORNOT3CONDITIONCLASS]'>[MAJORNOT3CONDITION]</span>";
            // S/R-level tokens carry the PIVOT prefix, while the pivot-point checks below use
            // YPIVOT, so the two token sets are distinct.
            tl = tl + "<br /><br /><span style='font-family:tahoma; font-size:10px; color: black'>S/R Levels Check: </span><span style='font-family:tahoma; font-size:10px; color: [PIVOTUSECLASS]'>[PIVOTUSE]</span>";
            tl = tl + "<br />&nbsp; &nbsp; <span style='font-family:tahoma; font-size:10px; color: [PIVOTCONDITIONCLASS]'>[PIVOTCONDITION]</span>";
            tl = tl + "<br /><br /><span style='font-family:tahoma; font-size:10px; color: black'>S/R Levels Midpoint Check: </span><span style='font-family:tahoma; font-size:10px; color: [PIVOTMIDUSECLASS]'>[PIVOTMIDUSE]</span>";
            tl = tl + "<br />&nbsp; &nbsp; <span style='font-family:tahoma; font-size:10px; color: [PIVOTMIDCONDITIONCLASS]'>[PIVOTMIDCONDITION]</span>";
            tl = tl + "<br /><br /><span style='font-family:tahoma; font-size:10px; color: black'>S/R Levels NOT 1 Check: </span><span style='font-family:tahoma; font-size:10px; color: [PIVOTNOT1USECLASS]'>[PIVOTNOT1USE]</span>";
            tl = tl + "<br />&nbsp; &nbsp; <span style='font-family:tahoma; font-size:10px; color: [PIVOTNOT1CONDITIONCLASS]'>[PIVOTNOT1CONDITION]</span>";
            tl = tl + "<br /><br /><span style='font-family:tahoma; font-size:10px; color: black'>S/R Levels NOT 2 Check: </span><span style='font-family:tahoma; font-size:10px; color: [PIVOTNOT2USECLASS]'>[PIVOTNOT2USE]</span>";
            tl = tl + "<br />&nbsp; &nbsp; <span style='font-family:tahoma; font-size:10px; color: [PIVOTNOT2CONDITIONCLASS]'>[PIVOTNOT2CONDITION]</span>";
            tl = tl + "<br /><br /><span style='font-family:tahoma; font-size:10px; color: black'>S/R Levels NOT 3 Check: </span><span style='font-family:tahoma; font-size:10px; color: [PIVOTNOT3USECLASS]'>[PIVOTNOT3USE]</span>";
            tl = tl + "<br />&nbsp; &nbsp; <span style='font-family:tahoma; font-size:10px; color: [PIVOTNOT3CONDITIONCLASS]'>[PIVOTNOT3CONDITION]</span>";
            tl = tl + "<br /><br /><span style='font-family:tahoma; font-size:10px; color: black'>Pivot Points Check: </span><span style='font-family:tahoma; font-size:10px; color: [YPIVOTUSECLASS]'>[YPIVOTUSE]</span>";
            tl = tl + "<br />&nbsp; &nbsp; <span style='font-family:tahoma; font-size:10px; color: [YPIVOTCONDITIONCLASS]'>[YPIVOTCONDITION]</span>";
            tl = tl + "<br /><br /><span style='font-family:tahoma; font-size:10px; color: black'>Pivot Points Midpoint Check: </span><span style='font-family:tahoma; font-size:10px; color: [YPIVOTMIDUSECLASS]'>[YPIVOTMIDUSE]</span>";
            tl = tl + "<br />&nbsp; &nbsp; <span style='font-family:tahoma; font-size:10px; color: [YPIVOTMIDCONDITIONCLASS]'>[YPIVOTMIDCONDITION]</span>";
            tl = tl + "<br /><br /><span style='font-family:tahoma; font-size:10px; color: black'>Pivot Points NOT 1 Check: </span><span style='font-family:tahoma; font-size:10px; color: [YPIVOTNOT1USECLASS]'>[YPIVOTNOT1USE]</span>";
            tl = tl + "<br />&nbsp; &nbsp; <span style='font-family:tahoma; font-size:10px; color: [YPIVOTNOT1CONDITIONCLASS]'>[YPIVOTNOT1CONDITION]</span>";
            tl = tl + "<br /><br /><span style='font-family:tahoma; font-size:10px; color: black'>Pivot Points NOT 2 Check: </span><span style='font-family:tahoma; font-size:10px; color: [YPIVOTNOT2USECLASS]'>[YPIVOTNOT2USE]</span>";
            tl = tl + "<br />&nbsp; &nbsp; <span style='font-family:tahoma; font-size:10px; color: [YPIVOTNOT2CONDITIONCLASS]'>[YPIVOTNOT2CONDITION]</span>";
            tl = tl + "<br /><br /><span style='font-family:tahoma; font-size:10px; color: black'>Pivot Points NOT 3 Check: </span><span style='font-family:tahoma; font-size:10px; color: [YPIVOTNOT3USECLASS]'>[YPIVOTNOT3USE]</span>";
            tl = tl + "<br />&nbsp; &nbsp; <span style='font-family:tahoma; font-size:10px; color: [YPIVOTNOT3CONDITIONCLASS]'>[YPIVOTNOT3CONDITION]</span>";
            tl = tl + "<br /></td>";
            // This right cell holds the RSI, stochastic, currency-symbol and timing checks,
            // followed by one line per currency.
            tl = tl + "<td align='left' valign='top'>";
            tl = tl + "<br /><span style='font-family:tahoma; font-size:10px; color: black'>RSI Pattern Check: </span><span style='font-family:tahoma; font-size:10px; color: [RSIUSECLASS]'>[RSIUSE]</span>";
            tl = tl + "<br />&nbsp; &nbsp; <span style='font-family:tahoma; font-size:10px; color: [RSICONDITIONCLASS]'>[RSICONDITION]</span>";
            tl = tl + "<br />&nbsp; &nbsp; <span style='font-family:tahoma; font-size:10px; color: [RSISTRENGTHCLASS]'>[RSISTRENGTH]</span>";
            tl = tl + "<br /><br /><span style='font-family:tahoma; font-size:10px; color: black'>RSI NOT 1 Pattern Check: </span><span style='font-family:tahoma; font-size:10px; color: [RSINOT1USECLASS]'>[RSINOT1USE]</span>";
            tl = tl + "<br />&nbsp; &nbsp; <span style='font-family:tahoma; font-size:10px; color: [RSINOT1CONDITIONCLASS]'>[RSINOT1CONDITION]</span>";
            tl = tl + "<br />&nbsp; &nbsp; <span style='font-family:tahoma; font-size:10px; color: [RSINOT1STRENGTHCLASS]'>[RSINOT1STRENGTH]</span>";
            tl = tl + "<br /><br /><span style='font-family:tahoma; font-size:10px; color: black'>RSI NOT 2 Pattern Check: </span><span style='font-family:tahoma; font-size:10px; color: [RSINOT2USECLASS]'>[RSINOT2USE]</span>";
            tl = tl + "<br />&nbsp; &nbsp; <span style='font-family:tahoma; font-size:10px; color: [RSINOT2CONDITIONCLASS]'>[RSINOT2CONDITION]</span>";
            tl = tl + "<br />&nbsp; &nbsp; <span style='font-family:tahoma; font-size:10px; color: [RSINOT2STRENGTHCLASS]'>[RSINOT2STRENGTH]</span>";
            tl = tl + "<br /><br /><span style='font-family:tahoma; font-size:10px; color: black'>Stochastic Pattern Check: </span><span style='font-family:tahoma; font-size:10px; color: [STOCHUSECLASS]'>[STOCHUSE]</span>";
            tl = tl + "<br />&nbsp; &nbsp; <span style='font-family:tahoma; font-size:10px; color: [STOCHCONDITIONCLASS]'>[STOCHCONDITION]</span>";
            tl = tl + "<br />&nbsp; &nbsp; <span style='font-family:tahoma; font-size:10px; color: [STOCHSTRENGTHCLASS]'>[STOCHSTRENGTH]</span>";
            tl = tl + "<br /><br /><span style='font-family:tahoma; font-size:10px; color: black'>Stochastic NOT 1 Pattern Check: </span><span style='font-family:tahoma; font-size:10px; color: [STOCHNOT1USECLASS]'>[STOCHNOT1USE]</span>";
            tl = tl + "<br />&nbsp; &nbsp; <span style='font-family:tahoma; font-size:10px; color: [STOCHNOT1CONDITIONCLASS]'>[STOCHNOT1CONDITION]</span>";
            tl = tl + "<br />&nbsp; &nbsp; <span style='font-family:tahoma; font-size:10px; color: [STOCHNOT1STRENGTHCLASS]'>[STOCHNOT1STRENGTH]</span>";
            tl = tl + "<br /><br /><span style='font-family:tahoma; font-size:10px; color: black'>Stochastic NOT 2 Pattern Check: </span><span style='font-family:tahoma; font-size:10px; color: [STOCHNOT2USECLASS]'>[STOCHNOT2USE]</span>";
            tl = tl + "<br />&nbsp; &nbsp; <span style='font-family:tahoma; font-size:10px; color: [STOCHNOT2CONDITIONCLASS]'>[STOCHNOT2CONDITION]</span>";
            tl = tl + "<br />&nbsp; &nbsp; <span style='font-family:tahoma; font-size:10px; color: [STOCHNOT2STRENGTHCLASS]'>[STOCHNOT2STRENGTH]</span>";
            tl = tl + "<br /><br /><span style='font-family:tahoma; font-size:10px; color: black'>Currency Symbol Check: </span><span style='font-family:tahoma; font-size:10px; color: [SYMBOLUSECLASS]'>[SYMBOLUSE]</span>";
            tl = tl + "<br />&nbsp; &nbsp; <span style='font-family:tahoma; font-size:10px; color: [SYMBOLMATCHCLASS]'>[SYMBOLMATCH]</span>";
            tl = tl + "<br /><br /><span style='font-family:tahoma; font-size:10px; color: black'>Currency Not Symbol Check: </span><span style='font-family:tahoma; font-size:10px; color: [SYMBOLNOTUSECLASS]'>[SYMBOLNOTUSE]</span>";
            tl = tl + "<br />&nbsp; &nbsp; <span style='font-family:tahoma; font-size:10px; color: [SYMBOLNOTMATCHCLASS]'>[SYMBOLNOTMATCH]</span>";
            // Timing checks use POINT tokens where other checks use CONDITION, and their NOT
            // variants run from 1 to 10.
            tl = tl + "<br /><br /><span style='font-family:tahoma; font-size:10px; color: black'>Timing Point Check: </span><span style='font-family:tahoma; font-size:10px; color: [TIMINGUSECLASS]'>[TIMINGUSE]</span>";
            tl = tl + "<br />&nbsp; &nbsp; <span style='font-family:tahoma; font-size:10px; color: [TIMINGPOINTCLASS]'>[TIMINGPOINT]</span>";
            tl = tl + "<br /><br /><span style='font-family:tahoma; font-size:10px; color: black'>Timing NOT 1 Point Check: </span><span style='font-family:tahoma; font-size:10px; color: [TIMINGNOT1USECLASS]'>[TIMINGNOT1USE]</span>";
            tl = tl + "<br />&nbsp; &nbsp; <span style='font-family:tahoma; font-size:10px; color: [TIMINGNOT1POINTCLASS]'>[TIMINGNOT1POINT]</span>";
            tl = tl + "<br /><br /><span style='font-family:tahoma; font-size:10px; color: black'>Timing NOT 2 Point Check: </span><span style='font-family:tahoma; font-size:10px; color: [TIMINGNOT2USECLASS]'>[TIMINGNOT2USE]</span>";
            tl = tl + "<br />&nbsp; &nbsp; <span style='font-family:tahoma; font-size:10px; color: [TIMINGNOT2POINTCLASS]'>[TIMINGNOT2POINT]</span>";
            tl = tl + "<br /><br /><span style='font-family:tahoma; font-size:10px; color: black'>Timing NOT 3 Point Check: </span><span style='font-family:tahoma; font-size:10px; color: [TIMINGNOT3USECLASS]'>[TIMINGNOT3USE]</span>";
            tl = tl + "<br />&nbsp; &nbsp; <span style='font-family:tahoma; font-size:10px; color: [TIMINGNOT3POINTCLASS]'>[TIMINGNOT3POINT]</span>";
            tl = tl + "<br /><br /><span style='font-family:tahoma; font-size:10px; color: black'>Timing NOT 4 Point Check: </span><span style='font-family:tahoma; font-size:10px; color: [TIMINGNOT4USECLASS]'>[TIMINGNOT4USE]</span>";
            tl = tl + "<br />&nbsp; &nbsp; <span style='font-family:tahoma; font-size:10px; color: [TIMINGNOT4POINTCLASS]'>[TIMINGNOT4POINT]</span>";
            tl = tl + "<br /><br /><span style='font-family:tahoma; font-size:10px; color: black'>Timing NOT 5 Point Check: </span><span style='font-family:tahoma; font-size:10px; color: [TIMINGNOT5USECLASS]'>[TIMINGNOT5USE]</span>";
            tl = tl + "<br />&nbsp; &nbsp; <span style='font-family:tahoma; font-size:10px; color: [TIMINGNOT5POINTCLASS]'>[TIMINGNOT5POINT]</span>";
            tl = tl + "<br /><br /><span style='font-family:tahoma; font-size:10px; color: black'>Timing NOT 6 Point Check: </span><span style='font-family:tahoma; font-size:10px; color: [TIMINGNOT6USECLASS]'>[TIMINGNOT6USE]</span>";
            tl = tl + "<br />&nbsp; &nbsp; <span style='font-family:tahoma; font-size:10px; color: [TIMINGNOT6POINTCLASS]'>[TIMINGNOT6POINT]</span>";
            tl = tl + "<br /><br /><span style='font-family:tahoma; font-size:10px; color: black'>Timing NOT 7 Point Check: </span><span style='font-family:tahoma; font-size:10px; color: [TIMINGNOT7USECLASS]'>[TIMINGNOT7USE]</span>";
            tl = tl + "<br />&nbsp; &nbsp; <span style='font-family:tahoma; font-size:10px; color: [TIMINGNOT7POINTCLASS]'>[TIMINGNOT7POINT]</span>";
            tl = tl + "<br /><br /><span style='font-family:tahoma; font-size:10px; color: black'>Timing NOT 8 Point Check: </span><span style='font-family:tahoma; font-size:10px; color: [TIMINGNOT8USECLASS]'>[TIMINGNOT8USE]</span>";
            tl = tl + "<br />&nbsp; &nbsp; <span style='font-family:tahoma; font-size:10px; color: [TIMINGNOT8POINTCLASS]'>[TIMINGNOT8POINT]</span>";
            tl = tl + "<br /><br /><span style='font-family:tahoma; font-size:10px; color: black'>Timing NOT 9 Point Check: </span><span style='font-family:tahoma; font-size:10px; color: [TIMINGNOT9USECLASS]'>[TIMINGNOT9USE]</span>";
            tl = tl + "<br />&nbsp; &nbsp; <span style='font-family:tahoma; font-size:10px; color: [TIMINGNOT9POINTCLASS]'>[TIMINGNOT9POINT]</span>";
            tl = tl + "<br /><br /><span style='font-family:tahoma; font-size:10px; color: black'>Timing NOT 10 Point Check: </span><span style='font-family:tahoma; font-size:10px; color: [TIMINGNOT10USECLASS]'>[TIMINGNOT10USE]</span>";
            tl = tl + "<br />&nbsp; &nbsp; <span style='font-family:tahoma; font-size:10px; color: [TIMINGNOT10POINTCLASS]'>[TIMINGNOT10POINT]</span>";
            // There are eight currency lines. Each is a bare value token with its own CLASS color
            // token and no label.
            tl = tl + "<br /><br /><span style='font-family:tahoma; font-size:10px; color: [USDCLASS]'>[USD]</span>";
            tl = tl + "<br /><br /><span style='font-family:tahoma; font-size:10px; color: [EURCLASS]'>[EUR]</span>";
            tl = tl + "<br /><br /><span style='font-family:tahoma; font-size:10px; color: [GBPCLASS]'>[GBP]</span>";
            tl = tl + "<br /><br /><span style='font-family:tahoma; font-size:10px; color: [CHFCLASS]'>[CHF]</span>";
            tl = tl + "<br /><br /><span style='font-family:tahoma; font-size:10px; color: [JPYCLASS]'>[JPY]</span>";
            tl = tl + "<br /><br /><span style='font-family:tahoma; font-size:10px; color: [AUDCLASS]'>[AUD]</span>";
            tl = tl + "<br /><br /><span style='font-family:tahoma; font-size:10px; color: [CADCLASS]'>[CAD]</span>";
            tl = tl + "<br /><br /><span style='font-family:tahoma; font-size:10px; color: [NZDCLASS]'>[NZD]</span>";
            // Closes the right cell, the row and the table. The trailing breaks separate this
            // block from whatever follows it.
            tl = tl + "<br /></td></tr></table><br /><br />";

            return tl;
        }
    }
}
