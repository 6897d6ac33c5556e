/*
 * Checks Account.ReadAccountFile against files written to a temporary data folder. The fields of
 * the semicolon-separated account line fill AccountData in order, and the ping file gives the time
 * skew. Without the ping file, the AccountData passed in comes back as it was.
 */
using System;
using System.Globalization;
using System.IO;
using System.Threading;
using Xunit;

namespace ValneNor.Tests
{
    public class AccountTests
    {
        [Fact]
        public void The_account_file_gives_its_values_and_the_terminal_time_skew()
        {
            using (DataFolder data = new DataFolder())
            {
                data.Write(@"Evraria\Account\Account.dat", "10000.5;9500.25;100;500.25;Tester;12345;USD;12.5");
                string ping = data.PathOf(@"Evraria\Ping\MetaTrader_Ping.dat");
                // The ping file holds 14:00:05 but was last written at 12:00:02. The expected skew
                // is content time minus write time: 2 h 0 min 3 s, or 7203 seconds.
                DateTime written = new DateTime(2026, 12, 1, 12, 0, 2);
                File.WriteAllText(ping, new DateTime(2026, 12, 1, 14, 0, 5).ToString());
                File.SetLastWriteTime(ping, written);

                AccountData account = Account.ReadAccountFile(new AccountData());

                Assert.Equal(10000.5, account.AccountBalance);
                Assert.Equal(9500.25, account.AccountFreeMargin);
                Assert.Equal(100, account.AccountLeverage);
                Assert.Equal(500.25, account.AccountMargin);
                Assert.Equal("Tester", account.AccountName);
                Assert.Equal("12345", account.AccountNumber);
                Assert.Equal("USD", account.AccountCurrency);
                Assert.Equal(12.5, account.AccountProfit);
                Assert.Equal(TimeSpan.FromSeconds(2 * 3600 + 3), account.TimeSkew);

                // The terminal writes '.' decimals also where this machine's culture uses ','.
                CultureInfo culture = Thread.CurrentThread.CurrentCulture;
                // de-DE formats 10000.5 as 10000,5, so reading the same file again shows the parse
                // does not follow the thread culture. The finally block restores the culture for
                // later tests.
                Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
                try
                {
                    account = Account.ReadAccountFile(new AccountData());
                    Assert.Equal(10000.5, account.AccountBalance);
                    Assert.Equal(9500.25, account.AccountFreeMargin);
                }
                finally
                {
                    Thread.CurrentThread.CurrentCulture = culture;
                }
            }
        }

        [Fact]
        public void Without_the_ping_file_the_last_values_stay()
        {
            using (DataFolder data = new DataFolder())
            {
                data.Write(@"Evraria\Account\Account.dat", "10000;9500;100;500;Tester;12345;USD;0");
                // Account.dat is present but the ping file is not, so these values must come back
                // untouched.
                AccountData last = new AccountData { AccountBalance = 42, AccountName = "Earlier" };

                AccountData account = Account.ReadAccountFile(last);

                Assert.Equal(42, account.AccountBalance);
                Assert.Equal("Earlier", account.AccountName);
            }
        }
    }
}
