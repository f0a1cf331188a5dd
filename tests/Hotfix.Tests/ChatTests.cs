/*
 * Drives the chat pages end to end in the fixture's shared world. Each test logs a user in through
 * Steps, moves between pages by clicking UI paths, and reads messages back from the rows cloned
 * into the scroll view contents. Messages travel over the socket held by ConnecteManager. Peer
 * plays the other party's device by writing raw JSON requests to the test server's socket port.
 * NetMessage's registered handlers and its unread table are read directly to check the counts.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Hotfix.Tests
{
    /// <summary>Chat: the socket connection, consultation chat, customer service and notices.</summary>
    public class ChatTests : IClassFixture<WorldFixture>
    {
        /// <summary>
        /// Path prefixes of the customer-service page and the consultation room; every UI path
        /// below is built from them or from Steps.Main.
        /// </summary>
        const string KeFu = "UIRoot/Bottom/KeFuChatPage/";
        const string Room = "UIRoot/Bottom/ZiXunChatPage/";
        readonly Steps s;
        public ChatTests(WorldFixture fixture) { s = new Steps(fixture.World); }

        /// <summary>The texts of the rows made from a template ("mine" or "other"), top to bottom.</summary>
        static string[] Texts(string content, string template, int bubble)
        {
            // Keeps only the content's direct children cloned from the named template, in sibling
            // order. The bubble index picks the child whose first child carries the Text: own rows
            // are read with 0 and the other side's with 2.
            return Steps.Find(content).transform.Cast<Transform>().Where(t => t.name == template + "(Clone)")
                .Select(t => t.GetChild(bubble).GetChild(0).GetComponent<Text>().text).ToArray();
        }

        void SendToKeFu(string text)
        {
            s.W.Type(KeFu + "FunContent/Auto/SendMsg/InputField", text);
            s.W.Click(KeFu + "FunContent/Auto/SendMsg/Send");
            // The page clearing the input field is what this wait takes as the send having been
            // handled; a refused send would leave the text in place.
            s.Until(() => Steps.Find(KeFu + "FunContent/Auto/SendMsg/InputField").GetComponent<InputField>().text == "");
        }

        [Fact]
        public void CustomerServiceKeepsTheHistoryAndTheNoticesTabShowsTheNotices()
        {
            s.LogIn(2001);
            s.ZiXunTab();
            s.W.Click(Steps.Main + "ZiXunMianBan/TitleBar/kefu");
            s.W.Wait();
            Assert.Equal("KeFuChatPage", s.Current);
            SendToKeFu("你好，怎么下单");
            Assert.Equal(new[] { "你好，怎么下单" }, Texts(KeFu + "FunContent/ScrollViewKeFu/Viewport/Content", "mine", 0));

            s.W.Click(KeFu + "TongZhi");
            s.W.Wait();
            var notices = Steps.Find(KeFu + "FunContent/ScrollViewTongZhi/Viewport/Content").GetComponentsInChildren<Text>().Select(t => t.text).ToArray();
            Assert.Equal(new[] { "欢迎使用八字万年历，咨询老师请先下单", "春节期间老师接单时间有调整" }, notices);

            s.W.Click(KeFu + "TitleBar/back");
            s.W.Click(Steps.Main + "ZiXunMianBan/TitleBar/kefu");
            // The page has to reload the earlier message when it is reopened, so the wait is for
            // exactly one own row, not just for the page.
            s.Until(() => Texts(KeFu + "FunContent/ScrollViewKeFu/Viewport/Content", "mine", 0).Length == 1);
            Assert.Equal("你好，怎么下单", Texts(KeFu + "FunContent/ScrollViewKeFu/Viewport/Content", "mine", 0)[0]);
        }

        [Fact]
        public void AfterTheSocketDropsASendConnectsAgainAndGoesThrough()
        {
            s.LogIn(2003);
            s.ZiXunTab();
            s.W.Click(Steps.Main + "ZiXunMianBan/TitleBar/kefu");
            s.W.Wait();
            // Drops the client's connection directly, then waits until the drop is seen, so the
            // send below has to reconnect by itself.
            ConnecteManager.instance.Dispose(false);
            s.Until(() => !ConnecteManager.instance.connected);

            SendToKeFu("断线后再发");
            // Checked as soon as the input has cleared, which shows the reconnect finished within
            // the send.
            Assert.True(ConnecteManager.instance.connected);
            Assert.Equal("断线后再发", Texts(KeFu + "FunContent/ScrollViewKeFu/Viewport/Content", "mine", 0).Last());
        }

        [Fact]
        public void TheClientAndTheMasterEachReachTheRoomFromTheirOrdersAndTalkBothWays()
        {
            // Leaves user 2002 in the new order's chat room and returns the order number, which
            // the list rows are named by.
            string number = s.PaidOrder(2002, 1);
            Say("李老师您好");
            Assert.Equal(new[] { "李老师您好" }, Texts(Room + "ScrollView/Viewport/Content", "mine", 0));

            s.LogIn(1001);
            s.W.Click(Steps.Main + "WoDeMianBan/ScrollView/Viewport/Content/DaShiRuZhu");
            s.W.Wait();
            s.W.Click("UIRoot/Bottom/DaShiJieDanPage/ScrollView/Viewport/Content/" + number);
            s.Until(() => s.Current == "ZiXunChatPage");
            Assert.Equal("小雨", Steps.Text(Room + "PersonInfo/Name"));
            // From the master's side the client's line is an "other" row (bubble at child 2). The
            // roles swap again when the client reopens the room from its order list.
            Assert.Equal(new[] { "李老师您好" }, Texts(Room + "ScrollView/Viewport/Content", "other", 2));
            Say("您好，请说");

            s.LogIn(2002);
            s.Orders(2);
            s.W.Click("UIRoot/Bottom/ZiXunOrderList/ScrollView/Viewport/Content/" + number);
            s.Until(() => s.Current == "ZiXunChatPage");
            Assert.Equal("李大师", Steps.Text(Room + "PersonInfo/Name"));
            Assert.Equal(new[] { "李老师您好" }, Texts(Room + "ScrollView/Viewport/Content", "mine", 0));
            Assert.Equal(new[] { "您好，请说" }, Texts(Room + "ScrollView/Viewport/Content", "other", 2));
        }

        [Fact]
        public void MessagesArriveLiveAreCountedUnreadElsewhereAndReadInTheRoom()
        {
            string number = s.PaidOrder(2002, 3);
            // The peer connects to the test server's socket while the client sits in the room.
            using (var master = new Peer(s.W.Server.SocketAddress))
            {
                var pushes = new List<int>();
                // Records the UnreadNumber field of each SendMessage2 push's JSON, in arrival
                // order, so pushes[1] is the count after the second message.
                NetMessage.BlindCode("SendMessage2", o => pushes.Add(JObject.Parse(((OperationResponse)o).ReturnData).Value<int>("UnreadNumber")), true);
                // Main code 0, child code 2. The numbered fields carry the sender 1002, the order
                // number under "1" and the text under "2", which the room rows are then checked
                // for.
                master.Send(0, 2, new JObject { ["0"] = 1002, ["1"] = number, ["2"] = "第一条", ["4"] = "Master", ["5"] = 0 });
                s.Until(() => Texts(Room + "ScrollView/Viewport/Content", "other", 2).Contains("第一条"));
                // Shown in the open room, so read: the server counts only the next one unread.
                master.Send(0, 2, new JObject { ["0"] = 1002, ["1"] = number, ["2"] = "第二条", ["4"] = "Master", ["5"] = 0 });
                s.Until(() => pushes.Count == 2);
                Assert.Equal(1, pushes[1]);

                // Away from the room, a message is counted on the order's row.
                s.W.Click(Room + "TitleBar/back");
                master.Send(0, 2, new JObject { ["0"] = 1002, ["1"] = number, ["2"] = "第三条", ["4"] = "Master", ["5"] = 0 });
                s.Until(() => pushes.Count == 3);
                // The count is 1, not 2: the second message arrived while the room was open, so
                // only the third counts.
                Assert.Equal(1, NetMessage.chatRoomMessageKeys.Single(k => k.MessageKey == number).UnreadNumber);
                s.Orders(2);
                // Child 8 of the order row is the unread badge, and its first child holds the
                // count text.
                var badge = Steps.Find("UIRoot/Bottom/ZiXunOrderList/ScrollView/Viewport/Content/" + number).transform.GetChild(8);
                Assert.True(badge.gameObject.activeSelf);
                Assert.Equal("1", badge.GetChild(0).GetComponent<Text>().text);

                // Tapping the row, reached as the badge's parent, opens the room, clears the count
                // to 0 and shows all three lines in order.
                s.Tap(badge.parent);
                s.Until(() => s.Current == "ZiXunChatPage");
                Assert.Equal(0, NetMessage.chatRoomMessageKeys.Single(k => k.MessageKey == number).UnreadNumber);
                Assert.Equal(new[] { "第一条", "第二条", "第三条" }, Texts(Room + "ScrollView/Viewport/Content", "other", 2));
            }
        }

        [Fact]
        public void TheHistoryComesAPageAtATime()
        {
            string number = s.PaidOrder(2002, 4);
            // With twelve own messages, reopening the room shows only the newest ten, 消息3 to 消息12.
            for (int i = 1; i <= 12; i++) Say("消息" + i);
            s.W.Click(Room + "TitleBar/back");
            s.Orders(2);
            s.W.Click("UIRoot/Bottom/ZiXunOrderList/ScrollView/Viewport/Content/" + number);
            s.Until(() => s.Current == "ZiXunChatPage");
            string[] shown = Texts(Room + "ScrollView/Viewport/Content", "mine", 0);
            Assert.Equal(Enumerable.Range(3, 10).Select(i => "消息" + i), shown);

            // LoadMore fetches the remaining two, giving all twelve in order, and the row is then
            // gone because nothing older is left.
            s.W.Click(Room + "ScrollView/Viewport/Content/LoadMore(Clone)");
            s.Until(() => Texts(Room + "ScrollView/Viewport/Content", "mine", 0).Length == 12);
            Assert.Equal(Enumerable.Range(1, 12).Select(i => "消息" + i), Texts(Room + "ScrollView/Viewport/Content", "mine", 0));
            Assert.Null(Player.World.Existing(Room + "ScrollView/Viewport/Content/LoadMore(Clone)"));
        }

        [Fact]
        public void TheClientEndsTheOrderAndIsOfferedTheRating()
        {
            string number = s.PaidOrder(2001, 2);
            Assert.True(Steps.Find(Room + "TitleBar/finish").activeSelf);
            s.W.Click(Room + "TitleBar/finish");
            // Confirms through the popup's nested child path. Afterwards the send bar hides, the
            // rating panel shows, and the server's stored order has IsEnd set.
            s.W.Click(Room + "PopupWindow(Clone)/Child0/Child2/Child0");
            s.W.Wait();
            Assert.Equal("订单已结束", s.Toast);
            Assert.False(Steps.Find(Room + "Auto/SendMsg").activeSelf);
            Assert.True(Steps.Find(Room + "PingJiaFanKui").activeSelf);
            Assert.True((bool)s.Order(number)["IsEnd"]);
        }

        /// <summary>
        /// Same send-and-wait as SendToKeFu, for the consultation room's own input.
        /// </summary>
        void Say(string text)
        {
            s.W.Type(Room + "Auto/SendMsg/InputField", text);
            s.W.Click(Room + "Auto/SendMsg/Send");
            s.Until(() => Steps.Find(Room + "Auto/SendMsg/InputField").GetComponent<InputField>().text == "");
        }

        /// <summary>The other party's device on the chat socket: one JSON request a line.</summary>
        sealed class Peer : System.IDisposable
        {
            /// <summary>
            /// The peer's side of one TCP connection to the server's chat socket.
            /// </summary>
            readonly TcpClient client = new TcpClient();
            readonly StreamWriter writer;

            public Peer(string address)
            {
                // Always connects to loopback and takes only the port after the colon of the
                // server's address: "host:5000" gives 5000.
                client.Connect("127.0.0.1", int.Parse(address.Split(':')[1]));
                // UTF-8 without a byte-order mark, so the server's first line does not start with
                // BOM bytes; AutoFlush puts each line on the wire as soon as it is written.
                writer = new StreamWriter(client.GetStream(), new UTF8Encoding(false)) { AutoFlush = true };
                // A background thread keeps reading whatever the server pushes to this connection
                // until it closes. The IOException raised when Dispose closes the client ends the
                // thread quietly.
                new Thread(() => { try { new StreamReader(client.GetStream()).ReadToEnd(); } catch (IOException) { } }) { IsBackground = true }.Start();
            }

            public void Send(int mainCode, int childCode, JObject data)
            {
                // Serialized without formatting, so the whole request stays on the one line the
                // server reads as one message.
                writer.WriteLine(new JObject { ["MainCode"] = mainCode, ["ChildCode"] = childCode, ["ReturnData"] = data }.ToString(Formatting.None));
            }

            public void Dispose() { client.Close(); }
        }
    }
}
