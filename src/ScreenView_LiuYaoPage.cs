/*
 * Registers a screen view named "LiuYaoPage" around window 52, where six lines are cast one toss
 * at a time, either from the GuiKe button or by shaking the phone. Each toss animates three "qian"
 * sprites, each showing face 0 or 1, and reads their final faces. It then appends one classified
 * line to guaList and to the on-screen list. After the sixth line a JieGua button appears; tapping
 * it posts a purchase check, which may lead to buying with ingots and then to a chart request.
 * Server replies return through the actions bound in ScreenViewCodeBinding, which reach the window
 * through the static _thisPage.
 */
using BDFramework.UI;
using UnityEngine;
using UnityEngine.UI;
using BDFramework.Asset;
using BDFramework.Mgr;
using System.Collections.Generic;
using DG.Tweening;
using System;
using BDFramework.ResourceMgr;
using BDFramework.Mgr;
using Newtonsoft.Json;
using BDFramework.Sql;
/// <summary>
/// 脚本由 --工具自动生成-- 请不要手动修改
/// </summary>
[global::BDFramework.ScreenView.ScreenView("LiuYaoPage",false)]
public class ScreenView_LiuYaoPage : BDFramework.ScreenView.IScreenView
{

    /// <summary>
    /// 名字获取
    /// </summary>
    public string Name
    {
        get;
        private set;
    }
    /// <summary>
    /// 是否有效
    /// </summary>
    public bool IsLoad
    {
        get;
        private set;
    }
    /// <summary>
    /// 开始退出
    /// </summary>
    public void BeginExit()
    {
        IsLoad = false;
        UIManager.instance.UnLoadWindows(52);
    }
    /// <summary>
    /// 初始化
    /// </summary>
    public void BeginInit(bool IsLoadPage = true)
    {
        // IsLoad also gates two of the reply bindings below. Those replies are ignored when the
        // page was initialised without being shown, or after BeginExit.
        IsLoad = IsLoadPage;
        UIManager.instance.LoadWindows(52, true);
        if (IsLoadPage)
        {
            UIManager.instance.ShowWindow(52, true, UILayer.Bottom);
        }
    }
    /// <summary>
    /// 初始化
    /// </summary>
    public void ScreenViewCodeBinding()
    {
        // The plum-blossom page sends the purchase actions too: each page takes them while it is open.
        NetMessage.BlindCode("qg/GetIsBuyDivination", (obj) => { if (IsLoad) Window_LiuYaoPage._thisPage.HandleIsBuyDivination((ApiResult)obj); }, true);
        // Unlike the two IsLoad-gated actions, the chart reply is forwarded whenever it arrives,
        // and this binding passes false rather than true as its last argument.
        NetMessage.BlindCode("qg/GetLiuYaoZhanBuData", (obj) => { Window_LiuYaoPage._thisPage.HandleLiuYaoZhanBuData((ApiResult)obj); }, false);
        NetMessage.BlindCode("qg/UserGouMaiDivination", (obj) => { if (IsLoad) Window_LiuYaoPage._thisPage.HandleUserGouMaiDivination((ApiResult)obj); }, true);
    }
}
[global::BDFramework.UI.UI(52,"Windows/LiuYaoPage")]
public class Window_LiuYaoPage : AWindow 
{
    public Window_LiuYaoPage(string path) : base(path) {}
    [global::BDFramework.UI.TransformPath("StatusBar")]
    public RawImage StatusBar;
    [global::BDFramework.UI.TransformPath("TitleBar")]
    public RawImage TitleBar;
    [global::BDFramework.UI.TransformPath("TitleBar/title")]
    public Text text_title;
    [global::BDFramework.UI.TransformPath("TitleBar/back")]
    public UIMessageButton btn_back;
    [global::BDFramework.UI.TransformPath("GuiKe")]
    public UIMessageButton btn_GuiKe;
    [global::BDFramework.UI.TransformPath("Music")]
    public Toggle Music;
    [global::BDFramework.UI.TransformPath("GuaBang/Gua")]
    public Transform gua_content;
    [global::BDFramework.UI.TransformPath("GuaBang/item")]
    public Transform gua_item;
    /// <summary>
    /// Labels for the six lines in casting order. setGua indexes this array with index, so only six
    /// lines can be labelled.
    /// </summary>
    public string[] guaNum = new string[]
    {
        "初爻",
        "二爻",
        "三爻",
        "四爻",
        "五爻",
        "上爻"
    };
    /// <summary>
    /// Index of the last line cast. It is -1 before any toss and is incremented first in setGua, so
    /// the first line uses 0 and the sixth uses 5.
    /// </summary>
    int index = -1;
    //0 少阴 1 少阳 2 老阴 3 老阳
    public List<int> guaList = new List<int>();
    /// <summary>
    /// Cleared while a toss animates, so a shake cannot start a second toss. It is restored only
    /// while fewer than six lines are cast.
    /// </summary>
    bool shakeFlag = true;
    /// <summary>
    /// UI初始化
    /// </summary>
    public override void Init()
    {
        // Set before anything else so the reply actions bound by the screen view can reach this
        // window through the static field.
        _thisPage = this;
        base.Init();
        StatusBar.color = CommonUtil.HexToColor(PlayerPrefs.GetString("SkinColor", "e81123"));
        TitleBar.color = CommonUtil.HexToColor(PlayerPrefs.GetString("SkinColor", "e81123"));
        //-------Button-------
        btn_back.AddClickEvent(() => { CommonUtil.BackPage(); });
        text_title.text = "您现在占卜的是：" + UserData.instance.ZhanBuType;

        btn_GuiKe.AddClickEvent(qianAnimation, null);
        // A shake reuses the same toss as the button, passing null as the message, but only while
        // shakeFlag is set.
        Transform.GetComponent<ShakePhone>().ShakeAction = () =>
        {
            if (shakeFlag)
            {
                qianAnimation(null);
            }
        };

    }
    GameObject YaoGua;
    /// <summary>
    /// Runs one toss. The three children of the YaoGua prefab start in turn, after first rotations
    /// of 0.5, 0.58 and 0.65 s. Each then moves, scales and spins two 0.5 s loops while its face
    /// flips. The locals num1 to num3 are captured by the callbacks, so setGua reads the faces last
    /// shown. Only the third piece, which starts last, records the line when it completes.
    /// </summary>
    void qianAnimation(object _Message)
    {
        shakeFlag = false;
        btn_GuiKe.enabled = false;
        int num1 = 0;
        int num2 = 0;
        int num3 = 0;
        float timer1 = 0.5f;
        float timer2 = 0.5f;
        float timer3 = 0.5f;
        float nextTimer1 = 0;
        float nextTimer2 = 0;
        float nextTimer3 = 0;
        // The button rocks between +30 and -30 degrees around Y in four 0.2 s steps and ends at 0.
        // This runs independently of the tossing pieces.
        btn_GuiKe.transform.DOLocalRotate(new Vector3(0, 30, 0), 0.2f).OnComplete(() =>
        {
            btn_GuiKe.transform.DOLocalRotate(new Vector3(0, -30, 0), 0.2f).OnComplete(() =>
            {
                btn_GuiKe.transform.DOLocalRotate(new Vector3(0, 30, 0), 0.2f).OnComplete(() =>
                {
                    btn_GuiKe.transform.DOLocalRotate(new Vector3(0, 0, 0), 0.2f);
                });
            });
        });
        if (Music.isOn) {
            SoundManger.instance.PlaySound_yinxiao("Music", "yg");
        }
        if (YaoGua != null)
        {
            GameObject.Destroy(YaoGua);
        }
        YaoGua = GameObject.Instantiate(BResources.Load<GameObject>("PrefabCommon", "YaoGua"));
        YaoGua.transform.SetParent(Transform, false);
        // Sibling index 3 draws the pieces above the window's first three children and below any
        // later ones.
        YaoGua.transform.SetSiblingIndex(3);
        Transform qian1 = YaoGua.transform.GetChild(0);
        qian1.DOLocalRotate(new Vector3(0, 0, 0), 0.5f).OnComplete(() =>
        {
            // Next(1, 20) returns 1 to 19, so the remainder is 0 or 1. For example, 7 gives 1 and
            // 12 gives 0, and the sprite name becomes gx_qb_1 or gx_qb_0.
            num1 = new System.Random().Next(1, 20) % 2;
            qian1.GetComponent<Image>().sprite = BResources.LoadSprite("PicQswg", "gx_qb_"+ num1);
            qian1.DOLocalMove(new Vector3(-130, -230, 0), 1);
            qian1.DOScale(new Vector3(1f, 1f, 0), 1);
            qian1.DOLocalRotate(new Vector3(360, 0, 0), 0.5f, RotateMode.FastBeyond360).SetLoops(2).SetEase(Ease.Linear).OnUpdate(() => {
                // nextTimer starts at 0, so the first update flips the face at once. Later flips
                // wait at least 0.5 s, so over the 1 s spin the face changes a few times, and the
                // last value shown is the one kept.
                if (Time.time > nextTimer1)
                {
                    nextTimer1 = Time.time + timer1;
                    num1 = num1 == 0 ? 1 : 0;
                    qian1.GetComponent<Image>().sprite = BResources.LoadSprite("PicQswg", "gx_qb_" + num1);
                }
            });
        });
        Transform qian2 = YaoGua.transform.GetChild(1);
        qian2.DOLocalRotate(new Vector3(0, 0, 0), 0.58f).OnComplete(() =>
        {
            num2 = new System.Random().Next(1, 20) % 2;
            qian2.GetComponent<Image>().sprite = BResources.LoadSprite("PicQswg", "gx_qb_" + num2);
            qian2.DOLocalMove(new Vector3(0, -230, 0), 1);
            qian2.DOScale(new Vector3(1f, 1f, 0), 1);
            qian2.DOLocalRotate(new Vector3(360, 0, 0), 0.5f, RotateMode.FastBeyond360).SetLoops(2).SetEase(Ease.Linear).OnUpdate(() => {
                if (Time.time > nextTimer2)
                {
                    nextTimer2 = Time.time + timer2;
                    num2 = num2 == 0 ? 1 : 0;
                    qian2.GetComponent<Image>().sprite = BResources.LoadSprite("PicQswg", "gx_qb_" + num2);
                }
            });
        });
        Transform qian3 = YaoGua.transform.GetChild(2);
        qian3.DOLocalRotate(new Vector3(0, 0, 0), 0.65f).OnComplete(() =>
        {
            num3 = new System.Random().Next(1, 20) % 2;
            qian3.GetComponent<Image>().sprite = BResources.LoadSprite("PicQswg", "gx_qb_" + num3);
            qian3.DOLocalMove(new Vector3(130, -230, 0), 1);
            qian3.DOScale(new Vector3(1f, 1f, 0), 1);
            qian3.DOLocalRotate(new Vector3(360, 0, 0), 0.5f, RotateMode.FastBeyond360).SetLoops(2).SetEase(Ease.Linear).OnUpdate(() => {
                if (Time.time > nextTimer3)
                {
                    nextTimer3 = Time.time + timer3;
                    num3 = num3 == 0 ? 1 : 0;
                    qian3.GetComponent<Image>().sprite = BResources.LoadSprite("PicQswg", "gx_qb_" + num3);
                }
            }).OnComplete(() =>
            {
                setGua(num1,num2,num3);
                // index is 0 to 4 after each of the first five lines, so the toss controls are
                // re-enabled. After the sixth line index is 5, and the JieGua button appears
                // instead while tossing stays disabled.
                if (index < 5)
                {
                    shakeFlag = true;
                    btn_GuiKe.enabled = true;
                }
                else
                {
                    GameObject gameObject = GameObject.Instantiate(BResources.Load<GameObject>("PrefabCommon", "JieGua"));
                    gameObject.transform.SetParent(Transform, false);
                    gameObject.transform.DOScale(new Vector3(1, 1, 0), 2);
                    gameObject.GetComponent<UIMessageButton>().AddClickEvent(() =>
                    {
                        GetIsBuyDivination();
                    });

                }
            });
        });
    }
    /// <summary>
    /// Adds one row at sibling index 0, so the newest line is listed first, and classifies the
    /// three faces by how many are 1. Two ones give 少阴 (0), one gives 少阳 (1), none gives 老阴 (2) and
    /// three give 老阳 (3). The four tests cover all eight combinations and exclude each other, so
    /// exactly one code is appended. For example, faces 1, 0, 1 add 0.
    /// </summary>
    private void setGua(int num1,int num2,int num3)
    {
        index++;
        GameObject go = GameObject.Instantiate(gua_item).gameObject;
        go.SetActive(true);
        go.transform.SetParent(gua_content, false);
        go.transform.SetSiblingIndex(0);
        go.transform.Find("Text1").GetComponent<Text>().text = guaNum[index];
        if (num1 == 1 && num2 == 1 && num3 == 0 || num1 == 1 && num2 == 0 && num3 == 1 || num1 == 0 && num2 == 1 && num3 == 1)
        {
            go.transform.Find("Text2").GetComponent<Text>().text = "少阴";
            go.transform.Find("Image").GetComponent<Image>().sprite = BResources.LoadSprite("PicQswg", "gx_syin");
            guaList.Add(0);
        }
        if(num1 == 0 && num2 == 0 && num3 == 1 || num1 == 0 && num2 == 1 && num3 == 0 || num1 == 1 && num2 == 0 && num3 == 0)
        {
            go.transform.Find("Text2").GetComponent<Text>().text = "少阳";
            go.transform.Find("Image").GetComponent<Image>().sprite = BResources.LoadSprite("PicQswg", "gx_syang");
            guaList.Add(1);
        }
        if (num1 == 0 && num2 == 0 && num3 == 0)
        {
            go.transform.Find("Text2").GetComponent<Text>().text = "老阴";
            go.transform.Find("Image").GetComponent<Image>().sprite = BResources.LoadSprite("PicQswg", "gx_lyin");
            guaList.Add(2);
        }
        if(num1 == 1 && num2 == 1 && num3 == 1)
        {
            go.transform.Find("Text2").GetComponent<Text>().text = "老阳";
            go.transform.Find("Image").GetComponent<Image>().sprite = BResources.LoadSprite("PicQswg", "gx_lyang");
            guaList.Add(3);
        }
    }
    public void GetIsBuyDivination()
    {
        // ZBLX is always sent as 1 here. The reply reaches HandleIsBuyDivination through the
        // screen view's binding.
        string param = string.Format("Uid={0}&ZBLX={1}", UserData.instance.UserId, 1);
        MonoSingleton<HttpHelper>.instance.RequestPost("qg/GetIsBuyDivination", param);
    }
    //判断能否进行占卜
    public void HandleIsBuyDivination(ApiResult data)
    {
        // Code 0 sends the chart request straight away, and code 1 opens the VIP dialog with the
        // server's message. Any other code only shows the message as a toast.
        switch (data.ReturnCode)
        {
            case 0:
                GetLiuYaoZhanBuData();
                break;
            case 1:
                GameObject vipDialog = GameObject.Instantiate(BResources.Load<GameObject>("PrefabCommon", "VipDialog"));
                vipDialog.transform.SetParent(Transform, false);
                vipDialog.transform.Find("BG/Content").GetComponent<Text>().text = data.ReturnMessage;
                // The YuanBao option posts the purchase and closes the dialog. The HuiYuan option
                // opens the HuiYuanOrder page and leaves the dialog in place, and tapping the
                // dialog itself closes it.
                vipDialog.transform.Find("BG/Function/YuanBao").GetComponent<UIMessageButton>().AddClickEvent(() =>
                {
                    UserGouMaiDivination();
                    GameObject.Destroy(vipDialog);
                });
                vipDialog.transform.Find("BG/Function/HuiYuan").GetComponent<UIMessageButton>().AddClickEvent(() =>
                {
                    CommonUtil.NextPage("HuiYuanOrder");

                });
                vipDialog.GetComponent<UIMessageButton>().AddClickEvent(() =>
                {
                    GameObject.Destroy(vipDialog);
                });
                break;
            default:
                CommonUtil.Toast(data.ReturnMessage);
                break;
        }
    }
    private void UserGouMaiDivination()
    {
        // sbType is 1 on Android and 2 on every other platform; zfType is sent as 0 and zbType as
        // 1.
        int type1 = (Application.platform == RuntimePlatform.Android) ? 1 : 2;
        int type2 = 1;
        string param = string.Format("Uid={0}&zfType={1}&sbType={2}&zbType={3}", UserData.instance.UserId, 0, type1, type2);
        MonoSingleton<HttpHelper>.instance.RequestPost("qg/UserGouMaiDivination", param);
    }
    //购买占卜信息
    public void HandleUserGouMaiDivination(ApiResult data)
    {
        switch (data.ReturnCode)
        {
            case 0:
                CommonUtil.Toast(data.ReturnMessage);
                // On success, ReturnData must hold an integer ingot count, since int.Parse throws
                // if it does not. This branch only updates the balance; the chart request is not
                // sent from here.
                UserData.instance.Yuanbao = int.Parse(data.ReturnData);
                break;
            default:

                CommonUtil.Toast(data.ReturnMessage);
                break;
        }
    }

    public void GetLiuYaoZhanBuData()
    {
        // The request is stamped with local date and time to the second. All fields are read from
        // one DateTime value, so they cannot straddle a tick.
        DateTime now = DateTime.Now;
        int Uid = UserData.instance.UserId;
        int year = now.Year;
        int month = now.Month;
        int day = now.Day;
        int hour = now.Hour;
        int minute = now.Minute;
        int second = now.Second;
        string param = string.Format("Uid={0}&year={1}&month={2}&day={3}&hour={4}&minute={5}&second={6}", Uid, year, month, day, hour, minute, second);
        MonoSingleton<HttpHelper>.instance.RequestPost("qg/GetLiuYaoZhanBuData", param);
    }
    //排盘
    public void HandleLiuYaoZhanBuData(ApiResult data)
    {
        switch (data.ReturnCode)
        {
            case 0:
                // The chart string and the cast lines are stored on UserData before moving to the
                // GuaXiangJieGua page.
                UserData.instance.LiuYaoBeanString = data.ReturnData;
                UserData.instance.LiuGuaList = guaList;
                CommonUtil.NextPage("GuaXiangJieGua");
                break;
            default:
                CommonUtil.Toast(data.ReturnMessage);
                break;
        }
    }
    /// <summary>
    /// Holds the most recent window instance, set in Init; the reply actions bound in
    /// ScreenViewCodeBinding call through it.
    /// </summary>
    public static Window_LiuYaoPage _thisPage;
    /// <summary>
    /// UI销毁
    /// </summary>
    public override void Destroy()
    {
        base.Destroy();
    }
    //面板UI的时间<逻辑关闭后触发>
    public override void Close()
    {
        base.Close();
    }

    public override void Update()
    {
        base.Update();
    }
}
