/*
 * Stores trade setup rules as one XML file each in a per-user folder, and keeps an in-memory list
 * that is rebuilt from that folder. Writing goes through WriteSetupXML, which emits a Condition
 * element only for each enabled sub-rule. Reading goes through ReadSetups and ReadSetupFileXML,
 * which start every rule from CreateBlankRule and overwrite only the parts found in the file. The
 * writer's element names, Type attributes and child order must stay in step with the reader's
 * switch and its ReadToDescendant and ReadToNextSibling sequence. The constructor only makes sure
 * the folder exists, and the activation flag must be set before the first read because it limits
 * how many setups stay enabled while reading.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Security;
using System.Xml;

namespace ValneNor
{
    /// <summary>
    /// Keeps the trade setups loaded from the XML files under LocalApplicationData\Evraria\Setups.
    /// Each file holds one setup and is named after its SetupName. The in-memory list is rebuilt
    /// from disk after every add or delete, so the list always mirrors the folder rather than the
    /// caller's objects.
    /// </summary>
    public class Setups
    {
        /// <summary>
        /// Rules in the order their files were read. Each ReadSetups replaces this with a new list
        /// rather than clearing it, so arrays handed out earlier keep the old entries.
        /// </summary>
        private List<Setup_Rules> m_Setups;
        /// <summary>
        /// Defaults to false, in which case ReadSetupFileXML leaves at most two of the read setups
        /// enabled; only the IsActivated setter changes it.
        /// </summary>
        private bool m_bActivated;
        /// <summary>
        /// Counts the enabled setups accepted during the current read pass while not activated;
        /// ReadSetups resets it to zero so the limit is counted again from scratch on every reload.
        /// </summary>
        private int m_nDemoSetupCount;

        /// <summary>
        /// Leaves the list empty: no files are read here, so AllSetups and ActiveSetups return
        /// empty arrays until RefreshData, AddSetup or DeleteSetup runs.
        /// </summary>
        public Setups()
        {
            m_Setups = new List<Setup_Rules>();
            // Creating the folder first lets later reads list it and later writes create files in
            // it; a failure here is swallowed, and later reads then simply find no setups.
            CheckSetupDirectory();
            m_nDemoSetupCount = 0;
        }

        /// <summary>
        /// Write-only. The value is checked for each file while reading, so it must be set before
        /// RefreshData for the two-setup limit to be applied or lifted; changing it afterwards has
        /// no effect until the next read.
        /// </summary>
        public bool IsActivated
        {
            set { m_bActivated = value; }
        }

        /// <summary>
        /// Discards the current list and reloads every file in the setup folder through ReadSetups.
        /// </summary>
        public void RefreshData()
        {
            ReadSetups();
        }

        /// <summary>
        /// DirectoryInfo.Create also creates any missing parent folders, so a missing Evraria
        /// folder is created along with Setups.
        /// </summary>
        private void CheckSetupDirectory()
        {
            try
            {
                // LocalApplicationData joined with Evraria\Setups using backslashes; the same
                // literal is rebuilt in ReadSetups, WriteSetupXML and DeleteSetup, so all four
                // must change together.
                string WorkDir = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + "\\Evraria\\" + "Setups";
                DirectoryInfo di = new DirectoryInfo(WorkDir);
                // Create is only called when the folder is missing; any exception, such as a
                // permission error, is dropped by the empty catch below.
                if (!di.Exists)
                    di.Create();
            }
            catch
            { }
        }

        /// <summary>
        /// Rebuilds m_Setups from disk: each file in the folder goes through ReadSetupFileXML,
        /// which appends one rule for every file it manages to open. If the folder itself cannot be
        /// listed, the outer catch leaves the list empty instead of throwing to the caller.
        /// </summary>
        private void ReadSetups()
        {
            // A fresh list, so a rule whose file was deleted disappears and objects from the
            // previous read are no longer tracked here.
            m_Setups = new List<Setup_Rules>();
            // Must be reset before the loop; otherwise a second read while not activated would
            // start at two and disable every enabled setup.
            m_nDemoSetupCount = 0;
            try
            {
                // Same folder as CheckSetupDirectory; if it is missing, GetFiles throws and the
                // outer catch ends the read with an empty list.
                string WorkDir = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + "\\Evraria\\" + "Setups";
                DirectoryInfo di = new DirectoryInfo(WorkDir);
                FileInfo fi;
                // Every file is read, whatever its extension. The order, and so which setups fill
                // the two enabled slots when not activated, is whatever order GetFiles returns.
                foreach (FileInfo f in di.GetFiles())
                {
                    fi = f;
                    // A file that cannot be opened or read is skipped, and the remaining files are
                    // still read.
                    try
                    {
                        // A file that opens but holds malformed XML still adds an entry, because
                        // ReadSetupFileXML catches its own parse errors and only logs them.
                        ReadSetupFileXML(fi.FullName);
                    }
                    catch
                    { }
                }
            }
            catch
            { }
        }

        /// <summary>
        /// Serializes one rule to Setups\&lt;SetupName&gt;.xml, replacing any file with that name.
        /// Only the General block and the enabled conditions are written; a disabled condition is
        /// left out, and reading the file back restores the CreateBlankRule values for it. Write
        /// errors are swallowed, so a caller only notices a failure when the rule is missing after
        /// the next read.
        /// </summary>
        private void WriteSetupXML(Setup_Rules Rule)
        {
            // The newline and indent text between elements is what ReadSetupFileXML's General loop
            // steps onto after reading Action, before it reaches the General end tag.
            string strBR = System.Environment.NewLine;
            string strTAB = "   ";
  
            StringBuilder strLine = new StringBuilder();

            // The text has no XML declaration; the root SetupRule element wraps a single Rule
            // element.
            strLine.Append(strTAB + "<SetupRule>" + strBR);

            // The name is escaped because it goes inside a quoted attribute. Use is written as
            // bool.ToString(), "True" or "False", which Boolean.Parse accepts when reading.
            // TradeProbability is not written, so a reloaded rule carries the blank value 50.
            strLine.Append(strTAB + strTAB + "<Rule Name=\"" + SecurityElement.Escape(Rule.SetupName) + "\" " + "Use=\"" + Rule.Use.ToString() + "\">" + strBR);

            strLine.Append(strTAB + strTAB + strTAB + "<General>" + strBR);

            // General holds OrderType, TradeStrength and Action; the reader matches these three by
            // name, so their order inside General is free.
            strLine.Append(strTAB + strTAB + strTAB + strTAB + "<OrderType>" + Rule.OrderType.ToString() + "</OrderType>" + strBR);

            strLine.Append(strTAB + strTAB + strTAB + strTAB + "<TradeStrength>" + Rule.TradeStrengthWeight.ToString() + "</TradeStrength>" + strBR);

            strLine.Append(strTAB + strTAB + strTAB + strTAB + "<Action>" + Rule.Action.ToString() + "</Action>" + strBR);

            strLine.Append(strTAB + strTAB + strTAB + "</General>" + strBR);


            // Each block is emitted only when its Use flag is set, and its Type attribute must
            // equal the case label in ReadSetupFileXML's Condition switch.
            if (Rule.Volume.Use)
            {
                strLine.Append(strTAB + strTAB + strTAB + "<Condition Type=\"Volume\">" + strBR);
                strLine.Append(strTAB + strTAB + strTAB + strTAB + "<VolumeValue>" + Rule.Volume.Volume.ToString() + "</VolumeValue>" + strBR);
                strLine.Append(strTAB + strTAB + strTAB + "</Condition>" + strBR);
            }
            if (Rule.Volume_Not1.Use)
            {
                strLine.Append(strTAB + strTAB + strTAB + "<Condition Type=\"Volume_Not1\">" + strBR);
                strLine.Append(strTAB + strTAB + strTAB + strTAB + "<VolumeValue>" + Rule.Volume_Not1.Volume.ToString() + "</VolumeValue>" + strBR);
                strLine.Append(strTAB + strTAB + strTAB + "</Condition>" + strBR);
            }
            if (Rule.MatchCurrency.Use)
            {
                strLine.Append(strTAB + strTAB + strTAB + "<Condition Type=\"MatchCurrency\">" + strBR);
                // The currency string is escaped for XML, and an empty currency produces an empty
                // element.
                strLine.Append(strTAB + strTAB + strTAB + strTAB + "<Currency>" + SecurityElement.Escape(Rule.MatchCurrency.Currency) + "</Currency>" + strBR);
                strLine.Append(strTAB + strTAB + strTAB + "</Condition>" + strBR);
            }
            if (Rule.NotCurrency.Use)
            {
                strLine.Append(strTAB + strTAB + strTAB + "<Condition Type=\"NotCurrency\">" + strBR);
                strLine.Append(strTAB + strTAB + strTAB + strTAB + "<Currency>" + SecurityElement.Escape(Rule.NotCurrency.Currency) + "</Currency>" + strBR);
                strLine.Append(strTAB + strTAB + strTAB + "</Condition>" + strBR);
            }
            // Child order matters from here on. The reader finds the first child with
            // ReadToDescendant and the rest with ReadToNextSibling, which only moves forward, so
            // Pattern must come before Strength.
            if (Rule.Trend.Use)
            {
                strLine.Append(strTAB + strTAB + strTAB + "<Condition Type=\"Trend\">" + strBR);
                strLine.Append(strTAB + strTAB + strTAB + strTAB + "<Pattern>" + Rule.Trend.Pattern.ToString() + "</Pattern>" + strBR);
                strLine.Append(strTAB + strTAB + strTAB + strTAB + "<Strength>" + Rule.Trend.Strength.ToString() + "</Strength>" + strBR);
                strLine.Append(strTAB + strTAB + strTAB + "</Condition>" + strBR);
            }     
            // Direction, Pattern, Strength is the exact order in which the Stochastic and RSI
            // cases read them back; the _Not variants below use the same layout.
            if (Rule.Stochastic.Use)
            {
                strLine.Append(strTAB + strTAB + strTAB + "<Condition Type=\"Stochastic\">" + strBR);
                strLine.Append(strTAB + strTAB + strTAB + strTAB + "<Direction>" + Rule.Stochastic.Direction.ToString() + "</Direction>" + strBR);
                strLine.Append(strTAB + strTAB + strTAB + strTAB + "<Pattern>" + Rule.Stochastic.Pattern.ToString() + "</Pattern>" + strBR);
                strLine.Append(strTAB + strTAB + strTAB + strTAB + "<Strength>" + Rule.Stochastic.Strength.ToString() + "</Strength>" + strBR);
                strLine.Append(strTAB + strTAB + strTAB + "</Condition>" + strBR);
            }
            if (Rule.Stochastic_Not1.Use)
            {
                strLine.Append(strTAB + strTAB + strTAB + "<Condition Type=\"Stochastic_Not1\">" + strBR);
                strLine.Append(strTAB + strTAB + strTAB + strTAB + "<Direction>" + Rule.Stochastic_Not1.Direction.ToString() + "</Direction>" + strBR);
                strLine.Append(strTAB + strTAB + strTAB + strTAB + "<Pattern>" + Rule.Stochastic_Not1.Pattern.ToString() + "</Pattern>" + strBR);
                strLine.Append(strTAB + strTAB + strTAB + strTAB + "<Strength>" + Rule.Stochastic_Not1.Strength.ToString() + "</Strength>" + strBR);
                strLine.Append(strTAB + strTAB + strTAB + "</Condition>" + strBR);
            }
            if (Rule.Stochastic_Not2.Use)
            {
                strLine.Append(strTAB + strTAB + strTAB + "<Condition Type=\"Stochastic_Not2\">" + strBR);
                strLine.Append(strTAB + strTAB + strTAB + strTAB + "<Direction>" + Rule.Stochastic_Not2.Direction.ToString() + "</Direction>" + strBR);
                strLine.Append(strTAB + strTAB + strTAB + strTAB + "<Pattern>" + Rule.Stochastic_Not2.Pattern.ToString() + "</Pattern>" + strBR);
                strLine.Append(strTAB + strTAB + strTAB + strTAB + "<Strength>" + Rule.Stochastic_Not2.Strength.ToString() + "</Strength>" + strBR);
                strLine.Append(strTAB + strTAB + strTAB + "</Condition>" + strBR);
            }       
            if (Rule.RSI.Use)
            {
                strLine.Append(strTAB + strTAB + strTAB + "<Condition Type=\"RSI\">" + strBR);
                strLine.Append(strTAB + strTAB + strTAB + strTAB + "<Direction>" + Rule.RSI.Direction.ToString() + "</Direction>" + strBR);
                strLine.Append(strTAB + strTAB + strTAB + strTAB + "<Pattern>" + Rule.RSI.Pattern.ToString() + "</Pattern>" + strBR);
                strLine.Append(strTAB + strTAB + strTAB + strTAB + "<Strength>" + Rule.RSI.Strength.ToString() + "</Strength>" + strBR);
                strLine.Append(strTAB + strTAB + strTAB + "</Condition>" + strBR);
            }
            if (Rule.RSI_Not1.Use)
            {
                strLine.Append(strTAB + strTAB + strTAB + "<Condition Type=\"RSI_Not1\">" + strBR);
                strLine.Append(strTAB + strTAB + strTAB + strTAB + "<Direction>" + Rule.RSI_Not1.Direction.ToString() + "</Direction>" + strBR);
                strLine.Append(strTAB + strTAB + strTAB + strTAB + "<Pattern>" + Rule.RSI_Not1.Pattern.ToString() + "</Pattern>" + strBR);
                strLine.Append(strTAB + strTAB + strTAB + strTAB + "<Strength>" + Rule.RSI_Not1.Strength.ToString() + "</Strength>" + strBR);
                strLine.Append(strTAB + strTAB + strTAB + "</Condition>" + strBR);
            }
            if (Rule.RSI_Not2.Use)
            {
                strLine.Append(strTAB + strTAB + strTAB + "<Condition Type=\"RSI_Not2\">" + strBR);
                strLine.Append(strTAB + strTAB + strTAB + strTAB + "<Direction>" + Rule.RSI_Not2.Direction.ToString() + "</Direction>" + strBR);
                strLine.Append(strTAB + strTAB + strTAB + strTAB + "<Pattern>" + Rule.RSI_Not2.Pattern.ToString() + "</Pattern>" + strBR);
                strLine.Append(strTAB + strTAB + strTAB + strTAB + "<Strength>" + Rule.RSI_Not2.Strength.ToString() + "</Strength>" + strBR);
                strLine.Append(strTAB + strTAB + strTAB + "</Condition>" + strBR);
            }
            // Pattern is joined without an explicit ToString, which string concatenation performs
            // anyway; the reader passes this text to Logic.ParseIDPattern_Type.
            if (Rule.ChartPatternsCurrent.Use)
            {
                strLine.Append(strTAB + strTAB + strTAB + "<Condition Type=\"ChartPatternsCurrent\">" + strBR);
                strLine.Append(strTAB + strTAB + strTAB + strTAB + "<Pattern>" + Rule.ChartPatternsCurrent.Pattern + "</Pattern>" + strBR);
                strLine.Append(strTAB + strTAB + strTAB + "</Condition>" + strBR);
            }
            if (Rule.ChartPatternsCurrent_Not1.Use)
            {
                strLine.Append(strTAB + strTAB + strTAB + "<Condition Type=\"ChartPatternsCurrent_Not1\">" + strBR);
                strLine.Append(strTAB + strTAB + strTAB + strTAB + "<Pattern>" + Rule.ChartPatternsCurrent_Not1.Pattern + "</Pattern>" + strBR);
                strLine.Append(strTAB + strTAB + strTAB + "</Condition>" + strBR);
            }
            if (Rule.ChartPatternsCurrent_Not2.Use)
            {
                strLine.Append(strTAB + strTAB + strTAB + "<Condition Type=\"ChartPatternsCurrent_Not2\">" + strBR);
                strLine.Append(strTAB + strTAB + strTAB + strTAB + "<Pattern>" + Rule.ChartPatternsCurrent_Not2.Pattern + "</Pattern>" + strBR);
                strLine.Append(strTAB + strTAB + strTAB + "</Condition>" + strBR);
            }
            // Only the pivot condition is written. The Strength values that CreateBlankRule sets
            // on YesterdayPivots and TodayPivots are not stored, so they reload as 50.
            if (Rule.YesterdayPivots.Use)
            {
                strLine.Append(strTAB + strTAB + strTAB + "<Condition Type=\"YesterdayPivots\">" + strBR);
                strLine.Append(strTAB + strTAB + strTAB + strTAB + "<PCondition>" + Rule.YesterdayPivots.Condition.ToString() + "</PCondition>" + strBR);
                strLine.Append(strTAB + strTAB + strTAB + "</Condition>" + strBR);
            }
            if (Rule.YesterdayPivots_Not1.Use)
            {
                strLine.Append(strTAB + strTAB + strTAB + "<Condition Type=\"YesterdayPivots_Not1\">" + strBR);
                strLine.Append(strTAB + strTAB + strTAB + strTAB + "<PCondition>" + Rule.YesterdayPivots_Not1.Condition.ToString() + "</PCondition>" + strBR);
                strLine.Append(strTAB + strTAB + strTAB + "</Condition>" + strBR);
            }
            if (Rule.YesterdayPivots_Not2.Use)
            {
                strLine.Append(strTAB + strTAB + strTAB + "<Condition Type=\"YesterdayPivots_Not2\">" + strBR);
                strLine.Append(strTAB + strTAB + strTAB + strTAB + "<PCondition>" + Rule.YesterdayPivots_Not2.Condition.ToString() + "</PCondition>" + strBR);
                strLine.Append(strTAB + strTAB + strTAB + "</Condition>" + strBR);
            }
            if (Rule.YesterdayPivots_Not3.Use)
            {
                strLine.Append(strTAB + strTAB + strTAB + "<Condition Type=\"YesterdayPivots_Not3\">" + strBR);
                strLine.Append(strTAB + strTAB + strTAB + strTAB + "<PCondition>" + Rule.YesterdayPivots_Not3.Condition.ToString() + "</PCondition>" + strBR);
                strLine.Append(strTAB + strTAB + strTAB + "</Condition>" + strBR);
            }
            // MidPoint conditions store a Strength alone, which the reader finds with
            // ReadToDescendant("Strength").
            if (Rule.YesterdayPivotsMidPoint.Use)
            {
                strLine.Append(strTAB + strTAB + strTAB + "<Condition Type=\"YesterdayPivotsMidPoint\">" + strBR);
                strLine.Append(strTAB + strTAB + strTAB + strTAB + "<Strength>" + Rule.YesterdayPivotsMidPoint.Strength.ToString() + "</Strength>" + strBR);
                strLine.Append(strTAB + strTAB + strTAB + "</Condition>" + strBR);
            }
            if (Rule.TodayPivots.Use)
            {
                strLine.Append(strTAB + strTAB + strTAB + "<Condition Type=\"TodayPivots\">" + strBR);
                strLine.Append(strTAB + strTAB + strTAB + strTAB + "<PCondition>" + Rule.TodayPivots.Condition.ToString() + "</PCondition>" + strBR);
                strLine.Append(strTAB + strTAB + strTAB + "</Condition>" + strBR);
            }
            if (Rule.TodayPivots_Not1.Use)
            {
                strLine.Append(strTAB + strTAB + strTAB + "<Condition Type=\"TodayPivots_Not1\">" + strBR);
                strLine.Append(strTAB + strTAB + strTAB + strTAB + "<PCondition>" + Rule.TodayPivots_Not1.Condition.ToString() + "</PCondition>" + strBR);
                strLine.Append(strTAB + strTAB + strTAB + "</Condition>" + strBR);
            }
            if (Rule.TodayPivots_Not2.Use)
            {
                strLine.Append(strTAB + strTAB + strTAB + "<Condition Type=\"TodayPivots_Not2\">" + strBR);
                strLine.Append(strTAB + strTAB + strTAB + strTAB + "<PCondition>" + Rule.TodayPivots_Not2.Condition.ToString() + "</PCondition>" + strBR);
                strLine.Append(strTAB + strTAB + strTAB + "</Condition>" + strBR);
            }
            if (Rule.TodayPivots_Not3.Use)
            {
                strLine.Append(strTAB + strTAB + strTAB + "<Condition Type=\"TodayPivots_Not3\">" + strBR);
                strLine.Append(strTAB + strTAB + strTAB + strTAB + "<PCondition>" + Rule.TodayPivots_Not3.Condition.ToString() + "</PCondition>" + strBR);
                strLine.Append(strTAB + strTAB + strTAB + "</Condition>" + strBR);
            }
            if (Rule.TodayPivotsMidPoint.Use)
            {
                strLine.Append(strTAB + strTAB + strTAB + "<Condition Type=\"TodayPivotsMidPoint\">" + strBR);
                strLine.Append(strTAB + strTAB + strTAB + strTAB + "<Strength>" + Rule.TodayPivotsMidPoint.Strength.ToString() + "</Strength>" + strBR);
                strLine.Append(strTAB + strTAB + strTAB + "</Condition>" + strBR);
            }
            // MajorLevels blocks follow the pivot layout: one PCondition child and no strength.
            if (Rule.MajorLevels.Use)
            {
                strLine.Append(strTAB + strTAB + strTAB + "<Condition Type=\"MajorLevels\">" + strBR);
                strLine.Append(strTAB + strTAB + strTAB + strTAB + "<PCondition>" + Rule.MajorLevels.Condition.ToString() + "</PCondition>" + strBR);
                strLine.Append(strTAB + strTAB + strTAB + "</Condition>" + strBR);
            }
            if (Rule.MajorLevels_Not1.Use)
            {
                strLine.Append(strTAB + strTAB + strTAB + "<Condition Type=\"MajorLevels_Not1\">" + strBR);
                strLine.Append(strTAB + strTAB + strTAB + strTAB + "<PCondition>" + Rule.MajorLevels_Not1.Condition.ToString() + "</PCondition>" + strBR);
                strLine.Append(strTAB + strTAB + strTAB + "</Condition>" + strBR);
            }
            if (Rule.MajorLevels_Not2.Use)
            {
                strLine.Append(strTAB + strTAB + strTAB + "<Condition Type=\"MajorLevels_Not2\">" + strBR);
                strLine.Append(strTAB + strTAB + strTAB + strTAB + "<PCondition>" + Rule.MajorLevels_Not2.Condition.ToString() + "</PCondition>" + strBR);
                strLine.Append(strTAB + strTAB + strTAB + "</Condition>" + strBR);
            }
            if (Rule.MajorLevels_Not3.Use)
            {
                strLine.Append(strTAB + strTAB + strTAB + "<Condition Type=\"MajorLevels_Not3\">" + strBR);
                strLine.Append(strTAB + strTAB + strTAB + strTAB + "<PCondition>" + Rule.MajorLevels_Not3.Condition.ToString() + "</PCondition>" + strBR);
                strLine.Append(strTAB + strTAB + strTAB + "</Condition>" + strBR);
            }
            if (Rule.MajorLevelsMidPoint.Use)
            {
                strLine.Append(strTAB + strTAB + strTAB + "<Condition Type=\"MajorLevelsMidPoint\">" + strBR);
                strLine.Append(strTAB + strTAB + strTAB + strTAB + "<Strength>" + Rule.MajorLevelsMidPoint.Strength.ToString() + "</Strength>" + strBR);
                strLine.Append(strTAB + strTAB + strTAB + "</Condition>" + strBR);
            }
            // Fundamentals children are Probability, Sentiment, Strength, in the order the reader
            // walks them.
            if (Rule.Fundamentals.Use)
            {
                strLine.Append(strTAB + strTAB + strTAB + "<Condition Type=\"Fundamentals\">" + strBR);
                strLine.Append(strTAB + strTAB + strTAB + strTAB + "<Probability>" + Rule.Fundamentals.Probability.ToString() + "</Probability>" + strBR);
                strLine.Append(strTAB + strTAB + strTAB + strTAB + "<Sentiment>" + Rule.Fundamentals.Sentiment.ToString() + "</Sentiment>" + strBR);
                strLine.Append(strTAB + strTAB + strTAB + strTAB + "<Strength>" + Rule.Fundamentals.Strength.ToString() + "</Strength>" + strBR);
                strLine.Append(strTAB + strTAB + strTAB + "</Condition>" + strBR);
            }
            if (Rule.Fundamentals_Not1.Use)
            {
                strLine.Append(strTAB + strTAB + strTAB + "<Condition Type=\"Fundamentals_Not1\">" + strBR);
                strLine.Append(strTAB + strTAB + strTAB + strTAB + "<Probability>" + Rule.Fundamentals_Not1.Probability.ToString() + "</Probability>" + strBR);
                strLine.Append(strTAB + strTAB + strTAB + strTAB + "<Sentiment>" + Rule.Fundamentals_Not1.Sentiment.ToString() + "</Sentiment>" + strBR);
                strLine.Append(strTAB + strTAB + strTAB + strTAB + "<Strength>" + Rule.Fundamentals_Not1.Strength.ToString() + "</Strength>" + strBR);
                strLine.Append(strTAB + strTAB + strTAB + "</Condition>" + strBR);
            }
            // The timing sub-rules expose a lowercase use flag; all eleven timing variants share
            // the TimingPoint element name.
            if (Rule.Timing.use)
            {
                strLine.Append(strTAB + strTAB + strTAB + "<Condition Type=\"Timing\">" + strBR);
                strLine.Append(strTAB + strTAB + strTAB + strTAB + "<TimingPoint>" + Rule.Timing.Timing.ToString() + "</TimingPoint>" + strBR);
                strLine.Append(strTAB + strTAB + strTAB + "</Condition>" + strBR);
            }
            if (Rule.Timing_Not1.use)
            {
                strLine.Append(strTAB + strTAB + strTAB + "<Condition Type=\"Timing_Not1\">" + strBR);
                strLine.Append(strTAB + strTAB + strTAB + strTAB + "<TimingPoint>" + Rule.Timing_Not1.Timing.ToString() + "</TimingPoint>" + strBR);
                strLine.Append(strTAB + strTAB + strTAB + "</Condition>" + strBR);
            }
            if (Rule.Timing_Not2.use)
            {
                strLine.Append(strTAB + strTAB + strTAB + "<Condition Type=\"Timing_Not2\">" + strBR);
                strLine.Append(strTAB + strTAB + strTAB + strTAB + "<TimingPoint>" + Rule.Timing_Not2.Timing.ToString() + "</TimingPoint>" + strBR);
                strLine.Append(strTAB + strTAB + strTAB + "</Condition>" + strBR);
            }
            if (Rule.Timing_Not3.use)
            {
                strLine.Append(strTAB + strTAB + strTAB + "<Condition Type=\"Timing_Not3\">" + strBR);
                strLine.Append(strTAB + strTAB + strTAB + strTAB + "<TimingPoint>" + Rule.Timing_Not3.Timing.ToString() + "</TimingPoint>" + strBR);
                strLine.Append(strTAB + strTAB + strTAB + "</Condition>" + strBR);
            }
            if (Rule.Timing_Not4.use)
            {
                strLine.Append(strTAB + strTAB + strTAB + "<Condition Type=\"Timing_Not4\">" + strBR);
                strLine.Append(strTAB + strTAB + strTAB + strTAB + "<TimingPoint>" + Rule.Timing_Not4.Timing.ToString() + "</TimingPoint>" + strBR);
                strLine.Append(strTAB + strTAB + strTAB + "</Condition>" + strBR);
            }
            if (Rule.Timing_Not5.use)
            {
                strLine.Append(strTAB + strTAB + strTAB + "<Condition Type=\"Timing_Not5\">" + strBR);
                strLine.Append(strTAB + strTAB + strTAB + strTAB + "<TimingPoint>" + Rule.Timing_Not5.Timing.ToString() + "</TimingPoint>" + strBR);
                strLine.Append(strTAB + strTAB + strTAB + "</Condition>" + strBR);
            }
            if (Rule.Timing_Not6.use)
            {
                strLine.Append(strTAB + strTAB + strTAB + "<Condition Type=\"Timing_Not6\">" + strBR);
                strLine.Append(strTAB + strTAB + strTAB + strTAB + "<TimingPoint>" + Rule.Timing_Not6.Timing.ToString() + "</TimingPoint>" + strBR);
                strLine.Append(strTAB + strTAB + strTAB + "</Condition>" + strBR);
            }
            if (Rule.Timing_Not7.use)
            {
                strLine.Append(strTAB + strTAB + strTAB + "<Condition Type=\"Timing_Not7\">" + strBR);
                strLine.Append(strTAB + strTAB + strTAB + strTAB + "<TimingPoint>" + Rule.Timing_Not7.Timing.ToString() + "</TimingPoint>" + strBR);
                strLine.Append(strTAB + strTAB + strTAB + "</Condition>" + strBR);
            }
            if (Rule.Timing_Not8.use)
            {
                strLine.Append(strTAB + strTAB + strTAB + "<Condition Type=\"Timing_Not8\">" + strBR);
                strLine.Append(strTAB + strTAB + strTAB + strTAB + "<TimingPoint>" + Rule.Timing_Not8.Timing.ToString() + "</TimingPoint>" + strBR);
                strLine.Append(strTAB + strTAB + strTAB + "</Condition>" + strBR);
            }
            if (Rule.Timing_Not9.use)
            {
                strLine.Append(strTAB + strTAB + strTAB + "<Condition Type=\"Timing_Not9\">" + strBR);
                strLine.Append(strTAB + strTAB + strTAB + strTAB + "<TimingPoint>" + Rule.Timing_Not9.Timing.ToString() + "</TimingPoint>" + strBR);
                strLine.Append(strTAB + strTAB + strTAB + "</Condition>" + strBR);
            }
            if (Rule.Timing_Not10.use)
            {
                strLine.Append(strTAB + strTAB + strTAB + "<Condition Type=\"Timing_Not10\">" + strBR);
                strLine.Append(strTAB + strTAB + strTAB + strTAB + "<TimingPoint>" + Rule.Timing_Not10.Timing.ToString() + "</TimingPoint>" + strBR);
                strLine.Append(strTAB + strTAB + strTAB + "</Condition>" + strBR);
            }

            // Anchor blocks follow the Trend layout: Pattern, then Strength.
            if (Rule.Anchor.Use)
            {
                strLine.Append(strTAB + strTAB + strTAB + "<Condition Type=\"Anchor\">" + strBR);
                strLine.Append(strTAB + strTAB + strTAB + strTAB + "<Pattern>" + Rule.Anchor.Pattern.ToString() + "</Pattern>" + strBR);
                strLine.Append(strTAB + strTAB + strTAB + strTAB + "<Strength>" + Rule.Anchor.Strength.ToString() + "</Strength>" + strBR);
                strLine.Append(strTAB + strTAB + strTAB + "</Condition>" + strBR);
            }
            if (Rule.Anchor_Not.Use)
            {
                strLine.Append(strTAB + strTAB + strTAB + "<Condition Type=\"Anchor_Not\">" + strBR);
                strLine.Append(strTAB + strTAB + strTAB + strTAB + "<Pattern>" + Rule.Anchor_Not.Pattern.ToString() + "</Pattern>" + strBR);
                strLine.Append(strTAB + strTAB + strTAB + strTAB + "<Strength>" + Rule.Anchor_Not.Strength.ToString() + "</Strength>" + strBR);
                strLine.Append(strTAB + strTAB + strTAB + "</Condition>" + strBR);
            }  
            
            strLine.Append(strTAB + strTAB + "</Rule>" + strBR);
            strLine.Append(strTAB + "</SetupRule>" + strBR);

            try
            {
                // The file name comes straight from SetupName. Saving a rule under an existing
                // name overwrites that file, and an empty name gives a file called ".xml".
                // Renaming a rule and saving it leaves the file under the old name in place, and
                // that file is read back as a separate setup.
                string WorkDir = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + "\\Evraria\\" + "Setups\\" + Rule.SetupName + ".xml";

                // Constructing a StreamWriter from a path creates the file or truncates an
                // existing one; the built text is then written in one call.
                StreamWriter sw = new StreamWriter(WorkDir);
                sw.Write(strLine);
                sw.Close();       
            }
            catch
            { 
            }
        }
        /// <summary>
        /// Same steps as AddSetup. Because the file is keyed by SetupName, writing an existing name
        /// replaces its file, and the reread picks up the new content.
        /// </summary>
        private void ModifySetup(Setup_Rules Rule)
        {
            WriteSetupXML(Rule);
            ReadSetups();
        }
        /// <summary>
        /// Deletes by name, not by object identity: the path is built from Rule.SetupName, which
        /// ReadSetupFileXML takes from the Name attribute inside the file.
        /// </summary>
        public void DeleteSetup(Setup_Rules Rule)
        {
            // Must match the path WriteSetupXML builds, the name plus .xml; if the name differs
            // from the file on disk, the intended file is not removed.
            string WorkDir = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + "\\Evraria\\" + "Setups\\" + Rule.SetupName + ".xml";

            FileInfo fileInfo = new FileInfo(WorkDir);
            // There is no catch here, unlike the write path, so I/O errors such as a denied access
            // reach the caller and the reload below is skipped. A file that is already gone does
            // not throw, because FileInfo.Delete ignores missing files.
            fileInfo.Delete();
            // Reloading also recounts the two-setup limit, so a setup that was switched off by it
            // may now stay enabled once an enabled one is deleted.
            ReadSetups();
        }
        /// <summary>
        /// Writes the rule, then reloads everything. Afterwards AllSetups holds a new rule object
        /// read back from the file, not the object passed in.
        /// </summary>
        public void AddSetup(Setup_Rules Rule)
        {
            WriteSetupXML(Rule);
            ReadSetups();

        }

        /// <summary>
        /// Returns a rule with every condition off and neutral values. ReadSetupFileXML starts from
        /// this rule, so whatever a file leaves out keeps exactly these values.
        /// </summary>
        public Setup_Rules CreateBlankRule()
        {
            Setup_Rules Rule = new Setup_Rules();

            // New rules default to opening orders on the long side.
            Rule.Action = TradeAction.OpenOrders;
            Rule.Anchor.Use = false;
            Rule.Anchor.Pattern = ChartPattern.Range;
            Rule.Anchor.Strength = 50;
            Rule.Anchor_Not.Use = false;
            Rule.Anchor_Not.Pattern = ChartPattern.Range;
            Rule.Anchor_Not.Strength = 50;
            Rule.ChartPatternsCurrent.Use = false;
            Rule.ChartPatternsCurrent.Pattern = IDPattern_Type.None;
            Rule.ChartPatternsCurrent_Not1.Use = false;
            Rule.ChartPatternsCurrent_Not1.Pattern = IDPattern_Type.None;
            Rule.ChartPatternsCurrent_Not2.Use = false;
            Rule.ChartPatternsCurrent_Not2.Pattern = IDPattern_Type.None;
            Rule.Fundamentals.Use = false;
            Rule.Fundamentals.Probability = 50;
            Rule.Fundamentals.Sentiment = Direction.Even;
            Rule.Fundamentals.Strength = 50;
            Rule.Fundamentals_Not1.Use = false;
            Rule.Fundamentals_Not1.Probability = 50;
            Rule.Fundamentals_Not1.Sentiment = Direction.Even;
            Rule.Fundamentals_Not1.Strength = 50;
            Rule.MajorLevels.Use = false;
            Rule.MajorLevels.Condition = PivotCondition.Mid;
            Rule.MajorLevels_Not1.Use = false;
            Rule.MajorLevels_Not1.Condition = PivotCondition.Mid;
            Rule.MajorLevels_Not2.Use = false;
            Rule.MajorLevels_Not2.Condition = PivotCondition.Mid;
            Rule.MajorLevels_Not3.Use = false;
            Rule.MajorLevels_Not3.Condition = PivotCondition.Mid;
            Rule.MajorLevelsMidPoint.Use = false;
            Rule.MajorLevelsMidPoint.Strength = 50;
            Rule.MatchCurrency.Use = false;
            Rule.MatchCurrency.Currency = "";
            Rule.NotCurrency.Use = false;
            Rule.NotCurrency.Currency = "";
            Rule.OrderType = TradePosition.Long;
            Rule.RSI.Use = false;
            Rule.RSI.Direction = Direction.Even;
            Rule.RSI.Pattern = StochasticPattern.None;
            Rule.RSI.Strength = 50;
            Rule.RSI_Not1.Use = false;
            Rule.RSI_Not1.Direction = Direction.Even;
            Rule.RSI_Not1.Pattern = StochasticPattern.None;
            Rule.RSI_Not1.Strength = 50;
            Rule.RSI_Not2.Use = false;
            Rule.RSI_Not2.Direction = Direction.Even;
            Rule.RSI_Not2.Pattern = StochasticPattern.None;
            Rule.RSI_Not2.Strength = 50;
            // Left empty; because WriteSetupXML uses the name as the file name, a rule saved
            // without a name goes to ".xml".
            Rule.SetupName = "";
            Rule.Stochastic.Use = false;
            Rule.Stochastic.Direction = Direction.Even;
            Rule.Stochastic.Pattern = StochasticPattern.None;
            Rule.Stochastic.Strength = 50;
            Rule.Stochastic_Not1.Use = false;
            Rule.Stochastic_Not1.Direction = Direction.Even;
            Rule.Stochastic_Not1.Pattern = StochasticPattern.None;
            Rule.Stochastic_Not1.Strength = 50;
            Rule.Stochastic_Not2.Use = false;
            Rule.Stochastic_Not2.Direction = Direction.Even;
            Rule.Stochastic_Not2.Pattern = StochasticPattern.None;
            Rule.Stochastic_Not2.Strength = 50;
            Rule.Timing.use = false;
            Rule.Timing.Timing = MarketTiming.P1;
            Rule.Timing_Not1.use = false;
            Rule.Timing_Not1.Timing = MarketTiming.P1;
            Rule.Timing_Not10.use = false;
            Rule.Timing_Not10.Timing = MarketTiming.P1;
            Rule.Timing_Not2.use = false;
            Rule.Timing_Not2.Timing = MarketTiming.P1;
            Rule.Timing_Not3.use = false;
            Rule.Timing_Not3.Timing = MarketTiming.P1;
            Rule.Timing_Not4.use = false;
            Rule.Timing_Not4.Timing = MarketTiming.P1;
            Rule.Timing_Not5.use = false;
            Rule.Timing_Not5.Timing = MarketTiming.P1;
            Rule.Timing_Not6.use = false;
            Rule.Timing_Not6.Timing = MarketTiming.P1;
            Rule.Timing_Not7.use = false;
            Rule.Timing_Not7.Timing = MarketTiming.P1;
            Rule.Timing_Not8.use = false;
            Rule.Timing_Not8.Timing = MarketTiming.P1;
            Rule.Timing_Not9.use = false;
            Rule.Timing_Not9.Timing = MarketTiming.P1;
            Rule.TodayPivots.Use = false;
            Rule.TodayPivots.Condition = PivotCondition.Mid;
            Rule.TodayPivots.Strength = 50;
            Rule.TodayPivots_Not1.Use = false;
            Rule.TodayPivots_Not1.Condition = PivotCondition.Mid;
            Rule.TodayPivots_Not1.Strength = 50;
            Rule.TodayPivots_Not2.Use = false;
            Rule.TodayPivots_Not2.Condition = PivotCondition.Mid;
            Rule.TodayPivots_Not2.Strength = 50;
            Rule.TodayPivots_Not3.Use = false;
            Rule.TodayPivots_Not3.Condition = PivotCondition.Mid;
            Rule.TodayPivots_Not3.Strength = 50;
            Rule.TodayPivotsMidPoint.Use = false;
            Rule.TodayPivotsMidPoint.Strength = 50;
            // TradeProbability is set only here in this class and is neither written nor read, so
            // every loaded rule has 50.
            Rule.TradeProbability = 50;
            Rule.TradeStrengthWeight = 50;
            Rule.Trend.Use = false;
            Rule.Trend.Pattern = ChartPattern.Range;
            Rule.Trend.Strength = 50;
            // A new rule starts enabled while all of its conditions start disabled; the two-setup
            // limit may still switch it off when it is read back.
            Rule.Use = true;
            Rule.Volume.Use = false;
            // Volume starts at 5 while Volume_Not1 starts at 50; neither value reaches a file
            // until its Use flag is set.
            Rule.Volume.Volume = 5;
            Rule.Volume_Not1.Use = false;
            Rule.Volume_Not1.Volume = 50;
            Rule.YesterdayPivots.Use = false;
            Rule.YesterdayPivots.Condition = PivotCondition.Mid;
            Rule.YesterdayPivots.Strength = 50;
            Rule.YesterdayPivots_Not1.Use = false;
            Rule.YesterdayPivots_Not1.Condition = PivotCondition.Mid;
            Rule.YesterdayPivots_Not1.Strength = 50;
            Rule.YesterdayPivots_Not2.Use = false;
            Rule.YesterdayPivots_Not2.Condition = PivotCondition.Mid;
            Rule.YesterdayPivots_Not2.Strength = 50;
            Rule.YesterdayPivots_Not3.Use = false;
            Rule.YesterdayPivots_Not3.Condition = PivotCondition.Mid;
            Rule.YesterdayPivots_Not3.Strength = 50;
            Rule.YesterdayPivotsMidPoint.Use = false;
            Rule.YesterdayPivotsMidPoint.Strength = 50;

            return Rule;
        }

        /// <summary>
        /// Returns a new array on each call, so resizing or reordering it leaves m_Setups
        /// untouched; entries are in file read order.
        /// </summary>
        public Setup_Rules[] AllSetups
        { get { return m_Setups.ToArray(); } }

        /// <summary>
        /// Filters the same list by Use. When the last read ran without activation, this yields at
        /// most two entries, because the reader cleared Use on the rest.
        /// </summary>
        public Setup_Rules[] ActiveSetups
        {
            get
            {
                List<Setup_Rules> Setups = new List<Setup_Rules>();
                foreach (Setup_Rules Setup in m_Setups)
                {
                    // Use here reflects the two-setup limit applied during reading, not only the
                    // value stored in the file.
                    if (Setup.Use)
                        Setups.Add(Setup);
                }

                return Setups.ToArray();
            }
        }

        /// <summary>
        /// Parses one setup file into a new rule and appends it to m_Setups. The reader walks every
        /// node: on Rule it takes the name and enabled flag, on General it reads the three general
        /// values, and on Condition it switches on the Type attribute to fill one sub-rule. Any
        /// exception after the reader opens is logged to the console and ends parsing, but the rule
        /// built so far is still added, so a damaged file yields an entry with defaults for the
        /// unread parts.
        /// </summary>
        private void ReadSetupFileXML(string filename)
        {
            // Starting from the blank rule means every Condition absent from the file stays
            // disabled with its default values.
            Setup_Rules Rule = CreateBlankRule();

            // This runs outside the try below. Anything it throws propagates to ReadSetups, which
            // skips this file.
            XmlReader xmlReader = XmlReader.Create(filename);

            try
            {
                // Read visits every node, including whitespace and end tags; the IsStartElement
                // check below narrows this to start tags.
                while (xmlReader.Read())
                {
                    if (xmlReader.IsStartElement())
                    {

                        switch (xmlReader.Name)
                        {
                            case "Rule":
                                // The setup's name comes from this attribute, not from the file
                                // name, so a file renamed on disk keeps its stored name.
                                Rule.SetupName = xmlReader["Name"];
                                // A missing Use attribute passes null to Boolean.Parse, which
                                // throws. The catch below then ends parsing, and the rule is added
                                // with its name set and everything else at defaults.
                                Rule.Use = Boolean.Parse(xmlReader["Use"]);
                                break;
                            case "General":
                                // Reads onward until a node named General, which is the end tag
                                // because the start tag was already consumed. After each
                                // ReadElementContentAsString the reader sits past that element on
                                // the indentation text, so the next Read reaches either the next
                                // element or the end tag.
                                while (xmlReader.Read())
                                {
                                    if (xmlReader.Name == "General") break;

                                    // These are separate ifs rather than else-if. Each one checks
                                    // the current node, so if ReadElementContentAsString leaves
                                    // the reader directly on the next element, that element is
                                    // still matched in the same pass.
                                    if (xmlReader.Name == "OrderType")
                                        Rule.OrderType = Logic.ParseTradePosition(xmlReader.ReadElementContentAsString());
                                    // A non-numeric TradeStrength throws FormatException and
                                    // parsing stops there. With the writer's order, OrderType is
                                    // already set, while Action and all conditions keep their
                                    // defaults.
                                    if (xmlReader.Name == "TradeStrength")
                                        Rule.TradeStrengthWeight = Int32.Parse(xmlReader.ReadElementContentAsString());
                                    if (xmlReader.Name == "Action")
                                        Rule.Action = Logic.ParseTradeAction(xmlReader.ReadElementContentAsString());
                                }
                                break;
                            // The outer switch only reacts to this start tag; the inner switch
                            // consumes the condition's children with explicit moves.
                            case "Condition":
                                // A Type with no matching case is ignored. Its children are then
                                // visited by the outer loop, whose switch has no case for their
                                // names.
                                switch (xmlReader["Type"])
                                {
                                    case "Volume":
                                        Rule.Volume.Use = true;
                                        // ReadToDescendant moves to the first VolumeValue inside
                                        // this Condition; ReadElementContentAsString then returns
                                        // its text and moves past its end tag.
                                        xmlReader.ReadToDescendant("VolumeValue");
                                        Rule.Volume.Volume = Int32.Parse(xmlReader.ReadElementContentAsString());
                                        break;
                                    case "Volume_Not1":
                                        Rule.Volume_Not1.Use = true;
                                        xmlReader.ReadToDescendant("VolumeValue");
                                        Rule.Volume_Not1.Volume = Int32.Parse(xmlReader.ReadElementContentAsString());
                                        break;
                                    case "MatchCurrency":
                                        Rule.MatchCurrency.Use = true;
                                        xmlReader.ReadToDescendant("Currency");
                                        // ReadElementContentAsString reverses the XML escaping the
                                        // writer applied, so the currency comes back as it was
                                        // set; an empty element yields an empty string.
                                        Rule.MatchCurrency.Currency = xmlReader.ReadElementContentAsString();
                                        break;
                                    case "NotCurrency":
                                        Rule.NotCurrency.Use = true;
                                        xmlReader.ReadToDescendant("Currency");
                                        Rule.NotCurrency.Currency = xmlReader.ReadElementContentAsString();
                                        break;
                                    case "Trend":
                                        Rule.Trend.Use = true;
                                        xmlReader.ReadToDescendant("Pattern");
                                        Rule.Trend.Pattern = Logic.ParseChartPattern(xmlReader.ReadElementContentAsString());
                                        // ReadToNextSibling only searches forward at the same
                                        // depth, so Strength must come after Pattern in the file.
                                        // For a block with Strength 70, Trend.Strength becomes 70
                                        // and Pattern is whatever Logic.ParseChartPattern returns
                                        // for its text.
                                        xmlReader.ReadToNextSibling("Strength");
                                        Rule.Trend.Strength = Int32.Parse(xmlReader.ReadElementContentAsString());
                                        break;
                                    case "Stochastic":
                                        Rule.Stochastic.Use = true;
                                        // Stochastic and the RSI cases below read Direction,
                                        // Pattern and Strength in that order, and RSI patterns go
                                        // through the same ParseStochasticPattern as Stochastic.
                                        xmlReader.ReadToDescendant("Direction");
                                        Rule.Stochastic.Direction = Logic.ParseDirection(xmlReader.ReadElementContentAsString());
                                        xmlReader.ReadToNextSibling("Pattern");
                                        Rule.Stochastic.Pattern = Logic.ParseStochasticPattern(xmlReader.ReadElementContentAsString());
                                        xmlReader.ReadToNextSibling("Strength");
                                        Rule.Stochastic.Strength = Int32.Parse(xmlReader.ReadElementContentAsString());
                                        break;
                                    case "Stochastic_Not1":
                                        Rule.Stochastic_Not1.Use = true;
                                        xmlReader.ReadToDescendant("Direction");
                                        Rule.Stochastic_Not1.Direction = Logic.ParseDirection(xmlReader.ReadElementContentAsString());
                                        xmlReader.ReadToNextSibling("Pattern");
                                        Rule.Stochastic_Not1.Pattern = Logic.ParseStochasticPattern(xmlReader.ReadElementContentAsString());
                                        xmlReader.ReadToNextSibling("Strength");
                                        Rule.Stochastic_Not1.Strength = Int32.Parse(xmlReader.ReadElementContentAsString());
                                        break;
                                    case "Stochastic_Not2":
                                        Rule.Stochastic_Not2.Use = true;
                                        xmlReader.ReadToDescendant("Direction");
                                        Rule.Stochastic_Not2.Direction = Logic.ParseDirection(xmlReader.ReadElementContentAsString());
                                        xmlReader.ReadToNextSibling("Pattern");
                                        Rule.Stochastic_Not2.Pattern = Logic.ParseStochasticPattern(xmlReader.ReadElementContentAsString());
                                        xmlReader.ReadToNextSibling("Strength");
                                        Rule.Stochastic_Not2.Strength = Int32.Parse(xmlReader.ReadElementContentAsString());
                                        break;
                                    case "RSI":
                                        Rule.RSI.Use = true;
                                        xmlReader.ReadToDescendant("Direction");
                                        Rule.RSI.Direction = Logic.ParseDirection(xmlReader.ReadElementContentAsString());
                                        xmlReader.ReadToNextSibling("Pattern");
                                        Rule.RSI.Pattern = Logic.ParseStochasticPattern(xmlReader.ReadElementContentAsString());
                                        xmlReader.ReadToNextSibling("Strength");
                                        Rule.RSI.Strength = Int32.Parse(xmlReader.ReadElementContentAsString());
                                        break;
                                    case "RSI_Not1":
                                        Rule.RSI_Not1.Use = true;
                                        xmlReader.ReadToDescendant("Direction");
                                        Rule.RSI_Not1.Direction = Logic.ParseDirection(xmlReader.ReadElementContentAsString());
                                        xmlReader.ReadToNextSibling("Pattern");
                                        Rule.RSI_Not1.Pattern = Logic.ParseStochasticPattern(xmlReader.ReadElementContentAsString());
                                        xmlReader.ReadToNextSibling("Strength");
                                        Rule.RSI_Not1.Strength = Int32.Parse(xmlReader.ReadElementContentAsString());
                                        break;
                                    case "RSI_Not2":
                                        Rule.RSI_Not2.Use = true;
                                        xmlReader.ReadToDescendant("Direction");
                                        Rule.RSI_Not2.Direction = Logic.ParseDirection(xmlReader.ReadElementContentAsString());
                                        xmlReader.ReadToNextSibling("Pattern");
                                        Rule.RSI_Not2.Pattern = Logic.ParseStochasticPattern(xmlReader.ReadElementContentAsString());
                                        xmlReader.ReadToNextSibling("Strength");
                                        Rule.RSI_Not2.Strength = Int32.Parse(xmlReader.ReadElementContentAsString());
                                        break;
                                    case "ChartPatternsCurrent":
                                        Rule.ChartPatternsCurrent.Use = true;
                                        xmlReader.ReadToDescendant("Pattern");
                                        // The text passed here is what the writer produced from
                                        // the Pattern value.
                                        Rule.ChartPatternsCurrent.Pattern = Logic.ParseIDPattern_Type(xmlReader.ReadElementContentAsString());
                                        break;
                                    case "ChartPatternsCurrent_Not1":
                                        Rule.ChartPatternsCurrent_Not1.Use = true;
                                        xmlReader.ReadToDescendant("Pattern");
                                        Rule.ChartPatternsCurrent_Not1.Pattern = Logic.ParseIDPattern_Type(xmlReader.ReadElementContentAsString());
                                        break;
                                    case "ChartPatternsCurrent_Not2":
                                        Rule.ChartPatternsCurrent_Not2.Use = true;
                                        xmlReader.ReadToDescendant("Pattern");
                                        Rule.ChartPatternsCurrent_Not2.Pattern = Logic.ParseIDPattern_Type(xmlReader.ReadElementContentAsString());
                                        break;
                                    // Only PCondition is read, matching the writer; the Strength
                                    // that these pivot sub-rules carry stays at the blank value
                                    // 50.
                                    case "YesterdayPivots":
                                        Rule.YesterdayPivots.Use = true;
                                        xmlReader.ReadToDescendant("PCondition");
                                        Rule.YesterdayPivots.Condition = Logic.ParsePivotCondition(xmlReader.ReadElementContentAsString());
                                        break;
                                    case "YesterdayPivots_Not1":
                                        Rule.YesterdayPivots_Not1.Use = true;
                                        xmlReader.ReadToDescendant("PCondition");
                                        Rule.YesterdayPivots_Not1.Condition = Logic.ParsePivotCondition(xmlReader.ReadElementContentAsString());
                                        break;
                                    case "YesterdayPivots_Not2":
                                        Rule.YesterdayPivots_Not2.Use = true;
                                        xmlReader.ReadToDescendant("PCondition");
                                        Rule.YesterdayPivots_Not2.Condition = Logic.ParsePivotCondition(xmlReader.ReadElementContentAsString());
                                        break;
                                    case "YesterdayPivots_Not3":
                                        Rule.YesterdayPivots_Not3.Use = true;
                                        xmlReader.ReadToDescendant("PCondition");
                                        Rule.YesterdayPivots_Not3.Condition = Logic.ParsePivotCondition(xmlReader.ReadElementContentAsString());
                                        break;
                                    case "YesterdayPivotsMidPoint":
                                        Rule.YesterdayPivotsMidPoint.Use = true;
                                        xmlReader.ReadToDescendant("Strength");
                                        Rule.YesterdayPivotsMidPoint.Strength = Int32.Parse(xmlReader.ReadElementContentAsString());
                                        break;
                                    case "TodayPivots":
                                        Rule.TodayPivots.Use = true;
                                        xmlReader.ReadToDescendant("PCondition");
                                        Rule.TodayPivots.Condition = Logic.ParsePivotCondition(xmlReader.ReadElementContentAsString());
                                        break;
                                    case "TodayPivots_Not1":
                                        Rule.TodayPivots_Not1.Use = true;
                                        xmlReader.ReadToDescendant("PCondition");
                                        Rule.TodayPivots_Not1.Condition = Logic.ParsePivotCondition(xmlReader.ReadElementContentAsString());
                                        break;
                                    case "TodayPivots_Not2":
                                        Rule.TodayPivots_Not2.Use = true;
                                        xmlReader.ReadToDescendant("PCondition");
                                        Rule.TodayPivots_Not2.Condition = Logic.ParsePivotCondition(xmlReader.ReadElementContentAsString());
                                        break;
                                    case "TodayPivots_Not3":
                                        Rule.TodayPivots_Not3.Use = true;
                                        xmlReader.ReadToDescendant("PCondition");
                                        Rule.TodayPivots_Not3.Condition = Logic.ParsePivotCondition(xmlReader.ReadElementContentAsString());
                                        break;
                                    case "TodayPivotsMidPoint":
                                        Rule.TodayPivotsMidPoint.Use = true;
                                        xmlReader.ReadToDescendant("Strength");
                                        Rule.TodayPivotsMidPoint.Strength = Int32.Parse(xmlReader.ReadElementContentAsString());
                                        break;
                                    case "MajorLevels":
                                        Rule.MajorLevels.Use = true;
                                        xmlReader.ReadToDescendant("PCondition");
                                        Rule.MajorLevels.Condition = Logic.ParsePivotCondition(xmlReader.ReadElementContentAsString());
                                        break;
                                    case "MajorLevels_Not1":
                                        Rule.MajorLevels_Not1.Use = true;
                                        xmlReader.ReadToDescendant("PCondition");
                                        Rule.MajorLevels_Not1.Condition = Logic.ParsePivotCondition(xmlReader.ReadElementContentAsString());
                                        break;
                                    case "MajorLevels_Not2":
                                        Rule.MajorLevels_Not2.Use = true;
                                        xmlReader.ReadToDescendant("PCondition");
                                        Rule.MajorLevels_Not2.Condition = Logic.ParsePivotCondition(xmlReader.ReadElementContentAsString());
                                        break;
                                    case "MajorLevels_Not3":
                                        Rule.MajorLevels_Not3.Use = true;
                                        xmlReader.ReadToDescendant("PCondition");
                                        Rule.MajorLevels_Not3.Condition = Logic.ParsePivotCondition(xmlReader.ReadElementContentAsString());
                                        break;
                                    case "MajorLevelsMidPoint":
                                        Rule.MajorLevelsMidPoint.Use = true;
                                        xmlReader.ReadToDescendant("Strength");
                                        Rule.MajorLevelsMidPoint.Strength = Int32.Parse(xmlReader.ReadElementContentAsString());
                                        break;
                                    case "Fundamentals":
                                        Rule.Fundamentals.Use = true;
                                        // Probability is the first child and is found by descent;
                                        // Sentiment and Strength follow as siblings in the order
                                        // the writer emits them, and Sentiment goes through
                                        // Logic.ParseDirection.
                                        xmlReader.ReadToDescendant("Probability");
                                        Rule.Fundamentals.Probability = Int32.Parse(xmlReader.ReadElementContentAsString());
                                        xmlReader.ReadToNextSibling("Sentiment");
                                        Rule.Fundamentals.Sentiment = Logic.ParseDirection(xmlReader.ReadElementContentAsString());
                                        xmlReader.ReadToNextSibling("Strength");
                                        Rule.Fundamentals.Strength = Int32.Parse(xmlReader.ReadElementContentAsString());
                                        break;
                                    case "Fundamentals_Not1":
                                        Rule.Fundamentals_Not1.Use = true;
                                        xmlReader.ReadToDescendant("Probability");
                                        Rule.Fundamentals_Not1.Probability = Int32.Parse(xmlReader.ReadElementContentAsString());
                                        xmlReader.ReadToNextSibling("Sentiment");
                                        Rule.Fundamentals_Not1.Sentiment = Logic.ParseDirection(xmlReader.ReadElementContentAsString());
                                        xmlReader.ReadToNextSibling("Strength");
                                        Rule.Fundamentals_Not1.Strength = Int32.Parse(xmlReader.ReadElementContentAsString());
                                        break;
                                    case "Timing":
                                        Rule.Timing.use = true;
                                        xmlReader.ReadToDescendant("TimingPoint");
                                        // All eleven Timing cases share one element name and one
                                        // parser and differ only in which sub-rule they fill.
                                        Rule.Timing.Timing = Logic.ParseMarketTimings(xmlReader.ReadElementContentAsString());
                                        break;
                                    case "Timing_Not1":
                                        Rule.Timing_Not1.use = true;
                                        xmlReader.ReadToDescendant("TimingPoint");
                                        Rule.Timing_Not1.Timing = Logic.ParseMarketTimings(xmlReader.ReadElementContentAsString());
                                        break;
                                    case "Timing_Not2":
                                        Rule.Timing_Not2.use = true;
                                        xmlReader.ReadToDescendant("TimingPoint");
                                        Rule.Timing_Not2.Timing = Logic.ParseMarketTimings(xmlReader.ReadElementContentAsString());
                                        break;
                                    case "Timing_Not3":
                                        Rule.Timing_Not3.use = true;
                                        xmlReader.ReadToDescendant("TimingPoint");
                                        Rule.Timing_Not3.Timing = Logic.ParseMarketTimings(xmlReader.ReadElementContentAsString());
                                        break;
                                    case "Timing_Not4":
                                        Rule.Timing_Not4.use = true;
                                        xmlReader.ReadToDescendant("TimingPoint");
                                        Rule.Timing_Not4.Timing = Logic.ParseMarketTimings(xmlReader.ReadElementContentAsString());
                                        break;
                                    case "Timing_Not5":
                                        Rule.Timing_Not5.use = true;
                                        xmlReader.ReadToDescendant("TimingPoint");
                                        Rule.Timing_Not5.Timing = Logic.ParseMarketTimings(xmlReader.ReadElementContentAsString());
                                        break;
                                    case "Timing_Not6":
                                        Rule.Timing_Not6.use = true;
                                        xmlReader.ReadToDescendant("TimingPoint");
                                        Rule.Timing_Not6.Timing = Logic.ParseMarketTimings(xmlReader.ReadElementContentAsString());
                                        break;
                                    case "Timing_Not7":
                                        Rule.Timing_Not7.use = true;
                                        xmlReader.ReadToDescendant("TimingPoint");
                                        Rule.Timing_Not7.Timing = Logic.ParseMarketTimings(xmlReader.ReadElementContentAsString());
                                        break;
                                    case "Timing_Not8":
                                        Rule.Timing_Not8.use = true;
                                        xmlReader.ReadToDescendant("TimingPoint");
                                        Rule.Timing_Not8.Timing = Logic.ParseMarketTimings(xmlReader.ReadElementContentAsString());
                                        break;
                                    case "Timing_Not9":
                                        Rule.Timing_Not9.use = true;
                                        xmlReader.ReadToDescendant("TimingPoint");
                                        Rule.Timing_Not9.Timing = Logic.ParseMarketTimings(xmlReader.ReadElementContentAsString());
                                        break;
                                    case "Timing_Not10":
                                        Rule.Timing_Not10.use = true;
                                        xmlReader.ReadToDescendant("TimingPoint");
                                        Rule.Timing_Not10.Timing = Logic.ParseMarketTimings(xmlReader.ReadElementContentAsString());
                                        break;
                                    case "Anchor":
                                        Rule.Anchor.Use = true;
                                        xmlReader.ReadToDescendant("Pattern");
                                        Rule.Anchor.Pattern = Logic.ParseChartPattern(xmlReader.ReadElementContentAsString());
                                        xmlReader.ReadToNextSibling("Strength");
                                        Rule.Anchor.Strength = Int32.Parse(xmlReader.ReadElementContentAsString());
                                        break;
                                    case "Anchor_Not":
                                        Rule.Anchor_Not.Use = true;
                                        xmlReader.ReadToDescendant("Pattern");
                                        Rule.Anchor_Not.Pattern = Logic.ParseChartPattern(xmlReader.ReadElementContentAsString());
                                        xmlReader.ReadToNextSibling("Strength");
                                        Rule.Anchor_Not.Strength = Int32.Parse(xmlReader.ReadElementContentAsString());
                                        break;
                                }
                                // Leaves the outer switch. The while loop then continues from
                                // wherever the condition's reads left the reader, which is past
                                // its last child.
                                break;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Only the message is written. The partly filled rule still goes through the
                // enabled-count check and is added below.
                Console.WriteLine(e.Message);
            }

            // Reached on both the normal path and the failing path, because the catch above
            // handles every exception type.
            xmlReader.Close();

            // Two-setup limit: while not activated, only the first two rules read with Use true
            // stay enabled in memory. If enabled files A, B and C are read in that order, the
            // count goes from 0 to 1 for A and from 1 to 2 for B, and C finds 2, so its Use
            // becomes false. The files on disk keep their stored Use value.
            if (!m_bActivated)
            {
                if (Rule.Use)
                {
                    if (m_nDemoSetupCount < 2)
                        m_nDemoSetupCount++;
                    else
                        Rule.Use = false;
                }
            }

            
            // Each opened file adds exactly one entry, so two files whose Name attributes are
            // equal give two rules with the same name.
            m_Setups.Add(Rule);

        }


    }

}
