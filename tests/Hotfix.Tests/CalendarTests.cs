/*
 * Checks the lunar calendar classes against fixed dates. GongNongLiZhuanHuan converts a solar date
 * to a lunar year, month, day and leap flag, and converts back. ChineseDateTime formats lunar
 * dates and gives the year, month, day and hour pillars. Each test builds fresh objects, so
 * nothing is shared between tests.
 */
using System;
using Xunit;

namespace Hotfix.Tests
{
    /// <summary>The calendar classes against a printed almanac's values.</summary>
    public class CalendarTests
    {
        [Fact]
        public void SolarAndLunarDatesConvertBothWaysWithALeapMonth()
        {
            // March 22 is the first day of 2023's leap second month, so the month number stays 2
            // and the leap flag is set.
            var leap = new GongNongLiZhuanHuan(new DateTime(2023, 3, 22));
            Assert.Equal(2023, leap.ChineseYear);
            Assert.Equal(2, leap.ChineseMonth);
            Assert.Equal(1, leap.ChineseDay);
            Assert.True(leap.IsChineseLeapMonth);
            Assert.Equal("闰二月初一", new ChineseDateTime(new DateTime(2023, 3, 22)).ToChineseString("Md"));

            // The bool chooses between the leap month and the regular month of the same number:
            // 2023's regular second month began Feb 20 and its leap one Mar 22.
            Assert.Equal(new DateTime(2023, 3, 22), new GongNongLiZhuanHuan(2023, 2, 1, true).Date);
            Assert.Equal(new DateTime(2023, 2, 20), new GongNongLiZhuanHuan(2023, 2, 1, false).Date);
            Assert.Equal(new DateTime(2025, 7, 25), new GongNongLiZhuanHuan(2025, 6, 1, true).Date);

            var newYear = new GongNongLiZhuanHuan(new DateTime(2024, 2, 10));
            Assert.Equal("甲辰", newYear.GanZhiYearString);
            Assert.Equal("龙", newYear.AnimalString);
            Assert.False(newYear.IsChineseLeapMonth);
        }

        [Fact]
        public void ALunarDateThatDoesNotExistIsRefused()
        {
            // 2024 has no leap month, and its first month has only 29 days, so both dates are
            // refused.
            Assert.Throws<ChineseCalendarException>(() => new GongNongLiZhuanHuan(2024, 2, 1, true));
            Assert.Throws<ChineseCalendarException>(() => new GongNongLiZhuanHuan(2024, 1, 30, false));
        }

        [Fact]
        public void ThePillarsTurnAtTheStartOfSpring()
        {
            // 立春 2024 fell on 2024-02-04 16:27 (UTC+8).
            var before = new ChineseDateTime(new DateTime(2024, 2, 4, 16, 26, 0));
            var after = new ChineseDateTime(new DateTime(2024, 2, 4, 16, 28, 0));
            Assert.Equal("癸卯", before.GetEraYear());
            Assert.Equal("乙丑", before.GetEraMonth());
            Assert.Equal("甲辰", after.GetEraYear());
            Assert.Equal("丙寅", after.GetEraMonth());
            Assert.Equal(before.GetEraDay(), after.GetEraDay());

            // At 23:30 the hour branch is already 子, but the day pillar is still that of January
            // 1.
            var day = new ChineseDateTime(new DateTime(2000, 1, 1, 23, 30, 0));
            Assert.Equal("戊午", day.GetEraDay());
            Assert.Equal("子", day.GetEraHour().Substring(1));
            Assert.Equal("星期六", day.ChineseWeek);
        }
    }
}
