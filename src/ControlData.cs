using System;

namespace ValneNor
{
    /// <summary>
    /// These types are structs, so assignment copies every field and nested struct, while arrays
    /// and strings stay shared between copies. A default instance holds null arrays and strings,
    /// zero numbers and the zero member of each enum.
    /// </summary>
    public struct AccountData
    {
        public double AccountBalance;
        public double AccountFreeMargin;
        public double AccountMargin;
        public double AccountProfit;
        public int AccountLeverage;
        public string AccountName;
        public string AccountNumber;
        public string AccountCurrency;
        /// <summary>
        /// This is an int, while ProgramSettings.CalculationFactor is a double, so copying from
        /// Settings needs an explicit cast that drops the fraction, e.g. 1.5 becomes 1.
        /// </summary>
        public int CalculationFactor;
        public int TradeRiskPercent;
        public DateTime LastFileUpdate;
        public int ActiveTradeCount;
        public double ActiveTotalTarget;
        public double ActiveTotalRisk;
        public TimeSpan TimeSkew;
        /// <summary>
        /// Held by value, so changing Settings on a copy of AccountData leaves the original's
        /// settings untouched.
        /// </summary>
        public ProgramSettings Settings;
        public bool Authorized;
    }

    /// <summary>
    /// Holds the data of an anchor chart.
    /// </summary>
    public struct AnchorChartData
    {
        /// <summary>
        /// Bars and Bands are separate arrays, and nothing here forces their lengths to match.
        /// </summary>
        public Bar[] Bars;
        public BolingerBands[] Bands;
        public Direction ChartDirection;
        public ChartPattern Pattern;
        public int PercentStrength;
    }
    public struct Bar
    {
        public String Symbol;
        public double Open;
        public double Close;
        public double High;
        public double Low;
        public double Volume;
        public DateTime CloseTime;
    }
    public struct BasicReading
    {
        public int PercentStrength;
        public int PercentProbability;
        public Direction ChartDirection;
        public ChartPattern Pattern;
        /// <summary>
        /// Typed as object, so a value-type result is boxed and the reader must cast back to
        /// exactly the type that was stored.
        /// </summary>
        public Object OutData;
    }
    public struct BolingerBands
    {
        public double UpperFirst;
        public double UpperSecond;
        public double LowerFirst;
        public double LowerSecond;
        public double MovingAverage20D;
        public double ExpMovingAverage;
        public double MovingAverage15D;
    }
    public enum ChartDisplayType
    {
        Bar,
        Candlestick
    }
    public enum ChartPattern
    {
        /// <summary>
        /// BearTrend is the zero member, so an unset Pattern reads as BearTrend, not Range.
        /// </summary>
        BearTrend,
        BullTrend,
        Range
    }
    public struct CurrentTradeStatus
    {
        public bool AllowTrading;
        public TradeBoostResult TradeModifiers;
        public int BarCount;
        public DateTime ModifyTime;
        public bool CurrentlyInTrade;
        public String[] Magics;
        public double EntryPrice;
        public double PipsGained;
        public double PipsLost;
        public String LogicOutput;
        public int LogicCount;
    }
    public enum Direction
    {
        /// <summary>
        /// Bull is the zero member, so an unset ChartDirection or Sentiment reads as Bull; Even is
        /// never the default.
        /// </summary>
        Bull,
        Bear,
        Even
    }
    public struct GlobalMomentum
    {
        public Momentum USD;
        public Momentum EUR;
        public Momentum GBP;
        public Momentum CHF;
        public Momentum JPY;
        public Momentum AUD;
        public Momentum CAD;
        public Momentum NZD;
    }
    public struct HighLowChannel
    {
        public LocalHighLowSeries HSeries;
        public LocalHighLowSeries LSeries;
    }
    public struct IDPattern
    {
        public Bar[] Bars;
        public double[] DataSet1;
        public double[] DataSet2;
        public double[] DataSet3;
        public double[] DataSet4;
        public int UpperBarIndex;
        public int LowerBarIndex;
        public IDPattern_Type PType;
        public int PercentStrength;
    }
    public enum IDPattern_Type
    {
        /// <summary>
        /// None is the zero member, so a default IDPattern or Setup_ChartPattern reads as no
        /// pattern.
        /// </summary>
        None,
        Converging_Triangle,
        CT_Bullish_Breakout,
        CT_Bearish_Breakout,
        Squeeze,
        SQ_Bullish_Breakout,
        SQ_Bearish_Breakout
    }
    public struct LocalCurrencyQuote
    {
        public double BaseAsk;
        public double BaseBid;
        public double CounterAsk;
        public double CounterBid;
    }
    public struct LocalHighLowSeries
    {
        public double[] HighValues;
        public int[] HighIndices;
        public double[] LowValues;
        public int[] LowIndices;
        public double[] SmoothedHighValues;
        public double[] SmoothedLowValues;
    }
    public struct Lot
    {
        public String Currency;
        public TimeFrame Period;
        public double EntryPrice;
        public TradePosition Position;
        public double Target;
        public double Stop;
        public bool Managed;
        public double LotSize;
        public double CurrentPrice;
        public double Spread;
        public double RiskPercent;
        public double Profit;
        /// <summary>
        /// Magic is an int here, but TradeData.MagicNumber, TradeJournal.Magic and
        /// CurrentTradeStatus.Magics are strings, so matching a lot to its trade needs a
        /// conversion.
        /// </summary>
        public int Magic;
        public int Sequence;
        public DateTime DatePlaced;
        public bool MetaConfirmed;
        public string MetaTraderTicket;
        public string ActionToPerform;
        public string SetupName;
        public int PercentProbability;
        public int PercentStrength;
    }
    public struct MarketHours
    {
        public DateTime SydneyOpen;
        public DateTime SydneyClose;
        public DateTime SydneyCurrent;
        public bool SydneyClosed;
        public DateTime TokyoOpen;
        public DateTime TokyoClose;
        public DateTime TokyoCurrent;
        public bool TokyoClosed;
        public DateTime LondonOpen;
        public DateTime LondonClose;
        public DateTime LondonCurrent;
        public bool LondonClosed;
        public DateTime NewYorkOpen;
        public DateTime NewYorkClose;
        public DateTime NewYorkCurrent;
        public bool NewYorkClosed;
        public string OpenmarketCodes;

        /// <summary>
        /// These minute counts read zero when unset, which cannot be told apart from a real zero.
        /// </summary>
        public int MinutesTillOpen;
        public int MinutesOpen;
        public int MinutesTillClose;
        
        public MarketTiming TimePoint;
    }

    public enum MarketTiming
    {
        /// <summary>
        /// Open is the zero member, so an unset Timing reads as Open. Reordering these members
        /// changes their numbers and so the meaning of any value stored or cast as an int.
        /// </summary>
        Open,
        Close,

        P1,
        P2,
        P3,
        P4,
        P5,
        P6,
        P7,
        P8,
        P9,
        P10,
        P11,
        P12,
        P13
    }
    public struct Momentum
    {
        public String Currency;
        public int Strength; // UP VALUES MEAN STRONGER CURRENT
        public int Ct; // UP VALUES MEAN CURRENCY IS COUNTER_CURRENCY
    }
    /// <summary>
    /// Holds the neccessary fields to display and track any economic news event.
    /// </summary>
    public struct News
    {
        public DateTime ReleaseDate;
        public String Currency;
        /// <summary>
        /// Impact, Actual, Predicted and Last are strings, so they compare as text and must be
        /// parsed before any numeric comparison.
        /// </summary>
        public String Impact;
        public String Result;
        public String Actual;
        public String Predicted;
        public String Last;
        public String EventName;
    }
    public enum NewsEffect
    {
        /// <summary>
        /// Upcoming is the zero member, so an unset effect reads as Upcoming rather than None.
        /// </summary>
        Upcoming,
        InEffect,
        None,
        Breaking
    }
    /// <summary>
    /// Basic tracking of fundamentals data for the current pair.
    /// </summary>
    public struct NewsSet
    {
        public BasicReading BaseCurrency;
        public BasicReading CounterCurrency;
        public int Probability;
        public int Strength;
        public Direction ChartDirection;
        public DateTime LocalBrokerTime;
        public int Period;
        public string Currency;
    }
    /// <summary>
    /// A complete set of all readings for a particular currency pair.
    /// </summary>
    public struct PairInformation
    {
        /// <summary>
        /// Copying this struct copies every nested reading, but Bars, AnchorBars and the indicator
        /// arrays stay shared, so editing an element through a copy also changes the original.
        /// </summary>
        public AnchorChartData AnchorChart;
        public Bar[] AnchorBars;
        public int AnchorPeriod;
        public string AccountCurrency;
        public string Currency;
        public Bar[] Bars;
        public int VolumePct;
        public double Ask;
        public double Bid;
        public DateTime LastQuote;
        public int Period;
        public SlowStochDataSet SlowStochastic;
        public BasicReading Bands;
        public RSIDataSet RSI;
        /// <summary>
        /// Pivots, CurrentSR and MajorPsyLevels share one type, and each carries its own PType and
        /// Condition.
        /// </summary>
        public PivotPoints Pivots;
        public PivotPoints CurrentSR;
        public PivotPoints MajorPsyLevels;
        public IDPattern Pattern;
        public LocalCurrencyQuote LocalPairs;
        public int BarSkew;
        public bool MoreTradeInformationShowing;
        public int TradeBufferMinutes;
        public NewsSet Fundamentals;
        public double AverageBarSize;
        public MarketHours MarketTime;
        public bool AllowTrading;
        public Momentum GlobalStrength;
        public bool OverrideTradingAllow;
    }
    public enum PivotCondition
    {
        /// <summary>
        /// Mid is the zero member, so an unset Condition reads as Mid.
        /// </summary>
        Mid,
        S1_Warning,
        S2_Warning,
        S3_Warning,
        R1_Warning,
        R2_Warning,
        R3_Warning,
        S1_Cross,
        S2_Cross,
        S3_Cross,
        R1_Cross,
        R2_Cross,
        R3_Cross,
        R1_Retrace,
        R2_Retrace,
        R3_Retrace,
        S1_Retrace,
        S2_Retrace,
        S3_Retrace
    }
    public struct PivotPoints
    {
        public double CurrentHigh;
        public double CurrentLow;
        public double High;
        public double Close;
        public double Low;
        public double P;
        public double R1;
        public double R2;
        public double R3;
        public double S1;
        public double S2;
        public double S3;
        public double Price;
        public PivotType PType;
        public PivotCondition Condition;
        public PivotSignal Signal;
        public double MidRangePct;
    }
    public struct PivotSignal
    {
        public Direction MarketDirection;
        public int Percentprobability;
    }
    public enum PivotType
    {
        /// <summary>
        /// Daily is the zero member, so an unset PType reads as Daily.
        /// </summary>
        Daily,
        Locals,
        Majors
    }
    /// <summary>
    /// Data for the program settings.
    /// </summary>
    public struct ProgramSettings
    {
        public string ApplicationPath;
        public string TransferPath;
        public double T1Multiplier;
        public double T2Multiplier;
        public double StopMultiplier;
        public double MaxSpread;
        public bool ObeyCandle;
        public int VolatileBarClose;
        public double MinimumVolatilePipClose;
        public double T2ExpandBarCount;
        public double MinimumT2ExpandPips;
        public int TradeRiskSize;
        public int SystemResources;
        public double CalculationFactor;
        public string ProductKey;
        public int CloseTradeBarPause;
        public bool AutoTradingAllowed;
        public string ProductGUID;
        public string SoftwareVersion;
    }
    public struct RSIDataSet
    {
        public int PercentStrength;
        public int PercentProbability;
        public Direction ChartDirection;
        public ChartPattern Pattern;
        public double[] RSI;
        public double[] LocalHigh;
        public double[] LocalLow;
        public int[] HighBars;
        public int[] LowBars;
        public StochasticPattern Condition;
    }
    public enum RingState
    {
        /// <summary>
        /// Grey is the zero member and so the default state.
        /// </summary>
        Grey,

        Red1,
        Red2,
        Red3,
        Red4,

        Green1,
        Green2,
        Green3,
        Green4,

        Yellow1,
        Yellow2,
        Yellow3,
        Yellow4
    }
    /// <summary>
    /// A derivitive of TradeData used to setup the current chart pattern filter.
    /// </summary>
    public struct Setup_ChartPattern
    {
        public IDPattern_Type Pattern;
        public int Strength;
        /// <summary>
        /// Use defaults to false here and in every other Setup_ type, so a default Setup_Rules has
        /// every filter switched off.
        /// </summary>
        public bool Use;
    }
    /// <summary>
    /// A derivitive of TradeData used to check for economic data as it applies to the traded instrument.
    /// </summary>
    public struct Setup_Currency
    {
        public string Currency;
        public bool Use;
    }
    /// <summary>
    /// A derivitive of TradeData used to setup the economic data filter.
    /// </summary>
    public struct Setup_Fundamental
    {
        public Direction Sentiment;
        public int Strength;
        public int Probability;
        public bool Use;
    }
    /// <summary>
    /// Used to setup the market timing filter for each setup.
    /// </summary>
    public struct Setup_MarketTimimg
    {
        public MarketTiming Timing;
        /// <summary>
        /// This flag is spelled use, unlike Use in the other Setup_ types, and code reading it must
        /// match that spelling.
        /// </summary>
        public bool use;
    }
    /// <summary>
    /// A derivitive of TradeData used to setup the oscillator filter.
    /// </summary>
    public struct Setup_Oscillator
    {
        public Direction Direction;
        public StochasticPattern Pattern;
        public int Strength;
        public bool Use;
    }
    /// <summary>
    /// A derivitive of TradeData used to setup the pivot filter.
    /// </summary>
    public struct Setup_Pivots
    {
        public PivotCondition Condition;
        public int Strength;
        public bool Use;
    }
    /// <summary>
    /// Represents the filter system of a trading setup.
    /// The user creates a trading system(setup) and then they may set filters via this structure.
    /// If a filter is not set the system looks only at the given trading logic.
    /// If a filter is set on the other hand, the system will not trade until the logic and the filter(s) agree.
    /// </summary>
    public struct Setup_Rules
    {
        public string SetupName;          // The user-supplied name granted to this particular trade structure(Rule).
        public Setup_Volume Volume;

        /// <summary>
        /// The number of _Not alternatives is fixed by these fields rather than held in a list, so
        /// adding another means adding a field.
        /// </summary>
        public Setup_Volume Volume_Not1;

        public Setup_Trend Trend;
        public Setup_Currency MatchCurrency;
        public Setup_Currency NotCurrency;
        /// <summary>
        /// An unset Action is OpenOrders, the zero member of TradeAction, not None.
        /// </summary>
        public TradeAction Action;

        public Setup_Oscillator Stochastic;
        public Setup_Oscillator Stochastic_Not1;
        public Setup_Oscillator Stochastic_Not2;

        public Setup_Oscillator RSI;
        public Setup_Oscillator RSI_Not1;
        public Setup_Oscillator RSI_Not2;

        public Setup_ChartPattern ChartPatternsCurrent;
        public Setup_ChartPattern ChartPatternsCurrent_Not1;
        public Setup_ChartPattern ChartPatternsCurrent_Not2;

        public Setup_ChartPattern ChartPatternsPrevious;
        public Setup_ChartPattern ChartPatternsPrevious_Not1;
        public Setup_ChartPattern ChartPatternsPrevious_Not2;

        public Setup_Pivots YesterdayPivots;
        public Setup_Pivots YesterdayPivotsMidPoint;

        public Setup_Pivots YesterdayPivots_Not1;
        public Setup_Pivots YesterdayPivots_Not2;
        public Setup_Pivots YesterdayPivots_Not3;

        public Setup_Pivots TodayPivots;
        public Setup_Pivots TodayPivotsMidPoint;

        public Setup_Pivots TodayPivots_Not1;
        public Setup_Pivots TodayPivots_Not2;
        public Setup_Pivots TodayPivots_Not3;

        public Setup_Pivots MajorLevels;
        public Setup_Pivots MajorLevelsMidPoint;

        public Setup_Pivots MajorLevels_Not1;
        public Setup_Pivots MajorLevels_Not2;
        public Setup_Pivots MajorLevels_Not3;

        public Setup_Fundamental Fundamentals;

        public Setup_Fundamental Fundamentals_Not1;

        /// <summary>
        /// Timing has one main slot and ten _Not slots, all set individually.
        /// </summary>
        public Setup_MarketTimimg Timing;
        public Setup_MarketTimimg Timing_Not1;
        public Setup_MarketTimimg Timing_Not2;
        public Setup_MarketTimimg Timing_Not3;
        public Setup_MarketTimimg Timing_Not4;
        public Setup_MarketTimimg Timing_Not5;
        public Setup_MarketTimimg Timing_Not6;
        public Setup_MarketTimimg Timing_Not7;
        public Setup_MarketTimimg Timing_Not8;
        public Setup_MarketTimimg Timing_Not9;
        public Setup_MarketTimimg Timing_Not10;

        public Setup_Trend Anchor;
        public Setup_Trend Anchor_Not;

        public bool Use; // Tell's the system to only use this rule set.
        /// <summary>
        /// An unset OrderType is Long, the zero member of TradePosition.
        /// </summary>
        public TradePosition OrderType; // Is this Trade Setup for a Long or Short.

        public int TradeStrengthWeight; //What is the importance/weight of this trade setup in relation to the other setups.
        public int TradeProbability; //What is the expected Probability of this setup to result in a winning trade.
    }
    /// <summary>
    /// A derivitive of TradeData used to setup the trending market filter.
    /// </summary>
    public struct Setup_Trend
    {
        public ChartPattern Pattern;
        public int Strength;
        public bool Use;
    }
    /// <summary>
    /// A derivitive of TradeData used to setup the volume filter and make sure enough volume is present in the marketplace.
    /// </summary>
    public struct Setup_Volume
    {
        public int Volume;
        public bool Use;
    }

    public struct SlowStochDataSet
    {
        public int PercentStrength;
        public int PercentProbability;
        public Direction ChartDirection;
        public ChartPattern Pattern;
        public double[] FastK;
        public double[] SlowK;
        public double[] SlowD;
        public double[] LocalHigh;
        public double[] LocalLow;
        public int[] HighBars;
        public int[] LowBars;
        public StochasticPattern Condition;
    }
    /// <summary>
    /// For filtering via oscillator setup.
    /// </summary>
    public enum StochasticPattern
    {
        None,
        Oversold,
        Overbought,
        Bearish_Divergence,
        Bullish_Divergence
    }
    public enum TimeFrame
    {
        /// <summary>
        /// M1 is the zero member, so an unset Period reads as M1, not UKN.
        /// </summary>
        M1,
        M5,
        M15,
        M30,
        H1,
        H4,
        D1,
        W1,
        UKN
    }
    /// <summary>
    /// An enumuration to represent the possible trade actions.
    /// </summary>
    public enum TradeAction
    {
        /// <summary>
        /// OpenOrders is the zero member, so a default TradeDecision or Setup_Rules already asks to
        /// open orders unless Action is set explicitly.
        /// </summary>
        OpenOrders,
        CloseOrders,
        None
    }
    public enum TradeBoostResult
    {
        /// <summary>
        /// None is the zero member, so unset TradeModifiers read as None.
        /// </summary>
        None,
        BoostX1,
        Close,
        RaiseStop
    }
    public struct TradeData
    {
        public string Currency; //Not used.
        public TimeFrame Period; // The chart time frame.
        public double EntryPrice; // The price the trade was 'filled'(traded) at.
        public TradePosition Position;// Is it a long or a short trade.
        public double T1;
        public double T2;
        public double Stop;
        public bool Managed; // Not used.
        public double LotSize;
        /// <summary>
        /// Lots is shared between copies of TradeData, so changing a lot through one copy shows in
        /// every other copy.
        /// </summary>
        public Lot[] Lots;
        public double CurrentPrice;
        public double Spread;
        public double RiskPercent;
        public double Profit;
        public DateTime DatePlaced; // The current time of the trade
        public String SetupName; // Set for Journaling Purposes, and Filtering.
        public int PercentProbability; // Same as above, used to filter.
        public int PercentStrength; // Same as above, used to filter.
        public TradeValues Values; // Calculated market conditions.
        public int BarSkew; // Calculated lag time.
        public CurrentTradeStatus Status; // The current status of this trade.
        /// <summary>
        /// Held as a string, while Lot.Magic is an int.
        /// </summary>
        public String MagicNumber; // An assigned magic number, used to identify any and all lots in this trade.
    }
    public struct TradeDecision
    {
        public TradeAction Action; // Open or Close orders, set by the Algorithim.
        /// <summary>
        /// Held by value, so changes made to the original TradeData after the decision is built do
        /// not show here, apart from elements of the shared Lots array.
        /// </summary>
        public TradeData Data; // The actual trade to execute.
        public double Probability; // Not used.
        public int Strength; // Not used.
        /// <summary>
        /// The whole rule set is copied in, so later edits to the rule it came from do not reach
        /// this decision.
        /// </summary>
        public Setup_Rules Rule;
        public String LogicOutput;
    }

    public struct TradeJournal
    {
        public string Currency;
        public TimeFrame Period;
        public DateTime TimePlaced;
        public DateTime TimeClosed;
        public string Magic;
        public string Ticket;
        public string SetupName;
        public TradePosition OrderType;
        public string TradeStatus;
        public double Entryprice; //double
        public double CurrentPrice; //double
        public double T1; //double
        public double T2; //double
        public double T3; //double
        public double S1; //double
        public double S2; //double
        public double S3; //double
        public double MaxGain; //double
        public double MaxLoss; //double
        public double CurrentPips; //double
        public double OutcomePips; //double
        public double Profit;
        public String Outcome;      
    }
    public enum TradePosition
    {
        /// <summary>
        /// Long is the zero member, so an unset Position or OrderType reads as Long.
        /// </summary>
        Long,
        Short
    }
    /// <summary>
    /// Seperate container for all of the trade calculations.
    /// Seperated to help readblity in the algorithim.
    /// </summary>
    public struct TradeValues
    {
        public double PositionValue;
        public double T1Value; // The target based on the buffer.
        public double T2Value; // The Target based on logic/entry signal.
        public double T1Pips; // Calculations for T1 in pips.
        public double T2Pips; // Calculations for T2 in pips.
        public double StopPips; // Calcualtion for Stop loss in Pips.
        public double StopValue;
        public double PL;
        public double EntryPrice; // Not used.
        public double CurrentPrice; // Not used.
        public double Risk;// Not Used
        public double MaxPipGain;
        public double MaxPipLoss;
        public double CurrentPips;
        /// <summary>
        /// False by default, so a new TradeValues is not eligible for a journal update until this
        /// is set.
        /// </summary>
        public bool EligibleForJournalUpdate;
    }
}
