/*
 * Keeps a journal of trades as comma-separated lines in two files under the user's local
 * application data folder: open trades in Journal_Open.dat and closed trades appended to
 * Journal_Closed.dat. Journal creates both files if they are missing, then loads the open trades
 * into memory. Compare reconciles that in-memory list with the live trades: known lots are
 * updated, unseen lots are added, and entries whose lot has gone are removed and written to the
 * closed file. SaveJournal then rewrites the open file from the list. PatternFilter is separate:
 * it builds high/low channels from recent bars and labels squeeze and converging-triangle patterns
 * with their breakouts.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;

namespace ValneNor
{
	/// <summary>
	/// Trades are matched everywhere by their Magic string, so that value acts as the key of the
	/// active list.
	/// </summary>
	public class Journal
	{

		/// <summary>
		/// Open trades, loaded from Journal_Open.dat and changed by Compare; SaveJournal writes it
		/// back.
		/// </summary>
		private List<TradeJournal> m_ActiveJournal;
		/// <summary>
		/// Filled only by LoadAllTrades from the closed-trades file.
		/// </summary>
		private List<TradeJournal> m_FullJournal;

		/// <summary>
		/// Folder prefix ending in a backslash; every file name is appended directly to it.
		/// </summary>
		private string m_sPath;

		public Journal()
		{
			m_sPath = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + @"\Evraria\Logs\";
			m_ActiveJournal = new List<TradeJournal>();
			m_FullJournal = new List<TradeJournal>();
			// Must run before LoadActiveTrades, whose StreamReader needs Journal_Open.dat to
			// exist.
			CheckSettings();
			LoadActiveTrades();
		}

		/// <summary>
		/// Writes an empty file for each journal that is missing, so later reads find an empty file
		/// rather than no file.
		/// </summary>
		private void CheckSettings()
		{
			FileInfo fullpath = new FileInfo(m_sPath + @"Journal_Open.dat");
			FileInfo fullpath2;
			if (!fullpath.Exists)
			{
                StreamWriter sw = new StreamWriter(m_sPath + @"Journal_Open.dat");
                sw.Write("");
				sw.Close();

			}
			fullpath2 = new FileInfo(m_sPath + @"Journal_Closed.dat");
			if (!fullpath2.Exists)
			{
                StreamWriter sw = new System.IO.StreamWriter(m_sPath + @"Journal_Closed.dat");
                sw.Write("");
				sw.Close();
			}
		}


		/// <summary>
		/// Rebuilds the active list from scratch each time it runs.
		/// </summary>
		private void LoadActiveTrades()
		{
			m_ActiveJournal.Clear();
            string fullPath = m_sPath + @"Journal_Open.dat";
            StreamReader sr = new StreamReader(fullPath);
			String line = sr.ReadToEnd();
			sr.Close();
			// Lines are split on CRLF, matching what SaveJournal writes; the empty piece after the
			// final CRLF yields one field and is dropped by the length check below.
			string[] m_PreCompileTrades = Regex.Split(line, "\r\n");
			foreach (string str in m_PreCompileTrades)
			{
				// Fields are positional, so a comma inside any text field would shift every later
				// index.
				string[] m_PreCompileTrade = Regex.Split(str, ",");//We need to break it down even more
				// Lines with fewer than 22 fields are skipped silently instead of throwing.
				if (m_PreCompileTrade.Length > 21)
				{
					// Entries whose Outcome is "Closed" are not loaded; UpdateTrade marks tracked
					// entries "Open" and new ones start with an empty Outcome.
					if (m_PreCompileTrade[21] != "Closed")
					{
						TradeJournal m_ActiveTrade = new TradeJournal();
						m_ActiveTrade.Currency = m_PreCompileTrade[0];
						m_ActiveTrade.Period = Logic.ParseTimeFrameString(m_PreCompileTrade[1]);
						// Dates are parsed with the current culture, as BuildJournalLine writes
						// them with DateTime.ToString(); numbers use the invariant culture on both
						// sides.
						m_ActiveTrade.TimePlaced = DateTime.Parse(m_PreCompileTrade[2]);
						m_ActiveTrade.TimeClosed = DateTime.Parse(m_PreCompileTrade[3]);
						m_ActiveTrade.Magic = m_PreCompileTrade[4];
						m_ActiveTrade.Ticket = m_PreCompileTrade[5];
						m_ActiveTrade.SetupName = m_PreCompileTrade[6];
						m_ActiveTrade.OrderType = Logic.ParseTradePosition(m_PreCompileTrade[7]);
						m_ActiveTrade.TradeStatus = m_PreCompileTrade[8];
						m_ActiveTrade.Entryprice = Double.Parse(m_PreCompileTrade[9], CultureInfo.InvariantCulture);
						m_ActiveTrade.CurrentPrice = Double.Parse(m_PreCompileTrade[10], CultureInfo.InvariantCulture);
						m_ActiveTrade.T1 = Double.Parse(m_PreCompileTrade[11], CultureInfo.InvariantCulture);
						m_ActiveTrade.T2 = Double.Parse(m_PreCompileTrade[12], CultureInfo.InvariantCulture);
						m_ActiveTrade.T3 = Double.Parse(m_PreCompileTrade[13], CultureInfo.InvariantCulture);
						m_ActiveTrade.S1 = Double.Parse(m_PreCompileTrade[14], CultureInfo.InvariantCulture);
						m_ActiveTrade.S2 = Double.Parse(m_PreCompileTrade[15], CultureInfo.InvariantCulture);
						m_ActiveTrade.S3 = Double.Parse(m_PreCompileTrade[16], CultureInfo.InvariantCulture);
						m_ActiveTrade.MaxGain = Double.Parse(m_PreCompileTrade[17], CultureInfo.InvariantCulture);
						m_ActiveTrade.MaxLoss = Double.Parse(m_PreCompileTrade[18], CultureInfo.InvariantCulture);
						m_ActiveTrade.CurrentPips = Double.Parse(m_PreCompileTrade[19], CultureInfo.InvariantCulture);
						m_ActiveTrade.Profit = Double.Parse(m_PreCompileTrade[20], CultureInfo.InvariantCulture);
						m_ActiveTrade.Outcome = m_PreCompileTrade[21];
						m_ActiveJournal.Add(m_ActiveTrade);
					}
				}
			}
		}

		/// <summary>
		/// Writes 22 comma-separated fields, numbers with '.' decimals whatever the culture; their
		/// order must match the indices read back in LoadActiveTrades and LoadAllTrades, with
		/// Outcome at index 21.
		/// </summary>
		private String BuildJournalLine(TradeJournal journal_entry)
		{
			String m_Line = journal_entry.Currency + "," + journal_entry.Period.ToString() + "," + journal_entry.TimePlaced.ToString() + "," + journal_entry.TimeClosed.ToString() + "," + journal_entry.Magic + "," + journal_entry.Ticket + "," + journal_entry.SetupName + "," + journal_entry.OrderType.ToString() + "," + journal_entry.TradeStatus + "," + journal_entry.Entryprice.ToString(CultureInfo.InvariantCulture) + "," + journal_entry.CurrentPrice.ToString(CultureInfo.InvariantCulture) + "," + journal_entry.T1.ToString(CultureInfo.InvariantCulture) + "," + journal_entry.T2.ToString(CultureInfo.InvariantCulture) + "," + journal_entry.T3.ToString(CultureInfo.InvariantCulture) + "," + journal_entry.S1.ToString(CultureInfo.InvariantCulture) + "," + journal_entry.S2.ToString(CultureInfo.InvariantCulture) + "," + journal_entry.S3.ToString(CultureInfo.InvariantCulture) + "," + journal_entry.MaxGain.ToString(CultureInfo.InvariantCulture) + "," + journal_entry.MaxLoss.ToString(CultureInfo.InvariantCulture) + "," + journal_entry.CurrentPips.ToString(CultureInfo.InvariantCulture) + "," + journal_entry.Profit.ToString(CultureInfo.InvariantCulture) + "," + journal_entry.Outcome;
			return m_Line;
		}

		/// <summary>
		/// Same layout and 22-field check as LoadActiveTrades, but every row is kept whatever its
		/// Outcome.
		/// </summary>
		private void LoadAllTrades()
		{
			m_FullJournal.Clear();
            string fullPath = m_sPath + @"Journal_Closed.dat";
			StreamReader sr = new StreamReader(fullPath);
			String line = sr.ReadToEnd();
			sr.Close();
			string[] m_PreCompileTrades = Regex.Split(line, "\r\n");
			foreach (string str in m_PreCompileTrades)
			{
				string[] m_PreCompileTrade = Regex.Split(str, ",");//We need to break it down even more
				if (m_PreCompileTrade.Length > 21)
				{
					TradeJournal m_ActiveTrade = new TradeJournal();
					m_ActiveTrade.Currency = m_PreCompileTrade[0];
					m_ActiveTrade.Period = Logic.ParseTimeFrame(m_PreCompileTrade[1]);
					m_ActiveTrade.TimePlaced = DateTime.Parse(m_PreCompileTrade[2]);
					m_ActiveTrade.TimeClosed = DateTime.Parse(m_PreCompileTrade[3]);
					m_ActiveTrade.Magic = m_PreCompileTrade[4];
					m_ActiveTrade.Ticket = m_PreCompileTrade[5];
					m_ActiveTrade.SetupName = m_PreCompileTrade[6];
					m_ActiveTrade.OrderType = Logic.ParseTradePosition(m_PreCompileTrade[7]);
					m_ActiveTrade.TradeStatus = m_PreCompileTrade[8];
					m_ActiveTrade.Entryprice = Double.Parse(m_PreCompileTrade[9], CultureInfo.InvariantCulture);
					m_ActiveTrade.CurrentPrice = Double.Parse(m_PreCompileTrade[10], CultureInfo.InvariantCulture);
					m_ActiveTrade.T1 = Double.Parse(m_PreCompileTrade[11], CultureInfo.InvariantCulture);
					m_ActiveTrade.T2 = Double.Parse(m_PreCompileTrade[12], CultureInfo.InvariantCulture);
					m_ActiveTrade.T3 = Double.Parse(m_PreCompileTrade[13], CultureInfo.InvariantCulture);
					m_ActiveTrade.S1 = Double.Parse(m_PreCompileTrade[14], CultureInfo.InvariantCulture);
					m_ActiveTrade.S2 = Double.Parse(m_PreCompileTrade[15], CultureInfo.InvariantCulture);
					m_ActiveTrade.S3 = Double.Parse(m_PreCompileTrade[16], CultureInfo.InvariantCulture);
					m_ActiveTrade.MaxGain = Double.Parse(m_PreCompileTrade[17], CultureInfo.InvariantCulture);
					m_ActiveTrade.MaxLoss = Double.Parse(m_PreCompileTrade[18], CultureInfo.InvariantCulture);
					m_ActiveTrade.CurrentPips = Double.Parse(m_PreCompileTrade[19], CultureInfo.InvariantCulture);
					m_ActiveTrade.Profit = Double.Parse(m_PreCompileTrade[20], CultureInfo.InvariantCulture);
					m_ActiveTrade.Outcome = m_PreCompileTrade[21];
					m_FullJournal.Add(m_ActiveTrade);
				}
			}
		}


		/// <summary>
		/// Looks up an open trade by "Currency-TimeFrame", for example "EURUSD-H1" when the
		/// timeframe string is "H1"; the first match wins. With no match the returned TradeValues
		/// keeps its defaults.
		/// </summary>
		public TradeValues GetStartupMinMix(string PairName)
		{
			TradeValues tradeValues = new TradeValues();
			for (int i = 0; i < m_ActiveJournal.Count; i++)
			{
				TradeJournal tj = m_ActiveJournal[i];
				if (tj.Currency + @"-" + Logic.TimeFrameToString(tj.Period) == PairName)
				{
					tradeValues.MaxPipGain = tj.MaxGain;
					tradeValues.MaxPipLoss = tj.MaxLoss;
					tradeValues.EntryPrice = tj.Entryprice;
					break;
				}
			}
			return tradeValues;
		}



		/// <summary>
		/// Runs in two passes. First, each lot is looked up by Magic: a match is updated only when
		/// its trade is flagged eligible, and a lot with no match is added. Second, any journal
		/// entry whose Magic belongs to no lot is treated as closed.
		/// </summary>
		public void Compare(TradeData[] trades)
		{
			foreach (TradeData trade in trades)
			{
				foreach (Lot TradeLot in trade.Lots)
				{
					bool done_seeking = false;
					for (int i = 0; i < m_ActiveJournal.Count; i++)
					{
						TradeJournal tj = m_ActiveJournal[i];
						if (tj.Magic == TradeLot.Magic.ToString())
						{
							done_seeking = true;
							// A found lot that is not eligible still counts as found, so it is
							// neither updated nor added again.
							if (trade.Values.EligibleForJournalUpdate)
								UpdateTrade(TradeLot, tj, trade);
						}
					}
					if (!done_seeking)
						AddNewTrade(TradeLot);
				}
			}
			// Iterates over a copy because RemoveTrade deletes from m_ActiveJournal; enumerating
			// the list itself while it changes would throw InvalidOperationException.
			foreach (TradeJournal tj in new List<TradeJournal>(m_ActiveJournal))
			{
				bool done_seeking = false;
				foreach (TradeData trade in trades)
				{
					foreach (Lot TradeLot in trade.Lots)
					{
						if (tj.Magic == TradeLot.Magic.ToString())
							done_seeking = true;
					}
				}
				if (!done_seeking)
				{
					// Removal comes first, then the closed entry is appended to
					// Journal_Closed.dat; the open file only reflects this once SaveJournal runs.
					RemoveTrade(tj);
					WriteClosedJournalEntry(tj);
				}
			}
		}

		/// <summary>
		/// Overwrites the open file completely; an empty active list leaves an empty file.
		/// </summary>
		public void SaveJournal()
		{
			string fullPath = m_sPath + @"Journal_Open.dat";
			StreamWriter sw = new StreamWriter(fullPath);
			foreach (TradeJournal journal_entry in m_ActiveJournal)
			{
				// Each entry ends with CRLF, the separator LoadActiveTrades splits on.
				sw.Write(BuildJournalLine(journal_entry) + "\r\n");
			}
			sw.Close();
		}

		/// <summary>
		/// Starts an entry from the lot's opening data: the stop goes into S1 and the target into
		/// T1, while the other stop/target slots and all counters start at zero.
		/// </summary>
		public void AddNewTrade(Lot l)
		{
			TradeJournal journal_entry = new TradeJournal();
			journal_entry.Currency = l.Currency;
			journal_entry.CurrentPips = 0;
			journal_entry.CurrentPrice = l.EntryPrice;
			journal_entry.Entryprice = l.EntryPrice;
			journal_entry.Magic = l.Magic.ToString();
			journal_entry.MaxGain = 0;
			journal_entry.MaxLoss = 0;
			journal_entry.OrderType = l.Position;
			journal_entry.Outcome = @"";
			journal_entry.OutcomePips = 0;
			journal_entry.Period = l.Period;
			journal_entry.Profit = 0;
			journal_entry.SetupName = l.SetupName;
			journal_entry.S1 = l.Stop;
			journal_entry.S2 = 0;
			journal_entry.S3 = 0;
			journal_entry.T1 = l.Target;
			journal_entry.T2 = 0;
			journal_entry.T3 = 0;
			journal_entry.Ticket = l.MetaTraderTicket;
			journal_entry.TimePlaced = l.DatePlaced;
			// A lot without a setup name is never journaled, so Compare sees it as new again on
			// every call.
			if (journal_entry.SetupName != null)
				m_ActiveJournal.Add(journal_entry);
		}

		/// <summary>
		/// Copies live pip, price and profit values from the trade onto the entry and marks it
		/// "Open" so LoadActiveTrades keeps it after a reload.
		/// </summary>
		public void UpdateTrade(Lot lot, TradeJournal journal_entry, TradeData trade)
		{
			journal_entry.CurrentPips = trade.Values.CurrentPips;
			journal_entry.CurrentPrice = trade.CurrentPrice;
			journal_entry.MaxGain = trade.Values.MaxPipGain;
			journal_entry.MaxLoss = trade.Values.MaxPipLoss;
			journal_entry.Outcome = @"Open";
			journal_entry.Profit = trade.Values.PL;
			// A zero or negative trade entry price keeps the recorded one.
			if (trade.EntryPrice > 0)
				journal_entry.Entryprice = trade.EntryPrice;

			// A stop equal to S1 or S2 leaves the slots as they are; any other stop lands in S3.
			// Example: S1 = 1.1000, S2 = 0, and a new stop of 1.1050 goes to S3.
			if (journal_entry.S1 == lot.Stop)
				journal_entry.S1 = lot.Stop;
			else
			{
				if (journal_entry.S2 == lot.Stop)
					journal_entry.S2 = lot.Stop;
				else
					journal_entry.S3 = lot.Stop;
			}

			// Targets follow the same rule through T1, T2 and T3.
			if (journal_entry.T1 == lot.Target)
				journal_entry.T1 = lot.Target;
			else
			{
				if (journal_entry.T2 == lot.Target)
					journal_entry.T2 = lot.Target;
				else
					journal_entry.T3 = lot.Target;
			}
			journal_entry.SetupName = trade.SetupName;
			int element = 0;
			// Finds the first list position holding this Magic and stores the entry there.
			for (int i = 0; i < m_ActiveJournal.Count; i++)
			{
				if (m_ActiveJournal[i].Magic == journal_entry.Magic)
				{
					element = i;
					break;
				}
			}
			m_ActiveJournal[element] = journal_entry;
		}


		private void RemoveTrade(TradeJournal journal_entry)
		{
			int element = 0;
			for (int i = 0; i < m_ActiveJournal.Count; i++)
			{
				if (m_ActiveJournal[i].Magic == journal_entry.Magic)
				{
					element = i;
					break;
				}
			}
			m_ActiveJournal.RemoveAt(element);

		}

		/// <summary>
		/// A profit of exactly zero is recorded as a Win; only a negative profit is a Loss.
		/// </summary>
		private void WriteClosedJournalEntry(TradeJournal journal_entry)
		{
			if (journal_entry.Profit < 0)
				journal_entry.Outcome = @"Loss";
			else
				journal_entry.Outcome = @"Win";
			journal_entry.OutcomePips = journal_entry.CurrentPips;
			// Closing time is the moment Compare noticed the lot was gone, not a time reported by
			// the trade.
			journal_entry.TimeClosed = DateTime.Now;
			String path = m_sPath + @"Journal_Closed.dat";
			// The true argument opens the file in append mode, so earlier closed trades are kept.
			StreamWriter sw = new StreamWriter(path, true);
			sw.Write(BuildJournalLine(journal_entry) + "\r\n");
			sw.Close();
		}

	}

	public class PatternFilter
	{
		public PatternFilter()
		{
		}

		/// <summary>
		/// Needs at least nLookback + 25 bars. Bars from index Logic.PatternLeadIn onward are
		/// copied to the start of each array, so the last PatternLeadIn slots stay zero.
		/// </summary>
		public static HighLowChannel GetChannel(ref PairInformation pairinformation, int nLookback)
		{
			Bar[] bars = pairinformation.Bars;

			double[] highvalues = new double[nLookback + 25];
			double[] lowvalues = new double[nLookback + 25];

			for (int i = Logic.PatternLeadIn; i < nLookback + 25; i++)
			{
				highvalues[i - Logic.PatternLeadIn] = bars[i].High;
				lowvalues[i - Logic.PatternLeadIn] = bars[i].Low;
			}
			HighLowChannel channel = new HighLowChannel();

			// The tolerance passed to GetHighLowSeries is derived from the newest copied high (and
			// from the newest low on the next line).
			channel.HSeries = Logic.GetHighLowSeries(highvalues, nLookback, Logic.PipVal(highvalues[0], 15));
			channel.LSeries = Logic.GetHighLowSeries(lowvalues, nLookback, Logic.PipVal(lowvalues[0], 15));
			return channel;
		}

		/// <summary>
		/// Compares Bollinger band width with 1.4 times the pair's average bar size for the current
		/// bar (index 0) and the previous bar (index 1).
		/// </summary>
		public static IDPattern IsSqueeze(ref PairInformation pairinformation, HighLowChannel channel)
		{
			Bar[] bars = pairinformation.Bars;
			BolingerBands[] bands = (BolingerBands[])pairinformation.Bands.OutData;

			IDPattern pattern = new IDPattern();
			pattern.PType = IDPattern_Type.None;
			pattern.Bars = bars;

			double squeezeval = pairinformation.AverageBarSize * 1.4;

			double curBandsize = Logic.SpreadVal(bands[0].UpperSecond, bands[0].LowerSecond);
			double prevBandsize = Logic.SpreadVal(bands[1].UpperSecond, bands[1].LowerSecond);
			// Both bars narrower gives a plain squeeze; a previous bar that was narrow while the
			// current one is not gives a breakout check.
			if (curBandsize < squeezeval && prevBandsize < squeezeval)
				pattern.PType = IDPattern_Type.Squeeze;
			else if (prevBandsize < squeezeval)
			{
				// The close must clear the previous bar's low or high by a margin from the
				// threshold: with squeezeval = 14, 14 * .4 = 5.6 truncates to 5 in the PipVal
				// call.
				if (bars[0].Close < bars[1].Low - Logic.PipVal(bars[1].Close, (int)(squeezeval * .4)))
					pattern.PType = IDPattern_Type.SQ_Bearish_Breakout;
				// Checked after the bearish test, so it takes precedence when both conditions
				// hold.
				if (bars[0].Close > (bars[1].High + Logic.PipVal(bars[1].Close, (int)(squeezeval * .4))))
					pattern.PType = IDPattern_Type.SQ_Bullish_Breakout;
			}
			if (pairinformation.Currency == "USDJPY")
				squeezeval += .00001;

			return pattern;
		}

		/// <summary>
		/// Needs at least 300 bars and channel series at least that long; it measures how far back
		/// the upper line keeps falling and the lower line keeps rising toward the current bar.
		/// </summary>
		public static IDPattern IsConvergingTriangle(ref PairInformation pairinformation, HighLowChannel channel)
		{
			Bar[] bars = pairinformation.Bars; // loaded historical bars.
			IDPattern pattern = new IDPattern(); // object containing the pattern data
			pattern.PType = IDPattern_Type.None; // set the pattern to none, temporarily, until we can verify it is of the correct type
			pattern.Bars = bars;
			int maxBars = 300; // scan bars
			if (bars.Length < maxBars)
				return pattern;

			// step 2, verify that the converging lines actually converge

			int max_bars_ago = 0;
			int i;
			// Going back in time, the smoothed high must not drop and the smoothed low must not
			// rise. If the first failure is at i = 30, the last passing i is 29 and max_bars_ago
			// becomes 31.
			for (i = 0; i < maxBars - 4; ++i)
			{
				if (channel.HSeries.SmoothedHighValues[i] > channel.HSeries.SmoothedHighValues[i + 1])
				{
					break; // head or body is too high
				}
				if (channel.LSeries.SmoothedLowValues[i] < channel.LSeries.SmoothedLowValues[i + 1])
				{
					break; // head or body is too low
				}
				max_bars_ago = i + 2;
			}

			// step 3, determine if the apex is near the current bar
			for (i = 0; i < channel.HSeries.HighIndices.Length; ++i)
			{
				// Skipping the first index means the upper or lower anchor is never taken from
				// position 0.
				if (i > 0)
				{
					if (channel.HSeries.HighIndices[i] == max_bars_ago)
					{
						pattern.UpperBarIndex = channel.HSeries.HighIndices[i];
						break;
					}
					if (channel.HSeries.HighIndices[i] < max_bars_ago)
					{
						pattern.UpperBarIndex = channel.HSeries.HighIndices[i];
						break;
					}
				}
			}
			for (i = 0; i < channel.LSeries.LowIndices.Length; ++i)
			{
				if (i > 0)
				{
					if (channel.LSeries.LowIndices[i] == max_bars_ago)
					{
						pattern.LowerBarIndex = channel.LSeries.LowIndices[i];
						break;
					}
					if (channel.LSeries.LowIndices[i] < max_bars_ago)
					{
						pattern.LowerBarIndex = channel.LSeries.LowIndices[i];
						break;
					}
				}
				// guarantees us that we don't have a false positive from bar number 1
			}

			pattern.DataSet1 = channel.HSeries.SmoothedHighValues;
			pattern.DataSet2 = channel.LSeries.SmoothedLowValues;
			// A converging range that is 25 bars or shorter leaves the type as None.
			if (max_bars_ago > 25) // the difference from lines needs to be greater than 25 bars in the futur from the current bar
			{
				pattern.PType = IDPattern_Type.Converging_Triangle; // set it to a converging triangle.

				// dermine if bulling broke
				if (bars[0].Open > channel.HSeries.SmoothedHighValues[0])
				{
					pattern.PType = IDPattern_Type.CT_Bullish_Breakout;
				}
				// Uses the midpoint between the smoothed high at the anchor and at index 2 as a
				// second bullish breakout level, besides the open above the current line.
				double upper = (channel.HSeries.SmoothedHighValues[pattern.UpperBarIndex] + channel.HSeries.SmoothedHighValues[2]) / 2;
				if (bars[0].Close > upper)
					pattern.PType = IDPattern_Type.CT_Bullish_Breakout;

				// determine if the bearish broke
				if (bars[0].Open < channel.LSeries.SmoothedLowValues[0])
				{
					pattern.PType = IDPattern_Type.CT_Bearish_Breakout;
				}
				// Bearish tests run after the bullish ones, so a bar that meets both is labeled a
				// bearish breakout.
				double lower = (channel.LSeries.SmoothedLowValues[pattern.LowerBarIndex] + channel.LSeries.SmoothedLowValues[2]) / 2;
				if (bars[0].Close < lower)
					pattern.PType = IDPattern_Type.CT_Bearish_Breakout;

			} // we know it is a 3 bar head and body, and both upper and lower lines appear to converge in the future

			return pattern;
		}
	}
}
