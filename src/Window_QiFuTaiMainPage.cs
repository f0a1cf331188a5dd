/*
 * Runs the main altar page: a horizontally snapping LoopListView2 with one page per
 * PleaseGodsRecord in BlessTowerHelper.pleaseGodsRecords, plus dialogs for offerings, farewell and
 * settings. Init colours the bars, starts the background music, creates the list from the
 * "QifutaiItem" prefab and wires the buttons. FirstLoadData then fills the list, and
 * OnGetItemByIndex draws each page from its record. Taps on a page pass a MyKeyValue payload of
 * tribute type and page transform to UpTribute or LampTribute, which open the goods dialog or ask
 * BlessTowerHelper to fetch the goods. SetTribute and QftFarewellGod apply results to the records
 * and save them to PlayerPrefs under "qftGetPleaseGods". The page transform's name must parse as
 * the record Id, because int.Parse is applied to it throughout.
 */
using System;
using System.Linq;
using BDFramework;
using BDFramework.ResourceMgr;
using BDFramework.ScreenView;
using BDFramework.UI;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using LitJson;
using SuperScrollView;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

[UI((int)WindowsID.Window_QiFuTaiMainPage, "Windows/QiFuTaiMainPage")]
public class Window_QiFuTaiMainPage : AWindow
{
    /// <summary>
    /// Listener service created for "NetData". The two login checks put an ApiResult on it under
    /// "ErrorLogin" plus BDLauncher.LoadDllExtraPath when UserId is 0, and then stop.
    /// </summary>
    DataListenerService dd = DataListenerServer.Create("NetData");
    #region ui变量

    [TransformPath("StatusBar")] public RawImage StatusBar;

    [TransformPath("TitleBar")] public RawImage TitleBar;

    [TransformPath("TitleBar/back")] public UIMessageButton btn_back;

    [TransformPath("TitleBar/Setting")] public UIMessageButton btn_Setting;

    [TransformPath("Music")] public Toggle Music;


    [TransformPath("HengLiang/QiFu")] public UIMessageButton btn_QiFu;

    [TransformPath("HengLiang/GongShen")] public UIMessageButton btn_GongShen;

    [TransformPath("HengLiang/Shop")] public UIMessageButton btn_Shop;

    /// <summary>
    /// Ordering prompt that UpTribute shows when BlessTowerHelper.UpTribute returns a positive
    /// type. Its text's parent button is re-bound on each showing, so that a tap offers that type.
    /// </summary>
    [TransformPath("ShunXuDialog")] public Transform transform_ShunXuDialog;

    [TransformPath("ShunXuDialog/BG/GongFeng/Text")]
    public Text txt_ShunXuDialog;

    #region 贡品对话框

    /// <summary>
    /// Goods dialog root. Child 0 holds the intro Text, and child 1 is the container that
    /// ReceiveGetShoppingMall fills with one goods panel. A tap on the root, or SetTribute,
    /// destroys whatever is in child 1 and hides the dialog.
    /// </summary>
    [TransformPath("GongPinDialog")] public UIMessageButton btn_GongPinDialog;

    #endregion

    #region 送神继续对话框

    /// <summary>
    /// Farewell confirmation that FarewellGod fills with the deity's name and description.
    /// btn_songXian acts on the Id stored in SongXianId.
    /// </summary>
    [TransformPath("SongShenDialog")] public UIMessageButton btn_SongShenDialog;
    [TransformPath("SongShenDialog/BG/Name/Text")] public Text txt_name;
    [TransformPath("SongShenDialog/BG/JainJie")] public Text txt_JainJie;

    [TransformPath("SongShenDialog/BG/SongShen")]
    public UIMessageButton btn_songXian;

    #endregion

    #region 设置对话框

    /// <summary>
    /// Settings backdrop. Tapping it closes the dialog, and the three function buttons under
    /// set_function get fresh handlers each time Setting is tapped.
    /// </summary>
    [TransformPath("SettingDialog")] public UIMessageButton btn_SettingDialog;

    [TransformPath("SettingDialog/function")]
    public RawImage set_function;

    [TransformPath("SettingDialog/function/daojia")]
    public UIMessageButton set_daojia;

    [TransformPath("SettingDialog/function/fojia")]
    public UIMessageButton set_fojia;

    [TransformPath("SettingDialog/function/fankui")]
    public UIMessageButton set_fankui;

    #endregion

    #endregion

    #region ui逻辑

    /// <summary>
    /// Record count from the last list initialisation. OnGetItemByIndex returns null for any index
    /// outside 0..mPageCount-1.
    /// </summary>
    private int mPageCount = 0;
    /// <summary>
    /// Replaced by a new instance each time SetListView runs, so handlers must read it at call time
    /// rather than capture an old one.
    /// </summary>
    public LoopListView2 mLoopListView;

    public Window_QiFuTaiMainPage(string path) : base(path)
    {
    }

    /// <summary>
    /// Static handle, set in Init to the instance initialised most recently.
    /// </summary>
    public static Window_QiFuTaiMainPage _thisPage;

    public override void Init()
    {
        base.Init();
        _thisPage = this;

        // Skin colour comes from the saved "SkinColor" hex string, with a fixed default when none
        // is saved. It is shared by both bars and the settings panel.
        var itemColor = CommonUtil.HexToColor(PlayerPrefs.GetString("SkinColor", "e81123"));
        StatusBar.color = itemColor;
        TitleBar.color = itemColor;
        set_function.color = itemColor;
        SoundManger.instance.PlaySound_BG("Music","fjjxq");
        #region 按钮交互

        // The toggle only starts or stops the music that was started just above. See
        // MusicListener.
        Music.onValueChanged.AddListener(MusicListener);

        // Sibling index 3 puts the list above the window's first three children and below the
        // later ones, which uGUI draws on top of it. SetListView repeats these steps when it
        // rebuilds the list.
        var instantiate = UnityEngine.Object.Instantiate(BResources.Load<GameObject>("PrefabGongPin", "QifutaiItem"));
        instantiate.transform.SetParent(Transform, false);
        instantiate.transform.SetSiblingIndex(3);
        mLoopListView = instantiate.GetComponent<LoopListView2>();
        btn_back.AddClickEvent(() => { CommonUtil.BackPage(); });
        btn_QiFu.AddClickEvent(() =>
        {
            // Each navigation first stores the page nearest the snap point. FirstLoadData and
            // SetListView pass PleaseGodPage as the starting index, so the list reopens on the
            // same page.
            BlessTowerHelper.PleaseGodPage = mLoopListView.CurSnapNearestItemIndex;
            CommonUtil.NextPage("QiFuXuYuanPage");
        });
        btn_GongShen.AddClickEvent(() =>
        {
            BlessTowerHelper.PleaseGodPage = mLoopListView.CurSnapNearestItemIndex;
            CommonUtil.NextPage("ShenMingPage");
        });
        btn_Shop.AddClickEvent(() =>
        {
            BlessTowerHelper.PleaseGodPage = mLoopListView.CurSnapNearestItemIndex;
            BlessTowerHelper.ToShop();
        });

        btn_Setting.AddClickEvent(() =>
        {
            btn_SettingDialog.gameObject.SetActive(true);
            // Handlers are cleared before being added because this block runs on every Setting
            // tap. Without the clearing, each tap would stack another handler and one tap would
            // open a page several times.
            btn_SettingDialog.RemoveClickEvents();
            btn_SettingDialog.AddClickEvent(() => { btn_SettingDialog.gameObject.SetActive(false); });
            set_daojia.RemoveClickEvents();
            set_daojia.AddClickEvent(() =>
            {
                UserData.instance.WebViewTitle = "道家礼仪";
                UserData.instance.WebViewUrl =
                    "https://files.example/files/BaiBaoXiang/app_bzwnl_28xiu/daojia.html";
                CommonUtil.NextPage("WebviewPage");
            });
            set_fojia.RemoveClickEvents();
            set_fojia.AddClickEvent(() =>
            {
                UserData.instance.WebViewTitle = "佛家礼仪";
                UserData.instance.WebViewUrl =
                    "https://files.example/files/BaiBaoXiang/app_bzwnl_28xiu/fojia.html";
                CommonUtil.NextPage("WebviewPage");
            });
            set_fankui.RemoveClickEvents();
            set_fankui.AddClickEvent(() =>
            {
                CommonUtil.NextPage("FeedBackPage");
            });
        });
        btn_GongPinDialog.AddClickEvent(() =>
        {
            // Object.Destroy takes effect only at the end of the frame, so childCount stays steady
            // while this loop walks it.
            for (int i = 0; i < btn_GongPinDialog.transform.GetChild(1).childCount; i++)
            {
                UnityEngine.Object.Destroy(btn_GongPinDialog.transform.GetChild(1).GetChild(i).gameObject);
            }

            btn_GongPinDialog.gameObject.SetActive(false);
        });

        //添加送神的监听
        btn_SongShenDialog.AddClickEvent(() => { btn_SongShenDialog.gameObject.SetActive(false); });
        btn_songXian.AddClickEvent(() =>
        {
            // A logged-in user's farewell is posted to "qft/FarewellGod", and the local list is
            // changed later in QftFarewellGod. A guest's record is removed at once, and the
            // records with Id > 0 are saved before the list is rebuilt.
            if (UserData.instance.UserId > 0)
            {
                HttpHelper.instance.RequestPost("qft/FarewellGod",
                    $"PleaseGodId={SongXianId}&UId={UserData.instance.UserId}", null);
            }
            else
            {
                BlessTowerHelper.pleaseGodsRecords.RemoveAll(s => s.Id == SongXianId);
                PlayerPrefs.SetString("qftGetPleaseGods",
                    JsonMapper.ToJson(BlessTowerHelper.pleaseGodsRecords.FindAll(s => s.Id > 0)));
                btn_SongShenDialog.gameObject.SetActive(false);
                SetListView();
            }
        });

        #endregion
    }

    #region UI表现

    #region ListView相关

    /// <summary>
    /// Rebuilds the list from scratch: the old list object is destroyed and a new prefab instance
    /// is created, then initialised with the current record count. This picks up records that were
    /// added or removed. It uses the default init parameters, unlike FirstLoadData, which raises
    /// mSnapVecThreshold.
    /// </summary>
    private void SetListView()
    {
        if (mLoopListView != null)
        {
            UnityEngine.Object.Destroy(mLoopListView.gameObject);
        }

        var instantiate = UnityEngine.Object.Instantiate(BResources.Load<GameObject>("PrefabGongPin", "QifutaiItem"));
        instantiate.transform.SetParent(Transform, false);
        instantiate.transform.SetSiblingIndex(3);
        mLoopListView = instantiate.GetComponent<LoopListView2>();
        // The drag handler has to be set on every new instance, because the prefab copy does not
        // carry the one set earlier.
        mLoopListView.mOnEndDragAction = OnEndDrag;
        mPageCount = BlessTowerHelper.pleaseGodsRecords.Count;
        LoopListViewInitParam param = LoopListViewInitParam.CopyDefaultInitParam();
        mLoopListView.InitListView(mPageCount, OnGetItemByIndex, param, BlessTowerHelper.PleaseGodPage);
    }

    /// <summary>
    /// Initialises the list that Init created. Init has to have run first, because mLoopListView is
    /// read here without a null check.
    /// </summary>
    public override void FirstLoadData()
    {
        //以Snap方式初始化ListView, 开启Item吸附在ListView中间功能和控制Snap滚动的速度          
        LoopListViewInitParam param = LoopListViewInitParam.CopyDefaultInitParam();
        param.mSnapVecThreshold = 99999;
        // OnEndDrag replaces the library's own snap target choice once a drag ends.
        mLoopListView.mOnEndDragAction = OnEndDrag;
        mPageCount = BlessTowerHelper.pleaseGodsRecords.Count;
        mLoopListView.InitListView(mPageCount, OnGetItemByIndex, param, BlessTowerHelper.PleaseGodPage);


        base.FirstLoadData();
    }

    #endregion


    /// <summary>
    /// Fills the goods dialog for one tribute type. ShopType 9 goes to "GongDengPage" instead. For
    /// any other type, the cached goods of that GoodType are sorted by ascending Price, and the
    /// panel prefab named after the TributeTypeEnum member is loaded. One row is cloned per good
    /// from the template at child 0/child 1 and placed under child 0/child 0. For example, goods
    /// priced 30, 0 and 10 appear as 0, 10, 30.
    /// </summary>
    internal void ReceiveGetShoppingMall(Transform itemtransform, int ShopType)
    {
        if (ShopType == 9)//灯火类型单独处理
        {
            CommonUtil.NextPage("GongDengPage");
        }
        else
        {
            var blessTowerMyGodse =
                BlessTowerHelper.blessTowerMyGods.FindAll(n => n.GoodType == ShopType).OrderBy(n => n.Price).ToList();
            var shopTypeString = ((TributeTypeEnum) ShopType).ToString();
            var gongPinTransform = UnityEngine.Object.Instantiate(BResources.Load<GameObject>("PrefabGongPin",
                shopTypeString).transform);
            btn_GongPinDialog.transform.gameObject.SetActive(true);
            btn_GongPinDialog.transform.GetChild(0).GetComponent<Text>().text =
                BlessTowerHelper.TributeIntro(ShopType);
            int j = 0;
            foreach (var item in blessTowerMyGodse)
            {
                Transform transform = UnityEngine.Object.Instantiate(gongPinTransform.GetChild(0).GetChild(1));
                // Child 1 of the row is switched on for rows 0, 3, 6 and so on, which is the first
                // row of each group of three.
                if (j % 3 == 0)
                {
                    transform.GetChild(1).gameObject.SetActive(true);
                }

                // GoodType 3 rows have several images under child 2, and all of them get the same
                // "PicXiang" sprite. Other types have a single image, loaded from the
                // "Pic"+enum-name package.
                if (item.GoodType == 3)
                {
                    var GetChild = transform.GetChild(2);
                    for (int j1 = 0; j1 < GetChild.childCount; j1++)
                    {
                        GetChild.GetChild(j1).GetComponent<Image>().sprite =
                            BResources.LoadSprite("PicXiang", item.Code.ToString());
                        GetChild.GetChild(j1).gameObject.SetActive(true);
                    }
                }
                else
                {
                    transform.GetChild(2).GetComponent<Image>().sprite =
                        BResources.LoadSprite($"Pic{shopTypeString}", item.Code.ToString());
                }

                // A free good shows its name with "免费", and any other good shows its name followed
                // by its Stock in brackets. The second label shows either "0元宝" or Price/Number.
                transform.GetChild(3).GetComponent<Text>().text =
                    item.Price == 0 ? item.Name + " 免费" : $"{item.Name}({item.Stock})";
                transform.GetChild(4).GetComponent<Text>().text =
                    item.Price == 0 ? $"0元宝" : $"{item.Price}/{item.Number}个";
                transform.gameObject.SetActive(true);
                // Tapping a row opens a "ShangGong" confirmation over the window. Tapping its
                // backdrop only destroys it, while its button destroys it and hands the type,
                // code, page Id and page transform to BlessTowerHelper.UpTribute.
                transform.GetComponent<UIMessageButton>().AddClickEvent(() =>
                {
                    var ShangGong = UnityEngine.Object.Instantiate(BResources.Load<GameObject>("PrefabGongPin",
                        "ShangGong").transform);
                    ShangGong.GetComponent<UIMessageButton>().AddClickEvent(() =>
                    {
                        UnityEngine.Object.Destroy(ShangGong.gameObject);
                    });
                    ShangGong.GetChild(0).GetChild(0).GetChild(0).GetComponent<Text>().text = item.Name;
                    ShangGong.GetChild(0).GetChild(1).GetComponent<Text>().text =
                        BlessTowerHelper.TributeMoral(item.Code);
                    ShangGong.GetChild(0).GetChild(2).GetComponent<UIMessageButton>().AddClickEvent(() =>
                    {
                        UnityEngine.Object.Destroy(ShangGong.gameObject);
                        // The last argument is true when Stock is 0, the same case in which the
                        // button is labelled with the yuanbao price instead of "供奉".
                        BlessTowerHelper.UpTribute(ShopType, item.Code, int.Parse((itemtransform).name), itemtransform,
                            item.Stock == 0);
                    });
                    if (item.Stock == 0)
                    {
                        ShangGong.GetChild(0).GetChild(2).GetChild(0).GetComponent<Text>().text = $"兑换{item.Price}元宝";
                    }
                    else
                    {
                        ShangGong.GetChild(0).GetChild(2).GetChild(0).GetComponent<Text>().text = $"供奉";
                    }

                    ShangGong.SetParent(Transform, false);
                    // Forces the confirmation's layout to rebuild at once, so its content is sized
                    // to the texts just set before it is shown.
                    LayoutRebuilder.ForceRebuildLayoutImmediate(ShangGong.GetChild(0).GetComponent<RectTransform>());
                });
                transform.SetParent(gongPinTransform.GetChild(0).GetChild(0).transform, false);
                j++;
            }
            // The whole panel goes into child 1 of the goods dialog, which is the container that
            // the dialog's tap handler and SetTribute empty.
            gongPinTransform.SetParent(btn_GongPinDialog.transform.GetChild(1), false);
        }
    }

    #endregion


    #region 逻辑处理

    /// <summary>
    /// On turns the "fjjxq" background track on again, and off stops the background track.
    /// </summary>
    private void MusicListener(bool value)
    {
        if(value)
            SoundManger.instance.PlaySound_BG("Music","fjjxq");
        else
        {
            SoundManger.instance.StopSound_bg();
        }
    }

    #region ListView逻辑

    /// <summary>
    /// Builds or refreshes the page for one record. The item may be a reused one that still shows
    /// another record, so every slot's sprite, child objects and click handlers are reset here.
    /// Most slots pass a MyKeyValue payload, built by the UpTribute(Transform, int) overload, to
    /// the UpTribute(object) handler. showPageIndex is reused as each slot's tribute code, read
    /// from Gods.TributeList under the slot's string key.
    /// </summary>
    LoopListViewItem2 OnGetItemByIndex(LoopListView2 listView, int pageIndex)
    {
        int showPageIndex = 0;
        if (pageIndex < 0 || pageIndex >= mPageCount)
        {
            return null;
        }

        PleaseGodsRecord Gods = BlessTowerHelper.pleaseGodsRecords[pageIndex];
        LoopListViewItem2 item = listView.NewListViewItem("Item", Gods.Id.ToString());
        item.IsInitHandlerCalled = true;
        item.transform.GetChild(1).GetComponent<Image>().sprite =
            BResources.LoadSprite("PicPingFeng2", Gods.Screen.ToString());
        item.transform.GetChild(1).GetComponent<UIMessageButton>().RemoveClickEvents();
        // The screen at child 1 offers type 7, the desk at child 3 offers type 10, and the other
        // slots offer the type of their TributeList key.
        item.transform.GetChild(1).GetComponent<UIMessageButton>().AddClickEvent(UpTribute,
            UpTribute(item.transform, 7));
        item.transform.GetChild(1).GetChild(1).GetComponent<UIMessageButton>().RemoveClickEvents();
        // For a record already prayed for, the pray button loads its pray records with IsFirstPray
        // false. Otherwise it sets IsFirstPray true and goes to "XuYuanTianXiePage", but only for
        // a logged-in user.
        if (Gods.IsPray)
        {
            item.transform.GetChild(1).GetChild(1).GetComponent<UIMessageButton>().AddClickEvent(() =>
            {
                BlessTowerHelper.IsFirstPray = false;
                BlessTowerHelper.PleaseGodId = Gods.Id;
                BlessTowerHelper.GetPrayRecords();
            });
        }
        else
        {
            item.transform.GetChild(1).GetChild(1).GetComponent<UIMessageButton>().AddClickEvent(() =>
            {
                BlessTowerHelper.PleaseGodId = Gods.Id;
                BlessTowerHelper.IsFirstPray = true;
                if (UserData.instance.UserId == 0)
                {
                    dd.SetData("ErrorLogin"+BDLauncher.LoadDllExtraPath,new ApiResult(){ReturnMessage = "跳转登录"}, true);
                    return;
                }
                ScreenViewManager.instance.MainLayer.BeginNavTo("XuYuanTianXiePage");
            });
        }

        item.transform.GetChild(3).GetComponent<Image>().sprite =
            BResources.LoadSprite("PicZhuo2", Gods.Desk.ToString());
        item.transform.GetChild(3).GetComponent<UIMessageButton>().RemoveClickEvents();
        item.transform.GetChild(3).GetComponent<UIMessageButton>().AddClickEvent(UpTribute,
            UpTribute(item.transform, 10));

        item.transform.GetChild(4).GetComponent<Image>().sprite =
            BResources.LoadSprite("PicShenXiang2", Gods.GodCode.ToString());
        // Child 16 appears only when no deity is set (GodCode 0), and it leads to "ShenMingPage".
        // onClick is cleared with RemoveAllListeners because it is bound through
        // onClick.AddListener, not AddClickEvent.
        item.transform.GetChild(16).gameObject.SetActive(Gods.GodCode == 0);
        item.transform.GetChild(16).GetComponent<UIMessageButton>().onClick.RemoveAllListeners();
        item.transform.GetChild(13).GetComponent<UIMessageButton>().RemoveClickEvents();
        item.transform.GetChild(14).GetComponent<UIMessageButton>().RemoveClickEvents();
        item.transform.GetChild(15).GetComponent<UIMessageButton>().RemoveClickEvents();
        item.transform.GetChild(4).GetComponent<UIMessageButton>().RemoveClickEvents();
        // The lamps, the kowtow button and the deity image are clickable only when a deity is set.
        // Their handlers were cleared above, so a reused page that now has GodCode 0 keeps none of
        // them.
        if (Gods.GodCode == 0)
        {
            item.transform.GetChild(16).GetComponent<UIMessageButton>().onClick.AddListener(() =>
            {
                CommonUtil.NextPage("ShenMingPage");
            });
        }
        else
        {
            // The left lamp passes 1 and the right lamp passes 2. LampTribute stores this value in
            // BlessTowerHelper.IsLeftLamp.
            item.transform.GetChild(13).GetComponent<UIMessageButton>().AddClickEvent(LampTribute,
                UpTribute(item.transform, 1));
            item.transform.GetChild(14).GetComponent<UIMessageButton>().AddClickEvent(LampTribute,
                UpTribute(item.transform, 2));
            // GodCode must be a key of DaoJiaoShenMingDic, or the dictionary lookup throws. The
            // sprite depends on the deity's IsDao flag.
            item.transform.GetChild(15).GetComponent<Image>().sprite = BResources.LoadSprite("PicQiFUTai",
                BlessTowerHelper.DaoJiaoShenMingDic[Gods.GodCode].IsDao ? "qft_daojia" : "qft_baishen");
            item.transform.GetChild(15).GetComponent<UIMessageButton>().AddClickEvent(Kowtow, item.transform);
            // The farewell payload is the transform's name string, which FarewellGod parses as the
            // record Id.
            item.transform.GetChild(4).GetComponent<UIMessageButton>().AddClickEvent(FarewellGod, item.transform.name);
        }

        showPageIndex = 0;
        // Incense (key "3") shows every image under child 5 with the offered code. When there is
        // no incense, all of them are hidden.
        if (Gods.TributeList.ContainsKey(3.ToString()))
        {
            var GetChild = item.transform.GetChild(5).transform;
            showPageIndex = Gods.TributeList[3.ToString()].Key;
            for (int j = 0; j < GetChild.childCount; j++)
            {
                GetChild.GetChild(j).GetComponent<Image>().sprite =
                    BResources.LoadSprite("PicXiang", showPageIndex.ToString());

                GetChild.GetChild(j).gameObject.SetActive(true);
            }
        }
        else
        {
            var GetChild = item.transform.GetChild(5).transform;
            for (int j = 0; j < GetChild.childCount; j++)
            {
                GetChild.GetChild(j).gameObject.SetActive(false);
            }
        }

        item.transform.GetChild(5).GetComponent<UIMessageButton>().RemoveClickEvents();
        item.transform.GetChild(5).GetComponent<UIMessageButton>().AddClickEvent(UpTribute,
            UpTribute(item.transform, 3));

        showPageIndex = 0;
        if (Gods.TributeList.ContainsKey(1.ToString()))
        {
            showPageIndex = Gods.TributeList[1.ToString()].Key;
        }

        item.transform.GetChild(6).GetComponent<Image>().sprite =
            BResources.LoadSprite("PicHua", showPageIndex.ToString());
        item.transform.GetChild(7).GetComponent<Image>().sprite =
            BResources.LoadSprite("PicHua", showPageIndex.ToString());
        item.transform.GetChild(6).GetComponent<UIMessageButton>().RemoveClickEvents();
        item.transform.GetChild(6).GetComponent<UIMessageButton>().AddClickEvent(UpTribute,
            UpTribute(item.transform, 1));
        item.transform.GetChild(7).GetComponent<UIMessageButton>().RemoveClickEvents();
        item.transform.GetChild(7).GetComponent<UIMessageButton>().AddClickEvent(UpTribute,
            UpTribute(item.transform, 1));

        // Flames from an earlier use of this item are removed first, so that a page never carries
        // two flames.
        for (int j = 0; j < item.transform.GetChild(8).childCount; j++)
        {
            UnityEngine.Object.Destroy(item.transform.GetChild(8).GetChild(j).gameObject);
        }

        showPageIndex = 0;
        if (Gods.TributeList.ContainsKey(5.ToString()))
        {
            showPageIndex = Gods.TributeList[5.ToString()].Key;
            var instantiate = UnityEngine.Object.Instantiate(BResources.Load<GameObject>("PrefabCommon", "HuoMiao"));
            instantiate.transform.localScale = new Vector3(0.5f, 0.5f, 0);
            instantiate.transform.localPosition = new Vector3(-25, 40, 0);
            instantiate.transform.SetParent(item.transform.GetChild(8), false);
        }

        item.transform.GetChild(8).GetComponent<Image>().sprite =
            BResources.LoadSprite("PicYou", showPageIndex.ToString());
        item.transform.GetChild(8).GetComponent<UIMessageButton>().RemoveClickEvents();
        item.transform.GetChild(8).GetComponent<UIMessageButton>().AddClickEvent(UpTribute,
            UpTribute(item.transform, 5));

        showPageIndex = 0;
        if (Gods.TributeList.ContainsKey(2.ToString()))
        {
            showPageIndex = Gods.TributeList[2.ToString()].Key;
        }

        item.transform.GetChild(9).GetComponent<Image>().sprite =
            BResources.LoadSprite("PicGuo", showPageIndex.ToString());
        item.transform.GetChild(9).GetComponent<UIMessageButton>().RemoveClickEvents();
        item.transform.GetChild(9).GetComponent<UIMessageButton>().AddClickEvent(UpTribute,
            UpTribute(item.transform, 2));

        // This slot falls back to code 6001 rather than 0 when nothing is offered. Later slots
        // start from 0 again.
        showPageIndex = 6001;
        if (Gods.TributeList.ContainsKey(6.ToString()))
        {
            showPageIndex = Gods.TributeList[6.ToString()].Key;
        }

        item.transform.GetChild(10).GetComponent<Image>().sprite =
            BResources.LoadSprite("PicBei", showPageIndex.ToString());
        item.transform.GetChild(10).GetComponent<UIMessageButton>().RemoveClickEvents();
        item.transform.GetChild(10).GetComponent<UIMessageButton>().AddClickEvent(UpTribute,
            UpTribute(item.transform, 6));

        for (int j = 0; j < item.transform.GetChild(11).childCount; j++)
        {
            UnityEngine.Object.Destroy(item.transform.GetChild(11).GetChild(j).gameObject);
        }

        for (int j = 0; j < item.transform.GetChild(12).childCount; j++)
        {
            UnityEngine.Object.Destroy(item.transform.GetChild(12).GetChild(j).gameObject);
        }


        // Candles (key "8") add one "HuoMiao" flame to each candle holder, child 11 and child 12.
        // The shared loaded prefab has its localPosition set before it is cloned, so both clones
        // start at (0, 160).
        showPageIndex = 0;
        if (Gods.TributeList.ContainsKey(8.ToString()))
        {
            showPageIndex = Gods.TributeList[8.ToString()].Key;

            var prefab = BResources.Load<GameObject>("PrefabCommon", "HuoMiao");
            prefab.transform.localPosition = new Vector3(0, 160, 0);
            UnityEngine.Object.Instantiate(prefab).transform.SetParent(item.transform.GetChild(11), false);
            UnityEngine.Object.Instantiate(prefab).transform.SetParent(item.transform.GetChild(12), false);
        }

        item.transform.GetChild(11).GetComponent<Image>().sprite =
            BResources.LoadSprite("PicLaZhu", showPageIndex.ToString());
        item.transform.GetChild(12).GetComponent<Image>().sprite =
            BResources.LoadSprite("PicLaZhu", showPageIndex.ToString());

        item.transform.GetChild(11).GetComponent<UIMessageButton>().RemoveClickEvents();
        item.transform.GetChild(11).GetComponent<UIMessageButton>().AddClickEvent(UpTribute,
            UpTribute(item.transform, 8));
        item.transform.GetChild(12).GetComponent<UIMessageButton>().RemoveClickEvents();
        item.transform.GetChild(12).GetComponent<UIMessageButton>().AddClickEvent(UpTribute,
            UpTribute(item.transform, 8));
        // These loops start at 1 because child 0 of each lamp is kept and only toggled below.
        // Effects added earlier sit after it and are destroyed.
        for (int j = 1; j < item.transform.GetChild(13).childCount; j++)
        {
            UnityEngine.Object.Destroy(item.transform.GetChild(13).GetChild(j).gameObject);
        }

        for (int j = 1; j < item.transform.GetChild(14).childCount; j++)
        {
            UnityEngine.Object.Destroy(item.transform.GetChild(14).GetChild(j).gameObject);
        }

        // One "YingHuoChong" effect is added under each lamp whose code is above 0. Example:
        // LeftLamp 3 and RigthLamp 0 give one effect under child 13 only, and only child 13's
        // child 0 is shown.
        if (Gods.LeftLamp > 0 || Gods.RigthLamp > 0)
        {
            var prefab = BResources.Load<GameObject>("PrefabCommon", "YingHuoChong");
            if (Gods.LeftLamp > 0)
            {
                UnityEngine.Object.Instantiate(prefab).transform.SetParent(item.transform.GetChild(13), false);
            }

            if (Gods.RigthLamp > 0)
            {
                UnityEngine.Object.Instantiate(prefab).transform.SetParent(item.transform.GetChild(14), false);
            }
        }

        item.transform.GetChild(13).GetComponent<Image>().sprite =
            BResources.LoadSprite("PicDeng", Gods.LeftLamp.ToString());
        item.transform.GetChild(13).GetChild(0).gameObject.SetActive(Gods.LeftLamp == 0 ? false : true);
        item.transform.GetChild(14).GetComponent<Image>().sprite =
            BResources.LoadSprite("PicDeng", Gods.RigthLamp.ToString());
        item.transform.GetChild(14).GetChild(0).gameObject.SetActive(Gods.RigthLamp == 0 ? false : true);


        return item;
    }

    /// <summary>
    /// Record Id chosen in FarewellGod and read by the btn_songXian handler. It must be set before
    /// the farewell button can act on the right record.
    /// </summary>
    private int SongXianId;

    /// <summary>
    /// Opens the farewell dialog for the record whose Id is the payload string. The record must
    /// exist and its GodCode must be in DaoJiaoShenMingDic, or the lookups throw.
    /// </summary>
    void FarewellGod(object _Message)
    {
        SongXianId = int.Parse(_Message.ToString());
        var pleaseGodsRecord = BlessTowerHelper.pleaseGodsRecords.Find(s => s.Id == SongXianId);
        var shenMing = BlessTowerHelper.DaoJiaoShenMingDic[pleaseGodsRecord.GodCode];
        txt_name.text = shenMing.name;
        txt_JainJie.text = shenMing.desc;
        btn_SongShenDialog.gameObject.SetActive(true);
        // The layout of the description's parent is rebuilt 0.01 s later through vp_Timer, after
        // the dialog has been activated this frame.
        vp_Timer.In(0.01f, () =>
        {
            LayoutRebuilder.ForceRebuildLayoutImmediate(txt_JainJie.transform.parent.GetComponent<RectTransform>());
        });
    }

    /// <summary>
    /// Applies the result of "qft/FarewellGod": obj must be an ApiResult whose ReturnData parses as
    /// the removed record's Id. It then saves, closes and rebuilds the list just as the guest
    /// branch in Init does.
    /// </summary>
    internal void QftFarewellGod(object obj)
    {
        var apiResult = (ApiResult) obj;
        BlessTowerHelper.pleaseGodsRecords.RemoveAll(s => s.Id == int.Parse(apiResult.ReturnData));
        PlayerPrefs.SetString("qftGetPleaseGods",
            JsonMapper.ToJson(BlessTowerHelper.pleaseGodsRecords.FindAll(s => s.Id > 0)));
        btn_SongShenDialog.gameObject.SetActive(false);
        SetListView();
    }

    /// <summary>
    /// Plays the bow effect on one page. A "FoGuang" glow goes under the page's "PingFeng" child,
    /// and a "BaiShen" image over the window uses a sprite chosen by the deity's IsDao. The image
    /// scales to 0.7 over 3 s and rotates to zero over 2 s, then fades to transparent over 2 s,
    /// after which both objects are destroyed.
    /// </summary>
    void Kowtow(object _Message)
    {
        var transform1 = (Transform) _Message;
        int PleaseGodId = int.Parse((transform1).name);
        PleaseGodsRecord pleaseGodsRecord =
            BlessTowerHelper.pleaseGodsRecords.Find(s => s.Id == PleaseGodId);
        var IsDao = BlessTowerHelper.DaoJiaoShenMingDic[pleaseGodsRecord.GodCode].IsDao;
        var foGuang = UnityEngine.Object.Instantiate(BResources.Load<GameObject>("PrefabCommon", "FoGuang"));
        foGuang.transform.SetParent(transform1.Find("PingFeng"), false);
        var baiShen = UnityEngine.Object.Instantiate(BResources.Load<GameObject>("PrefabCommon", "BaiShen"));
        baiShen.transform.SetParent(Transform, false);
        baiShen.GetComponent<Image>().sprite = BResources.LoadSprite("PicQiFUTai", IsDao ? "bai_quan" : "bai_shou");
        baiShen.transform.DOScale(0.7f, 3);
        baiShen.transform.DORotate(new Vector3(0, 0, 0), 2).OnComplete(() =>
        {
            baiShen.GetComponent<Image>().DOColor(new Color32(255, 255, 255, 0), 2).OnComplete(() =>
            {
                UnityEngine.Object.Destroy(foGuang);
                UnityEngine.Object.Destroy(baiShen);
            });
        });
        // The request is posted only for a logged-in user and only while the record's IsKowtow is
        // false. The animation above plays in every case.
        if (!pleaseGodsRecord.IsKowtow && UserData.instance.UserId > 0)
        {
            HttpHelper.instance.RequestPost("qft/Kowtow",
                $"UId={UserData.instance.UserId}&PleaseGodId={PleaseGodId}", null);
        }
    }


    /// <summary>
    /// Packs a tribute type and a page transform into the click payload. The payload's Key is the
    /// type, and its Value is the page transform, whose name is the record Id.
    /// </summary>
    MyKeyValue<int, Transform> UpTribute(Transform transform, int Type)
    {
        return new MyKeyValue<int, Transform>()
        {
            Key = Type,
            Value = transform
        };
    }

    /// <summary>
    /// Applies a confirmed offering. It empties and hides the goods dialog and sets the cached
    /// Stock of the good whose Code is TributeCode. It then records the offering in the matching
    /// record and updates only the affected sprites on the given page, then saves the records with
    /// Id &gt; 0. A good with that Code and a record with that Id must exist. AllDay and SustainDay
    /// are parsed only when IsEnd is true.
    /// </summary>
    public void SetTribute(bool IsEnd, string SustainDay, string AllDay, int PleaseGodId, int TributeType,
        int TributeCode, int Number, Transform item)
    {
        for (int j = 0; j < btn_GongPinDialog.transform.GetChild(1).childCount; j++)
        {
            UnityEngine.Object.Destroy(btn_GongPinDialog.transform.GetChild(1).GetChild(j).gameObject);
        }

        btn_GongPinDialog.gameObject.SetActive(false);
        BlessTowerHelper.blessTowerMyGods.Find(s => s.Code == TributeCode).Stock = Number;
        PleaseGodsRecord pleaseGodsRecord =
            BlessTowerHelper.pleaseGodsRecords.Find(s => s.Id == PleaseGodId);
        if (IsEnd)
        {
            pleaseGodsRecord.AllDay = int.Parse(AllDay);
            pleaseGodsRecord.SustainDay = int.Parse(SustainDay);
        }

        // Each case writes the same TributeList key that OnGetItemByIndex reads: Hua "1", Guo "2",
        // Xiang "3", You "5", Bei "6", LaZhu "8". A page rebuilt later therefore shows what was
        // set here.
        switch ((TributeTypeEnum) TributeType)
        {
            case TributeTypeEnum.Hua:
                // Hua, Guo and Xiang use Add, so these paths expect that the record has no entry
                // under that key yet. You, Bei and LaZhu replace any existing entry.
                pleaseGodsRecord.TributeList.Add(1.ToString(),
                    new MyKeyValue<int, string>()
                    {
                        Key = TributeCode,
                        Value = "",
                    });
                item.transform.GetChild(6).GetComponent<Image>().sprite =
                    BResources.LoadSprite("PicHua", TributeCode.ToString());
                item.transform.GetChild(7).GetComponent<Image>().sprite =
                    BResources.LoadSprite("PicHua", TributeCode.ToString());
                break;
            case TributeTypeEnum.Guo:
                pleaseGodsRecord.TributeList.Add(2.ToString(),
                    new MyKeyValue<int, string>()
                    {
                        Key = TributeCode,
                        Value = "",
                    });
                item.transform.GetChild(9).GetComponent<Image>().sprite =
                    BResources.LoadSprite("PicGuo", TributeCode.ToString());
                break;
            case TributeTypeEnum.Xiang:
                pleaseGodsRecord.TributeList.Add(3.ToString(),
                    new MyKeyValue<int, string>()
                    {
                        Key = TributeCode,
                        Value = "",
                    });
                var GetChild = item.transform.GetChild(5).transform;
                for (int j = 0; j < GetChild.childCount; j++)
                {
                    GetChild.GetChild(j).GetComponent<Image>().sprite =
                        BResources.LoadSprite("PicXiang", TributeCode.ToString());

                    GetChild.GetChild(j).gameObject.SetActive(true);
                }

                break;
            case TributeTypeEnum.You:
                if (pleaseGodsRecord.TributeList.ContainsKey(5.ToString()))
                {
                    pleaseGodsRecord.TributeList[5.ToString()] = new MyKeyValue<int, string>()
                    {
                        Key = TributeCode,
                        Value = "",
                    };
                }
                else
                {
                    pleaseGodsRecord.TributeList.Add(5.ToString(),
                        new MyKeyValue<int, string>()
                        {
                            Key = TributeCode,
                            Value = "",
                        });
                }

                // Oil adds its flame here without removing any earlier one. OnGetItemByIndex
                // clears child 8 when the page is rebuilt.
                var instantiate = UnityEngine.Object.Instantiate(BResources.Load<GameObject>("PrefabCommon", "HuoMiao"));
                instantiate.transform.localScale = new Vector3(0.5f, 0.5f, 0);
                instantiate.transform.localPosition = new Vector3(-25, 40, 0);
                instantiate.transform.SetParent(item.transform.GetChild(8), false);
                break;
            case TributeTypeEnum.Bei:
                if (pleaseGodsRecord.TributeList.ContainsKey(6.ToString()))
                {
                    pleaseGodsRecord.TributeList[6.ToString()] = new MyKeyValue<int, string>()
                    {
                        Key = TributeCode,
                        Value = "",
                    };
                }
                else
                {
                    pleaseGodsRecord.TributeList.Add(6.ToString(),
                        new MyKeyValue<int, string>()
                        {
                            Key = TributeCode,
                            Value = "",
                        });
                }

                item.transform.GetChild(10).GetComponent<Image>().sprite =
                    BResources.LoadSprite("PicBei", TributeCode.ToString());
                break;
            case TributeTypeEnum.LaZhu:
                if (pleaseGodsRecord.TributeList.ContainsKey(8.ToString()))
                {
                    pleaseGodsRecord.TributeList[8.ToString()] = new MyKeyValue<int, string>()
                    {
                        Key = TributeCode,
                        Value = "",
                    };
                }
                else
                {
                    pleaseGodsRecord.TributeList.Add(8.ToString(),
                        new MyKeyValue<int, string>()
                        {
                            Key = TributeCode,
                            Value = "",
                        });
                }

                var prefab = BResources.Load<GameObject>("PrefabCommon", "HuoMiao");
                UnityEngine.Object.Instantiate(prefab).transform.SetParent(item.transform.GetChild(11), false);
                UnityEngine.Object.Instantiate(prefab).transform.SetParent(item.transform.GetChild(12), false);
                item.transform.GetChild(11).GetComponent<Image>().sprite =
                    BResources.LoadSprite("PicLaZhu", TributeCode.ToString());
                item.transform.GetChild(12).GetComponent<Image>().sprite =
                    BResources.LoadSprite("PicLaZhu", TributeCode.ToString());
                break;
            // Screen and desk are stored as record fields, not in TributeList, and these are the
            // fields that OnGetItemByIndex reads for children 1 and 3.
            case TributeTypeEnum.PingFeng:
                pleaseGodsRecord.Screen = TributeCode;
                item.transform.GetChild(1).GetComponent<Image>().sprite =
                    BResources.LoadSprite("PicPingFeng2", pleaseGodsRecord.Screen.ToString());
                break;
            case TributeTypeEnum.Zhuo:
                pleaseGodsRecord.Desk = TributeCode;
                item.transform.GetChild(3).GetComponent<Image>().sprite =
                    BResources.LoadSprite("PicZhuo2", pleaseGodsRecord.Desk.ToString());
                break;
        }

        PlayerPrefs.SetString("qftGetPleaseGods",
            JsonMapper.ToJson(BlessTowerHelper.pleaseGodsRecords.FindAll(s => s.Id > 0)));
    }

    /// <summary>
    /// Handles a lamp tap. It asks for login when UserId is 0. Otherwise it stores the current
    /// page, the lamp side (1 left, 2 right) and the record Id in BlessTowerHelper. It then opens
    /// type 9 through ReceiveGetShoppingMall when goods are cached, which leads to "GongDengPage",
    /// and has BlessTowerHelper.GetShoppingMall fetch them otherwise.
    /// </summary>
    void LampTribute(object _Message)
    {
        if (UserData.instance.UserId == 0)
        {
            dd.SetData("ErrorLogin"+BDLauncher.LoadDllExtraPath,new ApiResult(){ReturnMessage = "跳转登录"}, true);
            return;
        }
        BlessTowerHelper.PleaseGodPage = mLoopListView.CurSnapNearestItemIndex;
        MyKeyValue<int, Transform> keyValuePair = (MyKeyValue<int, Transform>) _Message;
        BlessTowerHelper.IsLeftLamp = keyValuePair.Key;
        BlessTowerHelper.PleaseGodId = int.Parse(keyValuePair.Value.name);
        if (BlessTowerHelper.blessTowerMyGods.Count > 0)
            ReceiveGetShoppingMall(keyValuePair.Value, 9);
        else
            BlessTowerHelper.GetShoppingMall(9, keyValuePair.Value);
    }

    /// <summary>
    /// Handles a tap on an offering slot. BlessTowerHelper.UpTribute decides the outcome from the
    /// type and the record. For 0 it opens the goods for the tapped type, from the cache or by
    /// fetching. For a positive value it shows the ordering prompt: "供奉鲜花" for 1, otherwise "供奉水果".
    /// Tapping the prompt runs this method again with the returned type. Example: a candle tap (8)
    /// that returns 1 leads, after the prompt, to a flower offering. For a negative value it does
    /// nothing.
    /// </summary>
    void UpTribute(object _Message)
    {
        // The prompt is hidden first, so that a re-entry from its own button closes it before the
        // next decision is made.
        transform_ShunXuDialog.gameObject.SetActive(false);
        MyKeyValue<int, Transform> keyValuePair = (MyKeyValue<int, Transform>) _Message;
        PleaseGodsRecord pleaseGodsRecord =
            BlessTowerHelper.pleaseGodsRecords.Find(s => s.Id == int.Parse(keyValuePair.Value.name));

        int type = BlessTowerHelper.UpTribute(keyValuePair.Key, pleaseGodsRecord);
        if (type == 0)
        {
            if (BlessTowerHelper.blessTowerMyGods.Count > 0)
                ReceiveGetShoppingMall(keyValuePair.Value, keyValuePair.Key);
            else
                BlessTowerHelper.GetShoppingMall(keyValuePair.Key, keyValuePair.Value);
        }
        else if (type > 0)
        {
            transform_ShunXuDialog.gameObject.SetActive(true);
            if (type == 1)
                txt_ShunXuDialog.text = "供奉鲜花";
            else
                txt_ShunXuDialog.text = "供奉水果";
            txt_ShunXuDialog.transform.parent.GetComponent<UIMessageButton>().RemoveClickEvents();
            txt_ShunXuDialog.transform.parent.GetComponent<UIMessageButton>()
                .AddClickEvent(UpTribute, UpTribute(keyValuePair.Value, type));
        }
    }

    /// <summary>
    /// Picks the snap target when a drag ends, from the horizontal velocity and the snapped item's
    /// left edge. If the nearest item is not on screen, the snap data is cleared. A speed below 50
    /// snaps back to the same item.
    /// </summary>
    void OnEndDrag()
    {
        float scrollData = mLoopListView.ScrollRect.velocity.x;
        int mCurSnapData = mLoopListView.CurSnapNearestItemIndex;
        var item = mLoopListView.GetShownItemByItemIndex(mCurSnapData);
        if (item == null)
        {
            mLoopListView.ClearSnapData();
            return;
        }

        if (Mathf.Abs(scrollData) < 50f)
        {
            mLoopListView.SetSnapTargetItemIndex(mCurSnapData);
            return;
        }

        // A left edge right of the viewport's left side (x > 0) with a positive velocity goes back
        // one item, and with a negative velocity stays. A left edge left of that side goes forward
        // one item with a negative velocity and stays with a positive one. Example: velocity -120
        // and x = -30 give index+1.
        var itemPos = mLoopListView.GetItemCornerPosInViewPort(item, ItemCornerEnum.LeftTop);
        if (itemPos.x > 0)
        {
            if (scrollData > 0)
                mLoopListView.SetSnapTargetItemIndex(mCurSnapData - 1);
            else
                mLoopListView.SetSnapTargetItemIndex(mCurSnapData);
        }
        else if (itemPos.x < 0)
        {
            if (scrollData > 0)
                mLoopListView.SetSnapTargetItemIndex(mCurSnapData);
            else
                mLoopListView.SetSnapTargetItemIndex(mCurSnapData + 1);
        }
        else
        {
            if (scrollData > 0)
                mLoopListView.SetSnapTargetItemIndex(mCurSnapData - 1);
            else
                mLoopListView.SetSnapTargetItemIndex(mCurSnapData + 1);
        }
    }

    #endregion

    #endregion

    #endregion

    /// <summary>
    /// Stops the background music started in Init after the base cleanup.
    /// </summary>
    public override void Destroy()
    {
        base.Destroy();
        SoundManger.instance.StopSound_bg();
    }

    #region 框架函数

    /// <summary>
    /// Defers to the base class only.
    /// </summary>
    public override void Close()
    {
        base.Close();
    }

    /// <summary>
    /// Defers to the base class only.
    /// </summary>
    public override void Update()
    {
        base.Update();
    }

    #endregion
}
