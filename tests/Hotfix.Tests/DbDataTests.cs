/*
 * Checks DbData's static lookups against the database that the fixture's start chain downloaded.
 * The constructor takes the fixture only so that the fixture runs first. The tests read the lunar
 * tables, holidays, almanac entries, places, names and number results. The shortlist test adds a
 * row and deletes it, leaving the table count where it started.
 */
using System;
using System.Linq;
using Xunit;

namespace Hotfix.Tests
{
    /// <summary>DbData's lookups on the database that the start chain downloaded.</summary>
    public class DbDataTests : IClassFixture<WorldFixture>
    {
        public DbDataTests(WorldFixture fixture) { }

        [Fact]
        public void TheLunarTablesGiveLeapMonthsAndMonthLengths()
        {
            // GetIsRunYue gives the leap month's number, or 0 when there is none; 2023's leap
            // second month lasts 29 days.
            Assert.Equal(2, DbData.GetIsRunYue(2023));
            Assert.Equal(29, DbData.GetRunYueDays(2023));
            Assert.Equal(0, DbData.GetIsRunYue(2024));
            Assert.Equal(29, DbData.GetYueDays(2024, 1));
            Assert.Equal(30, DbData.GetYueDays(2024, 2));
            // The running count goes up by one across 2023, the year that has a leap month.
            Assert.Equal(DbData.GetRunNianCount(2022) + 1, DbData.GetRunNianCount(2023));
            // Solar-term month 1 (立春 to 惊蛰) of 2024 runs from Feb 4 to Mar 4.
            Assert.Equal(30, DbData.GetJieQiLiYueDays(2024, 1));
        }

        [Fact]
        public void HolidaysComeWithTheirDatesAndWorkDays()
        {
            Assert.Contains(new DateTime(2024, 2, 10), DbData.GetJieJiaRiRiQi(2024).Values);
            var days = DbData.GetGuoJiaFaDingJIaRi("2024", "2");
            // JRZT 1 marks a working day: Feb 4 2024 is one, while Feb 10, the new year itself, is
            // a day off.
            Assert.Contains(days, d => d.JRR == 4 && d.JRZT == 1);
            Assert.Contains(days, d => d.JRR == 10 && d.JRZT != 1);
        }

        [Fact]
        public void TheAlmanacAnswersForADay()
        {
            var day = new ChineseDateTime(new DateTime(2024, 2, 10));
            // The almanac tables are keyed by the month branch (second character of the month
            // pillar) and by the day pillar, its branch (second character) or its stem (first).
            string monthBranch = day.GetEraMonth().Substring(1), pillar = day.GetEraDay();
            var yiji = DbData.GetDayYiJi(monthBranch, pillar);
            Assert.False(string.IsNullOrEmpty(yiji.ys + yiji.js));
            Assert.NotNull(DbData.GetHuangHeiDao(monthBranch, pillar.Substring(1)));
            Assert.NotNull(DbData.GetShiErShen(monthBranch, pillar.Substring(1)));
            Assert.NotNull(DbData.GetRiChong(pillar.Substring(1)));
            Assert.NotNull(DbData.GetTaiShen(pillar));
            Assert.NotNull(DbData.GetJiShenFangWei(pillar.Substring(0, 1)));
            Assert.NotNull(DbData.GetShiChenNeiRong("子"));
            // 720 rows is one for each pairing of 12 month branches with 60 day pillars.
            Assert.Equal(720, DbData.GetAllYiJi().Count);
            Assert.NotEmpty(DbData.GetYiJiJieShi(yiji.ys.Split(',')[0]));
        }

        [Fact]
        public void PlacesNamesAndTheShortlistAnswer()
        {
            var countries = DbData.GetPlace("0");
            var china = countries.Single(p => p.mc == "中国");
            Assert.NotEmpty(DbData.GetPlace(china.bm));
            Assert.Equal("张", DbData.GetXingShiInfoByXing("张").XS);
            Assert.NotNull(DbData.GetHaoMaResult(81));

            int before = DbData.GetBeiXuanDanList().Count;
            // The identical second add returns 2 and adds no row: Single still finds one 伟, and
            // one delete brings the count back.
            Assert.Equal(1, DbData.AddBeiXuanDan("张", "伟", "2024-02-10", 17, 1, "zhang wei", "", "", "", "", ""));
            Assert.Equal(2, DbData.AddBeiXuanDan("张", "伟", "2024-02-10", 17, 1, "zhang wei", "", "", "", "", ""));
            var added = DbData.GetBeiXuanDanList().Single(n => n.MZ == "伟");
            Assert.True(DbData.DeleteBeiXuanDanList(added.ID));
            Assert.Equal(before, DbData.GetBeiXuanDanList().Count);
        }
    }
}
