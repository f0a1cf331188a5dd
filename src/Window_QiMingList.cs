/*
 * Builds a paged, filterable list of candidates from the settings in UserData.instance.QiMingData.
 * From that list the user can open a detail panel, save an entry through DbData.AddBeiXuanDan, or
 * request more results. Init wires the buttons and calls KaiShiQiMingData, which reads the lookup
 * tables, queries NamingNameBean rows and shuffles them into mzLodList. XuanRanData runs
 * TiaoJianShaiXuan and then starts one of DanZiShaiXuan, ShuangZiShaiXuan or DingZiShaiXuan as a
 * coroutine under the key "QiMingShaiXuanShuJu". That coroutine fills dzsxmzList or szsxmzList one
 * step per frame while JinDuInfoData moves the progress slider; after a fixed wait, ten results
 * for PageIndex are rendered. Later pages reuse the filled list, while confirming the filter panel
 * resets PageIndex, stops the running filter and starts over.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using BDFramework.ResourceMgr;
using BDFramework.UI;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Window registered under WindowsID.Window_QiMingClassify with the "Windows/QiMingList" path. Each
/// TransformPath attribute below gives the child path, under the window root, for the field beneath
/// it.
/// </summary>
[UI((int)WindowsID.Window_QiMingClassify, "Windows/QiMingList")]
public class Window_QiMingList : AWindow
{
    [TransformPath("StatusBar")]
    public RawImage StatusBar;
    [TransformPath("TitleBar")]
    public RawImage TitleBar;
    [TransformPath("TitleBar/back")]
    public UIMessageButton btn_back;
    [TransformPath("TitleBar/beixuan")]
    private UIMessageButton btn_BeiXuanDan;
    [TransformPath("ShaiXuanBan")]
    private RawImage ShaiXuanFragment;
    [TransformPath("ShaiXuanBan/Sure")]
    private UIMessageButton btn_ShaiXuanQueDing;
    [TransformPath("ShaiXuanBan/CanCel")]
    private UIMessageButton btn_ShaiXuanQuXiao;
    [TransformPath("ScrollView")]
    private ScrollRect ScrollRectQiMingList;
    [TransformPath("ScrollView/Viewport/Content")]
    private VerticalLayoutGroup QiMingContentListData;
    [TransformPath("ScrollView/Viewport/NoData")]
    private RawImage NoData;
    [TransformPath("FuncButton/JiXuChaKan")]
    private UIMessageButton btn_JiXuChaKan;
    [TransformPath("FuncButton/ShaiXuan")]
    private UIMessageButton btn_ShaiXuan;
    [TransformPath("Pay")]
    private Transform transform_pay;
    [TransformPath("Pay/PayWay/YongJin")]
    private Toggle toggle_yue;
    [TransformPath("Pay/PayWay/XianJin")]
    private Toggle toggle_XianJin;
    [TransformPath("Pay/Cancel")]
    private UIMessageButton btn_Cancel;
    [TransformPath("Pay/Sure")]
    private UIMessageButton btn_Sure;

    /// <summary>
    /// 主题色
    /// </summary>
    private Color sskin = CommonUtil.HexToColor(PlayerPrefs.GetString("SkinColor", "e81123"));

    /// <summary>
    /// Detail panel instance shared by every row's click handler; each tap overwrites it with a
    /// freshly instantiated QiMingDetail panel.
    /// </summary>
    private GameObject qmInfo;
    /// <summary>
    /// Shuffled query result from KaiShiQiMingData. TiaoJianShaiXuan copies it rather than changing
    /// it, so each refilter starts from the same full set.
    /// </summary>
    private List<NamingNameBean> mzLodList = new List<NamingNameBean>(); //查询出的名字列表
    /// <summary>
    /// Tone rows; DSZ picks the subset used, 1 in the single-character filter and 2 in both pair
    /// filters.
    /// </summary>
    private List<NamingShengDiaoBean> sdList = new List<NamingShengDiaoBean>(); //生调类
    /// <summary>
    /// Toned rows matched on PY against joined PYDYD strings; the filters split them by HZ length,
    /// 2 or 3, before use.
    /// </summary>
    private List<NamingYouDiaoXieYinBean> ydxyList = new List<NamingYouDiaoXieYinBean>(); //有调用音列表
    /// <summary>
    /// Untoned counterpart of ydxyList, compared with joined PYBDYD strings instead of PYDYD.
    /// </summary>
    private List<NamingWuDiaoXieYinBean> wdxyList = new List<NamingWuDiaoXieYinBean>(); //无调谐音列表

    #region 筛选参数
    /// <summary>
    /// One-based page number: XuanRanData shows entries from (PageIndex - 1) * 10 onward, so page 3
    /// covers indices 20 to 29.
    /// </summary>
    private int PageIndex = 1; //当前页数
    /// <summary>
    /// This and the next two values each disable their filter in TiaoJianShaiXuan when 0. Otherwise
    /// they hold the int parsed from the chosen toggle's name in QMShaiXuanQueDingClick.
    /// </summary>
    private int MingZiFengGe = 0; //名字风格
    private int MaiHaoQiWang = 0; //买好期望
    private int LiShiWenXian = 0; //历史文献
    /// <summary>
    /// Output of DanZiShaiXuan, read when ZS is not 2. It is filled while the coroutine runs, so
    /// XuanRanData can read it before filtering ends.
    /// </summary>
    private List<NamingNameBean> dzsxmzList = new List<NamingNameBean>(); //单字筛选名字列表
    /// <summary>
    /// Output of ShuangZiShaiXuan or DingZiShaiXuan, read when ZS is 2. Each entry is an ordered
    /// two-element array: index 0 is shown first and index 1 second.
    /// </summary>
    private List<NamingNameBean[]> szsxmzList = new List<NamingNameBean[]>(); //双字筛选名字列表
    #endregion

    #region 支付相关
    /// <summary>
    /// Sent as Equipment with the purchase request: 1 on Android, 2 on every other platform.
    /// </summary>
    private int Equipment = Application.platform == RuntimePlatform.Android ? 1 : 2; //设备类型
    /// <summary>
    /// Sent as zfType. It starts at 2 and changes only through the two toggles below, each of which
    /// sets its own value when switched on.
    /// </summary>
    private int zfType = 2; //支付方式
    #endregion


    public Window_QiMingList(string path) : base(path)
    {
    }

    /// <summary>
    /// Static handle to the latest instance; it is set at the start of every Init.
    /// </summary>
    public static Window_QiMingList _thisPage;

    /// <summary>
    /// Applies the theme colour, registers every button and toggle handler, and only then calls
    /// KaiShiQiMingData to load and render data.
    /// </summary>
    public override void Init()
    {
        _thisPage = this;
        base.Init();

        #region  主题色获取
        StatusBar.color = sskin;
        TitleBar.color = sskin;
        btn_JiXuChaKan.GetComponent<RoundedRawImage>().color = sskin;
        btn_ShaiXuan.GetComponent<RoundedRawImage>().color = sskin;
        QiMingContentListData.transform.Find("explan/Slider/Fill Area/Fill").GetComponent<Image>().color = sskin;
        #endregion

        #region 按钮事件监听
        //返回
        btn_back.AddClickEvent(() =>
        {
            CommonUtil.BackPage();
        });

        //筛选按钮，摁下去之前，要让他消失，当然也可以在数据回来之后，再让它显示出来
        btn_ShaiXuan.gameObject.SetActive(false);

        //点击筛选后的弹窗隐藏
        ShaiXuanFragment.gameObject.SetActive(false);

        //筛选按钮监听
        btn_ShaiXuan.AddClickEvent(QMShaiXuanClick, "btn_ShaiXuan");

        //继续查看按钮监听
        btn_JiXuChaKan.AddClickEvent(QMJiXuChaKanClick, "btn_JiXuChaKan");

        //确定筛选的监听
        btn_ShaiXuanQueDing.AddClickEvent(QMShaiXuanQueDingClick, "btn_ShaiXuanQueDing");

        //备选单监听
        btn_BeiXuanDan.AddClickEvent(() =>
        {
            QMBeiXuanDanClick(null, Transform);
        });

        //筛选取消按钮隐藏
        btn_ShaiXuanQuXiao.AddClickEvent(() =>
        {
            ShaiXuanFragment.gameObject.SetActive(false);
        });

        //余额支付
        toggle_yue.onValueChanged.AddListener((obj) =>
        {
            if (obj)
                zfType = 1;
        });

        //现金支付
        toggle_XianJin.onValueChanged.AddListener((obj) =>
        {
            if (obj)
                zfType = 2;
        });

        // Posts qm/BuyQiMing with the XS record's ID, the user id and the current zfType and
        // Equipment as a form-encoded body.
        btn_Sure.AddClickEvent(() =>
        {
            MonoSingleton<HttpHelper>.instance.RequestPost("qm/BuyQiMing", $"Id={UserData.instance.QiMingData.XS.ID}&UId={UserData.instance.UserId}&zfType={zfType}&Equipment={Equipment}");
        });
        btn_Cancel.AddClickEvent(() =>
        {
            transform_pay.gameObject.SetActive(false);
        });
        #endregion

        // The database reads and the query finish before Init returns; only filtering and
        // rendering run as coroutines.
        KaiShiQiMingData();
    }

    /// <summary>
    /// 开始起名流程
    /// </summary>
    private void KaiShiQiMingData()
    {
        #region 数据准备
        // Loads every lookup table and finds the SM and YM groups that contain the XS record's
        // values. It then queries candidates with those groups plus XB and ZS, shuffles the result
        // and starts XuanRanData(1). The tone and homophone tables are kept in fields because the
        // filter coroutines read them later.
        List<NamingShengMuBean> smlist = DbData.GetShengMuData(); //声母数据库所有声母信息
        List<NamingYunMuBean> ymlist = DbData.GetYunMuData(); //韵母数据库所有韵母信息
        sdList = DbData.GetShengDiaoData(); //生调数据库所有生调类型
        ydxyList = DbData.GetYouDiaoXieYinData(); //有调谐音数据库所有数据
        wdxyList = DbData.GetWuDiaoXIeYinData(); //无调谐音数据库的所有数据

        // Both stay empty if no group matches, and GetMingZiList then receives an empty string for
        // that part.
        string BMZ = string.Empty; //匹配到的声母字符串，拿它去库里查到相应的名字信息
        string BYZ = string.Empty; //匹配到的韵母字符串，拿它去库里查到相应的名字信息
        // Each SM entry is a comma-separated group, and the first group that lists the XS record's
        // SM value exactly is used. Example: group "b,p,m" with SM "p" gives BMZ = 'b','p','m',
        // with each item in single quotes.
        foreach (var item in smlist)
        {
            if (item.SM.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries).ToList().Count(C => C == UserData.instance.QiMingData.XS.SM) > 0)
            {
                BMZ = "'" + string.Join("','", item.SM.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries)) + "'";
                break;
            }
        }
        // Same lookup for YM. Entries are compared whole, so "an" does not match a group that
        // lists only "ang".
        foreach (var item in ymlist)
        {
            if (item.YM.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries).ToList().Count(C => C == UserData.instance.QiMingData.XS.YM) > 0)
            {
                BYZ = "'" + string.Join("','", item.YM.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries)) + "'";
                break;
            }
        }
        // XB and ZS are passed unchanged; ZS also decides later which filter and which render
        // branch run.
        List<NamingNameBean> ack = DbData.GetMingZiList(BMZ, BYZ, UserData.instance.QiMingData.XB, UserData.instance.QiMingData.ZS); //符合条件的名字集合
        // Ordering by a new Guid per element yields a random order, so each opening of the window
        // lists and pages the candidates differently.
        mzLodList = ack.OrderBy(O => Guid.NewGuid()).ToList();
        Debug.LogError("共查询出字：" + mzLodList.Count());
        #endregion

        // ly 1 means filtering runs before the first page is drawn.
        IEnumeratorTool.StartCoroutine(XuanRanData(1), "");
    }

    /// <summary>
    /// 渲染名字数据
    /// </summary>
    /// <param name="ly"></param>
    /// <returns></returns>
    private IEnumerator XuanRanData(int ly)
    {
        // ly decides whether filtering runs first: 2 skips it and pages the existing list, while
        // any other value rebuilds the list (1 from KaiShiQiMingData, 3 from the filter panel). ZS
        // == 2 takes the pair branch that reads szsxmzList; any other ZS takes the single branch
        // that reads dzsxmzList. Each row's click handlers get their data through the object[]
        // argument passed with them.
        if (UserData.instance.QiMingData.ZS == 2)
        {
            if (ly != 2)
            {
                // The preference filters run once here, and their result becomes the input of
                // whichever pair filter follows.
                List<NamingNameBean> sxmzList = TiaoJianShaiXuan(mzLodList);
                // A non-null DZ fixes one character, so only pairs that contain it are built;
                // otherwise pairs are formed among the filtered candidates.
                if (UserData.instance.QiMingData.DZ != null)
                {
                    IEnumeratorTool.StartCoroutine(DingZiShaiXuan(sxmzList), "QiMingShaiXuanShuJu");
                }
                else
                {
                    IEnumeratorTool.StartCoroutine(ShuangZiShaiXuan(sxmzList), "QiMingShaiXuanShuJu");
                }

                // The filter yields once per step, so after this fixed wait it may still be
                // running; the page below reads szsxmzList as it stands at that moment.
                yield return new WaitForSeconds(1);
            }
            Debug.LogError("筛选后剩余：" + szsxmzList.Count());
            // Example: with 25 pairs, PageIndex 2 skips 10 and takes pairs 10 to 19, and PageIndex
            // 3 takes the last 5.
            List<NamingNameBean[]> pagingData = szsxmzList.Skip((PageIndex - 1) * 10).Take(10).ToList();
            if (pagingData == null || pagingData.Count <= 0)
            {
                // The no-data image shows only when page 1 is empty. An empty later page just
                // shows the toast and is asked for again on the next tap.
                if (PageIndex == 1)
                    NoData.gameObject.SetActive(true);
                else
                {
                    NoData.gameObject.SetActive(false);
                    PageIndex--;
                }
                CommonUtil.Toast("没有更多名字了");
                yield break;
            }
            // Page count is a ceiling division by 10: 25 entries give (25 + 9) / 10 = 3. Zero
            // entries cannot reach this point, because an empty page 1 returned above.
            Transform.Find("PageCount").GetComponent<Text>().text = $"第{PageIndex}页/共{(szsxmzList.Count() + 10 - 1) / 10}页";
            CommonUtil.Toast($"第{PageIndex}页/共{(szsxmzList.Count() + 10 - 1) / 10}页");
            // Rows are appended below the existing ones; nothing clears the list here, so each
            // more-data load adds up to ten rows under the previous page.
            foreach (var item in pagingData)
            {
                // Clones the Item object under the viewport and activates the copy, leaving the
                // original in place as the template.
                Transform go = GameObject.Instantiate(ScrollRectQiMingList.transform.Find("Viewport/Item"));
                go.gameObject.SetActive(true);
                go.SetParent(QiMingContentListData.transform, false);
                // The name is the XS record's XS followed by both characters' HZ in array order;
                // the pinyin line uses PYDYD in the same order, separated by spaces.
                string strName = UserData.instance.QiMingData.XS.XS + item[0].HZ + item[1].HZ;
                // Each JS longer than 23 characters is cut to its first 23 plus "...", and the two
                // meanings go on separate lines.
                string strDesc = (item[0].JS.Length > 23 ? item[0].JS.Substring(0, 23) + "..." : item[0].JS) + "\r\n" + (item[1].JS.Length > 23 ? item[1].JS.Substring(0, 23) + "..." : item[1].JS);
                string strPinYin = UserData.instance.QiMingData.XS.PYDYD + " " + item[0].PYDYD + " " + item[1].PYDYD;
                go.Find("name").GetComponent<Text>().text = strName + "     " + strPinYin;
                go.Find("hanyi").GetComponent<Text>().text = strDesc;
                // A row tap builds a QiMingDetail panel under this window from the XS record and
                // both characters. Each HZ is wrapped in a red rich-text colour tag inside its own
                // JS, JD and MR text.
                go.GetComponent<UIMessageButton>().AddClickEvent((data) =>
                {
                    // data is the object[] passed as the second AddClickEvent argument below: the
                    // XS record, the first character and the second character.
                    object[] param = (object[])data;
                    NamingXingShiBean xingshi = (NamingXingShiBean)param[0];
                    NamingNameBean item0 = (NamingNameBean)param[1];
                    NamingNameBean item1 = (NamingNameBean)param[2];
                    // Every tap loads and instantiates a new panel, and that panel's back button
                    // destroys the instance stored in qmInfo.
                    qmInfo = GameObject.Instantiate(BResources.Load<GameObject>("PrefabCommon", "QiMingDetail"));
                    qmInfo.transform.SetParent(Transform, false);
                    qmInfo.transform.Find("StatusBar").GetComponent<RawImage>().color = sskin; //主题色
                    qmInfo.transform.Find("TitleBar").GetComponent<RawImage>().color = sskin; //主题色
                    qmInfo.transform.Find("TitleBar/back").GetComponent<UIMessageButton>().AddClickEvent(() =>
                    {
                        GameObject.Destroy(qmInfo.gameObject);
                    });
                    qmInfo.transform.Find("ScrollView/Viewport/Content/Info/name").GetComponent<Text>().text = xingshi.XS + item0.HZ + item1.HZ;
                    qmInfo.transform.Find("ScrollView/Viewport/Content/Info/pinyin").GetComponent<Text>().text = xingshi.PYDYD + " " + item0.PYDYD + " " + item1.PYDYD;
                    qmInfo.transform.Find("ScrollView/Viewport/Content/Info/xingshi").GetComponent<Text>().text = "姓氏：" + xingshi.XS;
                    qmInfo.transform.Find("ScrollView/Viewport/Content/Info/xingbie").GetComponent<Text>().text = "性别：" + (UserData.instance.QiMingData.XB == 1 ? "男" : "女");
                    qmInfo.transform.Find("ScrollView/Viewport/Content/Info/chusheng").GetComponent<Text>().text = "生日：" + UserData.instance.QiMingData.CSRQ.DTSTR_CN;
                    // Replace wraps every occurrence of HZ in its own text, so a character that
                    // repeats inside its meaning is highlighted each time.
                    qmInfo.transform.Find("ScrollView/Viewport/Content/HanYi").GetComponent<Text>().text = "\"" + item0.HZ + "\"意为" + item0.JS.Replace(item0.HZ, "<color=red>" + item0.HZ + "</color>") + "\r\n\"" + item1.HZ + "\"意为" + item1.JS.Replace(item1.HZ, "<color=red>" + item1.HZ + "</color>");
                    qmInfo.transform.Find("ScrollView/Viewport/Content/YinYun").GetComponent<Text>().text =
                        "\"<color=red>" + xingshi.XS + item0.HZ + item1.HZ + "</color>\"读音" + xingshi.PYDYD + " " + item0.PYDYD + " " + item1.PYDYD + "声母、韵母组合符合音韵学规则，声调错落有致，犹如音乐般的旋律，读音优美。\r\n" +
                        "已经为您排除大量不良谐音，但建议您再多念几遍，包括用方言，彻底排除不好的谐音、近似音。";
                    qmInfo.transform.Find("ScrollView/Viewport/Content/BiHua").GetComponent<Text>().text =
                        $"\"<color=red>{xingshi.XS + item0.HZ + item1.HZ}</color>\"名字笔画数为{item0.BH + item1.BH}（不含姓氏笔画数）。加上姓氏笔画数，姓名笔画总数最好不要太多，30以上笔画总数，要谨慎选择。";
                    qmInfo.transform.Find("ScrollView/Viewport/Content/JingDian").GetComponent<Text>().text =
                        item0.JD.Replace(item0.HZ, "<color=red>" + item0.HZ + "</color>") + "\r\n" + item1.JD.Replace(item1.HZ, "<color=red>" + item1.HZ + "</color>");
                    qmInfo.transform.Find("ScrollView/Viewport/Content/MingRen").GetComponent<Text>().text =
                        item0.MR.Replace(item0.HZ, "<color=red>" + item0.HZ + "</color>") + "\r\n" + item1.MR.Replace(item1.HZ, "<color=red>" + item1.HZ + "</color>");
                }, new object[] { UserData.instance.QiMingData.XS, item[0], item[1] });
                // The save button builds the same texts the detail panel shows and stores them
                // through DbData.AddBeiXuanDan. QMBeiXuanDanClick can then show a detail view from
                // the stored strings alone.
                go.Find("beiyong").GetComponent<UIMessageButton>().AddClickEvent((data) =>
                {
                    object[] param = (object[])data;
                    NamingXingShiBean xingshi = (NamingXingShiBean)param[0];
                    NamingNameBean item0 = (NamingNameBean)param[1];
                    NamingNameBean item1 = (NamingNameBean)param[2];
                    string strMingZi = item0.HZ + item1.HZ;
                    // Sum of both characters' BH; the XS stroke count is not included.
                    int strBaZiBH = item0.BH + item1.BH;
                    string strMzPYDYD = xingshi.PYDYD + " " + item0.PYDYD + " " + item1.PYDYD;
                    string strYYJS = "\"<color=red>" + xingshi.XS + item0.HZ + item1.HZ + "</color>\"读音" + xingshi.PYDYD + " " + item0.PYDYD + " " + item1.PYDYD + "声母、韵母组合符合音韵学规则，声调错落有致，犹如音乐般的旋律，读音优美。\r\n" + "已经为您排除大量不良谐音，但建议您再多念几遍，包括用方言，彻底排除不好的谐音、近似音。";
                    string strBHJS = $"\"<color=red>{xingshi.XS + item0.HZ + item1.HZ}</color>\"名字笔画数为{item0.BH + item1.BH}（不含姓氏笔画数）。加上姓氏笔画数，姓名笔画总数最好不要太多，30以上笔画总数，要谨慎选择。";
                    string strJS = "\"" + item0.HZ + "\"意为" + item0.JS.Replace(item0.HZ, "<color=red>" + item0.HZ + "</color>") + "\r\n\"" + item1.HZ + "\"意为" + item1.JS.Replace(item1.HZ, "<color=red>" + item1.HZ + "</color>");
                    string strJD = item0.JD.Replace(item0.HZ, "<color=red>" + item0.HZ + "</color>") + "\r\n" + item1.JD.Replace(item1.HZ, "<color=red>" + item1.HZ + "</color>");
                    string strMR = item0.MR.Replace(item0.HZ, "<color=red>" + item0.HZ + "</color>") + "\r\n" + item1.MR.Replace(item1.HZ, "<color=red>" + item1.HZ + "</color>");
                    // AddBeiXuanDan returns an int status, which the branches below map to the
                    // button sprite and a toast.
                    int a = DbData.AddBeiXuanDan(xingshi.XS, strMingZi, UserData.instance.QiMingData.CSRQ.DTSTR_CN, strBaZiBH, UserData.instance.QiMingData.XB, strMzPYDYD, strYYJS, strBHJS, strJS, strJD, strMR);
                    // 1: true sprite and success toast. 0: false sprite and no toast. 3: false
                    // sprite and the 30-name limit toast. Any other value: true sprite and the
                    // already-added toast.
                    if (a == 1)
                    {
                        go.Find("beiyong").GetComponent<Image>().sprite = BResources.LoadSprite("PicCommon", "qmby_true");
                        CommonUtil.Toast("成功将\"" + xingshi.XS + strMingZi + "\"添加到备选单中。");
                    }
                    else if (a == 0)
                    {
                        go.Find("beiyong").GetComponent<Image>().sprite = BResources.LoadSprite("PicCommon", "qmby_false");
                    }
                    else if (a == 3)
                    {
                        go.Find("beiyong").GetComponent<Image>().sprite = BResources.LoadSprite("PicCommon", "qmby_false");
                        CommonUtil.Toast("您最多往备选单中添加30个名字，您可以前往备选单删除一些之后继续添加。");
                    }
                    else
                    {
                        go.Find("beiyong").GetComponent<Image>().sprite = BResources.LoadSprite("PicCommon", "qmby_true");
                        CommonUtil.Toast("\"" + xingshi.XS + strMingZi + "\"您已经添加过。");
                    }
                }, new object[] { UserData.instance.QiMingData.XS, item[0], item[1] });
            }
        }
        else
        {
            // Single-character branch: the same flow as above, using DanZiShaiXuan and dzsxmzList.
            if (ly != 2)
            {
                List<NamingNameBean> sxmzList = TiaoJianShaiXuan(mzLodList);
                // Registered under the same key as the pair filters, so QMShaiXuanQueDingClick and
                // Destroy stop it in the same way.
                IEnumeratorTool.StartCoroutine(DanZiShaiXuan(sxmzList), "QiMingShaiXuanShuJu");

                // A longer wait than the pair branch's one second; either way, the page reads the
                // list as it stands when the wait ends.
                yield return new WaitForSeconds(2);
            }
            Debug.LogError("筛选后剩余：" + dzsxmzList.Count());
            List<NamingNameBean> pagingData = dzsxmzList.Skip((PageIndex - 1) * 10).Take(10).ToList();
            if (pagingData == null || pagingData.Count <= 0)
            {
                if (PageIndex == 1)
                    NoData.gameObject.SetActive(true);
                else
                {
                    NoData.gameObject.SetActive(false);
                    PageIndex--;
                }
                CommonUtil.Toast("没有更多名字了");
                yield break;
            }
            // Same ceiling division: 7 entries give one page and 11 give two.
            Transform.Find("PageCount").GetComponent<Text>().text = $"第{PageIndex}页/共{(dzsxmzList.Count() + 10 - 1) / 10}页";
            CommonUtil.Toast($"第{PageIndex}页/共{(dzsxmzList.Count() + 10 - 1) / 10}页");
            foreach (var item in pagingData)
            {
                Transform go = GameObject.Instantiate(ScrollRectQiMingList.transform.Find("Viewport/Item"));
                go.gameObject.SetActive(true);
                go.SetParent(QiMingContentListData.transform, false);
                string strName = UserData.instance.QiMingData.XS.XS + item.HZ;
                // Only one meaning line here, cut after 23 characters as in the pair rows.
                string strDesc = item.JS.Length > 23 ? item.JS.Substring(0, 23) + "..." : item.JS;
                string strPinYin = UserData.instance.QiMingData.XS.PYDYD + " " + item.PYDYD;
                go.Find("name").GetComponent<Text>().text = strName + "     " + strPinYin;
                go.Find("hanyi").GetComponent<Text>().text = strDesc;
                // Detail for one character: the object[] holds the XS record and the character,
                // and the texts match the pair version without the second character.
                go.GetComponent<UIMessageButton>().AddClickEvent((data) =>
                {
                    object[] param = (object[])data;
                    NamingXingShiBean xingshi = (NamingXingShiBean)param[0];
                    NamingNameBean item0 = (NamingNameBean)param[1];
                    qmInfo = GameObject.Instantiate(BResources.Load<GameObject>("PrefabCommon", "QiMingDetail"));
                    qmInfo.transform.SetParent(Transform, false);
                    qmInfo.transform.Find("TitleBar/back").GetComponent<UIMessageButton>().AddClickEvent(() =>
                    {
                        GameObject.Destroy(qmInfo.gameObject);
                    });
                    qmInfo.transform.Find("ScrollView/Viewport/Content/Info/name").GetComponent<Text>().text = xingshi.XS + item0.HZ;
                    qmInfo.transform.Find("ScrollView/Viewport/Content/Info/pinyin").GetComponent<Text>().text = xingshi.PYDYD + " " + item0.PYDYD;
                    qmInfo.transform.Find("ScrollView/Viewport/Content/Info/xingshi").GetComponent<Text>().text = "姓氏：" + xingshi.XS;
                    qmInfo.transform.Find("ScrollView/Viewport/Content/Info/xingbie").GetComponent<Text>().text = "性别：" + (UserData.instance.QiMingData.XB == 1 ? "男" : "女");
                    qmInfo.transform.Find("ScrollView/Viewport/Content/Info/chusheng").GetComponent<Text>().text = "生日：" + UserData.instance.QiMingData.CSRQ.DTSTR_CN;
                    qmInfo.transform.Find("ScrollView/Viewport/Content/HanYi").GetComponent<Text>().text = "\"" + item0.HZ + "\"意为" + item0.JS.Replace(item0.HZ, "<color=red>" + item0.HZ + "</color>");
                    qmInfo.transform.Find("ScrollView/Viewport/Content/YinYun").GetComponent<Text>().text =
                        "\"<color=red>" + xingshi.XS + item0.HZ + "</color>\"读音" + xingshi.PYDYD + " " + item0.PYDYD + "声母、韵母组合符合音韵学规则，声调错落有致，犹如音乐般的旋律，读音优美。\r\n" +
                        "已经为您排除大量不良谐音，但建议您再多念几遍，包括用方言，彻底排除不好的谐音、近似音。";
                    qmInfo.transform.Find("ScrollView/Viewport/Content/BiHua").GetComponent<Text>().text =
                        $"\"<color=red>{xingshi.XS + item0.HZ}</color>\"名字笔画数为{item0.BH}（不含姓氏笔画数）。加上姓氏笔画数，姓名笔画总数最好不要太多，30以上笔画总数，要谨慎选择。";
                    qmInfo.transform.Find("ScrollView/Viewport/Content/JingDian").GetComponent<Text>().text =
                        item0.JD.Replace(item0.HZ, "<color=red>" + item0.HZ + "</color>");
                    qmInfo.transform.Find("ScrollView/Viewport/Content/MingRen").GetComponent<Text>().text =
                        item0.MR.Replace(item0.HZ, "<color=red>" + item0.HZ + "</color>");
                }, new object[] { UserData.instance.QiMingData.XS, item });
                // Save for one character: the single HZ is stored as the name part, and the status
                // handling matches the pair branch.
                go.Find("beiyong").GetComponent<UIMessageButton>().AddClickEvent((data) =>
                {
                    object[] param = (object[])data;
                    NamingXingShiBean xingshi = (NamingXingShiBean)param[0];
                    NamingNameBean item0 = (NamingNameBean)param[1];
                    int strBaZiBH = item0.BH;
                    string strMzPYDYD = xingshi.PYDYD + " " + item0.PYDYD;
                    string strYYJS = "\"<color=red>" + xingshi.XS + item0.HZ + "</color>\"读音" + xingshi.PYDYD + " " + item0.PYDYD + "声母、韵母组合符合音韵学规则，声调错落有致，犹如音乐般的旋律，读音优美。\r\n" + "已经为您排除大量不良谐音，但建议您再多念几遍，包括用方言，彻底排除不好的谐音、近似音。";
                    string strBHJS = $"\"<color=red>{xingshi.XS + item0.HZ}</color>\"名字笔画数为{item0.BH}（不含姓氏笔画数）。加上姓氏笔画数，姓名笔画总数最好不要太多，30以上笔画总数，要谨慎选择。";
                    string strJS = "\"" + item0.HZ + "\"意为" + item0.JS.Replace(item0.HZ, "<color=red>" + item0.HZ + "</color>");
                    string strJD = item0.JD.Replace(item0.HZ, "<color=red>" + item0.HZ + "</color>");
                    string strMR = item0.MR.Replace(item0.HZ, "<color=red>" + item0.HZ + "</color>");
                    int a = DbData.AddBeiXuanDan(xingshi.XS, item0.HZ, UserData.instance.QiMingData.CSRQ.DTSTR_CN, strBaZiBH, UserData.instance.QiMingData.XB, strMzPYDYD, strYYJS, strBHJS, strJS, strJD, strMR);
                    if (a == 1)
                    {
                        go.Find("beiyong").GetComponent<Image>().sprite = BResources.LoadSprite("PicCommon", "qmby_true");
                        CommonUtil.Toast("成功将\"" + xingshi.XS + item0.HZ + "\"添加到备选单中。");
                    }
                    else if (a == 0)
                    {
                        go.Find("beiyong").GetComponent<Image>().sprite = BResources.LoadSprite("PicCommon", "qmby_false");
                    }
                    else if (a == 3)
                    {
                        go.Find("beiyong").GetComponent<Image>().sprite = BResources.LoadSprite("PicCommon", "qmby_false");
                        CommonUtil.Toast("您最多往备选单中添加30个名字，您可以前往备选单删除一些之后继续添加。");
                    }
                    else
                    {
                        go.Find("beiyong").GetComponent<Image>().sprite = BResources.LoadSprite("PicCommon", "qmby_true");
                        CommonUtil.Toast("\"" + xingshi.XS + item0.HZ + "\"您已经添加过。");
                    }
                }, new object[] { UserData.instance.QiMingData.XS, item });
            }
        }
    }

    /// <summary>
    /// Copies mzList and narrows the copy by each non-zero preference, leaving the source
    /// unchanged. Contains is a substring test on the stored text: with MingZiFengGe 3, an FG of
    /// "1,3" passes and "1,2" does not.
    /// </summary>
    private List<NamingNameBean> TiaoJianShaiXuan(List<NamingNameBean> mzList)
    {
        List<NamingNameBean> nnlist = new List<NamingNameBean>();
        nnlist.AddRange(mzList);
        #region 风格期望文献条件筛选

        // The filters apply in sequence, so a candidate must match every non-zero preference to
        // survive.
        if (MingZiFengGe != 0)
        {
            nnlist = nnlist.Where(W => W.FG.Contains(MingZiFengGe.ToString())).ToList();
        }
        if (MaiHaoQiWang != 0)
        {
            nnlist = nnlist.Where(W => W.QW.Contains(MaiHaoQiWang.ToString())).ToList();
        }
        if (LiShiWenXian != 0)
        {
            nnlist = nnlist.Where(W => W.WEN.Contains(LiShiWenXian.ToString())).ToList();
        }
        #endregion
        return nnlist;
    }



    /// <summary>
    /// 双字筛选
    /// </summary>
    private IEnumerator ShuangZiShaiXuan(List<NamingNameBean> wzsxList)
    {
        // Builds szsxmzList from candidate pairs, yielding one frame per pair tried so the UI
        // keeps drawing. Candidates with WZ 0 or 1 drive the outer loop. If either BZHQ or BZHH is
        // set, partners come from the database: BZHQ matches go before the candidate and BZHH
        // matches after it. Otherwise every candidate with WZ 0 or 2 is tried as the second
        // character. A pair is kept only if none of the rejection checks matches.
        szsxmzList.Clear();
        // DSZ 2 rows are compared on XS.YD plus both characters' SD, in the order the pair will be
        // shown.
        List<NamingShengDiaoBean> _sdList = sdList.Where(W => W.DSZ == 2).ToList();
        // Length-2 rows are compared with the two characters' pinyin joined; length-3 rows with
        // the XS pinyin placed in front of those.
        List<NamingYouDiaoXieYinBean> _ydList1 = ydxyList.Where(W => W.HZ.Length == 2).ToList();
        List<NamingYouDiaoXieYinBean> _ydList2 = ydxyList.Where(W => W.HZ.Length == 3).ToList();
        List<NamingWuDiaoXieYinBean> _wdList1 = wdxyList.Where(W => W.HZ.Length == 2).ToList();
        List<NamingWuDiaoXieYinBean> _wdList2 = wdxyList.Where(W => W.HZ.Length == 3).ToList();
        List<NamingNameBean> ComplexData = new List<NamingNameBean>(); //双字名的前后主字表
        List<NamingNameBean> ComplexData2 = new List<NamingNameBean>(); //双字名的后前主字表
        // The progress total starts at n * n for n candidates and is reduced for each
        // database-paired candidate, so that candidate counts ComplexData.Count +
        // ComplexData2.Count steps. Example: n = 10 with 3 and 2 matches subtracts 10 - 5 = 5.
        int zongCount = wzsxList.Count * wzsxList.Count;
        int dangCount = 0;
        foreach (var item in wzsxList.Where(W => W.WZ == 0 || W.WZ == 1))
        {
            #region 匹配双字名主次型前后前置
            if (!string.IsNullOrWhiteSpace(item.BZHQ) || !string.IsNullOrWhiteSpace(item.BZHH))
            {
                string[] sz = item.BZHQ.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                // The comma list becomes a quoted, comma-joined string: "a,b" gives 'a','b', the
                // same form KaiShiQiMingData builds.
                ComplexData = DbData.GetQianHouBiZuHeInfo("'" + string.Join("','", sz) + "'");
                sz = item.BZHH.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                ComplexData2 = DbData.GetQianHouBiZuHeInfo("'" + string.Join("','", sz) + "'");
                zongCount -= wzsxList.Count - (ComplexData.Count + ComplexData2.Count);
                if (ComplexData != null && ComplexData.Count > 0)
                {
                    foreach (var temp in ComplexData)
                    {
                        // One frame per pair checked; this is why XuanRanData's fixed wait can end
                        // before the filter does.
                        yield return null;
                        dangCount++;
                        // First rejection: the partner's BZH lists this candidate's HZ. Every
                        // rejection still calls JinDuInfoData, so progress advances on each step.
                        if (temp.BZH.Contains(item.HZ))
                        {
                            JinDuInfoData(dangCount, zongCount);
                            continue;
                        }
                        // The tone row is matched on XS.YD, then the first and second character's
                        // SD; temp is first here because BZHQ partners are placed in front.
                        if (_sdList.Count(C => C.XSSD == UserData.instance.QiMingData.XS.YD && C.MSD1 == temp.SD && C.MSD2 == item.SD) > 0)
                        {
                            JinDuInfoData(dangCount, zongCount);
                            continue;
                        }
                        // The four homophone checks are toned two-character, toned with the XS
                        // pinyin, untoned two-character and untoned with the XS pinyin; a match in
                        // any table drops the pair.
                        if (_ydList1.Count(C => C.PY == (temp.PYDYD + item.PYDYD)) > 0)
                        {
                            JinDuInfoData(dangCount, zongCount);
                            continue;
                        }
                        if (_ydList2.Count(C => C.PY == (UserData.instance.QiMingData.XS.PYDYD + temp.PYDYD + item.PYDYD)) > 0)
                        {
                            JinDuInfoData(dangCount, zongCount);
                            continue;
                        }
                        if (_wdList1.Count(C => C.PY == (temp.PYBDYD + item.PYBDYD)) > 0)
                        {
                            JinDuInfoData(dangCount, zongCount);
                            continue;
                        }
                        if (_wdList2.Count(C => C.PY == (UserData.instance.QiMingData.XS.PYBDYD + temp.PYBDYD + item.PYBDYD)) > 0)
                        {
                            JinDuInfoData(dangCount, zongCount);
                            continue;
                        }
                        // Stored as { temp, item } because BZHQ partners are shown first.
                        szsxmzList.Add(new NamingNameBean[] { temp, item });
                        JinDuInfoData(dangCount, zongCount);
                    }
                }
                if (ComplexData2 != null && ComplexData2.Count > 0)
                {
                    // BZHH partners come second, so every check below uses item then temp, and the
                    // pair is stored as { item, temp }.
                    foreach (var temp in ComplexData2)
                    {
                        yield return null;
                        dangCount++;
                        // Here the candidate's own BZH is searched for the partner's HZ, the
                        // mirror of the BZHQ check.
                        if (item.BZH.Contains(temp.HZ))
                        {
                            JinDuInfoData(dangCount, zongCount);
                            continue;
                        }
                        if (_sdList.Count(C => C.XSSD == UserData.instance.QiMingData.XS.YD && C.MSD1 == item.SD && C.MSD2 == temp.SD) > 0)
                        {
                            JinDuInfoData(dangCount, zongCount);
                            continue;
                        }
                        if (_ydList1.Count(C => C.PY == (item.PYDYD + temp.PYDYD)) > 0)
                        {
                            JinDuInfoData(dangCount, zongCount);
                            continue;
                        }
                        if (_ydList2.Count(C => C.PY == (UserData.instance.QiMingData.XS.PYDYD + item.PYDYD + temp.PYDYD)) > 0)
                        {
                            JinDuInfoData(dangCount, zongCount);
                            continue;
                        }
                        if (_wdList1.Count(C => C.PY == (item.PYBDYD + temp.PYBDYD)) > 0)
                        {
                            JinDuInfoData(dangCount, zongCount);
                            continue;
                        }
                        if (_wdList2.Count(C => C.PY == (UserData.instance.QiMingData.XS.PYBDYD + item.PYBDYD + temp.PYBDYD)) > 0)
                        {
                            JinDuInfoData(dangCount, zongCount);
                            continue;
                        }
                        szsxmzList.Add(new NamingNameBean[] { item, temp });
                        JinDuInfoData(dangCount, zongCount);
                    }
                }
            }
            #endregion
            #region 匹配双字名配得完全型前后前置
            else
            {
                // Partners are every WZ 0 or 2 candidate, in the order MyLinq.MyOrderByDescending
                // returns with an identity key.
                foreach (var temp in MyLinq.MyOrderByDescending<NamingNameBean>(wzsxList.Where(W => W.WZ == 0 || W.WZ == 2).ToList(), O => O, null))
                {
                    yield return null;
                    dangCount++;
                    // Same checks as the BZHH branch, with temp drawn from the whole candidate
                    // list.
                    if (item.BZH.Contains(temp.HZ))
                    {
                        JinDuInfoData(dangCount, zongCount);
                        continue;
                    }
                    if (_sdList.Count(C => C.XSSD == UserData.instance.QiMingData.XS.YD && C.MSD1 == item.SD && C.MSD2 == temp.SD) > 0)
                    {
                        JinDuInfoData(dangCount, zongCount);
                        continue;
                    }
                    if (_ydList1.Count(C => C.PY == (item.PYDYD + temp.PYDYD)) > 0)
                    {
                        JinDuInfoData(dangCount, zongCount);
                        continue;
                    }
                    if (_ydList2.Count(C => C.PY == (UserData.instance.QiMingData.XS.PYDYD + item.PYDYD + temp.PYDYD)) > 0)
                    {
                        JinDuInfoData(dangCount, zongCount);
                        continue;
                    }
                    if (_wdList1.Count(C => C.PY == (item.PYBDYD + temp.PYBDYD)) > 0)
                    {
                        JinDuInfoData(dangCount, zongCount);
                        continue;
                    }
                    if (_wdList2.Count(C => C.PY == (UserData.instance.QiMingData.XS.PYBDYD + item.PYBDYD + temp.PYBDYD)) > 0)
                    {
                        JinDuInfoData(dangCount, zongCount);
                        continue;
                    }
                    szsxmzList.Add(new NamingNameBean[] { item, temp });
                    JinDuInfoData(dangCount, zongCount);
                }
            }
            #endregion
        }
    }

    /// <summary>
    /// 单字筛选
    /// </summary>
    /// <param name="wzsxList"></param>
    /// <returns></returns>
    private IEnumerator DanZiShaiXuan(List<NamingNameBean> wzsxList)
    {
        // Keeps each single candidate that matches no rejection row, yielding one frame per
        // candidate and reporting progress after each. zongCount equals the input size, so for a
        // non-empty input the slider ends at 100.
        dzsxmzList.Clear();
        // DSZ 1 rows, matched on XS.YD and the character's SD.
        List<NamingShengDiaoBean> _sdList = sdList.Where(W => W.DSZ == 1).ToList();
        // Only rows with 2-character text are used here, matched against surname pinyin plus the
        // character's pinyin.
        List<NamingYouDiaoXieYinBean> _ydList = ydxyList.Where(W => W.HZ.Length == 2).ToList();
        List<NamingWuDiaoXieYinBean> _wdList = wdxyList.Where(W => W.HZ.Length == 2).ToList();
        int zongCount = wzsxList.Count;
        int dangCount = 0;
        foreach (var item in wzsxList)
        {
            yield return null;
            dangCount++;
            #region 筛选
            if (_sdList.Count(C => C.XSSD == UserData.instance.QiMingData.XS.YD && C.MSD1 == item.SD) > 0)
            {
                JinDuInfoData(dangCount, zongCount);
                continue;
            }
            // The pinyin strings are joined with no separator, unlike the spaced pinyin shown in
            // the rows.
            if (_ydList.Count(C => C.PY == (UserData.instance.QiMingData.XS.PYDYD + item.PYDYD)) > 0)
            {
                JinDuInfoData(dangCount, zongCount);
                continue;
            }
            // Same check on the untoned PYBDYD strings.
            if (_wdList.Count(C => C.PY == (UserData.instance.QiMingData.XS.PYBDYD + item.PYBDYD)) > 0)
            {
                JinDuInfoData(dangCount, zongCount);
                continue;
            }
            dzsxmzList.Add(item);
            #endregion
            JinDuInfoData(dangCount, zongCount);
        }
    }

    /// <summary>
    /// 定字筛选
    /// </summary>
    private IEnumerator DingZiShaiXuan(List<NamingNameBean> wzsxList)
    {
        // Pairs the fixed character DZ with every candidate in both orders, yielding one frame per
        // order tried. Pass 0 puts DZ first and accepts candidates with WZ 0 or 2; pass 1 puts DZ
        // second and accepts WZ 0 or 1. A WZ 0 candidate can therefore give two pairs. The
        // rejection checks match ShuangZiShaiXuan, with DZ in place of the partner.
        szsxmzList.Clear();
        List<NamingShengDiaoBean> _sdList = sdList.Where(W => W.DSZ == 2).ToList();
        List<NamingYouDiaoXieYinBean> _ydList1 = ydxyList.Where(W => W.HZ.Length == 2).ToList();
        List<NamingYouDiaoXieYinBean> _ydList2 = ydxyList.Where(W => W.HZ.Length == 3).ToList();
        List<NamingWuDiaoXieYinBean> _wdList1 = wdxyList.Where(W => W.HZ.Length == 2).ToList();
        List<NamingWuDiaoXieYinBean> _wdList2 = wdxyList.Where(W => W.HZ.Length == 3).ToList();
        // Two steps per candidate, one per order: a 15-item list gives 30.
        int zongCount = wzsxList.Count * 2;
        int dangCount = 0;
        // Candidates are walked in the order MyLinq.MyOrderByDescending returns with an identity
        // key, which sets the order pairs are added and so the order they are paged.
        foreach (var item in MyLinq.MyOrderByDescending<NamingNameBean>(wzsxList, O => O, null))
        {
            for (int i = 0; i < 2; i++)
            {
                yield return null;
                dangCount++;
                if (i == 0)
                {
                    #region 筛选:定字前主字后
                    // A candidate whose WZ falls outside the set skips the checks without calling
                    // JinDuInfoData, so the slider moves only on the next reported step.
                    if (item.WZ == 0 || item.WZ == 2)
                    {
                        // continue inside the for loop moves to the next pass, not the next
                        // candidate.
                        if (UserData.instance.QiMingData.DZ.BZH.Contains(item.HZ))
                        {
                            JinDuInfoData(dangCount, zongCount);
                            continue;
                        }
                        if (_sdList.Count(C => C.XSSD == UserData.instance.QiMingData.XS.YD && C.MSD1 == UserData.instance.QiMingData.DZ.SD && C.MSD2 == item.SD) > 0)
                        {
                            JinDuInfoData(dangCount, zongCount);
                            continue;
                        }
                        if (_ydList1.Count(C => C.PY == (UserData.instance.QiMingData.DZ.PYDYD + item.PYDYD)) > 0)
                        {
                            JinDuInfoData(dangCount, zongCount);
                            continue;
                        }
                        if (_ydList2.Count(C => C.PY == (UserData.instance.QiMingData.XS.PYDYD + UserData.instance.QiMingData.DZ.PYDYD + item.PYDYD)) > 0)
                        {
                            JinDuInfoData(dangCount, zongCount);
                            continue;
                        }
                        if (_wdList1.Count(C => C.PY == (UserData.instance.QiMingData.DZ.PYBDYD + item.PYBDYD)) > 0)
                        {
                            JinDuInfoData(dangCount, zongCount);
                            continue;
                        }
                        if (_wdList2.Count(C => C.PY == (UserData.instance.QiMingData.XS.PYBDYD + UserData.instance.QiMingData.DZ.PYBDYD + item.PYBDYD)) > 0)
                        {
                            JinDuInfoData(dangCount, zongCount);
                            continue;
                        }
                        // DZ is index 0, so it is shown first.
                        szsxmzList.Add(new NamingNameBean[] { UserData.instance.QiMingData.DZ, item });
                        JinDuInfoData(dangCount, zongCount);
                    }
                    #endregion
                }
                else
                {
                    #region 筛选:次字前定字后
                    if (item.WZ == 0 || item.WZ == 1)
                    {
                        if (item.BZH.Contains(UserData.instance.QiMingData.DZ.HZ))
                        {
                            JinDuInfoData(dangCount, zongCount);
                            continue;
                        }
                        if (_sdList.Count(C => C.XSSD == UserData.instance.QiMingData.XS.YD && C.MSD1 == item.SD && C.MSD2 == UserData.instance.QiMingData.DZ.SD) > 0)
                        {
                            JinDuInfoData(dangCount, zongCount);
                            continue;
                        }
                        if (_ydList1.Count(C => C.PY == (item.PYDYD + UserData.instance.QiMingData.DZ.PYDYD)) > 0)
                        {
                            JinDuInfoData(dangCount, zongCount);
                            continue;
                        }
                        if (_ydList2.Count(C => C.PY == (UserData.instance.QiMingData.XS.PYDYD + item.PYDYD + UserData.instance.QiMingData.DZ.PYDYD)) > 0)
                        {
                            JinDuInfoData(dangCount, zongCount);
                            continue;
                        }
                        if (_wdList1.Count(C => C.PY == (item.PYBDYD + UserData.instance.QiMingData.DZ.PYBDYD)) > 0)
                        {
                            JinDuInfoData(dangCount, zongCount);
                            continue;
                        }
                        if (_wdList2.Count(C => C.PY == (UserData.instance.QiMingData.XS.PYBDYD + item.PYBDYD + UserData.instance.QiMingData.DZ.PYBDYD)) > 0)
                        {
                            JinDuInfoData(dangCount, zongCount);
                            continue;
                        }
                        // DZ is index 1, so it is shown second.
                        szsxmzList.Add(new NamingNameBean[] { item, UserData.instance.QiMingData.DZ });
                        JinDuInfoData(dangCount, zongCount);
                    }
                    #endregion
                }
            }
        }
    }

    /// <summary>
    /// 数据滚动条信息
    /// </summary>
    private void JinDuInfoData(int dangCount, int zongCount)
    {
        // Shows filter progress: the count label reads whichever result list ZS selects, and the
        // slider gets a percentage computed in integer arithmetic.
        int fuHeCount = UserData.instance.QiMingData.ZS == 2 ? szsxmzList.Count() : dzsxmzList.Count();
        // Example: 3 of 8 steps gives 100 * 3 / 8 = 300 / 8 = 37, with the remainder dropped.
        QiMingContentListData.transform.Find("explan/Slider").GetComponent<Slider>().value = 100 * dangCount / zongCount;
        QiMingContentListData.transform.Find("explan/num").GetComponent<Text>().text = $"比较符合您的名字共有{fuHeCount}个：";
    }

    /// <summary>
    /// 继续查看
    /// </summary>
    /// <param name="_Message"></param>
    void QMJiXuChaKanClick(object _Message)
    {
        // Posts qm/GetQiMing with the XS record's ID and the user id; nothing here reads a reply.
        MonoSingleton<HttpHelper>.instance.RequestPost("qm/GetQiMing", $"Id={UserData.instance.QiMingData.XS.ID}&UId={UserData.instance.UserId}");
    }

    /// <summary>
    /// Acts on an ApiResult. Code 0 hides the pay panel, shows the filter button, moves to the next
    /// page and renders it from the list already filtered. Code 1 puts ReturnData into the pay
    /// panel's Content text and shows the panel. Any other code shows the panel with its existing
    /// text.
    /// </summary>
    internal void QmGetQiMing(ApiResult apiResult)
    {
        if (apiResult.ReturnCode == 0)
        {
            transform_pay.gameObject.SetActive(false);
            btn_ShaiXuan.gameObject.SetActive(true);
            // Incremented before rendering; if the new page is empty, XuanRanData steps it back.
            PageIndex++;
            // ly 2 skips refiltering, so the page comes from the list built earlier.
            IEnumeratorTool.StartCoroutine(XuanRanData(2), "");
        }
        else if (apiResult.ReturnCode == 1)
        {
            transform_pay.Find("Content").GetComponent<Text>().text = apiResult.ReturnData;
            transform_pay.gameObject.SetActive(true);
        }
        else
        {
            transform_pay.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// 筛选
    /// </summary>
    /// <param name="_Message"></param>
    void QMShaiXuanClick(object _Message)
    {
        // Only shows the panel; the chosen values are read when its confirm button is pressed.
        ShaiXuanFragment.gameObject.SetActive(true);
    }

    /// <summary>
    /// 点击筛选窗口的确定按钮
    /// </summary>
    /// <param name="_Message"></param>
    void QMShaiXuanQueDingClick(object _Message)
    {
        //筛选出风格,迈好期望，历史文献的具体值
        //清空之前名字列表
        PageIndex = 1;
        // Reads the three toggle groups, clears the rendered rows, stops the running filter and
        // starts XuanRanData(3), which filters mzList again and shows page 1 of the new result.
        ToggleGroup togglegroup;
        togglegroup = ShaiXuanFragment.transform.Find("fengge").GetComponent<ToggleGroup>();
        // Takes the first active toggle and parses its GameObject name as the int value; if none
        // is active, the previous value stays. A toggle name that is not an integer makes
        // int.Parse throw.
        foreach (Toggle ise in togglegroup.ActiveToggles())
        {
            if (ise.isOn)
            {
                MingZiFengGe = int.Parse(ise.name);
                break;
            }
        }
        togglegroup = ShaiXuanFragment.transform.Find("qiwang").GetComponent<ToggleGroup>();
        foreach (Toggle ise in togglegroup.ActiveToggles())
        {
            if (ise.isOn)
            {
                MaiHaoQiWang = int.Parse(ise.name);
                break;
            }
        }
        togglegroup = ShaiXuanFragment.transform.Find("wenxian").GetComponent<ToggleGroup>();
        foreach (Toggle ise in togglegroup.ActiveToggles())
        {
            if (ise.isOn)
            {
                LiShiWenXian = int.Parse(ise.name);
                break;
            }
        }
        //清空之前的名字数据
        for (int i = 1; i < QiMingContentListData.transform.childCount; i++)
        {
            // Starts at 1, so the first child of the content list stays; Destroy takes effect at
            // the end of the frame.
            GameObject.Destroy(QiMingContentListData.transform.GetChild(i).gameObject);
        }
        // Stops the filter started under "QiMingShaiXuanShuJu" before a new one starts, because
        // both would clear and fill the same result list.
        IEnumeratorTool.StopCoroutine(IEnumeratorTool.GetIenumeratorID("QiMingShaiXuanShuJu"));
        ShaiXuanFragment.gameObject.SetActive(false);
        IEnumeratorTool.StartCoroutine(XuanRanData(3), "");
    }




    /// <summary>
    /// 备选单
    /// </summary>
    /// <param name="_Message"></param>
    public void QMBeiXuanDanClick(object _Message, Transform bxdtr)
    {
        // Opens the QiMingBeiXuan panel under bxdtr and adds one row per entry from
        // DbData.GetBeiXuanDanList. Rows show the stored texts directly. Tapping a row opens a
        // detail panel built from those texts, and the row's beiyong button deletes the entry by
        // ID.
        GameObject bxTransform = GameObject.Instantiate(BResources.Load<GameObject>("PrefabCommon", "QiMingBeiXuan"));
        bxTransform.transform.SetParent(bxdtr, false);
        bxTransform.transform.Find("StatusBar").GetComponent<RawImage>().color = sskin; //主题色
        bxTransform.transform.Find("TitleBar").GetComponent<RawImage>().color = sskin; //主题色
        bxTransform.transform.Find("TitleBar/back").GetComponent<UIMessageButton>().AddClickEvent(() =>
        {
            GameObject.Destroy(bxTransform.gameObject);
        });
        List<NamingBeiXuanDanBean> ack = DbData.GetBeiXuanDanList();
        List<string> lshanyi = new List<string>();
        // NoData shows only for an empty list; the loop below then adds no rows.
        if (ack.Count == 0)
        {
            bxTransform.transform.Find("ScrollView/Viewport/NoData").gameObject.SetActive(true);
        }
        else
        {
            bxTransform.transform.Find("ScrollView/Viewport/NoData").gameObject.SetActive(false);
        }
        foreach (var item in ack)
        {
            // Clones the panel's own Item template into its Content, the same pattern the main
            // list uses.
            Transform go = GameObject.Instantiate(bxTransform.transform.Find("ScrollView/Viewport/Item"));
            go.gameObject.SetActive(true);
            go.SetParent(bxTransform.transform.Find("ScrollView/Viewport/Content"), false);
            // Strips the red colour tags from the stored JS, splits it on CRLF and cuts each line
            // to 23 characters plus "...", the same shortening the live list uses.
            foreach (var hy in item.JS.Replace("<color=red>", "").Replace("</color>", "").Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries))
            {
                lshanyi.Add(hy.Length > 23 ? (hy.Substring(0, 23) + "...") : hy);
            }
            go.Find("name").GetComponent<Text>().text = item.XS + item.MZ + "     " + item.PY;
            go.Find("hanyi").GetComponent<Text>().text = string.Join("\r\n", lshanyi);
            // data is this row's bean, passed as the second AddClickEvent argument. The detail
            // panel is parented to bxdtr rather than to the QiMingBeiXuan panel.
            go.GetComponent<UIMessageButton>().AddClickEvent((data) =>
            {
                NamingBeiXuanDanBean bxdItem = (NamingBeiXuanDanBean)data;
                qmInfo = GameObject.Instantiate(BResources.Load<GameObject>("PrefabCommon", "QiMingDetail"));
                qmInfo.transform.SetParent(bxdtr, false);
                qmInfo.transform.Find("StatusBar").GetComponent<RawImage>().color = sskin; //主题色
                qmInfo.transform.Find("TitleBar").GetComponent<RawImage>().color = sskin; //主题色
                qmInfo.transform.Find("TitleBar/back").GetComponent<UIMessageButton>().AddClickEvent(() =>
                {
                    GameObject.Destroy(qmInfo.gameObject);
                });
                qmInfo.transform.Find("ScrollView/Viewport/Content/Info/name").GetComponent<Text>().text = item.XS + bxdItem.MZ;
                qmInfo.transform.Find("ScrollView/Viewport/Content/Info/pinyin").GetComponent<Text>().text = bxdItem.PY;
                qmInfo.transform.Find("ScrollView/Viewport/Content/Info/xingshi").GetComponent<Text>().text = "姓氏：" + bxdItem.XS;
                qmInfo.transform.Find("ScrollView/Viewport/Content/Info/xingbie").GetComponent<Text>().text = "性别：" + (bxdItem.XB == 1 ? "男" : "女");
                qmInfo.transform.Find("ScrollView/Viewport/Content/Info/chusheng").GetComponent<Text>().text = "生日：" + bxdItem.SR;
                qmInfo.transform.Find("ScrollView/Viewport/Content/HanYi").GetComponent<Text>().text = bxdItem.JS;
                qmInfo.transform.Find("ScrollView/Viewport/Content/YinYun").GetComponent<Text>().text = bxdItem.YYJS;
                qmInfo.transform.Find("ScrollView/Viewport/Content/BiHua").GetComponent<Text>().text = bxdItem.BHJS;
                qmInfo.transform.Find("ScrollView/Viewport/Content/JingDian").GetComponent<Text>().text = bxdItem.JD;
                qmInfo.transform.Find("ScrollView/Viewport/Content/MingRen").GetComponent<Text>().text = bxdItem.MR;
            }, item);
            // Deletes by the row's ID. The row is removed only when DeleteBeiXuanDanList returns
            // true, and nothing is shown otherwise.
            go.Find("beiyong").GetComponent<UIMessageButton>().AddClickEvent((ID) =>
            {
                if (DbData.DeleteBeiXuanDanList((int)ID))
                {
                    GameObject.Destroy(go.gameObject);
                    CommonUtil.Toast("删除成功");
                }
            }, item.ID);
            // lshanyi is shared across rows, so it must be emptied here, or its lines would carry
            // into the next row's text.
            lshanyi.Clear();
        }
    }

    /// <summary>
    /// Calls the base first, then empties every cached list and stops the filter coroutine by key,
    /// so it no longer adds to szsxmzList or dzsxmzList once the window is gone.
    /// </summary>
    public override void Destroy()
    {
        base.Destroy();
        mzLodList.Clear();
        sdList.Clear();
        ydxyList.Clear();
        wdxyList.Clear();
        dzsxmzList.Clear();
        szsxmzList.Clear();
        IEnumeratorTool.StopCoroutine(IEnumeratorTool.GetIenumeratorID("QiMingShaiXuanShuJu"));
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
