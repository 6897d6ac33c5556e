using System;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using System.Timers;
using System.Drawing;
using System.Reflection;

namespace ValneNor
{
    /// <summary>
    /// One worker per chart, driven by its own timer. Each tick reads the chart, quote and pivot
    /// files, recomputes the indicators and band trend strength, and decides on trade entries and
    /// exits.
    /// </summary>
    public class ChartWorker
    {
        public delegate void QuoteUpdate();
        public event QuoteUpdate OnQuoteUpdate;
      
        private string m_sChartName;
        private bool m_bUpdateNeeded;
        private bool m_bTradeBufferOK;
        private bool m_bForceRefresh;
        private bool m_bAllowTradingHolder;
        private int m_nMaxVolume;
        private int m_nMinVolume;
        private int m_nTickCount;
        private int m_nResourceThrottle;
        private int m_nBarCountToConsiderForBands;
        private int m_nBandsStrengthForTrend;
        private DateTime m_LastQuoteUpdate;
        private DateTime m_LastChartUpdate;
        private DateTime m_LastPingFile;
        private DateTime m_LastPivotUpdate;
        private DateTime m_CurrentBarOpenTime;


        private BolingerBands[] m_Bands;

        private PairInformation m_PairInformation;
        private CurrencyPairOutlay m_ControlHandle;
        private System.Timers.Timer m_Timer;
        private readonly object m_TickLock = new object();
        private TradeData m_Trade;
        private TradeData m_WatchingTrade;
        private CurrentTradeStatus m_TradeStatus;
        private GlobalMomentum m_Global;
        private Setups m_Setups;
        private AccountData m_Account;
        private ManualOrder m_ManOrder;
        private TradeLogicDisplay m_logic;
        private Momentum m_Momentum;

        private delegate void SetControlPropertyThreadSafeDelegate(Control control, string propertyName, object propertyValue);
        
        /// <summary>
        /// ChartName must be "&lt;pair&gt;-&lt;period&gt;" with the period in minutes, for example
        /// "EURUSD-60". A name without '-' or with a non-numeric period throws here.
        /// </summary>
        public ChartWorker(string ChartName, string AccountCurrency, CurrencyPairOutlay ControlHandle)
        {
            m_TradeStatus = new CurrentTradeStatus();
            m_TradeStatus.AllowTrading = true;
            // The minimum starts above the maximum so the first bars read replace both. If all
            // volumes stay at or above 1000, the minimum stays 1000, and if none exceed 100, the
            // maximum stays 100.
            m_nMaxVolume = 100;
            m_nMinVolume = 1000;
            m_nTickCount = 0;
            m_nResourceThrottle = 100;
            m_nBarCountToConsiderForBands = 300;
            // 78 is the strength a net count of 3 reaches in CalculateBandsStrengthPercent, so
            // three net bars are the least that mark a trend.
            m_nBandsStrengthForTrend = 78;
            m_bUpdateNeeded = true;
            m_bForceRefresh = false;
            // Backdated by a day so the first tick writes the ping file at once.
            m_LastPingFile = DateTime.Now.AddDays(-1);
            string[] split = Regex.Split(ChartName, "-");
            m_PairInformation = new PairInformation();
            m_PairInformation.Currency = split[0];
            // Arrays start empty rather than null so length checks work before the first chart
            // read.
            m_PairInformation.Bars = new Bar[0];
            m_PairInformation.VolumePct = 1;
            m_PairInformation.Ask = 0;
            m_PairInformation.Bid = 0;
            m_PairInformation.LastQuote = DateTime.Now;
            m_PairInformation.Period = int.Parse(split[1]);
            m_PairInformation.SlowStochastic = new SlowStochDataSet();
            m_PairInformation.Bands = new BasicReading();
            m_PairInformation.Bands.OutData = new BolingerBands[0];
            m_PairInformation.AccountCurrency = AccountCurrency;
            m_PairInformation.AllowTrading = true;
            m_Bands = new BolingerBands[0];
            //ChartName contains the currency pair and time frame
            m_sChartName = ChartName;

            //the control handle is the entire currency pair outlay that is to be update as information is read. This
            //was designed like this to allow a multiprocessor application within multiple threads
            m_ControlHandle = ControlHandle;

            //Create a timer whose interval depends on the resource throttle
            double TimerMod = ((101 - m_nResourceThrottle) * 100);
            // The interval in milliseconds is 1000 + (101 - throttle) * 100. Throttle 100 gives
            // 1100, 50 gives 6100 and 1 gives 11000.
            double TimerVal = 1000 + TimerMod;
            m_Timer = new System.Timers.Timer(TimerVal);

            //This chart worker is centered around this timer. Each time this timer ticks, the worker will 
            //perform all necessary functions. Trade entries, trade exits, data generation.
            m_Timer.Elapsed += new ElapsedEventHandler(m_Timer_Elapsed);

            //start the timer
            m_Timer.Enabled = true;
            // An empty Lots array means no open trade; LookForTrades and the band halving both
            // test Lots.Length.
            m_Trade = new TradeData();
            m_Trade.Currency = "";
            m_Trade.Lots = new Lot[0];
            m_Trade.Position = TradePosition.Short;

            //listen for an event where the requested trade will be closed
            m_ControlHandle.TradeClosed += new CurrencyPairOutlay.CloseTradeEvent(m_ControlHandle_TradeClosed);

            m_ControlHandle.TradeManBuy += new CurrencyPairOutlay.BuyTradeEvent(m_ControlHandle_TradeManBuy);
            m_ControlHandle.TradeManSell += new CurrencyPairOutlay.SellTradeEvent(m_ControlHandle_TradeManSell);
            m_ControlHandle.Allowed += new CurrencyPairOutlay.AllowTradeEvent(m_ControlHandle_Allowed);
            m_ControlHandle.OnForceRefresh += new CurrencyPairOutlay.ForceRefresh(m_ControlHandle_OnForceRefresh);
            m_ControlHandle.OnShowLogic += new CurrencyPairOutlay.ShowLogic(m_ControlHandle_OnShowLogic);
           
            //Allow/Disallow the currency pair to have its trade allowed by the system. The user can disallow a pair so that
            //no trades will be made automatically. It must be enabled to make trades.
            ReadAllowedTradeFile();

            //user has option to request manual trade which is shown in a pretty FORM. This is 
            //how it is done
            m_ManOrder = new ManualOrder();
            // Manual orders arrive here once the user confirms the form opened by the buy and sell
            // buttons.
            m_ManOrder.TradeMan += new ManualOrder.TradeEvent(m_ManOrder_TradeMan);

            m_logic = new TradeLogicDisplay();
            m_logic.Hide();
            m_logic.OnNeedUpdate += new TradeLogicDisplay.NeedUpdate(m_logic_OnNeedUpdate);


        }

        private void DoQuoteUpdate()
        {
            if (OnQuoteUpdate != null)
                OnQuoteUpdate();
        }

        void m_logic_OnNeedUpdate()
        {
            UpdateLogicDisplay();
        }

        void m_ControlHandle_OnShowLogic()
        {
            //want to show whole decision tree on button click
            UpdateLogicDisplay();
            m_logic.Show();
        }

        /// <summary>
        /// Re-runs the entry decision only to get its logic text; nothing is traded here.
        /// </summary>
        private void UpdateLogicDisplay()
        {

            //decisionobject has everything we need. We are getting the decision tree out
            TradeDecision decision = Trade.EnterTradeDetail(m_Setups, m_PairInformation, m_Global, m_Account);
            string output = decision.LogicOutput.Replace("[LOOPCOUNT]", m_TradeStatus.LogicCount.ToString());
            m_logic.data = output;

        }

        /// <summary>
        /// The flag is consumed by the next UpdateControl.
        /// </summary>
        void m_ControlHandle_OnForceRefresh()
        {
            //this is just the nuclear option - it forces the chart to redraw. This is called when the chart comes into
            //full view (like when a maximization frame call happens) - it updates information that may have been posted
            //behind the scenes.
            m_bForceRefresh = true;
        }

        /// <summary>
        /// Any position other than Long is placed as a sell.
        /// </summary>
        void m_ManOrder_TradeMan()
        {
            //a request was sent to initiate a manual order
            if (m_ManOrder.SelectedSettings.Position == TradePosition.Long)
                PlaceManualBuy(m_ManOrder.SelectedSettings);
            else
                PlaceManualSell(m_ManOrder.SelectedSettings);

            
        }

        /// <summary>
        /// The allow flag is kept in three places. The pair data holds it for display, the trade
        /// status holds it for LookForTrades, and m_bAllowTradingHolder holds the copy UpdateTrades
        /// puts into a fresh trade. It is then written to the settings file so it survives a
        /// restart.
        /// </summary>
        void m_ControlHandle_Allowed(bool allowed)
        {
            //cross-link all indicators
            m_PairInformation.AllowTrading = allowed;
            m_TradeStatus.AllowTrading = allowed;
            m_bAllowTradingHolder = allowed;
            WriteAllowedTradeFile();
        }

        void m_ControlHandle_TradeManSell()
        {
            //user wants to request a manual trade
            m_ManOrder.OrderType = TradePosition.Short;
            m_ManOrder.Account = m_Account;
            m_ManOrder.Show();
        }

        /// <summary>
        /// Places a sell from the manual order form. With a stop of 0 nothing is placed and the
        /// form stays open. The form is hidden and reset only after the order is written.
        /// </summary>
        private void PlaceManualSell(TradeData selected_data)
        {
            //the levels come from the manual order form; the trade is only placed when a stop level is set

            TradeData data = selected_data;
            data.Position = TradePosition.Short;
            data.Currency = m_PairInformation.Currency;
            data.Period = Logic.ParseTimeFrame(m_PairInformation.Period.ToString());
            data.SetupName = "Manual Sell";

            if (data.Stop == 0)
                return;


            string magic = Trade.PlaceTrade(data, m_Account, m_PairInformation.Ask, m_PairInformation.Bid, m_PairInformation.LocalPairs);
            if (magic == "")
                return;

            data.MagicNumber = magic;

            // The pair counts as in trade from here, before UpdateTrades reports the lots.
            m_TradeStatus.CurrentlyInTrade = true;

            WriteTradeLog(data, true);

            m_ManOrder.Hide();
            m_ManOrder.ResetSliders();
        }

        void m_ControlHandle_TradeManBuy()
        {
            //user wants to place a manual trade
            m_ManOrder.OrderType = TradePosition.Long;
            m_ManOrder.Account = m_Account;
            m_ManOrder.Show();
        }

        /// <summary>
        /// Follows the same steps as PlaceManualSell, for a long position.
        /// </summary>
        private void PlaceManualBuy(TradeData selected_data)
        {
            TradeData data = selected_data;
            data.Position = TradePosition.Long;
            data.Currency = m_PairInformation.Currency;
            data.Period = Logic.ParseTimeFrame(m_PairInformation.Period.ToString());
            data.SetupName = "Manual Buy";

            if (data.Stop == 0)
                return;


            string magic = Trade.PlaceTrade(data, m_Account, m_PairInformation.Ask, m_PairInformation.Bid, m_PairInformation.LocalPairs);
            if (magic == "")
                return;

            data.MagicNumber = magic;

            m_TradeStatus.CurrentlyInTrade = true;

            WriteTradeLog(data, true);

            m_ManOrder.Hide();
            m_ManOrder.ResetSliders();
        }

        
        void m_ControlHandle_TradeClosed()
        {
            PerformTradeClose();
            
        }

        /// <summary>
        /// Sets a property by name on the control's UI thread. Off that thread, the call re-enters
        /// itself through Invoke, which blocks until the UI thread has run it. Any exception is
        /// swallowed, including one for a property name the control lacks.
        /// </summary>
        public static void SetControlPropertyThreadSafe(Control control, string propertyName, object propertyValue)
        {
            try
            {
                if (control.InvokeRequired)
                {
                    control.Invoke(new SetControlPropertyThreadSafeDelegate(SetControlPropertyThreadSafe), new object[] { control, propertyName, propertyValue });
                }
                else
                {
                    control.GetType().InvokeMember(propertyName, BindingFlags.SetProperty, null, control, new object[] { propertyValue });
                }
            }
            catch
            {
            }
        }
        //public accessors and modifiers
        public string ChartName
        {
            get { return m_sChartName; }
            set { m_sChartName = value; }
        }

        /// <summary>
        /// A null currency means no open trade. The status is then reset, and the saved allow flag,
        /// modifiers and pause bar count are carried into the fresh trade. A currency of two or
        /// more characters is taken as the open trade, and an empty or one-character currency
        /// changes nothing.
        /// </summary>
        public void UpdateTrades(TradeData Trades)
        {
            if (Trades.Currency == null)
            {
                FinalizeClosedTrade();
                m_Trade = new TradeData();
                m_Trade.Currency = "";
                m_Trade.Lots = new Lot[0];
                m_Trade.Position = TradePosition.Short;
                m_Trade.Status.AllowTrading = m_bAllowTradingHolder;
                m_Trade.Status.TradeModifiers = m_TradeStatus.TradeModifiers;
                m_Trade.Status.BarCount = m_TradeStatus.BarCount;
                m_TradeStatus.CurrentlyInTrade = false;

            }
            else if (Trades.Currency.Length > 1)
            {
                // OnQuoteUpdate fires only when profit or loss has changed since the last update.
                double HolderPL = m_Trade.Values.PL;
                m_Trade = Trades;

                // When the reported trade has no entry price, the one loaded from the journal is
                // used.
                if (m_Trade.EntryPrice == 0)
                    m_Trade.EntryPrice = m_TradeStatus.EntryPrice;

                m_Trade.Values = Trade.GetTradeValues(m_Trade, m_PairInformation.LocalPairs, m_PairInformation.Ask, m_PairInformation.Bid, m_Account, ref m_TradeStatus);

                if (HolderPL != m_Trade.Values.PL)
                {
                    
                    DoQuoteUpdate();
                }

                m_Trade.BarSkew = m_PairInformation.BarSkew;
                m_TradeStatus.CurrentlyInTrade = true;
                // Magics is rebuilt from the lots on every update, with one entry per lot in lot
                // order.
                m_TradeStatus.Magics = new string[m_Trade.Lots.Length];

                for (int i = 0; i < m_Trade.Lots.Length; i++)
                    m_TradeStatus.Magics[i] = m_Trade.Lots[i].Magic.ToString();
            }
            
            
        }

        /// <summary>
        /// Sets the entry price only while the current trade has none, so a price already reported
        /// for the trade takes precedence.
        /// </summary>
        public void LoadValuesFromJournal(TradeValues startup_values)
        {
            //since journal entries are only for currently open trades, the statistics that don't factor into the trade
            //unit itself have to be inserted from json file object
            m_TradeStatus.PipsGained = startup_values.MaxPipGain;
            m_TradeStatus.PipsLost = startup_values.MaxPipLoss;

            //also entry price has to be added
            if (m_Trade.EntryPrice == 0)
                m_TradeStatus.EntryPrice = startup_values.EntryPrice;

            
        }

        /// <summary>
        /// Keeps only events whose currency appears in the pair name and that already carry an
        /// actual value. It then splits them into a base list and a counter list, and stores each
        /// one reversed.
        /// </summary>
        public void UpdateFundamentals(List<News> Fundamentals)
        {
            //This method filters out all the future events and sorts them into either base pair or counter pair
            //for easier schedule making later on
            List<News> DisplayItems = new List<News>();

            // Contains matches a three-letter code anywhere in the pair name, so "USD" matches
            // both "EURUSD" and "USDJPY".
            foreach (var news in Fundamentals)
            {
                //filter each event
                if (m_PairInformation.Currency.Contains(news.Currency))
                    
                    //if it has already happened, add it to a temporary list
                    if (news.Actual.Length > 0)
                        DisplayItems.Add(news);
            }

            // An event is base when its currency equals the first three letters of the pair, and
            // every other matching event goes to the counter list. The pair name needs at least
            // three characters.
            List<News> BaseCurrency = new List<News>();
            List<News> CounterCurrency = new List<News>();

            for (int i = 0; i < DisplayItems.Count; i++)
            {
                //zero-out the news object
                News CurrentNews = new News();

                //the filtered list was ordered by calendar events -> from ff xml. If the calendar events releases
                //multiple items at the same time, the release time in that calendar item is only the first item listed
                //for all of them. we get the release time out of that field.
                DateTime PostedTime = DisplayItems[i].ReleaseDate;

                //if the release time is equal to 0, that means all types of multiple events are to be released, so we have
                //to back up in the list to find the correct release time.
                if (PostedTime.TimeOfDay.ToString() == "00:00:00")
                {
                    // The walk starts at the item itself and goes back to the nearest item with a
                    // time of day, then adds that time to this item's date. Example: an item at
                    // 00:00 that follows one at 08:30 gets 08:30 on its own date. If no earlier
                    // item has a time, ReleaseDate keeps whatever a new News holds.
                    for (int NewIndex = i; NewIndex >= 0; NewIndex--)
                    {
                        PostedTime = DisplayItems[NewIndex].ReleaseDate;

                        if (PostedTime.TimeOfDay.ToString() != "00:00:00")
                        {
                            //extract the time from the news posting
                            CurrentNews.ReleaseDate = DisplayItems[i].ReleaseDate + DisplayItems[NewIndex].ReleaseDate.TimeOfDay;
                            break;
                        }
                    }
                }
                //all items not equal to true release time should have a proper time. If the time is equal to 0, there was a bug
                else
                    CurrentNews.ReleaseDate = DisplayItems[i].ReleaseDate;

                //copy over the rest of the fields from the filtered item to the new object
                CurrentNews.Actual = DisplayItems[i].Actual;
                CurrentNews.Currency = DisplayItems[i].Currency;
                CurrentNews.EventName = DisplayItems[i].EventName;
                CurrentNews.Impact = DisplayItems[i].Impact;
                CurrentNews.Last = DisplayItems[i].Last;
                CurrentNews.Predicted = DisplayItems[i].Predicted;
                CurrentNews.Result = DisplayItems[i].Result;

                //place it in either base currency list or counter currency list
                if (CurrentNews.Currency == m_PairInformation.Currency.Substring(0,3))
                    BaseCurrency.Add(CurrentNews);
                else
                    CounterCurrency.Add(CurrentNews);
            }

            //because this is an [object used in a treeview], the arrays have to be reversed - the scheduled
            //items must display with the first occuring event at the top, and each occurring event must be displayed
            //just under the time of head. Using .net jive, I hack this backwards to get frontwards.
            News[] CurrencyToRead = new News[BaseCurrency.Count];

            // Writes the list back to front, so [a, b, c] becomes [c, b, a].
            for (int i = BaseCurrency.Count -1; i >= 0; i--)
            {
                CurrencyToRead[BaseCurrency.Count - 1 - i] = BaseCurrency[i];
            }

            m_PairInformation.Fundamentals.BaseCurrency.OutData = CurrencyToRead;

            News[] CountersToRead = new News[CounterCurrency.Count];

            for (int i = CounterCurrency.Count - 1; i >= 0; i--)
            {
                CountersToRead[CounterCurrency.Count - 1 - i] = CounterCurrency[i];
            }

            m_PairInformation.Fundamentals.CounterCurrency.OutData = CountersToRead;
        }
        public Setups LoadSetups
        {
            set { m_Setups = value; }
        }
        public PairInformation Data
        {
            get { return m_PairInformation; }
        }
        public int ResourceThrottle
        {
            // Setting the throttle applies the new interval at once.
            set { m_nResourceThrottle = value; AdjustResourceThrottle(); }
        }
        public void Dispose()
        {
            m_Timer.Dispose();
        }
        public TradeValues TradeVal
        {
            get { return m_Trade.Values; }
        }
        public AccountData Account
        {
            set { m_Account = value; }
        }
        public MarketHours SetMarketHours
        {
            set { m_PairInformation.MarketTime = value; }
        }
        public bool MoreTradeInfoShowing
        {
            get { return m_PairInformation.MoreTradeInformationShowing; }
            set { m_PairInformation.MoreTradeInformationShowing = value; }
        }
        public Momentum PairMomentum
        {
            get { return m_Momentum; }
        }
        public GlobalMomentum Global
        {
            set { m_Global = value; }
        }
        public bool AllowTrading
        {
            set { m_PairInformation.AllowTrading = value; }
        }

        //ChartWorker internal functions/methods
        private void m_Timer_Elapsed(object sender, ElapsedEventArgs e)
        {
            // Runs on a thread-pool thread, so control updates go through
            // SetControlPropertyThreadSafe. System.Timers.Timer does not wait for the handler, so
            // a tick that comes while the last one still runs is skipped. On .NET Framework the
            // timer swallows exceptions thrown here, which ends only the current tick.
            if (!System.Threading.Monitor.TryEnter(m_TickLock))
                return;
            try
            {
                ThingsToDo();
            }
            finally
            {
                System.Threading.Monitor.Exit(m_TickLock);
            }
        }

        private void AdjustResourceThrottle()
        {
            if (m_Timer == null)
                return;

            // Uses the same formula as the constructor.
            double TimerMod = ((101 - m_nResourceThrottle) * 100);
            double TimerVal = 1000 + TimerMod;
            m_Timer.Interval = (int)TimerVal;
        }

        /// <summary>
        /// The steps run in dependency order. Bars come first, then the quote and pivots. The
        /// average bar size is computed before momentum divides by it, pivots before support and
        /// resistance copy from them, and the anchor chart before its bands. Everything runs before
        /// LookForTrades reads it.
        /// </summary>
        private void ThingsToDo()
        {
            //we have to make sure that the control is actually present before updating - if the control
            //is closed and we are trying to update the control object, we will get errors!
             if (m_ControlHandle == null)
              Dispose();
           
            //each tick, we read the chart file to update the bars
            ReadChart();

            //if ANY bar count is under 100, we cannot proceed - we must exit
            if (m_PairInformation.Bars.Length < 100)
                return;

            //we only want to perform a lot of our updates if there is new information available
            ReadQuote();
            // Quotes and pivots are read only once the chart holds at least 100 bars. The later
            // steps index the newest bars and build the anchor chart from them.
            ReadPivots();

            //this method writes the current time to the ping file to positively identify the 
            //indicator as being active
            PingFile();

            //The following methods performed here are very simple. Basically it just gets the current
            //market momentum - which bar type is showing the most representation in momentum

            //this method calculates how far on average each bar has moved from the last 30 days
            CalculateAverageBarSize();

            //perform a min-max calculation on the volume object
            CalculateVolume();

            //performs the entire bollinger band calculation
            CalculateBands();

            //slow stochastic
            CalculateSlowStochastic();

            //RSI
            CalculateRSI();

            //simple pivot point calculation
            CalculatePivotPoints();

            //support and resistance calculation
            CalculateSupportResistance();

            //major tens calculation
            CalculateMajorPsyLevels();

            //chart patterns are pretty rudimentary
            CalculateChartPatterns();

            //open bar buffer check - currently this always allows trading
            CalculateOpenBarBuffer();
            // BarSkew is computed here each tick, and UpdateTrades copies it into the open trade.
            CalculateTimeSkew();
            CalculateFundamentals();

            //Anchor chart takes the actual chart and cuts its bar count by 1/4 or 1/3. A little SMACalc
            //operating on only closes would be inaccurate because the open/close and highs and lows
            //would not be considered. SMA calcs psy levels for highs and lows already
            CalculateAnchor();

            //SMA and bands are calculated on the anchor chart
            CalculateAnchorChartBands();

            //simple market momentum calc. Looks to see which way the market has been heading
            CalculateMomentum();

            
            
            // This flag is refreshed every tick from the account settings, which LookForTrades
            // also checks before trading.
            m_PairInformation.OverrideTradingAllow = m_Account.Settings.AutoTradingAllowed;

            // The trade carries the latest status into the decision and onto the display.
            m_Trade.Status = m_TradeStatus;



            //LookForTrades is the focal point - the logical decision process starts here
            LookForTrades();

            // With no bars on the control, the full pair data is pushed even when no file changed.
            if (m_ControlHandle.Bars == null)
                m_bUpdateNeeded = true;

            UpdateControl();
        }

        /// <summary>
        /// Runs once per tick and never throws; any exception ends the decision for this tick only.
        /// </summary>
        private void LookForTrades()
        {
            try
            {
                if (m_Account.AccountBalance == 0)
                    return;

                // LogicCount counts evaluations that pass the balance check, including those
                // blocked by the allow settings below. The logic display shows it in place of
                // [LOOPCOUNT].
                m_TradeStatus.LogicCount++;
            
                //don't try to trade if this option is not allowed
                if (!m_TradeStatus.AllowTrading)
                    return;

                if (!m_Account.Settings.AutoTradingAllowed)
                    return;

                if (m_TradeStatus.TradeModifiers == TradeBoostResult.Close)
                {
                    //because closing the market doesn't mean that we have completely concluded that a pair shouldn't be traded, we need to 
                    //pause trading on that market pair until we are confident that it is OK to resume, or that it is OK
                    //to suggest that the close was completely initiated erroneously - this is not usually the case. We will pause trading for
                    //the number of bars as established in the account settings
                    int pause_check = Logic.ParseTimeSpanToBars(DateTime.Now, m_TradeStatus.ModifyTime, m_PairInformation.Period.ToString());

                    //we have finally rendered a result, so that modiefier can be removed
                    m_TradeStatus.BarCount = m_Account.Settings.CloseTradeBarPause - pause_check;

                    // The pause lasts CloseTradeBarPause bars from the close. Example: a pause of
                    // 3 with 1 bar elapsed leaves 2, so the pair stays paused. A remainder of 0 or
                    // less, as when more bars passed while trading was off, lifts the pause.
                    if (m_TradeStatus.BarCount <= 0)
                    {
                        m_TradeStatus.ModifyTime = DateTime.Now;
                        m_TradeStatus.TradeModifiers = TradeBoostResult.None;
                    }

                    //otherwise keep pausing this pair
                    else
                        return;

                }

                    TradeDecision decision_maker;
                TradeBoostResult BoostResult;
                //if we are already in a trade, we are searching for ways to exit the trade profitably
                if (m_Trade.Lots.Length > 0)
                {
                    // BoostT2Level takes the trade and the account by ref and may change both.
                    BoostResult = Trade.BoostT2Level(m_PairInformation, ref m_Trade, ref m_Account);

                    if (BoostResult == TradeBoostResult.BoostX1)
                        m_TradeStatus.TradeModifiers = TradeBoostResult.BoostX1;

                    if (BoostResult == TradeBoostResult.RaiseStop)
                        m_TradeStatus.TradeModifiers = TradeBoostResult.RaiseStop;

                    if (BoostResult == TradeBoostResult.Close)
                    {
                        m_TradeStatus.TradeModifiers = TradeBoostResult.Close;
                        // ModifyTime is set now so the pause count starts at this close.
                        m_TradeStatus.BarCount = m_Account.Settings.CloseTradeBarPause;
                        m_TradeStatus.ModifyTime = DateTime.Now;


                    

                        PerformTradeClose();
                    }

                    // While lots are open, no new entry is considered.
                    return;
                }

                //the main thread will get to this point 3-4 seconds after the trade was initiated. Can't let this happen!
                if (Trade.TradeFilesFound(m_PairInformation.Currency + "_" + m_PairInformation.Period.ToString()))
                    return;

                //don't enter a trade unless the open bar buffer is OK
                if (!m_bTradeBufferOK)
                    return;

                // Reached only with no open lots, no pending trade files and the open bar buffer
                // set.
                decision_maker = Trade.EnterTrade(m_Setups, m_PairInformation, m_Global, m_Account);

                //if we are not in a trade, we should be looking for opportunities to enter a trade
                if (decision_maker.Action == TradeAction.OpenOrders)
                {
                    TradeData temp = new TradeData();
                    temp.Position = decision_maker.Rule.OrderType;
                    // 0.01 is the lot size handed to CalculateTradeLevels and PlaceTrade.
                    temp.LotSize = 0.01;
                    temp.Currency = m_PairInformation.Currency;
                    temp.Period = Logic.ParseTimeFrame(m_PairInformation.Period.ToString());
                    temp.PercentProbability = (int)decision_maker.Probability;
                    temp.PercentStrength = decision_maker.Strength;
                    temp.RiskPercent = m_Account.TradeRiskPercent;
                    temp.SetupName = decision_maker.Rule.SetupName;

                    TradeData tradeParams = Trade.CalculateTradeLevels(m_PairInformation, temp, m_Account);


                    temp.Stop = tradeParams.Stop;
                    temp.T1 = tradeParams.T1;
                    temp.T2 = tradeParams.T2;

                    // A zero stop means no usable levels were found, and no order is placed.
                    if (temp.Stop == 0)
                        return;


                    string magic = Trade.PlaceTrade(temp, m_Account, m_PairInformation.Ask, m_PairInformation.Bid, m_PairInformation.LocalPairs);
                    if (magic == "")
                        return;

                    // The pair is marked in trade before UpdateTrades reports the lots. Until
                    // then, the trade file check above keeps a second entry from being placed.
                    m_TradeStatus.CurrentlyInTrade = true;
                    temp.MagicNumber = magic;
                    WriteTradeLog(temp, true);
                
                }

                //no trade actions were rendered, but at least we can show the potential trade position
                else if (decision_maker.Action == TradeAction.None)
                {
                    if (decision_maker.Probability > 0)
                    {
                        TradeData temp = new TradeData();
                        temp.Position = decision_maker.Rule.OrderType;
                        temp.PercentStrength = decision_maker.Rule.TradeStrengthWeight;
                        temp.PercentProbability = (int)decision_maker.Probability;
                        temp.SetupName = decision_maker.Rule.SetupName;
                    }
                }

                //very rarely, a decision to close can be made
                else if (decision_maker.Action == TradeAction.CloseOrders)
                {
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// Marks every lot with "Close Order", writes it back, then logs the close; with no lots,
        /// only the log is written. The pair is not marked out of trade here; that happens when
        /// UpdateTrades receives a null currency.
        /// </summary>
        private void PerformTradeClose()
        {
            //retrieve all of the outgoing files and update them with the close command
            for (int i = 0; i < m_Trade.Lots.Length; i++)
            {
                m_Trade.Lots[i].ActionToPerform = "Close Order";
                Trade.WriteTradeLot(m_Trade.Lots[i]);
            }

            //write a close record to logs
            WriteTradeLog(m_Trade, false);
        }

        /// <summary>
        /// Clears the per-trade statistics so the next trade starts from zero.
        /// </summary>
        private void FinalizeClosedTrade()
        {
            m_TradeStatus.CurrentlyInTrade = false;
            m_TradeStatus.Magics = new string[0];

            m_TradeStatus.PipsLost = 0;
            m_TradeStatus.PipsGained = 0;
        }

        /// <summary>
        /// Saves two snapshots, the pair display and a candlestick chart, to a folder under local
        /// application data. A null currency skips the log, and any failure inside is swallowed so
        /// trading carries on.
        /// </summary>
        private void WriteTradeLog(TradeData data, bool OpenTrade)
        {
            if (data.Currency == null)
                return;

            try
            {
                string operation = "Close";

                if (OpenTrade)
                    operation = "Open";

                string magic = "";

                // The folder name is the currency, the time frame and the magic, using the first
                // stored magic when the status has one. When the key matches, the open and close
                // snapshots land in the same folder, told apart by their Open or Close suffix.
                if (m_TradeStatus.Magics.Length > 0)
                    magic = data.Currency + "_" + data.Period.ToString() + "_" + m_TradeStatus.Magics[0];
                else
                    magic = data.Currency + "_" + data.Period.ToString() + "_" + data.MagicNumber;

                string fullPath = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + @"\Kontrollür\Logs\" + magic;
                // Image.Save hands its path to native code, which does not map '\' the way managed
                // file access does under Mono, so the snapshot paths use native separators.
                fullPath = fullPath.Replace('\\', System.IO.Path.DirectorySeparatorChar);
                System.IO.Directory.CreateDirectory(fullPath);

                // A new off-screen control renders the display at width 1600, so the on-screen
                // control is left untouched.
                CurrencyPairOutlay control = new CurrencyPairOutlay();
                control.Width = 1600;
                control.Data = m_PairInformation;
                control.Trades = m_Trade;
                control.Invalidate();

                Bitmap temp = new Bitmap(control.Width, control.Height);
                control.DrawToBitmap(temp, control.Bounds);
                temp.Save(System.IO.Path.Combine(fullPath, "Indicator_Grouping_" + operation + ".png"), System.Drawing.Imaging.ImageFormat.Png);

                control.Dispose();
                temp.Dispose();

                BarChart chart = new BarChart();
                chart.Width = 1200;
                chart.Height = 800;
                chart.DisplayType = ChartDisplayType.Candlestick;
                chart.Bars = m_PairInformation.Bars;
                chart.Bands = m_Bands;
                chart.Ask = m_PairInformation.Ask;
                chart.ChartName = m_PairInformation.Currency + " " + m_PairInformation.Period.ToString();
                chart.Trades = data;
                chart.Pivots = m_PairInformation.CurrentSR;
                chart.Invalidate();

                temp = new Bitmap(1200, 800);
                chart.DrawToBitmap(temp, chart.Bounds);
                temp.Save(System.IO.Path.Combine(fullPath, "Chart_" + operation + ".png"), System.Drawing.Imaging.ImageFormat.Png);

                chart.Dispose();
                temp.Dispose();
            }

            catch
            {
            }
        }

        /// <summary>
        /// Data is pushed only when a file changed or a refresh was requested, and the force flag
        /// is cleared once used. Trades are pushed every tick.
        /// </summary>
        private void UpdateControl()
        {
            if (m_bUpdateNeeded)
                SetControlPropertyThreadSafe(m_ControlHandle, "Data", m_PairInformation);
            else if (m_bForceRefresh)
            {
                SetControlPropertyThreadSafe(m_ControlHandle, "Data", m_PairInformation);
                m_bForceRefresh = false;
            }
            
            
            SetControlPropertyThreadSafe(m_ControlHandle, "Trades", m_Trade);

            // While the manual order form is open, it is fed live pair data and account values
            // each tick.
            if (m_ManOrder.Visible)
            {
                m_ManOrder.Data = m_PairInformation;
                m_ManOrder.Account = m_Account;
            }
        }

        //data management methods
        private void ReadChart()
        {
            // A missing or unreadable file throws inside the try and leaves the previous bars in
            // place.
            try
            {
                string strFileData;
                string FileName = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + @"\Kontrollür\Charts\" + m_sChartName + @"_CHART.dat";
                System.IO.FileInfo dataFile = new System.IO.FileInfo(FileName);
                
                //we are only interested in the new file if it is, in fact, new - we are reading too fast obviously
                if (m_LastChartUpdate == dataFile.LastWriteTime)
                    return;

                // The write time is stored before parsing, so a file that fails to parse is not
                // read again until it is rewritten.
                m_LastChartUpdate = dataFile.LastWriteTime;
                m_bUpdateNeeded = true;

                System.IO.StreamReader streamReader = new System.IO.StreamReader(FileName);
                strFileData = streamReader.ReadToEnd();
                streamReader.Close();

                // The file is split on ';'. Field 0 is not read and field 1 is the bar count. Each
                // bar then takes six fields from index 2: close time, open, close, high, low and
                // volume. Example: bar 2 has offset 12 and uses fields 14 to 19. Bars[0] is the
                // newest bar.
                string[] split = Regex.Split(strFileData, @";");
                int BarCount;

                // HandleFileError has an empty body, so parsing carries on after a failure. A bad
                // bar count leaves BarCount at 0, which gives an empty bar array and stops the
                // tick at the 100-bar check. A bad bar field is stored as 0.
                if (!int.TryParse(split[1], out BarCount))
                    HandleFileError();

                Bar[] TempBars = new Bar[BarCount];

                for (int i = 0; i < BarCount; i++)
                {
                    //each bar has 6 components in the file: time, open, close, high, low, volume. Then the proceeding bar. We only
                    //want absolutely current bar in our calculation array. 
                    int offset = i * 6;
                    TempBars[i] = new Bar();

                    //read in the bar close time
                    if (!DateTime.TryParse(split[2 + offset], out TempBars[i].CloseTime))
                        HandleFileError();
                    //open, close, high, low
                    if (!double.TryParse(split[3 + offset], NumberStyles.Float, CultureInfo.InvariantCulture, out TempBars[i].Open))
                        HandleFileError();
                    if (!double.TryParse(split[4 + offset], NumberStyles.Float, CultureInfo.InvariantCulture, out TempBars[i].Close))
                        HandleFileError();
                    if (!double.TryParse(split[5 + offset], NumberStyles.Float, CultureInfo.InvariantCulture, out TempBars[i].High))
                        HandleFileError();
                    if (!double.TryParse(split[6 + offset], NumberStyles.Float, CultureInfo.InvariantCulture, out TempBars[i].Low))
                        HandleFileError();
                    if (!double.TryParse(split[7 + offset], NumberStyles.Float, CultureInfo.InvariantCulture, out TempBars[i].Volume))
                        HandleFileError();

                    //If this was the first reading, we need to establish our min/max constants for later CC calculations
                    if (TempBars[i].Volume < m_nMinVolume)
                        m_nMinVolume = (int)TempBars[i].Volume;
                    // Volumes are truncated to int when stored as the minimum or maximum.
                    if (TempBars[i].Volume > m_nMaxVolume)
                        m_nMaxVolume = (int)TempBars[i].Volume;
                }

                m_PairInformation.Bars = TempBars;
                
                if (m_nTickCount == 0)
                    CalculateMinMaxVolume();

                //keep track of the open time of the current bar
                if (m_CurrentBarOpenTime != TempBars[0].CloseTime)
                {
                    // m_CurrentBarOpenTime follows the CloseTime field of the newest bar.
                    m_CurrentBarOpenTime = TempBars[0].CloseTime;
                   
                }
            }
            catch
            {
                HandleFileError();
            }

        }
        private void ReadQuote()
        {
            try
            {
                string strFileData;
                string FileName = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + @"\Kontrollür\Quotes\" + m_PairInformation.Currency + @"_QUOTE.dat";
                System.IO.FileInfo dataFile = new System.IO.FileInfo(FileName);

                //read the file only if it is new information
                if (m_LastQuoteUpdate == dataFile.LastWriteTime)
                    return;

                m_LastQuoteUpdate = dataFile.LastWriteTime;
                m_bUpdateNeeded = true;

                System.IO.StreamReader streamReader = new System.IO.StreamReader(FileName);
                strFileData = streamReader.ReadToEnd();
                streamReader.Close();

                string[] split = Regex.Split(strFileData, @";");

                double Ask;
                // Quote fields are 1 ask, 2 bid and 3 quote time, and field 0 is not read. A field
                // that fails to parse is stored as 0, because HandleFileError does not stop the
                // method.
                if (!double.TryParse(split[1], NumberStyles.Float, CultureInfo.InvariantCulture, out Ask))
                    HandleFileError();
                double Bid;
                if (!double.TryParse(split[2], NumberStyles.Float, CultureInfo.InvariantCulture, out Bid))
                    HandleFileError();
                DateTime Time;
                if (!DateTime.TryParse(split[3], out Time))
                    HandleFileError();

                m_PairInformation.LastQuote = Time;
                m_PairInformation.Ask = Ask;
                m_PairInformation.Bid = Bid;

                // The base and counter quotes in fields 4 to 7 are read only when the file has at
                // least eight fields. Otherwise LocalPairs keeps its previous value.
                if (split.Length > 7)
                {
                    LocalCurrencyQuote QuoteInfo = new LocalCurrencyQuote();

                    if (!double.TryParse(split[4], NumberStyles.Float, CultureInfo.InvariantCulture, out QuoteInfo.BaseAsk))
                        HandleFileError();
                    if (!double.TryParse(split[5], NumberStyles.Float, CultureInfo.InvariantCulture, out QuoteInfo.BaseBid))
                        HandleFileError();
                    if (!double.TryParse(split[6], NumberStyles.Float, CultureInfo.InvariantCulture, out QuoteInfo.CounterAsk))
                        HandleFileError();
                    if (!double.TryParse(split[7], NumberStyles.Float, CultureInfo.InvariantCulture, out QuoteInfo.CounterBid))
                        HandleFileError();

                    m_PairInformation.LocalPairs = QuoteInfo;
                }
            }
            catch
            {
                HandleFileError();
            }
        }
        private void ReadPivots()
        {
            try
            {
                string strFileData;
                string FileName = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + @"\Kontrollür\Indicators\" + m_PairInformation.Currency + @"_PIVOT.dat";
                System.IO.FileInfo dataFile = new System.IO.FileInfo(FileName);

                //read the file only if it is new information
                if (m_LastPivotUpdate == dataFile.LastWriteTime)
                    return;

                m_LastPivotUpdate = dataFile.LastWriteTime;
                m_bUpdateNeeded = true;

                System.IO.StreamReader streamReader = new System.IO.StreamReader(FileName);
                strFileData = streamReader.ReadToEnd();
                streamReader.Close();

                string[] split = Regex.Split(strFileData, @";");

                //file has been corrupted
                if (split.Length < 5)
                    return;

                // A file with fewer than five fields leaves the previous pivots in place.
                m_PairInformation.Pivots = new PivotPoints();
                m_PairInformation.Pivots.High = double.Parse(split[0], CultureInfo.InvariantCulture);
                m_PairInformation.Pivots.Low = double.Parse(split[1], CultureInfo.InvariantCulture);
                m_PairInformation.Pivots.Close = double.Parse(split[2], CultureInfo.InvariantCulture);
                // Price is the ask/bid midpoint, so ask 1.1002 and bid 1.1000 give 1.1001. It uses
                // the quote read earlier in the same tick.
                m_PairInformation.Pivots.Price = (m_PairInformation.Ask + m_PairInformation.Bid) / 2;

                m_PairInformation.Pivots.CurrentHigh = double.Parse(split[3], CultureInfo.InvariantCulture);
                m_PairInformation.Pivots.CurrentLow = double.Parse(split[4], CultureInfo.InvariantCulture);
            }
            catch
            {
                HandleFileError();
            }
        }
        /// <summary>
        /// Writes the ping file at most once every 30 seconds.
        /// </summary>
        private void PingFile()
        {
            //ensure that this file is updated at most every thirty seconds to show that the indicator is live
            if ((DateTime.Now - m_LastPingFile).TotalSeconds < 30)
                return;

            // m_LastPingFile is set only after a successful write, so a failed write is retried on
            // the next tick.
            try
            {
                // Throttle 100 gives "0.0", 50 gives "2.5" and 0 gives "5.0".
                double DiagnoseCallTime = (100 - m_nResourceThrottle) / 20.0;
                string FileName = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + @"\Kontrollür\Ping\" + m_sChartName + @"_Ping.dat";
                System.IO.StreamWriter FileWriter = new System.IO.StreamWriter(FileName);

                // Fields are not zero-padded, so hour 9 and minute 5 are written as "9:5",
                // followed by "T" and the throttle figure.
                string strTimeData = DateTime.Now.Year.ToString() + "." + DateTime.Now.Month.ToString() + "." + DateTime.Now.Day.ToString() + " " + DateTime.Now.Hour.ToString() + ":" + DateTime.Now.Minute.ToString() + "T" + DiagnoseCallTime.ToString("F1");
                FileWriter.Write(strTimeData);
                FileWriter.Close();
                
                //reset timer
                m_LastPingFile = DateTime.Now;

            }
            catch
            {
                HandleFileError();
            }
        }
        
        //This class performs a lot of valuable calculations on various common indicators. A lot of calculations performed
        //during read (which doesn't sound like a lot, but this is very done very fast). The next general refactoring here
        //will move all of these calcs to separate classes.
        private void CalculateSlowStochastic()
        {
            m_PairInformation.SlowStochastic = Logic.SlowStochastic(m_PairInformation.Bars);
        }
        private void CalculateRSI()
        {
            m_PairInformation.RSI = Logic.RSI(m_PairInformation.Bars);
        }
        /// <summary>
        /// Widens the running minimum and maximum to cover every bar read. They are never narrowed,
        /// so the range only grows over the life of the worker.
        /// </summary>
        private void CalculateMinMaxVolume()
        {
            //perform a literal array calc on all current open bars of the last 30 trading days
            for (int i = 0; i < m_PairInformation.Bars.Length; i++)
            {
                if (m_PairInformation.Bars[i].Volume < m_nMinVolume)
                    m_nMinVolume = (int)m_PairInformation.Bars[i].Volume;
                if (m_PairInformation.Bars[i].Volume > m_nMaxVolume)
                    m_nMaxVolume = (int)m_PairInformation.Bars[i].Volume;
            }
        }
        /// <summary>
        /// Places the newest bar's volume on a 0 to 100 scale between the running minimum and
        /// maximum. Example: with min 100, max 1100 and volume 600, the result is 100 / (1000 /
        /// 500) = 50.
        /// </summary>
        private void CalculateVolume()
        {
            //first update the volume component. If there is a new higher or low than the array independently
            //calculated, jump to that value.
            if (m_PairInformation.Bars[0].Volume < m_nMinVolume)
                m_nMinVolume = (int)m_PairInformation.Bars[0].Volume;
            if (m_PairInformation.Bars[0].Volume > m_nMaxVolume)
                m_nMaxVolume = (int)m_PairInformation.Bars[0].Volume;
            // The inner divisor is a double, so a volume equal to the minimum gives infinity and a
            // result of 0 rather than an exception.
            try
            {
                //min/max is easy calculation
                double VolumeCalc = 100 / ((m_nMaxVolume - m_nMinVolume) / (m_PairInformation.Bars[0].Volume - m_nMinVolume));
                m_PairInformation.VolumePct = (int)Math.Round(VolumeCalc);
            }
            catch
            {
            }
        }
        private void CalculatePivotPoints()
        {
            m_PairInformation.Pivots = Logic.GetPivotPoints(ref m_PairInformation);
        }
        /// <summary>
        /// CurrentHigh and CurrentLow are copied from Pivots, so CalculatePivotPoints has to run
        /// first.
        /// </summary>
        private void CalculateSupportResistance()
        {
            m_PairInformation.CurrentSR = Logic.GetSupportResistance(ref m_PairInformation);
            m_PairInformation.CurrentSR.CurrentHigh = m_PairInformation.Pivots.CurrentHigh;
            m_PairInformation.CurrentSR.CurrentLow = m_PairInformation.Pivots.CurrentLow;
        }
        private void CalculateMajorPsyLevels()
        {
            m_PairInformation.MajorPsyLevels = Logic.GetMajorPsyLevels(ref m_PairInformation);
        }
        private void CalculateChartPatterns()
        {
            IDPattern outPattern = Logic.GetChartPattern(ref m_PairInformation);
            m_PairInformation.Pattern = outPattern;
        }
        private void CalculateFundamentals()
        {
            m_PairInformation.Fundamentals = Logic.GetFundamentals(ref m_PairInformation);
            
            
        }
        /// <summary>
        /// Converts the account time skew into whole bars of this period. Math.Round rounds halves
        /// to even, so a 6-hour skew on H4 is 1.5 bars and gives 2, and a 10-hour skew is 2.5 bars
        /// and also gives 2. A period matching none of the cases keeps the previous BarSkew.
        /// </summary>
        private void CalculateTimeSkew()
        {
            TimeFrame curr = Logic.ParseTimeFrame(m_PairInformation.Period.ToString());

            if (curr == TimeFrame.D1)
                m_PairInformation.BarSkew = (int) Math.Round(m_Account.TimeSkew.TotalDays,0);
            if (curr == TimeFrame.H1)
                m_PairInformation.BarSkew = (int)Math.Round(m_Account.TimeSkew.TotalHours, 0);
            if (curr == TimeFrame.H4)
                m_PairInformation.BarSkew = (int)Math.Round(m_Account.TimeSkew.TotalHours/4, 0);
            if (curr == TimeFrame.M1)
                m_PairInformation.BarSkew = (int)Math.Round(m_Account.TimeSkew.TotalMinutes, 0);
            if (curr == TimeFrame.M15)
                m_PairInformation.BarSkew = (int)Math.Round(m_Account.TimeSkew.TotalMinutes/15, 0);
            if (curr == TimeFrame.M30)
                m_PairInformation.BarSkew = (int)Math.Round(m_Account.TimeSkew.TotalMinutes/30, 0);
            if (curr == TimeFrame.M5)
                m_PairInformation.BarSkew = (int)Math.Round(m_Account.TimeSkew.TotalMinutes/5, 0);
            if (curr == TimeFrame.W1)
                m_PairInformation.BarSkew = (int)Math.Round(m_Account.TimeSkew.TotalDays/7, 0);
        }
        private void CalculateOpenBarBuffer()
        {
            //this method doesn't do the calculation anymore, but it's still here for pity and shame
            m_bTradeBufferOK = true;
        }
        /// <summary>
        /// Adds CalculationFactor percent to the average bar size. Example: a factor of 10 and an
        /// average of 0.0020 give 0.0022.
        /// </summary>
        private void CalculateAverageBarSize()
        {
            //we are getting the average bar size over the past 30 trading days - this is not time aligned with
            //any bar distance. We would need to add a contingency for this tomorrow. For now ave bar size
            //is not all that important.
            double dOffset = m_Account.CalculationFactor * 0.01 * Logic.AveBarSize(m_PairInformation.Bars);
            m_PairInformation.AverageBarSize = Logic.AveBarSize(m_PairInformation.Bars) + dOffset;
        }
        /// <summary>
        /// Momentum is the sum of the five most recent close-to-close spreads, measured in average
        /// bar sizes, scaled by 50 and clamped to -100..100. Example: spreads totalling 1.2 bar
        /// sizes give 60, and 2.5 give 125, which is clamped to 100.
        /// </summary>
        private void CalculateMomentum()
        {
            //try to deduce the momentum of the given market item
            Momentum MomentumCheck = new Momentum();
            MomentumCheck.Currency = m_PairInformation.Currency;
            // Needs at least six bars, which the 100-bar check in ThingsToDo guarantees.
            double CombinedSpreadCheck = 0;

            for (int i = 0; i < 5; i++)
                CombinedSpreadCheck += Logic.SpreadVal(m_PairInformation.Bars[i].Close, m_PairInformation.Bars[i + 1].Close);

            double MomentumConstant = CombinedSpreadCheck / m_PairInformation.AverageBarSize;

            // The cast truncates toward zero before clamping, so 0.59 gives 29.
            MomentumCheck.Strength = (int)(MomentumConstant * 50);

            if (MomentumCheck.Strength > 100)
                MomentumCheck.Strength = 100;
            if (MomentumCheck.Strength < -100)
                MomentumCheck.Strength = -100;

            m_Momentum = MomentumCheck;
            m_PairInformation.GlobalStrength = MomentumCheck;
        }
        private void CalculateAnchorChartBands()
        {
            //calculates SMA and Bands based on an anchor chart
            m_PairInformation.AnchorChart.Bands = Logic.GetBollingerBands(13, m_PairInformation.AnchorChart.Bars);
            CalculateAnchorBandsTrend();
        }
        /// <summary>
        /// Uses the same rules as CalculateBandsTrend on the anchor chart bars and bands, with the
        /// same 78 threshold and the same halving.
        /// </summary>
        private void CalculateAnchorBandsTrend()
        {
            //identical to the bands trend generator, just with the bands from the anchor chart
            bool IsRanging = false;

            if (m_PairInformation.AnchorChart.Bars[0].Open > m_PairInformation.AnchorChart.Bars[0].Close)
                m_PairInformation.AnchorChart.ChartDirection = Direction.Bear;
            else
                m_PairInformation.AnchorChart.ChartDirection = Direction.Bull;

            if ((m_PairInformation.AnchorChart.Bars[0].Open > m_PairInformation.AnchorChart.Bands[0].LowerFirst) &&
                (m_PairInformation.AnchorChart.Bars[0].Open < m_PairInformation.AnchorChart.Bands[0].UpperFirst))
                IsRanging = true;

            if (AnchorTrendDirection() == Direction.Bear)
            {
                if (m_PairInformation.AnchorChart.Bands[0].MovingAverage20D > m_PairInformation.AnchorChart.Bands[1].MovingAverage20D)
                    IsRanging = true;
            }
            else
            {
                if (m_PairInformation.AnchorChart.Bands[0].MovingAverage20D < m_PairInformation.AnchorChart.Bands[1].MovingAverage20D)
                    IsRanging = true;
            }

            if (IsRanging)
            {
                m_PairInformation.AnchorChart.Pattern = ChartPattern.Range;
                m_PairInformation.AnchorChart.PercentStrength = 0;
                return;
            }
            
            int BarsInClusterCount = AnchorBarsInTrendCluster();

            int CorRevBarsInCluster = AnchorReverseBandBarCount(BarsInClusterCount);

            int ExtremeWeight = (int)Math.Pow(2, AnchorBarsInBandExtreme(BarsInClusterCount)) - 1;

            m_PairInformation.AnchorChart.PercentStrength = (int)CalculateBandsStrengthPercent(BarsInClusterCount - CorRevBarsInCluster + ExtremeWeight);

            if (m_Trade.Lots.Length == 0)
            {
                //nullify the bar strength if last X amount of bars are in revers bands (cancels dangerous calcs)
                if (AnchorReverseBandBarNullify())
                    m_PairInformation.AnchorChart.PercentStrength = (int)(m_PairInformation.AnchorChart.PercentStrength * 0.5);
            }

            if (m_PairInformation.AnchorChart.PercentStrength >= m_nBandsStrengthForTrend)
            {
                if (AnchorTrendDirection() == Direction.Bull)
                    m_PairInformation.AnchorChart.Pattern = ChartPattern.BullTrend;
                else
                    m_PairInformation.AnchorChart.Pattern = ChartPattern.BearTrend;
            }
            else
                m_PairInformation.AnchorChart.Pattern = ChartPattern.Range;
        }
        /// <summary>
        /// An open exactly on the anchor moving average counts as Bear.
        /// </summary>
        private Direction AnchorTrendDirection()
        {
            if (m_PairInformation.AnchorChart.Bars[0].Open > m_PairInformation.AnchorChart.Bands[0].MovingAverage20D)
                return Direction.Bull;
            return Direction.Bear;
        }
        /// <summary>
        /// Stops at the anchor band length so the band index stays in range.
        /// </summary>
        private int AnchorBarsInTrendCluster()
        {

            bool ContinueCalc = true;
            int BarCount = 0;

            while (ContinueCalc)
            {
                if (AnchorTrendDirection() == Direction.Bull)
                {
                    if (m_PairInformation.AnchorChart.Bars[BarCount].Close > m_PairInformation.AnchorChart.Bands[BarCount].UpperFirst)
                        BarCount++;
                    else
                        ContinueCalc = false;
                }
                else
                {
                    if (m_PairInformation.AnchorChart.Bars[BarCount].Close < m_PairInformation.AnchorChart.Bands[BarCount].LowerFirst)
                        BarCount++;
                    else
                        ContinueCalc = false;
                }

                //something impossible happened
                if (BarCount == m_PairInformation.AnchorChart.Bands.Length)
                    return BarCount;
            }

            return BarCount;
        }
        private int AnchorReverseBandBarCount(int count)
        {
            int ReverseBarCount = 0;

            for (int i = 0; i < count; i++)
            {
                if (AnchorTrendDirection() == Direction.Bull)
                {
                    if (m_PairInformation.AnchorChart.Bars[i].Close < m_PairInformation.AnchorChart.Bars[i].Open)
                        ReverseBarCount++;
                }
                else
                {
                    if (m_PairInformation.AnchorChart.Bars[i].Close > m_PairInformation.AnchorChart.Bars[i].Open)
                        ReverseBarCount++;
                }

            }

            return ReverseBarCount;
        }
        private int AnchorBarsInBandExtreme(int count)
        {
            int ExtremeBarCount = 0;

            for (int i = 0; i < count; i++)
            {
                if (AnchorTrendDirection() == Direction.Bull)
                {
                    if (m_PairInformation.AnchorChart.Bars[i].Close > m_PairInformation.AnchorChart.Bands[i].UpperSecond)
                        ExtremeBarCount++;
                }
                else
                {
                    if (m_PairInformation.AnchorChart.Bars[i].Close < m_PairInformation.AnchorChart.Bands[i].LowerSecond)
                        ExtremeBarCount++;
                }

                //something impossible happened
                if (ExtremeBarCount == m_PairInformation.AnchorChart.Bands.Length)
                    return ExtremeBarCount;
            }

            return ExtremeBarCount;
        }
        private bool AnchorReverseBandBarNullify()
        {

            bool NullEvent = false;

            for (int i = 0; i < 2; i++)
            {
                if (AnchorTrendDirection() == Direction.Bull)
                {
                    if (m_PairInformation.AnchorChart.Bars[i].Close < m_PairInformation.AnchorChart.Bars[i].Open)
                        NullEvent = true;
                }
                else
                {
                    if (m_PairInformation.AnchorChart.Bars[i].Close > m_PairInformation.AnchorChart.Bars[i].Open)
                        NullEvent = true;
                }
            }

            return NullEvent;
        }
        /// <summary>
        /// m_Bands has to be refreshed before CalculateBandsTrend, which reads it through
        /// TrendDirection and the cluster counts.
        /// </summary>
        private void CalculateBands()
        {
            m_Bands = Logic.GetBollingerBands(13, m_PairInformation.Bars);
            m_PairInformation.Bands.OutData = m_Bands;
            CalculateBandsTrend();
        }
        /// <summary>
        /// Anything below m_nBandsStrengthForTrend, or either Range exit below, leaves the pattern
        /// as Range with the strength it was given.
        /// </summary>
        private void CalculateBandsTrend()
        {
            //How calc works:

            //If the open bar opens inside the first bands, or the moving average runs against the trend
            //direction, the chart is treated as a range.
            //Otherwise the percent strength of the bands goes up acceleratedly the more closes
            //are made outside the first band in the trend direction, and is lowered by the closes
            //made against the trend.

            //for now the band strength will be static at a 78%


            bool IsRanging = false;

            // ChartDirection only reflects the colour of the newest bar, and an open equal to the
            // close counts as Bull. It is set before the Range exit, so it is kept even when the
            // strength is zeroed.
            if (m_PairInformation.Bars[0].Open > m_PairInformation.Bars[0].Close)
                m_PairInformation.Bands.ChartDirection = Direction.Bear;
            else
                m_PairInformation.Bands.ChartDirection = Direction.Bull;

            // An open strictly inside the first bands makes the chart a range, whatever the
            // cluster shows.
            if ((m_PairInformation.Bars[0].Open > m_Bands[0].LowerFirst) &&
                (m_PairInformation.Bars[0].Open < m_Bands[0].UpperFirst))
                IsRanging = true;

            // The moving average must not slope against the trend. For a bear trend it must not
            // have risen since the previous bar, and for a bull trend it must not have fallen.
            if (TrendDirection() == Direction.Bear)
            {
                if (m_Bands[0].MovingAverage20D > m_Bands[1].MovingAverage20D)
                    IsRanging = true;
            }
            else
            {
                if (m_Bands[0].MovingAverage20D < m_Bands[1].MovingAverage20D)
                    IsRanging = true;
            }

            if (IsRanging)
            {
                m_PairInformation.Bands.Pattern = ChartPattern.Range;
                m_PairInformation.Bands.PercentStrength = 0;
                return;
            }

            //now all of this information is in trend direction calculations

            int BarsInClusterCount = BarsInTrendCluster();

            int CorRevBarsInCluster = ReverseBandBarCount(BarsInClusterCount);

            // Bars beyond the second band weigh exponentially: 0 of them add 0, 1 adds 1, 2 add 3
            // and 3 add 7.
            int ExtremeWeight = (int)Math.Pow(2, BarsInBandExtreme(BarsInClusterCount)) - 1;

            // The net count is cluster bars minus bars coloured against the trend, plus 2^extreme
            // - 1. Example: 4 cluster bars, 1 reversed and 2 beyond the second band give 4 - 1 + 3
            // = 6, which maps to 89.
            m_PairInformation.Bands.PercentStrength = (int) CalculateBandsStrengthPercent(BarsInClusterCount - CorRevBarsInCluster + ExtremeWeight);

            // The halving applies only while no lots are open, so an open trade keeps its full
            // strength reading. Example: 83 halves to 41, below the 78 trend threshold.
            if (m_Trade.Lots.Length == 0)
            {
                //nullify the bar strength if last X amount of bars are in revers bands (cancels
                //dangerous calcs
                if (ReverseBandBarNullify())
                    m_PairInformation.Bands.PercentStrength = (int)(m_PairInformation.Bands.PercentStrength * 0.5);
            }

            
            //percent calc is complete. Now we combine into the container object
            if (m_PairInformation.Bands.PercentStrength >= m_nBandsStrengthForTrend)
            {
                if (TrendDirection() == Direction.Bull)
                    m_PairInformation.Bands.Pattern = ChartPattern.BullTrend;
                else
                    m_PairInformation.Bands.Pattern = ChartPattern.BearTrend;
            }
            else
                m_PairInformation.Bands.Pattern = ChartPattern.Range;

                        
        }
        /// <summary>
        /// Maps a net bar count to a strength percent. A count of 1 gives 45, and each further
        /// count adds half of the previous increase, never less than 3. The results are 1→45, 2→67,
        /// 3→78, 4→83, 5→86 and 6→89, then +3 per count until a count of 10 reaches the cap of 100.
        /// A count of 1 or less, including zero and negative counts, gives 45.
        /// </summary>
        private double CalculateBandsStrengthPercent(int s)
        {
            //previous strength value
            int old = 0;

            //starting strength
            int orig = 45;

            // The decrement makes a count of 1 return the base 45 itself, so the loop runs s - 1
            // times.
            s--;

            //each additional count adds half of the last increase
            for (int i = 0; i < s; i++)
            {
                // Integer division, so an increase of 11 halves to 5, not 6.
                int new_pnt = (orig - old) / 2;


                //the increase never drops below 3
                if (new_pnt < 3)
                    new_pnt = 3;

                old = orig;
                orig = old + new_pnt;


            }

            //the strength is capped at 100
            if (orig > 100) orig = 100;



            return orig;
        }
        /// <summary>
        /// Counts consecutive bars from the newest whose close lies beyond the first band in the
        /// trend direction, and the first bar that does not stops the count. The count never
        /// exceeds m_Bands.Length, so band indexing stays in range.
        /// </summary>
        private int BarsInTrendCluster()
        {
            bool ContinueCalc = true;
            int BarCount = 0;

            while (ContinueCalc)
            {
                if (TrendDirection() == Direction.Bull)
                {
                    if (m_PairInformation.Bars[BarCount].Close > m_Bands[BarCount].UpperFirst)
                        BarCount++;
                    else
                        ContinueCalc = false;
                }
                else
                {
                    if (m_PairInformation.Bars[BarCount].Close < m_Bands[BarCount].LowerFirst)
                        BarCount++;
                    else
                        ContinueCalc = false;
                }

                //something impossible happened
                if (BarCount == m_Bands.Length)
                    return BarCount;
            }

            return BarCount;
        }
        /// <summary>
        /// Within the cluster, counts the bars that close beyond the second band; these need not be
        /// consecutive.
        /// </summary>
        private int BarsInBandExtreme(int count)
        {
            int ExtremeBarCount = 0;

            for (int i = 0; i < count; i++)
            {
                if (TrendDirection() == Direction.Bull)
                {
                    if (m_PairInformation.Bars[i].Close > m_Bands[i].UpperSecond)
                        ExtremeBarCount++;
                }
                else
                {
                    if (m_PairInformation.Bars[i].Close < m_Bands[i].LowerSecond)
                        ExtremeBarCount++;
                }

                //something impossible happened
                if (ExtremeBarCount == m_Bands.Length)
                    return ExtremeBarCount;
            }

            return ExtremeBarCount;
        }
        /// <summary>
        /// Within the cluster, counts the bars coloured against the trend, and each one lowers the
        /// net count by one.
        /// </summary>
        private int ReverseBandBarCount(int count)
        {
            int ReverseBarCount = 0;

            for (int i = 0; i < count; i++)
            {
                if (TrendDirection() == Direction.Bull)
                {
                    if (m_PairInformation.Bars[i].Close < m_PairInformation.Bars[i].Open)
                        ReverseBarCount++;
                }
                else
                {
                    if (m_PairInformation.Bars[i].Close > m_PairInformation.Bars[i].Open)
                        ReverseBarCount++;
                }
                
            }

            return ReverseBarCount;
        }
        /// <summary>
        /// True when either of the two newest bars runs against the trend.
        /// </summary>
        private bool ReverseBandBarNullify()
        {
            //this is done bc if reversal happened in the first two bars, it is unlikely the trend
            //will be legitimate

            bool NullEvent = false;

            for (int i = 0; i < 2; i++)
            {
                if (TrendDirection() == Direction.Bull)
                {
                    if (m_PairInformation.Bars[i].Close < m_PairInformation.Bars[i].Open)
                        NullEvent = true;
                }
                else
                {
                    if (m_PairInformation.Bars[i].Close > m_PairInformation.Bars[i].Open)
                        NullEvent = true;
                }


            }

            return NullEvent;
        }
        /// <summary>
        /// An open exactly on the moving average counts as Bear.
        /// </summary>
        private Direction TrendDirection()
        {
            //the trend is bullish when the open bar opens above the moving average
            if (m_PairInformation.Bars[0].Open > m_Bands[0].MovingAverage20D)
                return Direction.Bull;

            return Direction.Bear;
        }
        /// <summary>
        /// Builds a coarser anchor chart by grouping Divisor bars of this period. Example:
        /// 15-minute bars with divisor 4 form 60-minute anchor bars, and 400 bars give an array of
        /// 100 slots. Bars[0], the open bar, is left out of every group.
        /// </summary>
        private void CalculateAnchor()
        {
            int Divisor = 4;

            // Periods are in minutes. Any period not listed, including 10080, uses divisor 3 and
            // labels the anchor 1440.
            switch (m_PairInformation.Period)
            {
                case 1:
                    Divisor = 15;
                    m_PairInformation.AnchorPeriod = 15;
                    break;
                case 5:
                    Divisor = 3;
                    m_PairInformation.AnchorPeriod = 15;
                    break;
                case 15:
                    Divisor = 4;
                    m_PairInformation.AnchorPeriod = 60;
                    break;
                case 30:
                    Divisor = 2;
                    m_PairInformation.AnchorPeriod = 60;
                    break;
                case 60:
                    Divisor = 4;
                    m_PairInformation.AnchorPeriod = 240;
                    break;
                case 240:
                    Divisor = 3;
                    m_PairInformation.AnchorPeriod = 1440;
                    break;
                case 1440:
                    Divisor = 7;
                    m_PairInformation.AnchorPeriod = 10080;
                    break;
                default:
                    Divisor = 3;
                    m_PairInformation.AnchorPeriod = 1440;
                    break;
            }

            //have to know how many new bars are in the new chart
            int BarTotal = m_PairInformation.Bars.Length / Divisor;

            //declare the container
            Bar[] AnchorBars = new Bar[BarTotal];

            //this is our master index
            int new_i = 0;

            //first element is current open bar
            for (int i = 1; i < m_PairInformation.Bars.Length; i+=Divisor)
            {
                //declare our holder variables
                double high = 0;
                // The high seed assumes every price lies above 0.
                double low = double.MaxValue;
                double open = 0;
                double close = 0;
                double volume = 0;
                DateTime CloseTime = DateTime.Now;

                //filter out non existing parameters
                if (i + Divisor > m_PairInformation.Bars.Length - 1)
                {
                    // Stops once the group, plus the bar at i + Divisor that is read for the open,
                    // would run past the last bar.
                    break;
                }

                //this loop will allow me to inspect and make proper assessment for each candle
                //containing Divisor bars.
                for (int m = i; m < (i + Divisor); m++)
                {
                    //set the candle parameters - do not know until the end of determination
                     if (m_PairInformation.Bars[m].High > high)
                        high = m_PairInformation.Bars[m].High;
                    if (m_PairInformation.Bars[m].Low < low)
                        low = m_PairInformation.Bars[m].Low;

                    //keep track of volume as well
                    volume += m_PairInformation.Bars[m].Volume;
                }

                //you cannot know which open has been chosen until the end of determination
                     open = m_PairInformation.Bars[i + Divisor].Open;
              
                    //you cannot know which close has been chosen until the end of determination
                
                     close = m_PairInformation.Bars[i].Close;
                
                

                Bar TempBar = new Bar();
                TempBar.Close = close;
                TempBar.Open = open;
                TempBar.High = high;
                TempBar.Low = low;
                TempBar.Volume = volume;
                // Each anchor bar takes its close and its close time from the newest bar of its
                // group.
                TempBar.CloseTime = m_PairInformation.Bars[i].CloseTime;
                TempBar.Symbol = m_PairInformation.Bars[i].Symbol;
                AnchorBars[new_i] = TempBar;

                new_i++;

            }

            m_PairInformation.AnchorChart.Bars = AnchorBars;
        }
        /// <summary>
        /// A missing settings file is created with "True", so a new pair starts with trading
        /// allowed.
        /// </summary>
        private void ReadAllowedTradeFile()
        {
            string FileName = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + @"\Kontrollür\Settings\" + m_PairInformation.Currency + "_" + m_PairInformation.Period.ToString() + "_Allow.dat";

            System.IO.FileInfo info = new System.IO.FileInfo(FileName);

            if (!info.Exists)
            {
                System.IO.StreamWriter writer = new System.IO.StreamWriter(info.FullName);
                writer.WriteLine("True");
                writer.Close();

                m_PairInformation.AllowTrading = true;
                m_TradeStatus.AllowTrading = true;
                
            }
            else
            {
                System.IO.StreamReader reader = new System.IO.StreamReader(FileName);


                string content = reader.ReadToEnd();
                reader.Close();

                bool result = true;
                // TryParse ignores the trailing line break but sets result to false on any
                // unreadable content, so the initial true does not survive a bad file.
                bool.TryParse(content, out result);

                m_PairInformation.AllowTrading = result;
                m_TradeStatus.AllowTrading = result;
                m_bAllowTradingHolder = result;
            }
        }
        /// <summary>
        /// Writes "True" or "False", the form ReadAllowedTradeFile parses.
        /// </summary>
        private void WriteAllowedTradeFile()
        {
            string FileName = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + @"\Kontrollür\Settings\" + m_PairInformation.Currency + "_" + m_PairInformation.Period.ToString() + "_Allow.dat";

            System.IO.FileInfo info = new System.IO.FileInfo(FileName);

            if (!info.Exists)
                info.Create().Dispose();

            System.IO.StreamWriter writer = new System.IO.StreamWriter(FileName);
            writer.WriteLine(m_PairInformation.AllowTrading.ToString());
            writer.Close();


        }
        private void HandleFileError()
        {
        }
    }
}
