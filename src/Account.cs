/*
 * Reads an account snapshot that an external terminal writes to a semicolon-separated file under
 * local application data, plus a ping file used to measure clock skew. Each call takes the
 * previous snapshot and hands it back when the account file's write time is unchanged. Otherwise a
 * fresh snapshot is built from both files.
 */
namespace ValneNor {
    using System;
    using System.Drawing.Drawing2D;
    using System.Globalization;
    using System.IO;
    using System.Windows.Forms;
    using System.Xml.Serialization;
    using System.Text.RegularExpressions;

    public class Account {
        /// <summary>
        /// Callers feed each result into the next call, so lastData acts as the cache and the
        /// fallback.
        /// </summary>
        public static AccountData ReadAccountFile(AccountData lastData) {
            AccountData data = new AccountData();
            DateTime fileUpdated = lastData.LastFileUpdate;
            try {
                string accountDataFile;
                string fileName = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + @"\Evraria\Account\Account.dat";
                FileInfo fileInfo = new FileInfo(fileName);
                // Exact equality of write times is the whole cache test, so any rewrite of the
                // file, even with identical content, forces a re-parse.
                if (fileUpdated == fileInfo.LastWriteTime) {
                    data.LastFileUpdate = fileInfo.LastWriteTime;
                    return lastData;
                }
                data.LastFileUpdate = fileInfo.LastWriteTime;

                StreamReader textReader = new StreamReader(fileName);
                accountDataFile = textReader.ReadToEnd();
                textReader.Close();

                //| Split File String
                string[] strValues = Regex.Split(accountDataFile, ";");

                // Only eight or more fields are parsed. A shorter file leaves every account field
                // at AccountData's defaults but still goes on to read the ping file.
                if (strValues.Length > 7) {
                    // The terminal writes '.' decimals whatever this machine's culture. A field that
                    // fails to parse stays 0.
                    double.TryParse(strValues[0], NumberStyles.Float, CultureInfo.InvariantCulture, out data.AccountBalance);
                    double.TryParse(strValues[1], NumberStyles.Float, CultureInfo.InvariantCulture, out data.AccountFreeMargin);
                    // Leverage is parsed with the current culture, unlike the other numbers.
                    int.TryParse(strValues[2], out data.AccountLeverage);
                    double.TryParse(strValues[3], NumberStyles.Float, CultureInfo.InvariantCulture, out data.AccountMargin);

                    data.AccountName = strValues[4];
                    data.AccountNumber = strValues[5];
                    data.AccountCurrency = strValues[6];

                    double.TryParse(strValues[7], NumberStyles.Float, CultureInfo.InvariantCulture, out data.AccountProfit);
                }

                // This read happens after the account fields are parsed. If it throws, the catch
                // discards that parsed data too.
                fileName = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + @"\Evraria\Ping\MetaTrader_Ping.dat";
                textReader = new StreamReader(fileName);
                accountDataFile = textReader.ReadToEnd();
                textReader.Close();

                FileInfo pingInfo = new FileInfo(fileName);
                DateTime pingFileTime = pingInfo.LastWriteTime;
                DateTime mtPingTime;

                // The terminal's time minus this machine's write time, e.g. content 12:00:05
                // written at 12:00:02 gives +3 s. An unreadable time keeps the last skew.
                if (DateTime.TryParse(accountDataFile, out mtPingTime))
                    data.TimeSkew = mtPingTime - pingFileTime;
                else
                    data.TimeSkew = lastData.TimeSkew;
            }
            catch {
                // Any exception, such as a missing or locked file, yields the previous snapshot
                // with its old LastFileUpdate, so the next call reads the files again.
                data = lastData;
            }
            return data;
        }
    }
}
