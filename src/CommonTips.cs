/*
 * Shows popups in the UI hierarchy: a Tip dialog with one or two buttons, and short LineTips
 * messages that grow, stay about two seconds, then shrink and destroy themselves. Both kinds load
 * their prefab with the loader path set to "main", then switch the path back to the game's path
 * unless gameid is 0 or 255. Dialogs follow a fixed order: InitTips places the Tip under the last
 * child of UIRoot/Bottom, InitBinding finds its parts, and the caller sets the text and buttons. A
 * click goes through SetHind, which runs the matching callback from the stored Tipdata, removes
 * all button handlers and destroys the dialog. State is held in static fields, so only one dialog
 * and one line tip are tracked at a time.
 */
using UnityEngine;
using UnityEngine.UI;
using DG;
using DG.Tweening;
using ResourceMgr = BDFramework.ResourceMgr;

public class CommonTips
{
    /// <summary>
    /// Label of the current dialog; SetHind destroys the dialog through this label's parent object.
    /// </summary>
    static Text NoticeText;
    //确定取消按钮
    static Transform AcceptAndCancleBtn;
    //唯一确定按钮
    static UIMessageButton Alonesure; 
    static UIMessageButton SureBtn;
    static UIMessageButton close;
    static UIMessageButton CanCleBtn;
    /// <summary>
    /// 层级结构中的节点
    /// </summary>
    static Transform Parent;
    /// <summary>
    /// Parent of the current line tip: "Top", or the last child of UIRoot/Bottom.
    /// </summary>
    static Transform Parent2;
    /// <summary>
    /// 提示图
    /// </summary>
    public static Transform Tips;
    /// <summary>
    /// 提示数据
    /// </summary>
    static Tipdata _tipdata;
    /// <summary>
    /// 游戏id
    /// </summary>
    public static int gameid;
    /// <summary>
    /// 控件方法
    /// </summary>
    private static void SetFalse(Transform tra)
    {
        // Only acts on an object that is active in the hierarchy; an object already hidden, or
        // under a hidden parent, is left as it is.
        if (tra.gameObject.activeInHierarchy)
        {
            tra.gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// 绑定目标控件
    /// </summary>
    static void InitBinding()
    {
        // Takes the parent's last child as the dialog, so InitTips must run first and leave the
        // Tip as that last child.
        Transform child = Parent.GetChild(Parent.childCount - 1);

        NoticeText = child.Find("Text").GetComponent<Text>();
        AcceptAndCancleBtn = child.Find("CancelandSure");
        Alonesure = child.Find("sure").GetComponent<UIMessageButton>();
        SetFalse(Alonesure.transform);
        // Both button groups start hidden; each Init method then turns on only the buttons it
        // uses.
        SetFalse(AcceptAndCancleBtn);
        SureBtn = AcceptAndCancleBtn.Find("sure").GetComponent<UIMessageButton>();
        CanCleBtn = AcceptAndCancleBtn.Find("cancel").GetComponent<UIMessageButton>();
        close = child.Find("bg/close").GetComponent<UIMessageButton>();
    }

    static void InitTips()
    {
        // The dialog goes under the last child of UIRoot/Bottom.
        Parent = GameObject.Find("UIRoot/Bottom").transform.GetChild(GameObject.Find("UIRoot/Bottom").transform.childCount - 1);

        // Only one Tip(Clone) is kept per parent. When one exists it is hidden, reused and
        // assigned back to Tips.
        if (Parent.Find("Tip(Clone)") == null)
        {
            // The prefab is loaded from the "main" path, and the path is switched back afterwards
            // so later game loads still resolve.
            BDFramework.ResourceMgr.BResources.SetResLoderPath("main");
            Tips = GameObject.Instantiate(BDFramework.ResourceMgr.BResources.Load<GameObject>("Tips", "Tip")).transform;

            // Ids 0 and 255 mean there is no game path to return to; ShowLineTips(string, bool)
            // passes 255 for this reason.
            if (gameid != 0 && gameid != 255)
            {
                BDFramework.ResourceMgr.BResources.SetResLoderPath(DownLoadDll.ToPath(gameid));
            }
            Tips.gameObject.SetActive(false);
        }
        else
        {
            Tips = Parent.Find("Tip(Clone)");
            Tips.gameObject.SetActive(false);
        }

        // With false as the second argument, the Tip keeps its prefab local position and scale
        // under the new parent.
        Tips.SetParent(Parent, false);


    }
    static GameObject InitLineTip(bool needTop = false)
    {
        // needTop puts the tip under the "Top" object; otherwise it goes under the last child of
        // UIRoot/Bottom, the same place as the dialog.
        Parent2 = needTop ? GameObject.Find("Top").transform : GameObject.Find("UIRoot/Bottom").transform.GetChild(GameObject.Find("UIRoot/Bottom").transform.childCount - 1);;


        var _t = Parent2.Find("LineTips(Clone)");
        if (_t)
        {
            // Killing the old tip's tweens first stops its pending OnComplete callbacks, so they
            // never touch the object destroyed here. Only one line tip stays under each parent.
            _t.DOKill();
            GameObject.Destroy(_t.gameObject);
        }
            
        
        // Tips now points to the line tip, so HideTips and the position helpers act on whichever
        // popup was made last.
        BDFramework.ResourceMgr.BResources.SetResLoderPath("main");
        Tips = GameObject.Instantiate(BDFramework.ResourceMgr.BResources.Load<GameObject>("Tips", "LineTips")).transform;

        if (gameid != 0 && gameid != 255)
        {
            BDFramework.ResourceMgr.BResources.SetResLoderPath(DownLoadDll.ToPath(gameid));
        }

        Tips.gameObject.SetActive(false);
        Tips.SetParent(Parent2, false);

        return Tips.gameObject;
    }
    /// <summary>
    /// 提示
    /// </summary>
    /// <param name="tiptext"></param>
    public static void ShowLineTips(string tiptext,bool needTop = false)
    {
        // Both paths use game id 255, so the loader path stays on "main" after loading.
        if (needTop)
        {
            ShowTopLineTips(tiptext, 255);
            return;
        }
        ShowLineTips(tiptext, 255);
    }
    public static void ShowLineTips(string tiptext, int GameID)
    {

        gameid = GameID;
        var _ref = InitLineTip(false);


        // The message goes into the first Text found under the tip's first child.
        _ref.transform.GetChild(0).GetComponentInChildren<Text>().text = tiptext;

        // The layout is rebuilt now so the background fits the new text before the tip is shown.
        LayoutRebuilder.ForceRebuildLayoutImmediate(_ref.GetComponent<RectTransform>());

        Tips.gameObject.SetActive(true);

        // Timeline: the tip grows from 0.3 to 1 in 0.3 s. The move to its own position lasts 2 s
        // and only serves as a wait. The tip then shrinks for 0.3 s and is destroyed, so it is
        // gone about 2.3 s after the call.
        _ref.transform.localScale = new Vector3(0.3f, 0.3f, 0.0f);
        _ref.transform.DOScale(new Vector3(1f, 1f, 0.0f), 0.3f);

        _ref.transform.DOLocalMove(_ref.transform.localPosition, 2f).OnComplete(() =>
        {
            _ref.transform.DOScale(new Vector3(0.3f, 0.3f, 0.0f), 0.3f).OnComplete(() =>
            {
                GameObject.Destroy(_ref);
            });
        });
    }
    public static void ShowTopLineTips(string tiptext, int GameID)
    {

        gameid = GameID;
        var _ref = InitLineTip(true);

        // Same steps as ShowLineTips(string, int), with the tip under "Top".
        _ref.transform.GetChild(0).GetComponentInChildren<Text>().text = tiptext;

        LayoutRebuilder.ForceRebuildLayoutImmediate(_ref.GetComponent<RectTransform>());

        Tips.gameObject.SetActive(true);

        _ref.transform.localScale = new Vector3(0.3f, 0.3f, 0.0f);
        _ref.transform.DOScale(new Vector3(1f, 1f, 0.0f), 0.3f);

        _ref.transform.DOLocalMove(_ref.transform.localPosition, 2f).OnComplete(() =>
        {
            _ref.transform.DOScale(new Vector3(0.3f, 0.3f, 0.0f), 0.3f).OnComplete(() =>
            {
                GameObject.Destroy(_ref);
            });
        });
    }

    /// <summary>
    /// 用于单按钮提示
    /// </summary>
    /// <param name="tipdata"></param>
    public void InitShowNo(Tipdata tipdata)
    {
        _tipdata = tipdata;
        gameid = tipdata.GameID;

        InitTips();

        InitBinding();


        NoticeText.text = tipdata.text;

        Tips.gameObject.SetActive(true);

        // Only the close button gets a handler; the sure buttons stay hidden as InitBinding left
        // them.
        ClickOn(close, "close");
        // With Timer > 0, the dialog hides itself after Timer seconds. For example, Timer 3 hides
        // it after 3 s. It is hidden, not destroyed, and its handlers stay attached.
        if (tipdata.Timer > 0)
        {
            // The local copy keeps the timer tied to this dialog even if Tips is later pointed at
            // another popup.
            Transform popup = Tips;
            popup.DOMove(popup.position, tipdata.Timer).OnComplete(() =>
            {
                popup.gameObject.SetActive(false);
            });
            return;
        }

    }


    /// <summary>
    /// 用于两个按钮提示
    /// </summary>
    /// <param name="tipdata"></param>
    public static void InitShowCancleAndSure(Tipdata tipdata)
    {
        _tipdata = tipdata;
        gameid = tipdata.GameID;
        InitTips();

        InitBinding();

        // The text is moved up 50 units to make room for the button row below it.
        NoticeText.transform.localPosition = new Vector3(0f, 50f, 0f);

        NoticeText.text = tipdata.text;

        AcceptAndCancleBtn.gameObject.SetActive(true);
        // The close button is hidden, so the user must choose sure or cancel.
        close.gameObject.SetActive(false);
        Alonesure.gameObject.SetActive(false);
        Tips.gameObject.SetActive(true);

        ClickOn(SureBtn, "SureBtn");
        ClickOn(CanCleBtn, "CanCleBtn");

    }
    /// <summary>
    /// 用于唯一按钮提示
    /// </summary>
    /// <param name="tipdata"></param>
    public static void InitShowSure(Tipdata tipdata)
    {
        _tipdata = tipdata;
        gameid = tipdata.GameID;
        InitTips();

        InitBinding();

        NoticeText.transform.localPosition = new Vector3(0f, 50f, 0f);
        NoticeText.text = tipdata.text;
        AcceptAndCancleBtn.gameObject.SetActive(false);
        Alonesure.gameObject.SetActive(true);
        Tips.gameObject.SetActive(true);

        // Both close and the single sure button are active, and each runs its own callback.
        ClickOn(close, "close");
        ClickOn(Alonesure, "Alonesure");


    }
    /// <summary>
    /// 对按钮的监听的设置
    /// </summary>
    /// <param name="UB"></param>
    /// <param name="BtnName"></param>
    public static void ClickOn(UIMessageButton UB, string BtnName)
    {
        // The button name is passed back to SetHind as the message, and SetHind uses it to choose
        // the callback.
        UB.AddClickEvent(SetHind, BtnName);
    }
    public static void ClickAf()
    {
        // This uses all four button fields, so InitBinding must have run first.
        Alonesure.RemoveClickEvents();
        close.RemoveClickEvents();
        SureBtn.RemoveClickEvents();
        CanCleBtn.RemoveClickEvents();
    }

    /// <summary>
    /// 对关闭进行设置
    /// </summary>
    public static void SetHind(object _Mes)
    {
        // The message is matched against the four names given to ClickOn; any other message runs
        // no callback, but the dialog is still removed below.
        if (_Mes.ToString() == "close")
        {
            _tipdata.action_close?.Invoke();
        }
        if (_Mes.ToString() == "CanCleBtn")
        {
            _tipdata.action_cancle?.Invoke();
        }
        if (_Mes.ToString() == "SureBtn")
        {
            _tipdata.action_sure?.Invoke();
        }
        if (_Mes.ToString() == "Alonesure")
        {
            _tipdata.action_alonesure?.Invoke();
        }

        // Handlers are removed before the dialog is destroyed, so the next dialog's buttons start
        // with no leftover handlers.
        ClickAf();

        // The label's parent is the Tip instance, so the whole dialog is destroyed, and the next
        // InitTips call makes a new one.
        GameObject.Destroy(NoticeText.transform.parent.gameObject);


    }

    /// <summary>
    /// 消失提示框
    /// </summary>
    public static void HideTips()
    {
        // Hides whichever popup Tips refers to last, a dialog or a line tip.
        if (Tips != null)
        {
            Tips.gameObject.SetActive(false);
        }
    }
    //对tips父物体的设置
    public static void SetTipParentTop()
    {
        if (Tips != null)
        {
            // Assigning parent keeps the world position, so scale and local position are set right
            // after to fixed values under "Top".
            Tips.transform.parent = GameObject.Find("Top").transform;
            Tips.transform.localScale = Vector3.one;
            Tips.transform.localPosition = new Vector3(-320f, -250f, -500f);
        }
    }
    /// <summary>
    /// 设置正常提示框位置
    /// </summary>
    public static void SetTipLocationTransform()
    {
        if (Tips != null)
        {
            // Centres the tip in x and y and keeps the same z of -500 that SetTipParentTop uses.
            Tips.transform.localPosition = new Vector3(0f, 0f, -500f);
        }
    }

}
