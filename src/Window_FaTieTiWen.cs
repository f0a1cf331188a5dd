/*
 * Drives the post-a-question page: the user picks a question category, writes the question, picks
 * or adds the person it is about, picks a reward level, then submits. Each list is fetched with a
 * POST through HttpHelper, and the reply comes back through the screen view bindings to the
 * matching Handle method. That method fills a dialog or list by cloning a hidden template item.
 * Clicks on those clones store the chosen IDs in fields, and PostQuestion checks them before
 * GetAddTieZiWenTi sends everything. The three data classes at the end are the JSON shapes the
 * replies are mapped into.
 */
using System.Collections.Generic;
using BDFramework.UI;
using DG.Tweening;
using JetBrains.Annotations;
using LitJson;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 发帖提问
/// </summary>
[UI((int)WindowsID.Window_FaTieTiWen, "Windows/FaTieTiWen")]
public class Window_FaTieTiWen : AWindow
{
    //状态条
    [TransformPath("StatusBar")] public RawImage StatusBar;
    //标题条
    [TransformPath("TitleBar")] public RawImage TitleBar;
    //返回按钮
    [TransformPath("TitleBar/back")] public UIMessageButton btn_back;
    //新建按钮
    [TransformPath("TitleBar/Add")] public UIMessageButton btn_Add;
    //资讯类型
    [TransformPath("ScrollView/Viewport/Content/AskType")] public UIMessageButton btn_AskType;
    //资讯内容
    [TransformPath("ScrollView/Viewport/Content/AskInfo")] public InputField input_AskInfo;
    //设置悬赏
    [TransformPath("ScrollView/Viewport/Content/SetMoney")] public UIMessageButton btn_SetMoney;
    //帖子为谁算
    [TransformPath("ScrollView/Viewport/Content/Person/Text")] public Text text_person;
    //添加基础资料
    [TransformPath("ScrollView/Viewport/Content/PersonInfo")] public RawImage image_PersonInfo;
    //测算对象--添加基础资料--姓名
    [TransformPath("ScrollView/Viewport/Content/PersonInfo/name/InputField")] public InputField input_name;
    //性别  男
    [TransformPath("ScrollView/Viewport/Content/PersonInfo/gender/Man")] public Toggle info_Man;
    //性别  女
    [TransformPath("ScrollView/Viewport/Content/PersonInfo/gender/Woman")] public Toggle info_Woman;
    //出生日期
    [TransformPath("ScrollView/Viewport/Content/PersonInfo/birthdate/Time")] public Text text_birthdate;
    //出生地
    [TransformPath("ScrollView/Viewport/Content/PersonInfo/birthplace/Place")] public Text text_birthplace;
    //保存资料
    [TransformPath("ScrollView/Viewport/Content/PersonInfo/WarmAlert/Save")] public UIMessageButton btn_Save;
    //历史基础信息
    [TransformPath("ScrollView/Viewport/Content/InfoList")] public VerticalLayoutGroup InfoList;
    /// <summary>
    /// Hidden template row that stays as the first child of InfoList, which is why the refresh in
    /// HandleCeShiDuiXiangList clears from child 1 upward.
    /// </summary>
    [TransformPath("ScrollView/Viewport/Content/InfoList/item")] public RawImage InfoList_item;
    //设置隐私
    [TransformPath("ScrollView/Viewport/Content/SetPrivacy/Toggle")] public Toggle SetPrivacy;
    //发布问题
    [TransformPath("ScrollView/Viewport/Content/PostQuestion")] public UIMessageButton btn_PostQuestion;
    //帖子类型选择
    [TransformPath("AskTypeDialog")] public RawImage AskTypeDialog;
    [TransformPath("AskTypeDialog/ScrollView/Viewport/Content")] public GridLayoutGroup AskTypeDialog_Content;
    /// <summary>
    /// Template for category buttons; it sits outside Content, so HandleZiXunLeiBieList can destroy
    /// every child of Content starting from index 0.
    /// </summary>
    [TransformPath("AskTypeDialog/ScrollView/Viewport/item")] public UIMessageButton AskTypeDialog_item;
    //悬赏金额
    [TransformPath("SetMoneyDialog")] public RawImage SetMoneyDialog;
    [TransformPath("SetMoneyDialog/Bg/Close")] public UIMessageButton SetMoney_Close;
    [TransformPath("SetMoneyDialog/Bg/Center")] public VerticalLayoutGroup SetMoney_Center;
    /// <summary>
    /// Template for reward rows, kept as child 0 of SetMoney_Center; HandleJinBiJiBieList clears
    /// only the children from index 1 on.
    /// </summary>
    [TransformPath("SetMoneyDialog/Bg/Center/item")] public UIMessageButton SetMoney_item;
    //选择为何人算命
    [TransformPath("ChoosePersonDialog")] public RawImage ChoosePersonDialog;
    /// <summary>
    /// Zero means no person chosen yet, and PostQuestion refuses to submit until a row's choose
    /// button sets it from that row's name.
    /// </summary>
    private int ceshiPeopleId;//测算对象选择id
    private int ziXunTypeId;//咨询类型id
    /// <summary>
    /// Sent as SFYS; only PrivacyClick and picking a reward without privacy support change it.
    /// </summary>
    private int isYinSi;//是否公开
    /// <summary>
    /// Sent as JBLBID; set from the clicked reward row's ID and zero until then.
    /// </summary>
    private int priceId;//价格表id
    private int isZhiChiYinSi= -1;// 是否支持隐私
    /// <summary>
    /// Set in Init to the latest window so the static bindings in ScreenView_FaTieTiWen can reach
    /// it.
    /// </summary>
    public static Window_FaTieTiWen _thisPage;
    /// <summary>
    /// Sent as XB; starts at 2 and changes only when one of the gender toggles turns on.
    /// </summary>
    private int gender = 2;

    public Window_FaTieTiWen(string path) : base(path)
    {
    }

    public override void Init()
    {
        _thisPage = this;
        base.Init();
        // Falls back to the built-in hex color when no SkinColor has been saved, then tints the
        // status bar, title bar and submit button alike.
        Color skin = CommonUtil.HexToColor(PlayerPrefs.GetString("SkinColor", "e81123"));
        StatusBar.color = skin;
        TitleBar.color = skin;
        btn_PostQuestion.GetComponent<RawImage>().color = skin;
        // Only turning a toggle on writes gender; turning one off leaves the last value in place.
        info_Man.onValueChanged.AddListener(value =>{ if (value) { gender = 1; } });
        info_Woman.onValueChanged.AddListener(value => { if (value) { gender = 2; } });
        input_AskInfo.onValueChanged.AddListener(AskInfoListener);
        SetPrivacy.onValueChanged.AddListener(PrivacyClick);

        btn_back.AddClickEvent(() => { CommonUtil.BackPage(); });
        btn_Add.AddClickEvent(() =>
        {
            image_PersonInfo.gameObject.SetActive(true);
            text_person.text = "2.请添加资料";
        });
        btn_AskType.AddClickEvent(() => { GetZiXunLeiBieList(); });//选择帖子类型
        btn_Save.AddClickEvent(SaveClick);
        btn_SetMoney.AddClickEvent(() => { GetJinBiJiBieList(); });
        btn_PostQuestion.AddClickEvent(PostQuestion);

        // The person list is requested as soon as the window initialises; categories and rewards
        // are fetched only when their buttons are clicked.
        GetCeShiDuiXiangList();
    }

    private void AskInfoListener(string content)
    {
    }
    //是否公开
    private void PrivacyClick(bool value)
    {
        if (isZhiChiYinSi == -1)//-1：待请求  0：不支持隐私 1：支持隐私
        {
            isYinSi = 0;
            // Turning the toggle back off raises onValueChanged again with false, which lands in
            // this same branch and stops there because isOn no longer changes.
            SetPrivacy.isOn = false;
            CommonUtil.Toast("请选择需要悬赏的金额");
        }
        else if (isZhiChiYinSi == 0)
        {
            isYinSi = 0;
            SetPrivacy.isOn = false;
            CommonUtil.Toast("该悬赏的金额不支持隐私设置");
        }
        else
        {
            // Only a reward that supports privacy lets the toggle decide; on sends SFYS as 1, off
            // as 0.
            if (value)
            {
                isYinSi = 1;
            }
            else
            {
                isYinSi = 0;
            }
        }
    }

    //保存资料
    void SaveClick([CanBeNull] object _Message)
    {
        AddCeShiDuiXiang();
    }
    //发起帖子
    void PostQuestion(object _Message)
    {
        // Checks run in a fixed order and only the first failure is shown; with no category and no
        // text, just the category message appears.
        if (ziXunTypeId == 0)
        {
            CommonUtil.Toast("请选择您需要咨询的类别");
        }
        else if (input_AskInfo.text.IsNullOrEmpty())
        {
            CommonUtil.Toast("请填写您的咨询内容");
        }
        else if (ceshiPeopleId == 0)
        {
            CommonUtil.Toast("请设置您要测算的对象");
        }
        else if (priceId == 0)
        {
            CommonUtil.Toast("请选择您悬赏的金额");
        }
        else
        {
            GetAddTieZiWenTi();
        }
    }

    //测算对象列表
    void GetCeShiDuiXiangList()
    {
        MonoSingleton<HttpHelper>.instance.RequestPost(
            NetMessage.CeShiDuiXiangList,
            string.Format("UId={0}", UserData.instance.UserId), null);
    }
    /// <summary>
    /// Rebuilds the person list from the reply; a ReturnCode of 0 is success and anything else only
    /// shows ReturnMessage.
    /// </summary>
    public void HandleCeShiDuiXiangList(ApiResult data)
    {
        int res = data.ReturnCode;
        if (res == 0)
        {
            List<CeShiDuiXiang> d = JsonMapper.ToObject<List<CeShiDuiXiang>>(data.ReturnData);
            // With no saved people the add form is opened and the hint switches to asking for
            // details.
            if (d.Count==0)
            {
                text_person.text = "2.请添加资料";
                image_PersonInfo.gameObject.SetActive(true);
            }

            // Destroy is deferred to the end of the frame, so childCount does not shrink during
            // this loop and index-based removal reaches every old clone.
            for (int i = 1; i < InfoList.transform.childCount; i++)
            {
                GameObject.Destroy(InfoList.transform.GetChild(i).gameObject);
            }
            for (int i = 0; i < d.Count; i += 1)
            {
                Transform item = GameObject.Instantiate(InfoList_item).transform;
                item.gameObject.SetActive(true);
                item.SetParent(InfoList.transform, false);
                // The row's name holds the person's ID; the delete and choose buttons below read
                // it back from there.
                item.name = d[i].ID.ToString();
                // XB of 1 shows 男, and any other value shows 女.
                string xb = d[i].XB == 1 ? "男" : "女";
                item.Find("info").GetComponent<Text>().text = $"{d[i].XM}  {xb}  {d[i].CSDD1MC}{d[i].CSDD2MC}{d[i].CSDD3MC}";
                item.Find("date").GetComponent<Text>().text = $"{d[i].CSRQ}";
                // Fires on every change of the row's toggle and opens the shared option dialog for
                // that row.
                item.GetComponent<Toggle>().onValueChanged.AddListener(value=>
                {
                    ChoosePersonDialog.gameObject.SetActive(true);
                    //删除按钮
                    UIMessageButton delete = ChoosePersonDialog.transform.Find("option/delete").GetComponent<UIMessageButton>();
                    // The dialog's buttons are shared by all rows, so their old handlers are
                    // cleared first; without this a click would act on every row toggled earlier
                    // as well.
                    delete.RemoveClickEvents();
                    delete.AddClickEvent(()=>
                    {
                        DeleteCeShiDuiXiang(item.name);
                        ChoosePersonDialog.gameObject.SetActive(false);
                    });
                    //选择该按钮
                    UIMessageButton choose = ChoosePersonDialog.transform.Find("option/choose").GetComponent<UIMessageButton>();
                    choose.RemoveClickEvents();
                    choose.AddClickEvent(() =>
                    {
                        ceshiPeopleId= int.Parse(item.name);
                        ChoosePersonDialog.gameObject.SetActive(false);
                    });
                });
                // Forces the list layout to recompute right away so the new row gets its size and
                // position in the same frame.
                LayoutRebuilder.ForceRebuildLayoutImmediate(InfoList.GetComponent<RectTransform>());
            }
        }
        else
        {
            CommonUtil.Toast(data.ReturnMessage);
        }
    }
    //添加测算对象
    void AddCeShiDuiXiang()
    {
        // An empty name is written back into the field as 匿名 before sending, so the user sees it
        // too.
        if (input_name.text.IsNullOrEmpty())
        {
            input_name.text = "匿名";
        }
        string UID = UserData.instance.UserId.ToString();
        string XM = input_name.text;
        string XB = gender.ToString();
        string CSRQ = "2020-9-9 10:10";
        string SFNL = "1";
        string CSDD1BM = "210000";
        string CSDD2BM = "211000";
        string CSDD3BM = "211021";
        string CSDD1MC = "辽宁省";
        string CSDD2MC = "辽阳市";
        string CSDD3MC = "辽阳县";

        // The name is escaped before it goes into the form body, so & or = in it stay inside the XM
        // field.
        MonoSingleton<HttpHelper>.instance.RequestPost(NetMessage.AddCeShiDuiXiang, "UID=" + UID + "&XM=" + System.Uri.EscapeDataString(XM) + "&XB=" + XB + "&CSRQ=" + CSRQ + "&SFNL=" + SFNL + "&CSDD1BM=" + CSDD1BM + "&CSDD2BM=" + CSDD2BM + "&CSDD3BM=" + CSDD3BM + "&CSDD1MC=" + CSDD1MC + "&CSDD2MC=" + CSDD2MC + "&CSDD3MC=" + CSDD3MC, null);
    }
    /// <summary>
    /// On success the form is hidden, the hint asks the user to pick a row, and the list is fetched
    /// again so the new person appears.
    /// </summary>
    public void HandleAddCeShiDuiXiang(ApiResult data)
    {
        int res = data.ReturnCode;
        if (res == 0)
        {
            CommonUtil.Toast(data.ReturnMessage);
            text_person.text = "2.请选择信息";
            image_PersonInfo.gameObject.SetActive(false);
            GetCeShiDuiXiangList();
        }
        else
        {
            CommonUtil.Toast(data.ReturnMessage);
        }
    }
    //删除测算对象
    void DeleteCeShiDuiXiang(string ID)
    {
        // ID is the row name set in HandleCeShiDuiXiangList.
        MonoSingleton<HttpHelper>.instance.RequestPost(NetMessage.DeleteCeShiDuiXiang,
            $"UID={UserData.instance.UserId}&ID={ID}", null);
    }
    /// <summary>
    /// A successful delete refetches the whole list rather than removing the row locally.
    /// </summary>
    public void HandleDeleteCeShiDuiXiang(ApiResult data)
    {
        int res = data.ReturnCode;
        if (res == 0)
        {
            CommonUtil.Toast(data.ReturnMessage);
            GetCeShiDuiXiangList();
        }
        else
        {
            CommonUtil.Toast(data.ReturnMessage);
        }
    }

    //贴子类型列表
    void GetZiXunLeiBieList()
    {
        MonoSingleton<HttpHelper>.instance.RequestPost("xs/GetZiXunLeiBieList", "", null);
    }
    /// <summary>
    /// Rebuilds the category dialog from the reply and opens it; a non-zero ReturnCode only shows
    /// ReturnMessage.
    /// </summary>
    public void HandleZiXunLeiBieList(ApiResult data)
    {
        int res = data.ReturnCode;
        if (res == 0)
        {
            List<TieZiLeiXing> d = JsonMapper.ToObject<List<TieZiLeiXing>>(data.ReturnData);
            for (int i = 0; i < AskTypeDialog_Content.transform.childCount; i++)
            {
                GameObject.Destroy(AskTypeDialog_Content.transform.GetChild(i).gameObject);
            }
            for (int i = 0; i < d.Count; i += 1)
            {
                Transform item = GameObject.Instantiate(AskTypeDialog_item).transform;
                item.gameObject.SetActive(true);
                item.SetParent(AskTypeDialog_Content.transform, false);
                item.Find("Text").GetComponent<Text>().text = d[i].MC;
                // The icon is downloaded separately and assigned when the texture arrives, so the
                // button shows its text first.
                MonoSingleton<HttpHelper>.instance.GetPIC(d[i].TB,texture=>
                {
                    item.Find("icon").GetComponent<RawImage>().texture = texture;
                });
                // The loop index is passed along with the handler and cast back from obj, so each
                // button picks its own entry in d.
                int index = i;
                item.GetComponent<UIMessageButton>().AddClickEvent((obj=>
                {
                        int item_i = (int)obj;
                        ziXunTypeId = d[item_i].ID;
                        btn_AskType.transform.Find("Text").GetComponent<Text>().text = "1.已选择："+ "<color=black>" + d[item_i].MC+"</color>";
                    Debug.LogError("咨询类型id  "+ d[item_i].ID);
                        AskTypeDialog.gameObject.SetActive(false);
                }), index);
            }
            // The dialog is opened only after a successful reply, once all its buttons exist.
            AskTypeDialog.gameObject.SetActive(true);
        }
        else
        {
            CommonUtil.Toast(data.ReturnMessage);
        }
    }
    //金币悬赏列表
    void GetJinBiJiBieList()
    {
        MonoSingleton<HttpHelper>.instance.RequestPost("xs/GetJinBiJiBieList", "", null);
    }
    /// <summary>
    /// Builds the reward dialog from the reply; clicking a row stores its ID and mirrors its amount
    /// and badges on btn_SetMoney.
    /// </summary>
    public void HandleJinBiJiBieList(ApiResult data)
    {
        int res = data.ReturnCode;
        if (res == 0)
        {
            List<JinBiJiBie> d = JsonMapper.ToObject<List<JinBiJiBie>>(data.ReturnData);
            // Starting at 1 keeps the template row; with the template and three old rows, children
            // 1 to 3 are removed.
            for (int i = 1; i < SetMoney_Center.transform.childCount; i++)
            {
                GameObject.Destroy(SetMoney_Center.transform.GetChild(i).gameObject);
            }
            for (int i = 0; i < d.Count; i += 1)
            {
                Transform item = GameObject.Instantiate(SetMoney_item).transform;
                item.gameObject.SetActive(true);
                item.SetParent(SetMoney_Center.transform, false);
                item.Find("num").GetComponent<Text>().text = d[i].JBS+"元";//金额数量
                item.Find("desc").GetComponent<Text>().text = d[i].SHM;//描述
                // LB of 0 marks a row as putong and any other value as guibin; a row with SFYS 1
                // also shows the yinsi badge.
                if (d[i].LB==0)
                {
                    item.Find("putong").gameObject.SetActive(true);
                }
                else
                {
                    item.Find("guibin").gameObject.SetActive(true);
                }
                if (d[i].SFYS == 1)
                {
                    item.Find("yinsi").gameObject.SetActive(true);
                }
                int index = i;
                item.GetComponent<UIMessageButton>().AddClickEvent((obj =>
                {
                    int item_i = (int)obj;
                    priceId= d[item_i].ID;
                    btn_SetMoney.transform.Find("Text").GetComponent<Text>().text = "3.悬赏  " + d[item_i].JBS+"元";
                    if (d[item_i].LB==0)
                    {
                        btn_SetMoney.transform.Find("putong").gameObject.SetActive(true);
                        btn_SetMoney.transform.Find("guibin").gameObject.SetActive(false);
                    }
                    else
                    {
                        btn_SetMoney.transform.Find("putong").gameObject.SetActive(false);
                        btn_SetMoney.transform.Find("guibin").gameObject.SetActive(true);
                    }
                    // The reward choice decides whether privacy is allowed: SFYS 1 sets the flag
                    // to 1, otherwise the toggle is forced off and the privacy value is cleared.
                    if (d[item_i].SFYS == 1)
                    {
                        btn_SetMoney.transform.Find("yinsi").gameObject.SetActive(true);
                        isZhiChiYinSi = 1;
                    }
                    else
                    {
                        btn_SetMoney.transform.Find("yinsi").gameObject.SetActive(false);
                        // This runs before isZhiChiYinSi becomes 0, so if the toggle was on, the
                        // re-entered PrivacyClick still sees 1 and only clears isYinSi, without a
                        // toast.
                        SetPrivacy.isOn = false;
                        isYinSi = 0;
                        isZhiChiYinSi = 0;
                    }
                    SetMoneyDialog.gameObject.SetActive(false);
                }), index);
            }
            SetMoneyDialog.gameObject.SetActive(true);
            // Close is rewired on every reply so that repeated openings do not pile up handlers.
            SetMoney_Close.RemoveClickEvents();
            SetMoney_Close.AddClickEvent(() =>
            {
                SetMoneyDialog.gameObject.SetActive(false);
            });
            LayoutRebuilder.ForceRebuildLayoutImmediate(SetMoney_Center.GetComponent<RectTransform>());
        }
        else
        {
            CommonUtil.Toast(data.ReturnMessage);
        }
    }

    //发起帖子
    void GetAddTieZiWenTi()
    {
        int UId = UserData.instance.UserId;
        int CSDXID = ceshiPeopleId;//测试对象id
        int ZXLB = ziXunTypeId;//资讯类别
        string NR = input_AskInfo.text;//内容
        string TP = "";
        int SFYS = isYinSi;
        int JBLBID = priceId;//悬赏金币类别id
        // Android is sent as 1 and every other platform, the editor included, as 2.
        int Equipment = Application.platform == RuntimePlatform.Android? 1 : 2;
        // NR is escaped before it goes into the body, so & or = in the question stay inside the
        // NR field.
        MonoSingleton<HttpHelper>.instance.RequestPost("xs/AddTieZiWenTi", $"UId={UId}&CSDXID={CSDXID}&ZXLB={ZXLB}&NR={System.Uri.EscapeDataString(NR)}&TP={TP}&SFYS={SFYS}&JBLBID={JBLBID}&Equipment={Equipment}", null);
    }
    /// <summary>
    /// Success needs no action here; only a non-zero ReturnCode shows its message.
    /// </summary>
    public void HandleAddTieZiWenTi(ApiResult data)
    {
        int res = data.ReturnCode;
        if (res != 0)
        {
            CommonUtil.Toast(data.ReturnMessage);
        }
    }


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
}
/// <summary>
/// JSON shape of one saved person; XB, the birth fields and the three place codes and names mirror
/// the form fields posted in AddCeShiDuiXiang.
/// </summary>
public class CeShiDuiXiang
{
    public int ID { get; set; }
    public int UID { get; set; }
    public string XM { get; set; }
    public int XB { get; set; }
    public string CSRQ { get; set; }
    public int SFNL { get; set; }
    public string CSDD1BM { get; set; }
    public string CSDD2BM { get; set; }
    public string CSDD3BM { get; set; }
    public string CSDD1MC { get; set; }
    public string CSDD2MC { get; set; }
    public string CSDD3MC { get; set; }
    public object ZT { get; set; }
}
/// <summary>
/// One question category: ID is stored as ziXunTypeId, TB is the icon passed to GetPIC and MC is
/// the label.
/// </summary>
public class TieZiLeiXing
{
    public int ID { get; set; }
    public string TB { get; set; }
    public string MC { get; set; }
}
/// <summary>
/// One reward level: ID becomes priceId, JBS is the amount shown with 元, LB picks the putong or
/// guibin badge, SFYS says whether privacy is allowed and SHM is the description.
/// </summary>
public class JinBiJiBie
{
    public int ID { get; set; }
    public int JBS { get; set; }
    public int LB { get; set; }
    public int SFYS { get; set; }
    public string SHM { get; set; }
    public int ZDTS { get; set; }
    public int ZT { get; set; }
}    
