using System;
using System.Collections.Generic;
using BDFramework.Mgr;
using BDFramework.ScreenView;
using LitJson;
using UnityEngine;

namespace BDFramework.Net
{
    /// <summary>
    /// 网络消息处理: takes what HttpHelper publishes on the "NetData" channel and hands each reply
    /// on: first to a page that waits for it to open, else to ApiMsgCallBack and to the handlers
    /// bound under the reply's action. Login errors (998) go to the login page.
    /// </summary>
    public class NetMessageProcessing : ManagerBase<NetMessageProcessing, NETAttribute>
    {
        /// <summary>
        /// 接口回调: given every reply while it is set.
        /// </summary>
        public Action<object> ApiMsgCallBack;
        /// <summary>
        /// 支付回调: run once a payment has succeeded.
        /// </summary>
        public Action PayCallBack;

        /// <summary>
        /// 在线: whether the chat socket is or can be online. A dropped connection is started again;
        /// without the chat server's address (ip.txt not read) the user is told to try later.
        /// </summary>
        public bool OnlineSocket()
        {
            ConnecteManager manager = ConnecteManager.instance;
            if (manager.connected)
            {
                return true;
            }
            if (string.IsNullOrEmpty(manager.ServerIP))
            {
                CommonUtil.Toast("网络连接失败,请稍后重试");
                return false;
            }
            manager.StartConnect(manager.ServerIP);
            return true;
        }

        public override void Start()
        {
            DataListenerService netData = DataListenerServer.Create("NetData");
            string extra = BDLauncher.LoadDllExtraPath;
            netData.AddListenerMany("ReceiveApiMessage1" + extra, obj => Receive(((ApiResult)obj).HandleCode, obj, true), false);
            netData.AddListenerMany("ReceiveApiMessage" + extra, obj => Receive(((ApiResult)obj).HandleCode, obj, true), false);
            netData.AddListenerMany("ReceiveApiMessage2" + extra, obj => Receive(((KeyValuePair<Transform, ApiResult>)obj).Value.HandleCode, obj, false), false);
            netData.AddListenerMany("ReceiveApiError" + extra, obj =>
            {
                ScreenViewManager.instance.MainLayer.CancelLoad();
                CommonUtil.Toast("网络请求失败,请稍后重试");
            }, false);
            netData.AddListenerMany("ErrorLoginmain", ErrorLogin, false);
            netData.AddListenerMany("ErrorLogin" + extra, ErrorLogin, false);
            // 聊天: a socket reply goes to the handlers bound under its ChildCode's name followed by
            // its MainCode, the room kind: 0 customer service, 1 notices, 2 consultation.
            netData.AddListenerMany("ReceiveMsg" + extra, obj =>
            {
                var response = (OperationResponse)obj;
                NetMessage.Dispatch((SendMessageTypeCode)response.ChildCode + response.MainCode.ToString(), response);
            }, false);
            NetMessage.BlindCode("SendMessage0", ReceiveChatMessage);
            NetMessage.BlindCode("SendMessage2", ReceiveChatMessage);
            NetMessage.BlindCode("GetMessageMambers0", obj =>
            {
                NetMessage.chatRoomMessageKey.Mambers = JsonMapper.ToObject<ChatRoomMessageKey>(((OperationResponse)obj).ReturnData).Mambers;
            });
        }

        /// <summary>
        /// 聊天室 Key: the user's own room of a plate, e.g. "KeFu2001".
        /// </summary>
        public string GetChatRoomKey(int plate)
        {
            return ((PlateEnumCode)plate).ToString() + UserData.instance.UserId;
        }

        /// <summary>
        /// 新消息: the room's LastMessage, with the unread count it leaves the user. The open page of
        /// the room shows it; the room is kept in NetMessage.chatRoomMessageKeys with its count.
        /// </summary>
        private void ReceiveChatMessage(object obj)
        {
            ChatRoomMessageKey key = JsonMapper.ToObject<ChatRoomMessageKey>(((OperationResponse)obj).ReturnData);
            ChatRoomMessageKey room = NetMessage.chatRoomMessageKeys.Find(n => n.MessageKey == key.MessageKey);
            if (room == null)
            {
                NetMessage.chatRoomMessageKeys.Add(room = key);
            }
            room.Plate = key.Plate;
            room.CreateUserId = key.CreateUserId;
            room.UnreadNumber = key.UnreadNumber;
            room.LastMessage = key.LastMessage;
            string page = ScreenViewManager.instance.MainLayer.Current;
            if (key.Plate == PlateEnumCode.Master.ToString())
            {
                if (page == "ZiXunChatPage" && MasterHelper.NowChatRoom != null && MasterHelper.NowChatRoom.OrderNumber == key.MessageKey)
                {
                    room.UnreadNumber = 0;
                    Window_ZiXunChatPage._thisPage.SendMessage(key.LastMessage);
                }
            }
            else if (page == "KeFuChatPage")
            {
                room.UnreadNumber = 0;
                Window_KeFuChatPage._thisPage.SendMessage(key.LastMessage);
            }
        }

        /// <summary>
        /// A reply without a transform may be the one a page waits for before it opens.
        /// </summary>
        private void Receive(string action, object reply, bool mayOpenPage)
        {
            if (mayOpenPage && ScreenViewManager.instance.MainLayer.TakeLoadReply(action, reply))
            {
                return;
            }
            if (ApiMsgCallBack != null)
            {
                ApiMsgCallBack(reply);
            }
            NetMessage.Dispatch(action, reply);
        }

        private void ErrorLogin(object obj)
        {
            ScreenViewManager.instance.MainLayer.CancelLoad();
            CommonUtil.Toast(((ApiResult)obj).ReturnMessage);
            CommonUtil.NextPage("LoginRegisterPage");
        }
    }
}
