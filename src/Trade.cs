/*
 * Stores trade lots as semicolon-separated text files in the Evraria\Trades folder under local
 * application data, and rebuilds grouped trade records from those files. NextMagic hands out
 * increasing numbers from a counter file, and WriteTradeLot writes each lot to a file named from
 * its currency, period and magic. GetAllTrades gets the file list from BuildTradeIndexFile and
 * reads each file through ReadTradeLot, which also deletes files marked for removal and stale
 * order files. It then merges lots that share a currency and period into one TradeData.
 * UpdateTradePrices, UpdateTradeMetrics and GetTradeValues then fill in prices, profit, risk and
 * pip figures on those records; all shared state lives in that folder.
 */
using System;
using System.Collections.Generic;
using ValneNor;
using System.IO;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace ValneNor
{
    public partial class Trade
    {
        /// <summary>
        /// Returns the number stored in Magic_Sequence.dat and writes that number plus one back, so
        /// each call gets the next value. On a first run the file is created with 1000, so the call
        /// returns 1000 and leaves 1001 for the next call. Any exception, such as a missing Trades
        /// folder, makes the call return 1000.
        /// </summary>
        public static int NextMagic()
        {
            int stdret = 1000;
            try
            {
                string gfp = System.Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) +
                    @"\Evraria\Trades\" + @"Magic_Sequence.dat";

                FileInfo fi = new FileInfo(gfp);

                if (!fi.Exists)
                {   // Make sure we have a file to use
                    StreamWriter swInit = new StreamWriter(gfp);
                    swInit.Write("1000");
                    swInit.Close();
                }
                
                // Load our value
                StreamReader sr = new StreamReader(gfp);
                string val = sr.ReadToEnd();
                sr.Close();

                // If TryParse fails it sets the out value to 0, so the branch below puts the
                // default back.
                int runningCount = 1000;

                // Try to parse out last magic; unreadable text keeps the 1000 default
                if (!int.TryParse(val, out runningCount))
                    runningCount = 1000;

                // Set our return value
                stdret = runningCount;

                // Increment...
                runningCount++;

                // Write out new counter (even if we have a parsing error, make sure we've got a new file for the next iteration)
                StreamWriter sw = new StreamWriter(gfp);
                sw.Write(runningCount.ToString());
                sw.Close();
                                                                
            }
            catch
            {
                // Will naturally default to 1000
            }

            return stdret;
        }

        /// <summary>
        /// Overwrites any file of the same name, so a lot with an unchanged currency, period and
        /// magic replaces its earlier record. Returns false instead of throwing when the write
        /// fails.
        /// </summary>
        public static bool WriteTradeLot(Lot lot)
        {
            try
            {
                // Writes out trade data (a lot) to the Trades folder

                string tfp = System.Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + 
                    @"\Evraria\Trades\";

                // The name has the form Currency_Period_Magic_.dat, and ReadTradeLot takes the
                // period from the second part and the magic from the third part when it splits on
                // underscores.
                string filePath = tfp + lot.Currency + "_" + Logic.TimeFrameToString(lot.Period) + "_" + lot.Magic.ToString() + "_" + ".dat";
                
                // The field order here is the index order that ReadTradeLot reads. Target and Stop
                // are formatted to five decimals, so 1.234567 is stored as 1.23457. The tenth
                // field, index 9, is a literal 0, and ReadTradeLot reads it as EntryPrice. The
                // timestamp uses the current culture, as does the DateTime.Parse that reads it
                // back.
                string swVal = lot.Currency + ";" + lot.Position + ";" + lot.Target.ToString("F5") + ";" + lot.Stop.ToString("F5") +
                ";" + lot.LotSize + ";" + lot.Magic + ";" + lot.MetaConfirmed.ToString() + ";" + lot.MetaTraderTicket + ";" + 
                lot.ActionToPerform + @";0;" + DateTime.Now.ToString() + ";" + lot.SetupName + ";" + lot.PercentProbability.ToString() + ";" +
                lot.PercentStrength.ToString();

                StreamWriter t = new StreamWriter(filePath);
                t.Write(swVal);
                t.Close();
                return true;
            }
            catch
            {
                // The lot is not saved; the caller is told so
                return false;
            }
        }
        
        /// <summary>
        /// Writes the same record as the other overload to the same file name, except that the
        /// setup field becomes "WIN - " or "LOSS - " followed by the setup name. Errors are
        /// swallowed and nothing tells the caller.
        /// </summary>
        public static void WriteTradeLot(Lot lot, bool Win)
        {
            try
            {
                // Writes out trade data (a lot) to the Trades folder
                string tfp = System.Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) +
                    @"\Evraria\Trades\";

                string filePath = tfp + lot.Currency + "_" + Logic.TimeFrameToString(lot.Period) + "_" + lot.Magic.ToString() + "_" + ".dat";

                string _act = "";
                if (Win)
                    _act = "WIN - " + lot.SetupName;
                else
                    _act = "LOSS - " + lot.SetupName;

                string swVal = lot.Currency + ";" + lot.Position + ";" + lot.Target.ToString("F5") + ";" + lot.Stop.ToString("F5") +
                ";" + lot.LotSize + ";" + lot.Magic + ";" + lot.MetaConfirmed.ToString() + ";" + lot.MetaTraderTicket + ";" +
                lot.ActionToPerform + @";0;" + DateTime.Now.ToString() + ";" + _act + ";" + lot.PercentProbability.ToString() + ";" +
                lot.PercentStrength.ToString();

                StreamWriter t = new StreamWriter(filePath);
                t.Write(swVal);
                t.Close();

            }
            catch
            {
                // Will just lose the trade...
            }
            

            // Nothing to return...
        }

        /// <summary>
        /// Parses one trade file back into a Lot. Period and Magic come from the file name, and the
        /// other fields come from the semicolon-split contents. Sequence is read from index 5,
        /// which is where the magic is written. If a parse fails partway, the fields already
        /// assigned stay set and the lot is returned anyway. The action checks below run after the
        /// parse, whether or not it succeeded.
        /// </summary>
        public static Lot ReadTradeLot(string filename)
        {
            string cfp = System.Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) +
                         @"\Evraria";

            string filePath = cfp + @"\Trades\" + filename;

            Lot lot = new Lot();

            try
            {
                StreamReader t = new StreamReader(filePath);
                string allText = t.ReadToEnd();
                t.Close();

                // For a name like Currency_Period_Magic_.dat this gives reg[0] currency, reg[1]
                // period, reg[2] magic and reg[3] ".dat".
                string[] reg = Regex.Split(filename, @"_");
                string[] reg2 = Regex.Split(allText, @";");                

                // ActionToPerform is assigned first, so the action checks below still see it when
                // a later field fails to parse.
                lot.ActionToPerform = reg2[8];
                lot.Currency = reg2[0];
                lot.Period = Logic.ParseTimeFrame(reg[1]);
                lot.DatePlaced = DateTime.Parse(reg2[10]);
                lot.EntryPrice = double.Parse(reg2[9]);
                lot.LotSize = double.Parse(reg2[4]);
                lot.Magic = int.Parse(reg[2]);
                lot.Managed = true;
                lot.MetaConfirmed = bool.Parse(reg2[6]);
                lot.MetaTraderTicket = reg2[7];
                lot.Position = Logic.ParseTradePosition(reg2[1]);
                lot.Sequence = int.Parse(reg2[5]);
                lot.Stop = double.Parse(reg2[3]);
                lot.Target = double.Parse(reg2[2]);
                lot.SetupName = reg2[11];
                lot.PercentProbability = int.Parse(reg2[12]);
                lot.PercentStrength = int.Parse(reg2[13]);

            }
            catch
            {
                // Will just choke and return blank lot...
            }

            // Delete file if Delete instuction...
            if (lot.ActionToPerform == "DELETE")
            {
                // DELETE and MODIFY_FAIL records both delete their file and come back marked
                // IGNORE, which GetAllTrades skips.
                FileInfo fDelete = new FileInfo(filePath);
                fDelete.Delete();
                lot.ActionToPerform = "IGNORE";
            }

            // Delete file if Delete instuction...
            if (lot.ActionToPerform == "MODIFY_FAIL")
            {
                FileInfo fDelete = new FileInfo(filePath);
                fDelete.Delete();
                lot.ActionToPerform = "IGNORE";
            }

            // Delete file if older than 30 seconds...
            if (lot.ActionToPerform == "Place Order")
            {
                // The age is measured from the file's creation time, not from the timestamp stored
                // in the record. A "Place Order" file older than 30 seconds is deleted, and a
                // blank Lot is returned in place of the parsed one.
                FileInfo fInf = new FileInfo(filePath);
                TimeSpan tsDif = DateTime.Now - fInf.CreationTime;
                if (tsDif.TotalSeconds > 30)
                {
                    // Will just refuse to copy old files... and remove them
                    fInf.Delete();
                    lot = new Lot();
                }
            }

            return lot;

        }

        /// <summary>
        /// Lists every file in the Trades folder except index.dat and the magic counter, and writes
        /// the names to index.dat, each followed by a semicolon. If the folder is missing or a step
        /// throws, whatever was gathered so far is returned, possibly an empty array.
        /// </summary>
        public static string[] BuildTradeIndexFile()
        {
            string cfp = System.Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) +
                         @"\Evraria";
            string tfp = cfp + @"\Trades";

            List<string> TradeList = new List<string>();

            try
            {
                DirectoryInfo di = new DirectoryInfo(tfp);
                
                foreach (FileInfo f in di.GetFiles())
                {
                    if (f.Name != "index.dat" && f.Name != "Magic_Sequence.dat")
                        TradeList.Add(f.Name);
                }
                // An ordinal sort compares names character by character, so magic 1000 sorts
                // before 999 for the same currency and period. This order decides which lot
                // GetAllTrades reads first for a group.
                TradeList.Sort(StringComparer.Ordinal);
                
                StreamWriter sw = new StreamWriter(tfp + @"\index.dat");
                foreach (string id in TradeList)
                    sw.Write(id + ";");
                sw.Close();
            }
            catch
            {                
            }

            return TradeList.ToArray();

        }

        /// <summary>
        /// Renames the trade file saved with period "00" to carry the period parsed from pd, then
        /// sets that period on the first lot and on the trade. Only Lots[0] is used, and afterwards
        /// the trade holds just that one lot. If the move throws, for example because the old file
        /// is missing or the new name already exists, the trade is returned unchanged.
        /// ParseTimeFrame runs outside the try block.
        /// </summary>
        public static TradeData CorrectFoundTrade(TradeData Trade, string pd)
        {
            // Correct found trades that have a different TF then current (from a previous session
            TimeFrame newTf = Logic.ParseTimeFrame(pd);

            string cfp = System.Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) +
                         @"\Evraria";

            try
            {
                string newPeriod = Logic.TimeFrameToString(newTf);
                // Looks for the lot file saved with period "00" and renames it to the period
                // parsed from pd.
                string oldfile = Trade.Currency + "_00_" + Trade.Lots[0].Magic.ToString() + "_" + ".dat";
                string fnold = cfp + @"\Trades\" + oldfile;

                string newfile = cfp + @"\Trades\" + Trade.Currency + "_" + newPeriod + "_" + Trade.Lots[0].Magic.ToString() + "_" + ".dat";
                FileInfo f = new FileInfo(fnold);

                f.MoveTo(newfile);

                // Correct Trade Period
                Lot l = Trade.Lots[0];
                l.Period = newTf;

                Lot[] al = new Lot[1]; al[0] = l;
                Trade.Lots = al;
                Trade.Period = newTf;

            }
            catch
            { }

            return Trade;
        }

        /// <summary>
        /// Files whose lot comes back as IGNORE are dropped. The first lot read for a currency and
        /// period sets the record's entry, stop, lot size, setup and T1. Later lots with the same
        /// pair are only appended, and they may push T2 further out.
        /// </summary>
        public static TradeData[] GetAllTrades()
        {
            List<TradeData> tl = new List<TradeData>();
            string[] idx = BuildTradeIndexFile();

            foreach (string tradefile in idx)
            {
                Lot l = ReadTradeLot(tradefile);

                if (l.ActionToPerform != "IGNORE")
                {
                    // Look for possible matches...
                    bool found = false;
                    for (int iter = 0; iter < tl.Count; iter++)
                    {
                        if (tl[iter].Currency == l.Currency && tl[iter].Period == l.Period)
                        {
                            List<Lot> Lots = new List<Lot>(tl[iter].Lots);
                            Lots.Add(l);

                            TradeData tdreplace = tl[iter];
                            tdreplace.Lots = Lots.ToArray();

                            // T2 keeps the most distant target in the trade's direction. For two
                            // long lots with targets 1.1000 and then 1.1050, T1 stays 1.1000 and
                            // T2 becomes 1.1050. For shorts, the lower target wins.
                            if ((l.Target > tl[iter].T2) && (l.Position == TradePosition.Long))
                                tdreplace.T2 = l.Target;                            
                            else if ((l.Target < tl[iter].T2) && (l.Position == TradePosition.Short))
                                tdreplace.T2 = l.Target;

                            // The entry is taken out, updated and stored back at the same index.
                            // The break means a lot joins only the first matching record.
                            tl[iter] = tdreplace;
                            found = true;
                            break;
                        }
                    }

                    // Not found build TradeData
                    if (!found)
                    {
                        TradeData td = new TradeData();

                        td.Currency = l.Currency;
                        td.EntryPrice = l.EntryPrice;
                        Lot[] a = new Lot[1]; a[0] = l;
                        td.Lots = a;
                        td.LotSize = l.LotSize;
                        td.Managed = true;
                        td.Period = l.Period;
                        td.Position = l.Position;
                        td.Stop = l.Stop;
                        td.T1 = l.Target;
                        td.T2 = l.Target;
                        td.DatePlaced = l.DatePlaced;
                        td.SetupName = l.SetupName;

                        td.PercentProbability = l.PercentProbability;
                        td.PercentStrength = l.PercentStrength;

                        tl.Add(td);


                    }
                }                
            }

            return tl.ToArray();
        }

        /// <summary>
        /// Plain substring test on file names: any file in the Trades folder whose name contains
        /// ChartName counts, and the loop stops at the first hit. Returns false if the folder
        /// cannot be read.
        /// </summary>
        public static bool TradeFilesFound(string ChartName)
        {
            bool TradePresent = false;
            string cfp = System.Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) +
                         @"\Evraria";

            string tfp = cfp + @"\Trades";

            try
            {
                DirectoryInfo di = new DirectoryInfo(tfp);

                foreach (FileInfo f in di.GetFiles())
                {
                    if (f.Name.Contains(ChartName))
                    {
                        TradePresent = true;
                        break;
                    }
                }
            }
            catch
            { }

            return TradePresent;
        }

        /// <summary>
        /// For each chart, finds the first trade whose Currency plus "-" plus period string equals
        /// the chart name. It sets that trade's price, spread and value figures from the chart. The
        /// break means a chart updates at most one trade. The ask is used as the current price for
        /// both long and short trades. The lots inside the trade are not touched here.
        /// </summary>
        public static void UpdateTradePrices(ref TradeData[] Trades, ref List<ChartWorker> Charts)
        {
            foreach (ChartWorker c in Charts)
            {
                for (int y = 0; y < Trades.Length; y++)
                {
                    string ChartMatch = Trades[y].Currency + "-" + Logic.TimeFrameToString(Trades[y].Period);
                    if (ChartMatch == c.ChartName)
                    {
                        // Update Price...
                        TradeData td = Trades[y];
                        td.CurrentPrice = c.Data.Ask;
                        td.Spread = Logic.SpreadVal(c.Data.Ask, c.Data.Bid);
                        td.Values = c.TradeVal;
                        Trades[y] = td;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Works out per-lot profit and risk from each lot's own CurrentPrice, then totals profit
        /// and averages risk onto the trade. For a long 0.1 lot entered at 1.1000 and now at
        /// 1.1050, the profit is 0.1 × 100000 × 0.0050 = 50. A short lot gets -1 as its multiplier,
        /// so the same move gives -50.
        /// </summary>
        public static void UpdateTradeMetrics(ref TradeData[] Trades, ref AccountData account)
        {
            double ContractSize = 100000; //Std for forex

            for (int y = 0; y < Trades.Length; y++)
            {
                int count = 0;
                TradeData sv = Trades[y];
                double AverageRisk = 0;
                double BuildProfit = 0;
                for (int c = 0; c < sv.Lots.Length; c++)
                {
                    double pm = 1;
                    
                    Lot v = sv.Lots[c];
                    if (v.Position == TradePosition.Short)
                        pm = -1;               

                    // Lot results are written into the Lots array the record refers to.
                    v.Profit = ((v.LotSize * ContractSize * v.CurrentPrice) - (v.LotSize * ContractSize * v.EntryPrice)) * pm;
                    // With a stop at 1.0950, a price of 1.1050 and a long 0.1 lot, TradeRisk is
                    // 10000 × -0.0100 = -100. On a 10000 balance, RiskPercent is -0.01, a fraction
                    // and not a percentage.
                    double TradeRisk = ((v.LotSize * ContractSize * v.Stop) - (v.LotSize * ContractSize * v.CurrentPrice)) * pm;
                    v.RiskPercent = TradeRisk / account.AccountBalance;
                    
                    sv.Lots[c] = v;
                    count++;
                    AverageRisk += v.RiskPercent;
                    BuildProfit += v.Profit;
                }

                // The skew is added to the date already stored, so each call on the same array
                // moves DatePlaced again.
                sv.DatePlaced = Trades[y].DatePlaced.AddHours(account.TimeSkew.TotalHours);
                // A trade with no lots divides 0 by 0 here, which gives NaN in double arithmetic
                // instead of throwing.
                AverageRisk = Math.Abs(AverageRisk / count);
                sv.Profit = BuildProfit;
                sv.RiskPercent = AverageRisk;
                Trades[y] = sv;
                
            }
        }

        /// <summary>
        /// Prices a whole trade in account money by treating every lot as having Trade.LotSize.
        /// Each level's value is (lot size × lot count × 100000 × level − position value) divided
        /// by the counter-currency quote. For a short trade the quote is negated, so a falling
        /// price gives a positive result. The exit side is used for the current value: the bid for
        /// longs and the ask for shorts. t_status persists across calls through ref and keeps the
        /// largest pip gain and loss seen.
        /// </summary>
        public static TradeValues GetTradeValues(TradeData Trade, LocalCurrencyQuote Locals, double Ask, double Bid, AccountData account, ref CurrentTradeStatus t_status)
        {
            double ContractSize = 100000; //StandardFX
            double price = -Locals.CounterBid;
            double value = Ask;
            if (Trade.Position == TradePosition.Long)
            {
                price = Locals.CounterAsk;
                value = Bid;
            }
            // TradeValues is a struct that contains the device non-dependent "current" values
            // of a given trade utilizing the current quote - Note this assumes a USD Account.  
           
            double PositionValue = (Trade.LotSize * Trade.Lots.Length * ContractSize * Trade.EntryPrice);
            // With a long trade of two 0.1 lots entered at 1.1000 and a CounterAsk of 1.0,
            // PositionValue is 22000. A bid of 1.1050 then gives a PL of 22100 − 22000 = 100.
            double T1Value = ((Trade.LotSize * Trade.Lots.Length * ContractSize * Trade.T1) - PositionValue) / price;
            double T2Value = ((Trade.LotSize * Trade.Lots.Length * ContractSize * Trade.T2) - PositionValue) / price;
            double StopValue = ((Trade.LotSize * Trade.Lots.Length * ContractSize * Trade.Stop) - PositionValue) / price;
            double PL = ((Trade.LotSize * Trade.Lots.Length * ContractSize * value) - PositionValue) / price;
                       
            
            TradeValues rt = default(TradeValues);
            rt.EligibleForJournalUpdate = true;
            rt.StopPips = Math.Abs(Logic.SpreadVal(Trade.EntryPrice, Trade.Stop));
            rt.T1Pips = Math.Abs(Logic.SpreadVal(Trade.EntryPrice, Trade.T1));
            rt.T2Pips = Math.Abs(Logic.SpreadVal(Trade.EntryPrice, Trade.T2));
            rt.PL = PL;
            rt.PositionValue = PositionValue;
            rt.StopValue = StopValue;
            rt.T1Value = T1Value;
            rt.T2Value = T2Value;
            rt.CurrentPrice = value;            
            // A stop value of -200 on a 10000 balance gives a Risk of 2, as a percentage and with
            // a positive sign.
            rt.Risk = (StopValue / account.AccountBalance) * 100 * -1;

            double CurrentPips = 0;
            if (Trade.Position == TradePosition.Long)
                CurrentPips = Logic.SpreadVal(Bid, Trade.EntryPrice);
            else
                CurrentPips = Logic.SpreadVal(Ask, Trade.EntryPrice) * -1;

            rt.CurrentPips = CurrentPips;

            double PipsTemp = 0;
            if (Trade.Position == TradePosition.Long)
            {
                PipsTemp = Logic.SpreadVal(Bid, Trade.EntryPrice);
                // Only readings under 50 pips in absolute size can set a new extreme, so a larger
                // reading still shows as CurrentPips but is not recorded as the best or worst.
                if (PipsTemp > t_status.PipsGained && Math.Abs(PipsTemp)<50)
                    t_status.PipsGained = PipsTemp;

                if (PipsTemp < t_status.PipsLost && Math.Abs(PipsTemp) < 50)
                    t_status.PipsLost = PipsTemp;

            }
            else
            {
                PipsTemp = Logic.SpreadVal(Ask, Trade.EntryPrice) * -1;
                if (PipsTemp > t_status.PipsGained && Math.Abs(PipsTemp) < 50)
                    t_status.PipsGained = PipsTemp;

                if (PipsTemp < t_status.PipsLost && Math.Abs(PipsTemp) < 50)
                    t_status.PipsLost = PipsTemp;

            }

            // These come from t_status, so they carry the extremes from earlier calls as well as
            // this one.
            rt.MaxPipGain = t_status.PipsGained;
            rt.MaxPipLoss = t_status.PipsLost;
            
            return rt;

        }


    }
}
