/*
 * Each instance points XDG_DATA_HOME at a new temp directory named with a GUID, so the code under
 * test finds its data folders there, and Dispose deletes that tree. The variable is process-wide,
 * which is why the assembly attribute turns off parallel tests. The writers build each file as one
 * semicolon-separated line in the current culture's number and date formats.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ValneNor.Tests
{
    /// <summary>
    /// A fresh LocalApplicationData for one test (XDG_DATA_HOME under Mono), with the program's
    /// folders, and writers for the terminal's files in their layouts.
    /// </summary>
    public sealed class DataFolder : IDisposable
    {
        public readonly string Root;

        /// <summary>
        /// With programFolders false, only the variable is set and Root itself is not created;
        /// Write still works because it creates parent folders.
        /// </summary>
        public DataFolder(bool programFolders = true)
        {
            Root = Path.Combine(Path.GetTempPath(), "valnenor-" + Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", Root);
            if (programFolders)
                foreach (string folder in new[] { "Kontrollür/Charts", "Kontrollür/Quotes", "Kontrollür/Indicators", "Kontrollür/Settings",
                "Kontrollür/Ping", "Kontrollür/Logs", "Evraria/Account", "Evraria/Ping", "Evraria/Trades", "Evraria/Logs", "Evraria/Setups" })
                Directory.CreateDirectory(Path.Combine(Root, folder));
        }

        public string PathOf(string relative)
        {
            // Callers give Windows-style paths; turning '\' into '/' lets the same paths work
            // under Mono, and Windows accepts '/' as well.
            return Path.Combine(Root, relative.Replace('\\', '/'));
        }

        public void Write(string relative, string content)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(PathOf(relative)));
            File.WriteAllText(PathOf(relative), content);
        }

        /// <summary>
        /// A deterministic hourly series, oldest first: a slow wave with noise around 1.1000.
        /// </summary>
        public static Bar[] Series(int count, double drift = 0, int seed = 7)
        {
            // The fixed seed makes every run give the same bars. Each bar draws its random numbers
            // in the order noise, high, low, volume, so reordering them changes all later bars.
            Random random = new Random(seed);
            Bar[] bars = new Bar[count];
            double close = 1.1000;
            DateTime time = new DateTime(2026, 11, 2, 0, 0, 0);
            for (int i = 0; i < count; i++)
            {
                double open = close;
                // Each close moves by a sine of amplitude 0.0006 and period about 56.5 bars (2π ×
                // 9), plus drift, plus noise of at most ±0.0006.
                close = open + 0.0006 * Math.Sin(i / 9.0) + drift + (random.NextDouble() - 0.5) * 0.0012;
                bars[i].Open = Math.Round(open, 5);
                bars[i].Close = Math.Round(close, 5);
                bars[i].High = Math.Round(Math.Max(open, close) + random.NextDouble() * 0.0008, 5);
                bars[i].Low = Math.Round(Math.Min(open, close) - random.NextDouble() * 0.0008, 5);
                bars[i].Volume = 100 + random.Next(900);
                // The first bar closes at 01:00, one hour after the start, and each later bar
                // closes one hour after the one before.
                bars[i].CloseTime = time.AddHours(i + 1);
            }
            return bars;
        }

        /// <summary>
        /// The chart file: symbol; bar count; then per bar, newest first: close time; open;
        /// close; high; low; volume.
        /// </summary>
        public void WriteChart(string chart, Bar[] oldestFirst)
        {
            // The symbol is the chart name up to its first '-', so EURUSD-H1 gives EURUSD, while
            // the file name keeps the whole chart name. The line has 2 + 6 × count fields.
            StringBuilder text = new StringBuilder(chart.Split('-')[0] + ";" + oldestFirst.Length);
            for (int i = oldestFirst.Length - 1; i >= 0; i--)
            {
                Bar b = oldestFirst[i];
                text.Append(";" + b.CloseTime + ";" + b.Open + ";" + b.Close + ";" + b.High + ";" + b.Low + ";" + b.Volume);
            }
            Write(@"Kontrollür\Charts\" + chart + "_CHART.dat", text.ToString());
        }

        public void WriteQuote(string pair, double ask, double bid)
        {
            Write(@"Kontrollür\Quotes\" + pair + "_QUOTE.dat", pair + ";" + ask + ";" + bid + ";" + DateTime.Now + ";1;1;1;1");
        }

        public void WritePivots(string pair, double high, double low, double close, double todayHigh, double todayLow)
        {
            Write(@"Kontrollür\Indicators\" + pair + "_PIVOT.dat", high + ";" + low + ";" + close + ";" + todayHigh + ";" + todayLow);
        }

        /// <summary>
        /// The terminal's files for one chart, priced at the newest close.
        /// </summary>
        public Bar[] WriteMarket(string chart, int count = 400, double drift = 0)
        {
            Bar[] bars = Series(count, drift);
            string pair = chart.Split('-')[0];
            // count must be at least 1. With a newest close of 1.1000, the quote is ask 1.1001 and
            // bid 1.1000. The pivots are 1.1040, 1.0960 and 1.0995, with today's range 1.1010 to
            // 1.0990.
            Bar last = bars[count - 1];
            WriteChart(chart, bars);
            WriteQuote(pair, last.Close + 0.0001, last.Close);
            WritePivots(pair, last.Close + 0.0040, last.Close - 0.0040, last.Close - 0.0005, last.Close + 0.0010, last.Close - 0.0010);
            return bars;
        }

        public void WriteAccount(double balance, double freeMargin, int leverage)
        {
            Write(@"Evraria\Account\Account.dat", balance + ";" + freeMargin + ";" + leverage + ";0;Tester;12345;USD;0");
            // The ping file's content and its last write time are both about now, so the skew read
            // from it is near zero.
            Write(@"Evraria\Ping\MetaTrader_Ping.dat", DateTime.Now.ToString());
        }

        /// <summary>
        /// This builds the AccountData in memory only, with free margin equal to balance; no file
        /// is written.
        /// </summary>
        public static AccountData Account(double balance = 10000)
        {
            AccountData account = new AccountData();
            account.AccountBalance = balance;
            account.AccountFreeMargin = balance;
            account.AccountLeverage = 100;
            account.AccountCurrency = "USD";
            account.TradeRiskPercent = 2;
            account.Settings.T1Multiplier = 1;
            account.Settings.T2Multiplier = 2;
            account.Settings.StopMultiplier = 1;
            account.Settings.MaxSpread = 5;
            account.Settings.AutoTradingAllowed = true;
            account.Settings.CloseTradeBarPause = 3;
            return account;
        }

        public string[] TradeFiles()
        {
            List<string> names = new List<string>();
            foreach (string file in Directory.GetFiles(PathOf(@"Evraria\Trades"), "*_.dat"))
                names.Add(Path.GetFileName(file));
            return names.ToArray();
        }

        public void Dispose()
        {
            // Errors are swallowed so that a file still held open does not fail the test;
            // XDG_DATA_HOME keeps pointing at the removed folder until the next DataFolder.
            try { Directory.Delete(Root, true); } catch { }
        }
    }
}
