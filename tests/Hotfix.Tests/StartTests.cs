using System.Linq;
using BDFramework.ScreenView;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Hotfix.Tests
{
    public class StartTests : IClassFixture<WorldFixture>
    {
        readonly WorldFixture fixture;
        public StartTests(WorldFixture fixture) { this.fixture = fixture; }

        [Fact]
        public void TheStartRunsTheGameStartAndRegistersTheScreens()
        {
            Assert.Equal(24, Application.targetFrameRate);
            Assert.Contains("ShouYeGuanLi", ScreenViewManager.instance.MainLayer.Names);
        }

        [Fact]
        public void HomePageManagementStoresATileSwitchedOffAndKeepsItAfterBack()
        {
            const string tiles = "UIRoot/Center/ShouYeGuanLi/ScrollView/Viewport/Content/changyong/type/";
            CommonUtil.NextPage("ShouYeGuanLi");
            fixture.World.Frames(1);
            Assert.Equal("zhedie_kai", RawImage(tiles + "xingzuo/kaiguan").texture.name);

            fixture.World.Click(tiles + "xingzuo");
            Assert.Equal(0, PlayerPrefs.GetInt("XingZuo", 1));
            Assert.Equal("zhedie_guan", RawImage(tiles + "xingzuo/kaiguan").texture.name);

            // Another page on top, then back: the page comes again from what was stored.
            CommonUtil.NextPage("ShouYeGuanLi");
            fixture.World.Click("UIRoot/Center/ShouYeGuanLi/TitleBar/back");
            Assert.Equal("ShouYeGuanLi", ScreenViewManager.instance.MainLayer.Current);
            Assert.Single(GameObject.Find("UIRoot/Center").transform.Cast<Transform>());
            Assert.Equal("zhedie_guan", RawImage(tiles + "xingzuo/kaiguan").texture.name);

            fixture.World.Click(tiles + "xingzuo");
            Assert.Equal(1, PlayerPrefs.GetInt("XingZuo", 1));
        }

        static RawImage RawImage(string path)
        {
            return Player.World.Existing(path).GetComponent<RawImage>();
        }
    }
}
