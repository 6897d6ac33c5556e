/*
 * Market tests check session hours and currency strength computed by Logic. SessionOpen works out
 * from the system time zones whether a city's local clock is on a weekday between 08:00 and 17:00.
 * The test expects GetTimeOfWeek to report the open sessions as S, T, L and N in that order, with
 * the closed flags overriding the clocks. GetMomentum averages each pair's strength into its two
 * currencies.
 */
using System;
using System.Collections.Generic;
using Xunit;

namespace ValneNor.Tests
{
    public class MarketTests
    {
        static bool SessionOpen(string zone)
        {
            DateTime local = TimeZoneInfo.ConvertTimeFromUtc(DateTime.UtcNow, TimeZoneInfo.FindSystemTimeZoneById(zone));
            // A session counts as open strictly between 0 and 540 minutes (nine hours) past 08:00
            // local time; the same nine hours separate SydneyOpen and SydneyClose.
            double minutes = (local.TimeOfDay - TimeSpan.FromHours(8)).TotalMinutes;
            return minutes > 0 && minutes < 540 && local.DayOfWeek != DayOfWeek.Saturday && local.DayOfWeek != DayOfWeek.Sunday;
        }

        [Fact]
        public void The_open_sessions_follow_each_city_clock_and_the_closed_flags()
        {
            string expected = (SessionOpen("AUS Eastern Standard Time") ? "S" : "") + (SessionOpen("Tokyo Standard Time") ? "T" : "")
                + (SessionOpen("GMT Standard Time") ? "L" : "") + (SessionOpen("Eastern Standard Time") ? "N" : "");

            MarketHours hours = Logic.GetTimeOfWeek(new MarketHours());
            Assert.Equal(expected, hours.OpenmarketCodes);
            Assert.Equal(hours.SydneyOpen.AddHours(9), hours.SydneyClose);

            MarketHours closed = new MarketHours { SydneyClosed = true, TokyoClosed = true, LondonClosed = true, NewYorkClosed = true };
            hours = Logic.GetTimeOfWeek(closed);
            Assert.Equal("", hours.OpenmarketCodes);
            Assert.True(hours.LondonClosed);
        }

        [Fact]
        public void Global_momentum_averages_each_currency_over_its_pairs()
        {
            List<Momentum> pairs = new List<Momentum>
            {
                new Momentum { Currency = "EURUSD", Strength = 20 },
                new Momentum { Currency = "GBPUSD", Strength = 10 },
                new Momentum { Currency = "USDJPY", Strength = 30 },
            };

            GlobalMomentum global = Logic.GetMomentum(pairs);

            // A pair's strength counts positive for its base and negative for its counter. USD
            // gets −20, −10 and +30 over three pairs, averaging 0, while JPY takes −30 and CHF,
            // which appears in no pair, stays 0.
            Assert.Equal((-20 - 10 + 30) / 3, global.USD.Strength);
            Assert.Equal(20, global.EUR.Strength);
            Assert.Equal(10, global.GBP.Strength);
            Assert.Equal(-30, global.JPY.Strength);
            Assert.Equal(0, global.CHF.Strength);
            Assert.Equal(3, global.USD.Ct);
        }
    }
}
