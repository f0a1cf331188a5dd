using Xunit;

namespace Hotfix.Tests
{
    public class NativeDataTests
    {
        [Fact]
        public void AHexagramsChartHasItsPalaceLinesAndHiddenSpirits()
        {
            string[] qian = NativeData.liuyaopaipan("111111").Split('#');
            Assert.Equal(11, qian.Length);
            Assert.Equal("乾宫(六冲)", qian[1]);
            Assert.Equal("乾为天", qian[2]);
            Assert.Equal("子,寅,辰,午,申,戌", qian[0]);

            // 雷火丰 is a fifth-generation hexagram of the 坎 palace, its 六亲 counted from 坎's water.
            string[] feng = NativeData.liuyaopaipan("101100").Split('#');
            Assert.Equal("坎宫", feng[1]);
            Assert.Equal("无,应,无,无,世,无", feng[3]);
            Assert.StartsWith("子孙己卯木", feng[5]);

            // 天风姤 lacks 妻财; it hides under line 2, taken from 乾为天.
            Assert.Equal("无,妻财甲寅木,无,无,无,无", NativeData.liuyaopaipan("011111").Split('#')[4]);
            Assert.Equal("", NativeData.liuyaopaipan("12"));
        }
    }
}
