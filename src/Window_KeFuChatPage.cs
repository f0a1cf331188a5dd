/*
 * Drives a two-tab window, the KeFu chat room and the TongZhi notices, sliding FunContent between
 * them. Init tints the UI, resets IndexPage and requests page 1 of chat history over
 * ConnecteManager. Responses arrive through GetMessage and GetTongZhi, which
 * ScreenView_KeFuChatPage calls via the static _thisPage, and SendMessage appends a single message
 * at the bottom. Older pages are prepended above the existing bubbles together with a LoadMore
 * button. NetMessage.chatRoomMessageKey holds the last loaded page and its member list, which
 * supplies head icons. Layout rebuilds are deferred with 0.1 s tweens to zero rotation that act
 * only as timers.
 */
using System.Collections.Generic;
using System.Linq;
using BDFramework.UI;
using DG.Tweening;
using LitJson;
using UnityEngine;
using UnityEngine.UI;

[UI(20, "Windows/KeFuChatPage")]
public class Window_KeFuChatPage : AWindow
{
    [TransformPath("StatusBar")]
    public RawImage StatusBar;

    [TransformPath("TitleBar")]
    public RawImage TitleBar;

    [TransformPath("TitleBar/back")]
    public UIMessageButton btn_back;

    [TransformPath("KeFu")]
    public UIMessageButton btn_KeFu;

    [TransformPath("TongZhi")]
    public UIMessageButton btn_TongZhi;

    [TransformPath("FunContent")]
    public RawImage FunContent;

    /// <summary>
    /// Template for the user's own bubbles, with the text at child(0).child(0) and the head image
    /// at child(1).
    /// </summary>
    [TransformPath("FunContent/ScrollViewKeFu/Viewport/mine")]
    public Transform transform_my;

    [TransformPath("FunContent/ScrollViewKeFu/Viewport/Content")]
    public Transform transform_Content;

    [TransformPath("FunContent/ScrollViewKeFu/Scrollbar")]
    public Scrollbar transform_Scrollbart;

    /// <summary>
    /// Template for other senders' bubbles, mirrored: the head image is at child(0) and the text at
    /// child(1).child(0).
    /// </summary>
    [TransformPath("FunContent/ScrollViewKeFu/Viewport/other")]
    public Transform transform_other;

    /// <summary>
    /// Template for the button that loads the next older page. It is cloned and placed above the
    /// oldest bubbles shown.
    /// </summary>
    [TransformPath("FunContent/ScrollViewKeFu/Viewport/LoadMore")]
    public Transform transform_LoadMore;

    [TransformPath("FunContent/Auto")]
    public VerticalLayoutGroup layout_Auto;

    [TransformPath("FunContent/Auto/SendMsg/Send")]
    public UIMessageButton btn_Send;

    [TransformPath("FunContent/Auto/SendMsg/InputField")]
    public InputField txt_Xiaoxi;

    [TransformPath("FunContent/ScrollViewTongZhi/Viewport/Content")]
    public Transform transform_TZ_Content;

    /// <summary>
    /// Template for one notice row, whose text sits at child 0.
    /// </summary>
    [TransformPath("FunContent/ScrollViewTongZhi/Viewport/Item")]
    public Transform transform_TZ_Item;

    //类别
    private string Plate = PlateEnumCode.KeFu.ToString();
    //分类颜色
    private Color skinColor;
    //第一次
    private bool IsFirst = true;

    /// <summary>
    /// Set in Init, and the screen's bound network handlers reach this window only through it.
    /// </summary>
    public static Window_KeFuChatPage _thisPage;
    /// <summary>
    /// Static page counter shared with the LoadMore handler. Init resets it to 1, each LoadMore
    /// click increments it before requesting that page, and GetMessage compares it with allPage to
    /// decide whether another LoadMore is needed.
    /// </summary>
    public static int IndexPage;
    public Window_KeFuChatPage(string path) : base(path)
    {

    }

    public override void Init()
    {
        base.Init();
        //加载第一页
        IndexPage = 1;
        _thisPage = this;
        //获取颜色
        skinColor = CommonUtil.HexToColor(PlayerPrefs.GetString("SkinColor", "e81123"));
        StatusBar.color = skinColor;
        TitleBar.color = skinColor;
        // The KeFu tab starts selected, so its title and pointer take the skin color. The TongZhi
        // pointer is tinted now so it already matches when that tab is chosen.
        btn_KeFu.transform.Find("title").GetComponent<Text>().color = skinColor;
        btn_KeFu.transform.Find("pointer").GetComponent<Image>().color = skinColor;
        btn_TongZhi.transform.Find("pointer").GetComponent<Image>().color = skinColor;
        btn_Send.GetComponent<RoundedRawImage>().color = skinColor;
        btn_back.AddClickEvent(() =>
        {
            CommonUtil.BackPage();
        });
        btn_KeFu.AddClickEvent(ClickKeFu, null);
        btn_TongZhi.AddClickEvent(ClickTongZhi, null);
        //获取聊天室消息
        ConnecteManager.instance.OnOperationRequest((int)OperationCode.SendMessageCode, (int)SendMessageTypeCode.GetMessage, new Dictionary<int, object>
        {
            {(int)ParameterCode.Key, BDFramework.Mgr.ManagerBase<BDFramework.Net.NetMessageProcessing, BDFramework.Mgr.NETAttribute>.instance.GetChatRoomKey(1)},//Key值
            {(int)ParameterCode.UserId, UserData.instance.UserId},//用户id
            {(int)ParameterCode.PageIndex, 1},//页码
            {4, Plate },
        });
        // Empty input only shows a prompt. Otherwise the text is sent with the user id, the chat
        // room key and the current Plate, so after switching to TongZhi the Plate sent is Notice.
        // The input is not cleared here; SendMessage clears it when a message from this user
        // arrives.
        btn_Send.AddClickEvent(() =>
        {
            if (string.IsNullOrEmpty(txt_Xiaoxi.text))
            {
                CommonUtil.Toast("请输入要发送的内容");
            }
            else
            {
                ConnecteManager.instance.OnOperationRequest((int)OperationCode.SendMessageCode, (int)SendMessageTypeCode.SendMessage, new Dictionary<int, object>
                {
                    {(int)ParameterCode.UserId, UserData.instance.UserId},//用户id
                    {(int)ParameterCode.Key, BDFramework.Mgr.ManagerBase<BDFramework.Net.NetMessageProcessing, BDFramework.Mgr.NETAttribute>.instance.GetChatRoomKey(1)},//Key值
                    {(int)ParameterCode.Message, txt_Xiaoxi.text},//聊天信息
                    {4, Plate },
                    {5, 0 },
                });
            }
            // On every click, sent or not, the input area's layout is rebuilt when a 0.1 s tween
            // to zero rotation completes, so the rebuild runs later rather than in this frame.
            layout_Auto.transform.DORotate(new Vector3(0, 0, 0), 0.1f).OnComplete(() =>
            {
                LayoutRebuilder.ForceRebuildLayoutImmediate(layout_Auto.GetComponent<RectTransform>());
            });
        });
        // The same deferred rebuild runs once when the window opens, and again whenever editing of
        // the input field ends.
        layout_Auto.transform.DORotate(new Vector3(0, 0, 0), 0.1f).OnComplete(() =>
        {
            LayoutRebuilder.ForceRebuildLayoutImmediate(layout_Auto.GetComponent<RectTransform>());
        });
        txt_Xiaoxi.onEndEdit.AddListener((value) =>
        {
            Debug.LogError("借宿编辑");
            layout_Auto.transform.DORotate(new Vector3(0, 0, 0), 0.1f).OnComplete(() =>
            {
                LayoutRebuilder.ForceRebuildLayoutImmediate(layout_Auto.GetComponent<RectTransform>());
            });
        });
    }

    #region 服务器推送的事件

    /// <summary>
    /// 获取聊天室消息
    /// </summary>
    /// <param name="chatRoomMessageKey"></param>
    internal void GetMessage(ChatRoomMessageKey chatRoomMessageKey)
    {
        // The page is stored before any bubbles are built, so this loop and later SendMessage
        // calls look up sender head icons in its member list. Each new page replaces the previous
        // one.
        NetMessage.chatRoomMessageKey = chatRoomMessageKey;
        // Messages are taken newest first and each one is inserted at sibling 0, so the list ends
        // up oldest at the top. For send times 3, 2, 1 the Content order becomes 1, 2, 3, placed
        // above any page already shown.
        foreach (ChatRoomMessage item in chatRoomMessageKey.chatRoomMessages.OrderByDescending(n => n.SendTime))
        {
            if (item.Sender == UserData.instance.UserId)
            {
                Transform tf_item = GameObject.Instantiate(transform_my);
                Text txt = tf_item.GetChild(0).GetChild(0).GetComponent<Text>();
                // Text longer than 14 characters gets a fixed width of 450 and loses horizontal
                // fitting so it wraps. A 20-character message wraps inside 450, while a
                // 10-character one stays sized to its text.
                if (item.Message.Length > 14)
                {
                    txt.GetComponent<RectTransform>().sizeDelta = new Vector2(450, 0);
                    txt.GetComponent<ContentSizeFitter>().horizontalFit = ContentSizeFitter.FitMode.Unconstrained;

                }
                txt.text = item.Message;
                CommonUtil.ShowHead(UserData.instance.HeadIcon, UserData.instance.UserId.ToString(), tf_item.GetChild(1).GetComponent<RoundedRawImage>());
                // The bubble is rebuilt before it is parented so its size already matches its text
                // when it joins Content.
                LayoutRebuilder.ForceRebuildLayoutImmediate(tf_item.GetComponent<RectTransform>());
                tf_item.gameObject.SetActive(true);
                tf_item.SetParent(transform_Content, false);
                tf_item.SetSiblingIndex(0);
            }
            else
            {
                // Bubbles from other senders follow the same steps with the mirrored template, so
                // the text and head child indices are swapped.
                Transform tf_item = GameObject.Instantiate(transform_other);
                Text txt = tf_item.GetChild(1).GetChild(0).GetComponent<Text>();
                if (item.Message.Length > 14)
                {
                    txt.GetComponent<RectTransform>().sizeDelta = new Vector2(450, 0);
                    txt.GetComponent<ContentSizeFitter>().horizontalFit = ContentSizeFitter.FitMode.Unconstrained;

                }
                txt.text = item.Message;
                // A sender not in Mambers gets no head icon.
                CommonUtil.ShowHead(NetMessage.chatRoomMessageKey.Mambers.Find(n => n.UserId == item.Sender)?.HeadIcon, item.Sender.ToString(), tf_item.GetChild(0).GetComponent<RoundedRawImage>());
                LayoutRebuilder.ForceRebuildLayoutImmediate(tf_item.GetComponent<RectTransform>());
                tf_item.gameObject.SetActive(true);
                tf_item.SetParent(transform_Content, false);
                tf_item.SetSiblingIndex(0);

            }
        }
        // A LoadMore button is added only while pages remain. With allPage 3, pages 1 and 2 each
        // get one and page 3 does not. It is placed at sibling 0, above the messages just
        // inserted.
        if (IndexPage < chatRoomMessageKey.allPage)
        {
            Transform Load = GameObject.Instantiate(transform_LoadMore);
            Load.GetComponent<UIMessageButton>().AddClickEvent(() =>
            {
                // The button removes itself, and IndexPage is incremented before the request so
                // the next page is asked for. The response adds a fresh button if more pages
                // remain.
                GameObject.Destroy(Load.gameObject);
                IndexPage++;
                ConnecteManager.instance.OnOperationRequest((int)OperationCode.SendMessageCode, (int)SendMessageTypeCode.GetMessage, new Dictionary<int, object>
                {
                    {(int)ParameterCode.Key, BDFramework.Mgr.ManagerBase<BDFramework.Net.NetMessageProcessing, BDFramework.Mgr.NETAttribute>.instance.GetChatRoomKey(1)},//Key值
                    {(int)ParameterCode.UserId, UserData.instance.UserId},//用户id
                    {(int)ParameterCode.PageIndex, IndexPage},//页码
                    {4, Plate },
                });
            });
            Load.gameObject.SetActive(true);
            Load.SetParent(transform_Content, false);
            Load.SetSiblingIndex(0);
        }
        // Content is rebuilt 0.1 s later, after all the new children have been parented.
        transform_Content.DORotate(new Vector3(0, 0, 0), 0.1f).OnComplete(() =>
        {
            LayoutRebuilder.ForceRebuildLayoutImmediate(transform_Content.GetComponent<RectTransform>());
        });
        // The getter writes 0 to the scrollbar and the tween also ends at 0, so this holds the
        // scrollbar value at 0 for 0.5 s rather than animating it.
        DOTween.To(() => transform_Scrollbart.value = 0, v => transform_Scrollbart.value = v, 0, 0.5f).SetEase(Ease.InElastic);
    }

    internal void GetTongZhi(ChatRoomMessageKey chatRoomMessageKey)
    {
        // Notices are appended in the order received, after any already shown, each as a clone of
        // the notice template.
        foreach (var item in chatRoomMessageKey.chatRoomMessages)
        {
            Transform tf_item = GameObject.Instantiate(transform_TZ_Item);
            tf_item.GetChild(0).GetComponent<Text>().text = item.Message;
            tf_item.gameObject.SetActive(true);
            tf_item.SetParent(transform_TZ_Content, false);
        }
    }

    #endregion

    private void ClickKeFu(object obj)
    {
        // Returns to the chat tab. Plate switches so later sends carry KeFu, the tab colors swap,
        // and FunContent slides to local x 360 over 0.3 s.
        Plate = PlateEnumCode.KeFu.ToString();
        btn_KeFu.transform.Find("title").GetComponent<Text>().color = skinColor;
        btn_KeFu.transform.Find("pointer").gameObject.SetActive(true);
        btn_TongZhi.transform.Find("title").GetComponent<Text>().color = new Color32(50, 50, 50, 255);
        btn_TongZhi.transform.Find("pointer").gameObject.SetActive(false);
        FunContent.transform.DOLocalMoveX(360, 0.3f);
    }

    private void ClickTongZhi(object obj)
    {
        Plate = PlateEnumCode.Notice.ToString();
        // Notices are requested only on the first switch, because IsFirst stays false afterwards
        // and later switches just slide the panel to local x -360. This request uses Plate itself
        // as the Key instead of the chat room key.
        if (IsFirst)
        {
            IsFirst = false;
            //获取通知消息
            ConnecteManager.instance.OnOperationRequest((int)OperationCode.SendMessageCode, (int)SendMessageTypeCode.GetMessage, new Dictionary<int, object>
            {
                {(int)ParameterCode.Key, Plate},//Key值
                {(int)ParameterCode.UserId, UserData.instance.UserId},//用户id
                {(int)ParameterCode.PageIndex, 1},//页码
                {4, Plate },
            });
        }
        btn_TongZhi.transform.Find("title").GetComponent<Text>().color = skinColor;
        btn_TongZhi.transform.Find("pointer").gameObject.SetActive(true);
        btn_KeFu.transform.Find("title").GetComponent<Text>().color = new Color32(50, 50, 50, 255);
        btn_KeFu.transform.Find("pointer").gameObject.SetActive(false);
        FunContent.transform.DOLocalMoveX(-360, 0.3f);
    }

    /// <summary>
    /// 收到聊天室信息
    /// </summary>
    /// <param name="chatRoomMessage"></param>
    internal void SendMessage(ChatRoomMessage chatRoomMessage)
    {
        // A message from the current user clears the input box and appends the user's own bubble
        // as the last child of Content.
        if (chatRoomMessage.Sender == UserData.instance.UserId)
        {
            txt_Xiaoxi.text = "";
            Transform tf_item = GameObject.Instantiate(transform_my);
            Text txt = tf_item.GetChild(0).GetChild(0).GetComponent<Text>();
            if (chatRoomMessage.Message.Length > 14)
            {
                txt.GetComponent<RectTransform>().sizeDelta = new Vector2(450, 0);
                txt.GetComponent<ContentSizeFitter>().horizontalFit = ContentSizeFitter.FitMode.Unconstrained;
            }
            txt.text = chatRoomMessage.Message;
            CommonUtil.ShowHead(UserData.instance.HeadIcon, UserData.instance.UserId.ToString(), tf_item.GetChild(1).GetComponent<RoundedRawImage>());
            LayoutRebuilder.ForceRebuildLayoutImmediate(tf_item.GetComponent<RectTransform>());
            // The bubble is rebuilt once now and again 0.1 s later, by which time it has been
            // parented under Content.
            tf_item.transform.DORotate(new Vector3(0, 0, 0), 0.1f).OnComplete(() =>
            {
                LayoutRebuilder.ForceRebuildLayoutImmediate(tf_item.GetComponent<RectTransform>());
            });
            tf_item.gameObject.SetActive(true);
            tf_item.SetParent(transform_Content, false);
        }
        else
        {
            //获取聊天室成员
            ConnecteManager.instance.OnOperationRequest((int)OperationCode.SendMessageCode, (int)SendMessageTypeCode.GetMessageMambers, new Dictionary<int, object>
            {
                {(int)ParameterCode.Key, BDFramework.Mgr.ManagerBase<BDFramework.Net.NetMessageProcessing, BDFramework.Mgr.NETAttribute>.instance.GetChatRoomKey(1)},//Key值
                {(int)ParameterCode.UserId, UserData.instance.UserId},//用户id
            });
            // The member list is requested, but this bubble is built straight away. Its head icon
            // therefore comes from whatever member list NetMessage.chatRoomMessageKey already
            // holds, and the null-conditionals pass a null icon when no page or member is known.
            Transform tf_item = GameObject.Instantiate(transform_other);
            Text txt = tf_item.GetChild(1).GetChild(0).GetComponent<Text>();
            if (chatRoomMessage.Message.Length > 14)
            {
                txt.GetComponent<RectTransform>().sizeDelta = new Vector2(450, 0);
                txt.GetComponent<ContentSizeFitter>().horizontalFit = ContentSizeFitter.FitMode.Unconstrained;
            }
            txt.text = chatRoomMessage.Message;
            CommonUtil.ShowHead(NetMessage.chatRoomMessageKey?.Mambers?.Find(n => n.UserId == chatRoomMessage.Sender)?.HeadIcon, chatRoomMessage.Sender.ToString(), tf_item.GetChild(0).GetComponent<RoundedRawImage>());
            LayoutRebuilder.ForceRebuildLayoutImmediate(tf_item.GetComponent<RectTransform>());
            tf_item.transform.DORotate(new Vector3(0, 0, 0), 0.1f).OnComplete(() =>
            {
                LayoutRebuilder.ForceRebuildLayoutImmediate(tf_item.GetComponent<RectTransform>());
            });
            tf_item.gameObject.SetActive(true);
            tf_item.SetParent(transform_Content, false);
        }
        // Content and the input area are both rebuilt after 0.1 s, and the scrollbar is held at 0
        // for 0.3 s as in GetMessage.
        transform_Content.DORotate(new Vector3(0, 0, 0), 0.1f).OnComplete(() =>
        {
            LayoutRebuilder.ForceRebuildLayoutImmediate(transform_Content.GetComponent<RectTransform>());
        });
        layout_Auto.transform.DORotate(new Vector3(0, 0, 0), 0.1f).OnComplete(() =>
        {
            LayoutRebuilder.ForceRebuildLayoutImmediate(layout_Auto.GetComponent<RectTransform>());
        });
        DOTween.To(() => transform_Scrollbart.value = 0, v => transform_Scrollbart.value = v, 0, 0.3f).SetEase(Ease.InElastic);
    }

    /// <summary>
    /// 析构
    /// </summary>
    public override void Destroy()
    {
        // Destroy, Close and Update only call the AWindow base versions.
        base.Destroy();
    }

    /// <summary>
    /// 关闭
    /// </summary>
    public override void Close()
    {
        base.Close();
    }

    /// <summary>
    /// 刷新
    /// </summary>
    public override void Update()
    {
        base.Update();
    }
}
