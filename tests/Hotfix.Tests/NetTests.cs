/*
 * Checks how replies to HttpHelper.RequestPost reach the app. A handler registered with
 * NetMessage.BlindCode gets either the bare ApiResult or, when the request carried a Transform, a
 * KeyValuePair of that Transform and the result. While MainLayer.BeginNavToLoadApi has a load
 * pending, the reply goes to the load's callback instead of the handlers. Login and network
 * failures show a toast and never call that callback.
 */
using System.Collections.Generic;
using BDFramework.ScreenView;
using Server;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Hotfix.Tests
{
    /// <summary>Requests through HttpHelper, replies through NetMessageProcessing to the BlindCode handlers.</summary>
    public class NetTests : IClassFixture<WorldFixture>
    {
        readonly WorldFixture fixture;
        public NetTests(WorldFixture fixture) { this.fixture = fixture; }

        /// <summary>
        /// Reads the toast label's current text; the two error tests compare it with the message
        /// their failure should produce.
        /// </summary>
        static string ToastText { get { return GameObject.Find("UIRoot/Top/toast/Text").GetComponent<Text>().text; } }

        [Fact]
        public void ARequestReachesItsHandlerInBothReplyShapes()
        {
            var replies = new List<object>();
            // replies.Add records every reply in arrival order, so replies[0] and replies[1]
            // belong to the first and second request.
            NetMessage.BlindCode("CheckVersion", replies.Add);

            // The two requests differ only in Code: Code=1 answers ReturnCode 0 with data
            // containing "almanac.apk", Code=2 answers ReturnCode 1.
            HttpHelper.instance.RequestPost("CheckVersion", "UId=0&Device=1&Version=1.0.0&Code=1");
            fixture.World.Wait();
            // Assert.Single proves one request produced exactly one handler call.
            var bare = Assert.IsType<ApiResult>(Assert.Single(replies));
            Assert.Equal(0, bare.ReturnCode);
            Assert.Contains("almanac.apk", bare.ReturnData);

            var item = new GameObject("item").transform;
            // The third argument changes the reply shape, and the key is the same Transform
            // instance, so a handler can tell which item asked.
            HttpHelper.instance.RequestPost("CheckVersion", "UId=0&Device=1&Version=1.0.0&Code=2", item);
            fixture.World.Wait();
            var shaped = Assert.IsType<KeyValuePair<Transform, ApiResult>>(replies[1]);
            Assert.Same(item, shaped.Key);
            Assert.Equal(1, shaped.Value.ReturnCode);
        }

        [Fact]
        public void APageLoadTakesItsReplyAwayFromTheHandlers()
        {
            int handled = 0;
            // Counts handler calls so the test can prove the page load took the reply.
            NetMessage.BlindCode("CheckVersion", o => handled++);
            object loaded = null;
            // The callback's 0 accepts the reply and opens the named page, which becomes Current,
            // while the handler count stays 0.
            ScreenViewManager.instance.MainLayer.BeginNavToLoadApi("ShouYeGuanLi",
                () => HttpHelper.instance.RequestPost("CheckVersion", "Code=1"),
                reply => { loaded = reply; return 0; });
            fixture.World.Wait();
            Assert.IsType<ApiResult>(loaded);
            Assert.Equal("ShouYeGuanLi", ScreenViewManager.instance.MainLayer.Current);
            Assert.Equal(0, handled);

            // A refused load opens nothing; the next reply goes to the handlers again.
            var page = Player.World.Existing("UIRoot/Center/ShouYeGuanLi");
            // Returning 1 refuses the load: the same page object is still there, so nothing was
            // rebuilt.
            ScreenViewManager.instance.MainLayer.BeginNavToLoadApi("ShouYeGuanLi",
                () => HttpHelper.instance.RequestPost("CheckVersion", "Code=1"), reply => 1);
            fixture.World.Wait();
            Assert.Same(page, Player.World.Existing("UIRoot/Center/ShouYeGuanLi"));
            Assert.Equal(0, handled);
            // After the refusal a plain request reaches the handler again, so the refused load no
            // longer holds replies.
            HttpHelper.instance.RequestPost("CheckVersion", "Code=1");
            fixture.World.Wait();
            Assert.Equal(1, handled);
        }

        [Fact]
        public void ALoginErrorToastsAndLeavesThePageLoad()
        {
            // A route that fails with code 998 produces the login error; afterwards PageList
            // starts with LoginRegisterPage.
            fixture.World.Server.Register("test/Expired", r => ApiReply.Fail(998, "登录已过期"));
            bool opened = false;
            ScreenViewManager.instance.MainLayer.BeginNavToLoadApi("ShouYeGuanLi",
                () => HttpHelper.instance.RequestPost("test/Expired", "UId=1"), reply => { opened = true; return 0; });
            fixture.World.Wait();
            Assert.False(opened);
            Assert.Equal("登录已过期", ToastText);
            Assert.Equal("LoginRegisterPage", MonoSingleton<ProjectSetting>.instance.PageList[0]);
        }

        [Fact]
        public void ANetworkErrorToastsAndLeavesThePageLoad()
        {
            // UrlDomain is static and the world is shared, so it is restored in finally even when
            // an assertion fails.
            string domain = HttpHelper.UrlDomain;
            HttpHelper.UrlDomain = "http://unreachable.example";
            try
            {
                bool opened = false;
                ScreenViewManager.instance.MainLayer.BeginNavToLoadApi("ShouYeGuanLi",
                    () => HttpHelper.instance.RequestPost("CheckVersion", "Code=1"), reply => { opened = true; return 0; });
                fixture.World.Wait();
                Assert.False(opened);
                Assert.Equal("网络请求失败,请稍后重试", ToastText);
            }
            finally
            {
                HttpHelper.UrlDomain = domain;
            }
        }
    }
}
