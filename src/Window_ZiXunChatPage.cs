/*
 * Shows one consultation order's chat room: the header with the other party's profile and the
 * order details, the message history, and controls to send text or photos, end the order or leave
 * a review. Init reads the current room from MasterHelper.NowChatRoom and the room's message key
 * from NetMessage. It styles the page and binds the buttons, then renders the first page of
 * history through SetMessages. Outgoing text, photos, history-page requests and read receipts all
 * go through ConnecteManager.OnOperationRequest. Incoming results come back into this instance
 * through SetMessages (older pages, prepended), SendMessage (one new message, appended) and
 * MasterStatement (order ended), which other code can reach via the static _thisPage.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using Newtonsoft.Json.Linq;
using UnityEngine;
using BDFramework.UI;
using BDFramework.ResourceMgr;
using UnityEngine.UI;

[UI(19, "Windows/ZiXunChatPage")]
public class Window_ZiXunChatPage : AWindow
{
    #region 参数属性

    [TransformPath("StatusBar")] public RawImage StatusBar;
    [TransformPath("TitleBar")] public RawImage TitleBar;

    [TransformPath("TitleBar/title")] public Text txt_title;
    [TransformPath("TitleBar/back")] public UIMessageButton btn_back;
    [TransformPath("PersonInfo/Detail")] public UIMessageButton btn_detail;
    [TransformPath("DetialDialog")] public UIMessageButton btn_DetialDialog;

    [TransformPath("PersonInfo/HeadIcon")] public RoundedRawImage img_HeadIcon;
    [TransformPath("PersonInfo/Name")] public Text txt_Name;
    [TransformPath("PersonInfo/AskType/AskType")] public Text txt_AskType;
    [TransformPath("PersonInfo/Time")] public Text txt_Time;
    [TransformPath("PersonInfo/PingFen")] public Text txt_PingFen;
    [TransformPath("PersonInfo/Xing")] public Transform transform_Xing;

    [TransformPath("DetialDialog/BG/Gender")] public Text txt_Gender;
    [TransformPath("DetialDialog/BG/BaoShu")] public Text txt_BaoShu;
    [TransformPath("DetialDialog/BG/BrithDay")] public Text txt_BrithDay;
    [TransformPath("DetialDialog/BG/Ask")] public Text txt_Ask;
    [TransformPath("DetialDialog/BG/BrithPlace")] public Text txt_BrithPlace;

    /// <summary>
    /// Template bubble cloned for messages from the current user. Child 0 holds the text bubble,
    /// child 1 the image and child 2 the avatar.
    /// </summary>
    [TransformPath("ScrollView/Viewport/mine")] public Transform transform_my;
    [TransformPath("ScrollView/Viewport/Content")] public Transform transform_Content;
    [TransformPath("ScrollView/Scrollbar")] public Scrollbar transform_Scrollbart;
    /// <summary>
    /// Template bubble cloned for messages from anyone else. Its child order differs from
    /// transform_my: child 0 is the avatar, child 1 the image and child 2 the text bubble.
    /// </summary>
    [TransformPath("ScrollView/Viewport/other")] public Transform transform_other;
    /// <summary>
    /// Template for the "load more" button that SetMessages clones above the history while older
    /// pages remain.
    /// </summary>
    [TransformPath("ScrollView/Viewport/LoadMore")] public Transform transform_LoadMore;
    [TransformPath("Auto")] public VerticalLayoutGroup layout_Auto;

    [TransformPath("Auto/SendMsg/Send")] public UIMessageButton btn_Send;
    [TransformPath("PingJiaFanKui")] public UIMessageButton btn_pinglun;
    [TransformPath("FinishOrder")] public Transform transform_FinishOrder;
    [TransformPath("TitleBar/finish")] public UIMessageButton btn_finish;

    [TransformPath("Auto/SendMsg/InputField")] public InputField txt_Xiaoxi;
    [TransformPath("Auto/SendMsg/Picture")] public UIMessageButton btn_pic;

    /// <summary>
    /// Set at the start of Init, so it points at the most recently initialised chat page.
    /// </summary>
    public static Window_ZiXunChatPage _thisPage;
    /// <summary>
    /// This room's entry in NetMessage.chatRoomMessageKeys, found or created in Init, where its
    /// unread state is reset.
    /// </summary>
    private ChatRoomMessageKey roomMessageKey;
    /// <summary>
    /// Number of the last history page requested. It starts at 1 for the history shown on open and
    /// is incremented by each "load more" click before that page is requested.
    /// </summary>
    private int PageIndex = 1;

    #endregion

    #region 构造函数

    public Window_ZiXunChatPage(string path) : base(path)
    {

    }

    #endregion

    #region 生命周期

    /// <summary>
    /// 初始化
    /// </summary>
    public override void Init()
    {
        // Assigned before base.Init so the static reference is in place as early as possible.
        _thisPage = this;
        base.Init();
        // Uses the saved skin colour hex, or the default when none is saved, for the status bar,
        // title bar and send button.
        var skincolor = CommonUtil.HexToColor(PlayerPrefs.GetString("SkinColor", "e81123"));
        StatusBar.color = skincolor;
        TitleBar.color = skincolor;
        btn_Send.GetComponent<RoundedRawImage>().color = skincolor;
        #region 绑定按钮事件

        // The details dialog is itself the button, so a click anywhere on it closes it.
        btn_DetialDialog.AddClickEvent(() =>
        {
            btn_DetialDialog.gameObject.SetActive(false);
        });
        btn_detail.AddClickEvent(() =>
        {
            btn_DetialDialog.gameObject.SetActive(true);
        });
        btn_back.AddClickEvent(() =>
        {
            // Clears the current room before going back, so nothing keeps treating this order as
            // the open chat.
            MasterHelper.NowChatRoom = null;
            CommonUtil.BackPage();
        });
        btn_pinglun.AddClickEvent(() =>
        {
            CommonUtil.NextPage("PingJiaFanKui");
        });
        btn_finish.AddClickEvent(() =>
        {
            // Confirmation popup for ending the order. Under its first child, child 1 is the text
            // and child 2 holds the buttons: index 1 cancels and index 0 confirms.
            var transform_Popup = GameObject.Instantiate(BResources.Load<GameObject>("PrefabCommon", "PopupWindow")).transform;
            transform_Popup.GetChild(0).GetChild(1).GetComponent<Text>().text = "确定要结束订单吗？";
            transform_Popup.GetChild(0).GetChild(2).GetChild(1).GetComponent<UIMessageButton>().AddClickEvent(() =>
            {
                GameObject.Destroy(transform_Popup.gameObject);
            });
            transform_Popup.GetChild(0).GetChild(2).GetChild(0).GetComponent<UIMessageButton>().AddClickEvent(() =>
            {
                // Confirming posts the end-of-statement request for this order with a null
                // callback. This handler does not update the page; MasterStatement does that.
                MonoSingleton<HttpHelper>.instance.RequestPost("ds/MasterStatement", $"UId={UserData.instance.UserId}&orderid={MasterHelper.NowChatRoom.OrderNumber}", null);
                GameObject.Destroy(transform_Popup.gameObject);
            });
            // Parented only after both handlers are bound; false keeps the prefab's local layout.
            transform_Popup.SetParent(this.Transform, false);
        });
        btn_Send.AddClickEvent(() =>
        {
            // Empty input only shows a toast and sends nothing. The layout rebuild below still
            // runs in both cases.
            if (string.IsNullOrEmpty(txt_Xiaoxi.text))
            {
                CommonUtil.Toast("请输入要发送的内容");
            }
            else
            {
                var provider = ConnecteManager.instance;
                var controllerId = (int)PlateEnumCode.Master;
                var subCode = (int)OperationCode.SendMessage;
                // Text messages use MessageType 0 and photos use 1, as in GetPhotoUrl. The input
                // box is not cleared here; SendMessage clears it when a message from the current
                // user is rendered.
                var data = new Dictionary<int, object>
                    {
                        { (int)ChatParameterCode.UserId, UserData.instance.UserId },
                        { (int)ChatParameterCode.OrderNumber, MasterHelper.NowChatRoom.OrderNumber },
                        { (int)ChatParameterCode.Message, txt_Xiaoxi.text },
                        { (int)ChatParameterCode.DeviceNumber, (PlateEnumCode.Master).ToString() },
                        { (int)ChatParameterCode.MessageType,0 },
                    };
                provider.OnOperationRequest(controllerId, subCode, data);
            }
            // Tweening the rotation to zero over 0.1 s acts as a short delay, so the forced layout
            // rebuild runs after the input bar has had time to change size.
            layout_Auto.transform.DORotate(new Vector3(0f, 0f, 0f), 0.1f).OnComplete(() =>
            {
                LayoutRebuilder.ForceRebuildLayoutImmediate(layout_Auto.GetComponent<RectTransform>());
            });
        });

        #endregion

        #region UI初始化
        // When the current user is the master, the header shows the customer and hides score and
        // stars. Otherwise it shows the master with their score.
        if (MasterHelper.NowChatRoom.MasterUserId == UserData.instance.UserId)
        {
            CommonUtil.ShowHead(MasterHelper.NowChatRoom.HeadIcon, MasterHelper.NowChatRoom.UserId.ToString(), img_HeadIcon);
            txt_Name.text = MasterHelper.NowChatRoom.NickName;
            txt_PingFen.gameObject.SetActive(false);
            transform_Xing.gameObject.SetActive(false);
        }
        else
        {
            CommonUtil.ShowHead(MasterHelper.NowChatRoom.MasterIcon, MasterHelper.NowChatRoom.MasterUserId.ToString(), img_HeadIcon);
            txt_Name.text = MasterHelper.NowChatRoom.MasterName;
            // The score is shown to one decimal, and Ceiling(score) star children are lit. For
            // example, 4.2 shows "4.2" and lights 5 stars, so transform_Xing needs at least that
            // many children.
            txt_PingFen.text = MasterHelper.NowChatRoom.Score.ToString("f1");
            txt_PingFen.gameObject.SetActive(true);
            for (int i = 0; i < Math.Ceiling(MasterHelper.NowChatRoom.Score); i++)
            {
                transform_Xing.GetChild(i).GetComponent<Image>().sprite = BResources.LoadSprite("PicCommon", "xing_liang");
            }
            transform_Xing.gameObject.SetActive(true);
        }


        // Uses a fixed 24-hour date-time pattern, for example 2020-01-02 15:04:05.
        txt_Time.text = MasterHelper.NowChatRoom.CreateTime.ToString("yyyy-MM-dd HH:mm:ss");

        txt_Gender.text = "性别：" + MasterHelper.NowChatRoom.Qsex;
        txt_Ask.text = "问题简介：" + MasterHelper.NowChatRoom.Question;
        // OrderType 1 shows the Qrandom value under the 报数 label; any other type shows the asker's
        // name instead.
        txt_BaoShu.text = MasterHelper.NowChatRoom.OrderType == 1 ? "报数：" + MasterHelper.NowChatRoom.Qrandom : "姓名：" + MasterHelper.NowChatRoom.Qname;
        txt_BrithDay.text = "出生时间：" + MasterHelper.NowChatRoom.Qbirthdate;
        txt_BrithPlace.text = "出生地址：" + MasterHelper.NowChatRoom.Qaddress;
        txt_AskType.text = MasterHelper.NowChatRoom.QTypeName;

        #endregion

        // Looks up this room's entry by MessageKey. If it is missing, a copy of the current key's
        // fields is added, so the list holds at most one entry per key from this path.
        roomMessageKey = NetMessage.chatRoomMessageKeys.Find(n => n.MessageKey == NetMessage.chatRoomMessageKey.MessageKey);
        if (roomMessageKey == null)
        {
            roomMessageKey = new ChatRoomMessageKey()
            {
                CreateTime = NetMessage.chatRoomMessageKey.CreateTime,
                ExpireTime = NetMessage.chatRoomMessageKey.ExpireTime,
                Mambers = NetMessage.chatRoomMessageKey.Mambers,
                MessageKey = NetMessage.chatRoomMessageKey.MessageKey,
                SecondType = NetMessage.chatRoomMessageKey.SecondType,
            };
            NetMessage.chatRoomMessageKeys.Add(roomMessageKey);
        }
        // Opening the room marks it read: the unread count drops to 0 and the last-message preview
        // is cleared.
        roomMessageKey.UnreadNumber = 0;
        roomMessageKey.LastMessage = null;

        // SecondType 1 selects the 互动问答 title; every other value selects the 即时咨询 title.
        txt_title.text = roomMessageKey.SecondType == 1 ? "互动问答详情" : "即时咨询详情";

        #region 是否结尾显示样式
        // An ended order hides the whole send bar. A customer who has not yet commented gets the
        // review button; everyone else gets the finished marker. The finish button stays only
        // while no statement has been made.
        if (MasterHelper.NowChatRoom.IsEnd)
        {
            btn_Send.transform.parent.gameObject.SetActive(false);
            if (!MasterHelper.NowChatRoom.IsComment && MasterHelper.NowChatRoom.MasterUserId != UserData.instance.UserId)
            {
                btn_pinglun.gameObject.SetActive(true);
            }
            else
            {
                btn_pinglun.gameObject.SetActive(false);
                transform_FinishOrder.gameObject.SetActive(true);
            }
            btn_finish.gameObject.SetActive(!MasterHelper.NowChatRoom.IsStatement);
        }
        else
        {
            // In an open order, only the non-master side sees the finish button.
            btn_finish.gameObject.SetActive(MasterHelper.NowChatRoom.MasterUserId != UserData.instance.UserId);
        }
        #endregion

        // Renders the first history page that came with the room key. PageIndex is still 1 here,
        // so SetMessages also scrolls the view.
        SetMessages(NetMessage.chatRoomMessageKey.chatRoomMessages);
        layout_Auto.transform.DORotate(new Vector3(0f, 0f, 0f), 0.1f).OnComplete(() =>
        {
            LayoutRebuilder.ForceRebuildLayoutImmediate(layout_Auto.GetComponent<RectTransform>());
        });
        // Rebuilds the input layout once editing ends, for example after the on-screen keyboard
        // closes.
        txt_Xiaoxi.onEndEdit.AddListener((value) =>
        {
            layout_Auto.transform.DORotate(new Vector3(0f, 0f, 0f), 0.1f).OnComplete(() =>
            {
                LayoutRebuilder.ForceRebuildLayoutImmediate(layout_Auto.GetComponent<RectTransform>());
            });
        });

        #region 图片

        btn_pic.AddClickEvent(() =>
        {
            // Photo sending is only wired up on Android; every other platform gets a toast.
            if (Application.platform == RuntimePlatform.Android)
            {
                var PhotoDialog = GameObject.Instantiate(BResources.Load<GameObject>("PrefabCommon", "PhotoDialog"));
                PhotoDialog.transform.SetParent(this.Transform, false);
                // Clicking the dialog background dismisses it without choosing a source.
                PhotoDialog.GetComponent<UIMessageButton>().AddClickEvent(() =>
                {
                    GameObject.Destroy(PhotoDialog);
                });
                PhotoDialog.transform.Find("Camera").GetComponent<UIMessageButton>().AddClickEvent(() =>
                {
                    AndroidJavaObject javaClass = new AndroidJavaObject("com.renrerel.bzwnl.MainActivity");
                    AndroidJavaObject javaActivity = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity");
                    // Opens the native camera screen via the current Unity activity, then starts
                    // polling for the resulting image before the dialog is destroyed.
                    javaClass.Call("StartCameraActivity", javaActivity, 0);
                    GetPhotoUrl();
                    GameObject.Destroy(PhotoDialog);
                });
                PhotoDialog.transform.Find("Album").GetComponent<UIMessageButton>().AddClickEvent(() =>
                {
                    AndroidJavaObject javaClass = new AndroidJavaObject("com.renrerel.bzwnl.MainActivity");
                    AndroidJavaObject javaActivity = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity");
                    // Same flow as the camera option but opens the album screen.
                    javaClass.Call("StartAlbumActivity", javaActivity, 0);
                    GetPhotoUrl();
                    GameObject.Destroy(PhotoDialog);
                });
                return;
            }
            CommonUtil.Toast("暂不支持");
        });

        #endregion
    }

    /// <summary>
    /// 拍照后得到图片路径
    /// </summary>
    void GetPhotoUrl()
    {
        // Polls the PhotoUrl preference: while it is empty it re-checks once a second, and once a
        // value appears it sends that image as a chat message.
        var photo_base64 = PlayerPrefs.GetString("PhotoUrl", "");
        if (string.IsNullOrEmpty(photo_base64))
        {
            // Tweening the position to its current value over 1 s is used only as a timer to
            // schedule the next check.
            Transform.DOLocalMove(Transform.transform.localPosition, 1f, false).OnComplete(() =>
            {
                GetPhotoUrl();
            });
        }
        else
        {
            // The stored value goes through ImgToBase64 and then Base64ToImg to become a texture,
            // which is re-encoded as JPEG at quality 40 and saved under persistentDataPath. The
            // string SaveTexture2 returns is what gets sent.
            var texture = CommonUtil.Base64ToImg(CommonUtil.ImgToBase64(photo_base64));
            var savePath = Application.persistentDataPath + "/save_common.jpg";
            var base64 = CommonUtil.SaveTexture2(texture.EncodeToJPG(40), savePath);
            Debug.LogError("最新base64-- " + base64);
            // Clears the preference so the next photo request starts polling from empty instead of
            // resending this one.
            PlayerPrefs.SetString("PhotoUrl", "");

            var provider = ConnecteManager.instance;
            var controllerId = (int)PlateEnumCode.Master;
            var subCode = (int)OperationCode.SendMessage;
            var data = new Dictionary<int, object>
                {
                    { (int)ChatParameterCode.UserId, UserData.instance.UserId },
                    { (int)ChatParameterCode.OrderNumber, MasterHelper.NowChatRoom.OrderNumber },
                    { (int)ChatParameterCode.Message, base64 },
                    { (int)ChatParameterCode.DeviceNumber, (PlateEnumCode.Master).ToString() },
                    { (int)ChatParameterCode.MessageType, 1 },
                };
            // Sent with MessageType 1, which the rendering code treats as an image.
            provider.OnOperationRequest(controllerId, subCode, data);
        }
    }

    /// <summary>
    /// 大师结束服务
    /// </summary>
    internal void MasterStatement()
    {
        // Applies an ended order to the local room and the page, with the same visibility rules
        // Init uses for an already-ended order. Since IsStatement is now true, the final line
        // keeps the finish button hidden.
        btn_finish.gameObject.SetActive(false);
        MasterHelper.NowChatRoom.IsStatement = true;
        MasterHelper.NowChatRoom.IsEnd = true;
        btn_Send.transform.parent.gameObject.SetActive(false);
        if (!MasterHelper.NowChatRoom.IsComment && MasterHelper.NowChatRoom.MasterUserId != UserData.instance.UserId)
        {
            btn_pinglun.gameObject.SetActive(true);
        }
        else
        {
            btn_pinglun.gameObject.SetActive(false);
            transform_FinishOrder.gameObject.SetActive(true);
        }
        btn_finish.gameObject.SetActive(!MasterHelper.NowChatRoom.IsStatement);
    }

    /// <summary>
    /// 用户通知我添加房间信息
    /// </summary>
    public void SetMessages(List<ChatRoomMessage> chatRoomMessages)
    {
        // Iterates newest first and moves each bubble to sibling index 0. For messages sent at
        // times 1, 2 and 3, the loop handles 3, 2, 1 and each goes on top, leaving 1, 2, 3 from
        // top to bottom. Older pages therefore stack above what is already shown.
        foreach (var item in chatRoomMessages.OrderByDescending(n => n.SendTime))
        {
            Transform txt_chatLeft = null;
            if (item.Sender == UserData.instance.UserId)
            {
                txt_chatLeft = GameObject.Instantiate(this.transform_my);
                // MsgType 0 is text; any other value is decoded from Base64 as an image.
                if (item.MsgType == 0)
                {
                    Text txt_Message = txt_chatLeft.GetChild(0).GetChild(0).GetComponent<Text>();
                    txt_chatLeft.GetChild(1).gameObject.SetActive(false);
                    txt_chatLeft.GetChild(0).gameObject.SetActive(true);
                    // Text longer than 14 characters gets a fixed 450-wide box with the horizontal
                    // fitter switched off, so it wraps inside that width instead of widening the
                    // bubble.
                    if (item.Message.Length > 14)
                    {
                        txt_Message.GetComponent<RectTransform>().sizeDelta = new Vector2(450, 0);
                        txt_Message.GetComponent<ContentSizeFitter>().horizontalFit = ContentSizeFitter.FitMode.Unconstrained;
                    }                    
                    txt_Message.text = item.Message;
                }
                else
                {
                    txt_chatLeft.GetChild(1).GetComponent<RawImage>().texture = CommonUtil.Base64ToImg(item.Message);
                    txt_chatLeft.GetChild(1).GetComponent<RawImage>().SetNativeSize();
                    RectTransform rect = txt_chatLeft.GetChild(1).GetComponent<RectTransform>();
                    // Native size first, then width 144 with the height scaled to keep the aspect
                    // ratio. A 720×480 image gives 720/144 = 5 and a height of 480/5 = 96.
                    rect.sizeDelta = new Vector2(144, rect.rect.height / (rect.rect.width / 144));
                    txt_chatLeft.GetChild(1).gameObject.SetActive(true);
                    txt_chatLeft.GetChild(0).gameObject.SetActive(false);
                }
                CommonUtil.ShowHead(UserData.instance.HeadIcon, UserData.instance.UserId.ToString(), txt_chatLeft.GetChild(2).GetComponent<RoundedRawImage>());
                // Rebuilds the bubble's own layout before it is parented, so its size is settled
                // when it joins the list.
                LayoutRebuilder.ForceRebuildLayoutImmediate(txt_chatLeft.GetComponent<RectTransform>());
            }
            else
            {
                txt_chatLeft = GameObject.Instantiate(this.transform_other);
                if (item.MsgType == 0)
                {
                    Text txt_Message = txt_chatLeft.GetChild(2).GetChild(0).GetComponent<Text>();
                    txt_chatLeft.GetChild(1).gameObject.SetActive(false);
                    txt_chatLeft.GetChild(2).gameObject.SetActive(true);
                    if (item.Message.Length > 14)
                    {
                        txt_Message.GetComponent<RectTransform>().sizeDelta = new Vector2(450, 0);
                        txt_Message.GetComponent<ContentSizeFitter>().horizontalFit = ContentSizeFitter.FitMode.Unconstrained;
                    }
                    txt_Message.text = item.Message;
                }
                else
                {
                    txt_chatLeft.GetChild(1).GetComponent<RawImage>().texture = CommonUtil.Base64ToImg(item.Message);
                    txt_chatLeft.GetChild(1).GetComponent<RawImage>().SetNativeSize();
                    RectTransform rect = txt_chatLeft.GetChild(1).GetComponent<RectTransform>();
                    rect.sizeDelta = new Vector2(144, rect.rect.height / (rect.rect.width / 144));
                    txt_chatLeft.GetChild(1).gameObject.SetActive(true);
                    txt_chatLeft.GetChild(2).gameObject.SetActive(false);
                }
                // The avatar comes from the room's member list. If the sender is not a member,
                // null is passed as the icon, with the sender id still supplied.
                var userMessageKey = NetMessage.chatRoomMessageKey.Mambers.Find(n => n.UserId == item.Sender);
                CommonUtil.ShowHead(userMessageKey?.HeadIcon, item.Sender.ToString(), txt_chatLeft.GetChild(0).GetComponent<RoundedRawImage>());
                LayoutRebuilder.ForceRebuildLayoutImmediate(txt_chatLeft.GetComponent<RectTransform>());
            }

            txt_chatLeft.gameObject.SetActive(true);
            txt_chatLeft.SetParent(this.transform_Content, false);
            txt_chatLeft.SetSiblingIndex(0);
        }

        // A "load more" button is added on top whenever pages remain (PageIndex below
        // MasterHelper.AllPage). Each batch re-adds it above the newly prepended messages.
        if (PageIndex < MasterHelper.AllPage)
        {
            var transform_loadmore = GameObject.Instantiate(this.transform_LoadMore);
            transform_loadmore.GetComponent<UIMessageButton>().AddClickEvent(() =>
            {
                // The button destroys itself before requesting the next page, so one click sends
                // one request. The answer arrives through another SetMessages call, which adds a
                // new button if more pages remain.
                GameObject.Destroy(transform_loadmore.gameObject);
                PageIndex++;
                var provider = ConnecteManager.instance;
                var controllerId = (int)PlateEnumCode.Master;
                var subCode = (int)OperationCode.PageChatMessage;
                var data = new Dictionary<int, object>
                {
                    { (int)ChatParameterCode.OrderNumber, MasterHelper.NowChatRoom.OrderNumber },
                    { (int)ChatParameterCode.UserId, UserData.instance.UserId },
                    { (int)ChatParameterCode.PageIndex, PageIndex },
                    { (int)ChatParameterCode.DeviceNumber, (PlateEnumCode.Master).ToString() },
                };
                provider.OnOperationRequest(controllerId, subCode, data);
            });
            transform_loadmore.gameObject.SetActive(true);
            transform_loadmore.SetParent(this.transform_Content, false);
            transform_loadmore.SetSiblingIndex(0);
        }

        this.transform_Content.transform.DORotate(new Vector3(0f, 0f, 0f), 0.1f).OnComplete(() =>
        {
            LayoutRebuilder.ForceRebuildLayoutImmediate(transform_Content.GetComponent<RectTransform>());
        });
        // Only the first page moves the view. The tween's getter itself writes 0, so the scrollbar
        // value jumps to 0 when the tween starts and then stays there. Later pages leave the
        // scroll position alone.
        if (this.PageIndex == 1)
        {
            DOTween.To(() => transform_Scrollbart.value = 0f, (v) => transform_Scrollbart.value = v, 0, 0.5f)
                .SetEase(Ease.InElastic);
        }
    }

    /// <summary>
    /// 发送聊天消息
    /// </summary>
    internal void SendMessage(ChatRoomMessage chatRoomMessage)
    {
        Transform txt_chatLeft = null;
        // Renders one new message at the bottom of the list. For the current user's own message it
        // also clears the input box, since this is where a sent message comes back.
        if (chatRoomMessage.Sender == UserData.instance.UserId)
        {
            txt_Xiaoxi.text = "";
            txt_chatLeft = GameObject.Instantiate(this.transform_my);
            if (chatRoomMessage.MsgType == 0)
            {
                var txt_Message = txt_chatLeft.GetChild(0).GetChild(0).GetComponent<Text>();
                txt_chatLeft.GetChild(1).gameObject.SetActive(false);
                txt_chatLeft.GetChild(0).gameObject.SetActive(true);
                if (chatRoomMessage.Message.Length > 14)
                {
                    txt_Message.GetComponent<RectTransform>().sizeDelta = new Vector2(450, 0);
                    txt_Message.GetComponent<ContentSizeFitter>().horizontalFit = ContentSizeFitter.FitMode.Unconstrained;
                }
                txt_Message.text = chatRoomMessage.Message;
            }
            else
            {
                txt_chatLeft.GetChild(1).GetComponent<RawImage>().texture = CommonUtil.Base64ToImg(chatRoomMessage.Message);
                txt_chatLeft.GetChild(1).GetComponent<RawImage>().SetNativeSize();
                RectTransform rect = txt_chatLeft.GetChild(1).GetComponent<RectTransform>();
                rect.sizeDelta = new Vector2(144, rect.rect.height / (rect.rect.width / 144));
                txt_chatLeft.GetChild(1).gameObject.SetActive(true);
                txt_chatLeft.GetChild(0).gameObject.SetActive(false);
            }
            CommonUtil.ShowHead(UserData.instance.HeadIcon, UserData.instance.UserId.ToString(), txt_chatLeft.GetChild(2).GetComponent<RoundedRawImage>());
            LayoutRebuilder.ForceRebuildLayoutImmediate(txt_chatLeft.GetComponent<RectTransform>());
            // Adds a second rebuild of the bubble after a 0.1 s rotation tween, on top of the
            // immediate one.
            txt_chatLeft.DORotate(new Vector3(0f, 0f, 0f), 0.1f).OnComplete(() =>
            {
                LayoutRebuilder.ForceRebuildLayoutImmediate(txt_chatLeft.GetComponent<RectTransform>());
            });
        }
        else
        {
            // A message from the other party is acknowledged at once with a read request for this
            // order, since the room is open.
            var provider = ConnecteManager.instance;
            var controllerId = (int)PlateEnumCode.Master;
            var subCode = (int)OperationCode.ReadMessage;
            var data = new Dictionary<int, object>
                {
                    { (int)ChatParameterCode.OrderNumber, MasterHelper.NowChatRoom.OrderNumber },
                    { (int)ChatParameterCode.UserId, UserData.instance.UserId }
                };
            provider.OnOperationRequest(controllerId, subCode, data);

            txt_chatLeft = GameObject.Instantiate(this.transform_other);
            if (chatRoomMessage.MsgType == 0)
            {
                Text txt_Message = txt_chatLeft.GetChild(2).GetChild(0).GetComponent<Text>();
                txt_chatLeft.GetChild(1).gameObject.SetActive(false);
                txt_chatLeft.GetChild(2).gameObject.SetActive(true);
                if (chatRoomMessage.Message.Length > 14)
                {
                    txt_Message.GetComponent<RectTransform>().sizeDelta = new Vector2(450, 0);
                    txt_Message.GetComponent<ContentSizeFitter>().horizontalFit = ContentSizeFitter.FitMode.Unconstrained;
                }
                txt_Message.text = chatRoomMessage.Message;
            }
            else
            {
                txt_chatLeft.GetChild(1).GetComponent<RawImage>().texture = CommonUtil.Base64ToImg(chatRoomMessage.Message);
                txt_chatLeft.GetChild(1).GetComponent<RawImage>().SetNativeSize();
                RectTransform rect = txt_chatLeft.GetChild(1).GetComponent<RectTransform>();
                rect.sizeDelta = new Vector2(144, rect.rect.height / (rect.rect.width / 144));
                txt_chatLeft.GetChild(1).gameObject.SetActive(true);
                txt_chatLeft.GetChild(2).gameObject.SetActive(false);
            }
            // As in SetMessages, the avatar falls back to a null icon when the sender is not in
            // the member list.
            var userMessageKey = NetMessage.chatRoomMessageKey.Mambers.Find(n => n.UserId == chatRoomMessage.Sender);
            CommonUtil.ShowHead(userMessageKey?.HeadIcon, chatRoomMessage.Sender.ToString(),
                txt_chatLeft.GetChild(0).GetComponent<RoundedRawImage>());
            LayoutRebuilder.ForceRebuildLayoutImmediate(txt_chatLeft.GetComponent<RectTransform>());
            txt_chatLeft.DORotate(new Vector3(0f, 0f, 0f), 0.1f).OnComplete(() =>
            {
                LayoutRebuilder.ForceRebuildLayoutImmediate(txt_chatLeft.GetComponent<RectTransform>());
            });
        }

        txt_chatLeft.gameObject.SetActive(true);
        // Appended with no sibling index, so it lands below the history that SetMessages built
        // top-down.
        txt_chatLeft.SetParent(this.transform_Content, false);
        this.transform_Content.transform.DORotate(new Vector3(0f, 0f, 0f), 0.1f).OnComplete(() =>
        {
            LayoutRebuilder.ForceRebuildLayoutImmediate(transform_Content.GetComponent<RectTransform>());
        });
        this.layout_Auto.transform.DORotate(new Vector3(0f, 0f, 0f), 0.1f).OnComplete(() =>
        {
            LayoutRebuilder.ForceRebuildLayoutImmediate(layout_Auto.GetComponent<RectTransform>());
        });
        // Unlike SetMessages, every new message resets the scrollbar to 0, whatever page has been
        // loaded.
        DOTween.To(() => transform_Scrollbart.value = 0f, (v) => transform_Scrollbart.value = v, 0, 0.5f)
            .SetEase(Ease.InElastic);
    }

    /// <summary>
    /// These lifecycle overrides only defer to the base window.
    /// </summary>
    public override void Destroy()
    {
        base.Destroy();
    }

    public override void Close()
    {
        base.Close();
    }

    public override void Update()
    {
        base.Update();
    }

    #endregion
}
