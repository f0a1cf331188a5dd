/*
 * Builds the main page window. Init resets navigation state, applies stored preferences, and wires
 * every tab, home block and button to its handler. PlayerPrefs values decide which home blocks
 * show, whether the service-agreement dialog appears, and which constellation is shown; most block
 * keys default to 1, so a block stays visible until a 0 is stored. Many buttons open a page
 * through CommonUtil.NextPage, some after filling UserData fields that the next page reads. Others
 * go through MainLayer.BeginNavToLoadApi, whose first callback posts a request and whose second
 * stores the result in NetMessage under the endpoint name. The calendar tab builds a LoopListView2
 * with one item per month and scrolls it to the current month.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BDFramework.Mgr;
using BDFramework.Net;
using BDFramework.ResourceMgr;
using BDFramework.ScreenView;
using BDFramework.UI;
using DG.Tweening;
using LitJson;
using Michsky.UI.ModernUIPack;
using Newtonsoft.Json;
using SuperScrollView;
using UnityEngine;
using UnityEngine.UI;
using ZXing;
using ZXing.QrCode;
using ResourceMgr = BDFramework.ResourceMgr;

[UI((int)WindowsID.MainPage, "Windows/MainPage")]
public partial class Window_MainPage : AWindow
{
    /// <summary>
    /// Shared state (page list, back action, skin colour) is reset first, then blocks are shown or
    /// hidden and handlers attached. The check that hides the grouped block near the middle depends
    /// on all the visibility toggles having run before it.
    /// </summary>
    public override void Init()
    {
        // The instance is stored in _thisPage before any other step, including base.Init.
        _thisPage = this;
        base.Init();
        // Clears cached API results from earlier visits; each BeginNavToLoadApi handler below
        // refills this store keyed by endpoint name.
        NetMessage.ClearDataManager();
        // PageList is emptied and restarted with "MainPage" at index 0, so the page stack starts
        // from this window; BackPageAction then routes back presses to CommonUtil.BackPage.
        MonoSingleton<ProjectSetting>.instance.PageList.Clear();
        MonoSingleton<ProjectSetting>.instance.PageList.Insert(0, "MainPage");
        MonoSingleton<ProjectSetting>.instance.BackPageAction = () => { return CommonUtil.BackPage(); };
        // The stored skin colour is kept as hex text; when no value is saved, the literal default
        // is parsed instead. The result sits in skinColor before SetSkinColor runs further down.
        skinColor = CommonUtil.HexToColor(PlayerPrefs.GetString("SkinColor", "e81123"));
        // IsFirstMainPage is cleared at once, so the status-bar setup and the version check run
        // only on the first Init while this UserData instance lives, not when the window is loaded
        // again.
        if (UserData.instance.IsFirstMainPage)
        {
            UserData.instance.IsFirstMainPage = false;
            // Only on a built Android player; the editor is excluded.
            if (Application.platform == RuntimePlatform.Android && !Application.isEditor)
            {
                AndroidStatusBar.dimmed = false;
                AndroidStatusBar.statusBarState = AndroidStatusBar.States.TranslucentOverContent;
            }
            GetCheckVersion(1);
        }

        // GetInt returns 0 for a missing key, so the agreement dialog is built on first run and on
        // every Init until Agree stores 1.
        if (PlayerPrefs.GetInt("ISAgreeService") == 0)
        {
            // The dialog is parented to this window with worldPositionStays false, so it keeps its
            // prefab-local layout; all its buttons are looked up under the BG child.
            GameObject yongHuXieYi = GameObject.Instantiate(ResourceMgr.BResources.Load<GameObject>("PrefabCommon", "YongHuXieYi"));
            yongHuXieYi.transform.SetParent(this.Transform, false);
            Transform content = yongHuXieYi.transform.Find("BG");
            // Each document button sets the title and address that WebviewPage reads from
            // UserData, then navigates; the dialog itself is left in place.
            content.Find("XieYi").GetComponent<UIMessageButton>().AddClickEvent(() =>
            {
                UserData.instance.WebViewTitle = "用户协议";
                UserData.instance.WebViewUrl = "https://files.example/wnlshuoming/yonghu.html";
                CommonUtil.NextPage("WebviewPage");
            });

            content.Find("YinSi").GetComponent<UIMessageButton>().AddClickEvent(() =>
            {
                UserData.instance.WebViewTitle = "隐私政策";
                UserData.instance.WebViewUrl = "https://files.example/wnlshuoming/yinshi.html";
                CommonUtil.NextPage("WebviewPage");
            });

            // Jump only destroys the dialog without saving consent, so it appears again on the
            // next Init.
            content.Find("Jump").GetComponent<UIMessageButton>().AddClickEvent(() =>
            {
                GameObject.Destroy(yongHuXieYi);
            });

            // The flag is written before the dialog is destroyed; this stored 1 is what keeps the
            // dialog from being built again.
            content.Find("Agree").GetComponent<UIMessageButton>().AddClickEvent(() =>
            {
                PlayerPrefs.SetInt("ISAgreeService", 1);
                GameObject.Destroy(yongHuXieYi);
            });
        }


        // Any non-zero IsLogin counts as logged in; a key that was never set reads as 0 and skips
        // GetUserInfo.
        if (PlayerPrefs.GetInt("IsLogin") != 0)
        {
            GetUserInfo();
        }

        SetSkinColor();
        // Opens the tab saved in NavigationFlag before the bar's handlers are attached; each
        // button passes its own name, and NavigationFlag holds these same strings (it is compared
        // with "btn_zixun" further down).
        NavigationBarClick(UserData.instance.NavigationFlag);
        btn_shouye.AddClickEvent(NavigationBarClick, "btn_shouye");
        btn_wannianli.AddClickEvent(NavigationBarClick, "btn_wannianli");
        btn_zixun.AddClickEvent(NavigationBarClick, "btn_zixun");
        btn_qiming.AddClickEvent(NavigationBarClick, "btn_qiming");
        btn_wode.AddClickEvent(NavigationBarClick, "btn_wode");

        // Every home block follows the same rule: its key defaults to 1, so the block is shown
        // unless a 0 has been stored. For example, GetInt("XingZuo", 1) returns 1 when the key is
        // missing, and the block is activated.
        if (PlayerPrefs.GetInt("XingZuo", 1) == 0)
        {
            ShouYe_XingZuo.gameObject.SetActive(false);
        }
        else
        {
            ShouYe_XingZuo.gameObject.SetActive(true);
        }

        if (PlayerPrefs.GetInt("ShengXiao", 1) == 0)
        {
            ShouYe_shengxiao.gameObject.SetActive(false);
        }
        else
        {
            ShouYe_shengxiao.gameObject.SetActive(true);
        }

        if (PlayerPrefs.GetInt("QiFuTai", 1) == 0)
        {
            ShouYe_QiFuTai.gameObject.SetActive(false);
        }
        else
        {
            ShouYe_QiFuTai.gameObject.SetActive(true);
        }

        if (PlayerPrefs.GetInt("LingQian", 1) == 0)
        {
            ShouYe_LingQian.gameObject.SetActive(false);
        }
        else
        {
            ShouYe_LingQian.gameObject.SetActive(true);
        }

        if (PlayerPrefs.GetInt("HuangLi", 1) == 0)
        {
            ShouYe_HuangLi.gameObject.SetActive(false);
        }
        else
        {
            ShouYe_HuangLi.gameObject.SetActive(true);
        }

        if (PlayerPrefs.GetInt("BaZiPaiPan", 1) == 0)
        {
            ShouYe_BaZiPaiPan.gameObject.SetActive(false);
        }
        else
        {
            ShouYe_BaZiPaiPan.gameObject.SetActive(true);
        }

        if (PlayerPrefs.GetInt("LiuYaoPaiPan", 1) == 0)
        {
            ShouYe_LiuYaoPaiPan.gameObject.SetActive(false);
        }
        else
        {
            ShouYe_LiuYaoPaiPan.gameObject.SetActive(true);
        }

        if (PlayerPrefs.GetInt("MeiHuaYiShu", 1) == 0)
        {
            ShouYe_MeiHuaYiShu.gameObject.SetActive(false);
        }
        else
        {
            ShouYe_MeiHuaYiShu.gameObject.SetActive(true);
        }

        if (PlayerPrefs.GetInt("LiuRenPaiPan", 1) == 0)
        {
            ShouYe_LiuRenPaiPan.gameObject.SetActive(false);
        }
        else
        {
            ShouYe_LiuRenPaiPan.gameObject.SetActive(true);
        }

        if (PlayerPrefs.GetInt("QiMenDunJia", 1) == 0)
        {
            ShouYe_QiMenDunJia.gameObject.SetActive(false);
        }
        else
        {
            ShouYe_QiMenDunJia.gameObject.SetActive(true);
        }

        if (PlayerPrefs.GetInt("ZiWeiDouShu", 1) == 0)
        {
            ShouYe_ZiWeiDouShu.gameObject.SetActive(false);
        }
        else
        {
            ShouYe_ZiWeiDouShu.gameObject.SetActive(true);
        }

        var isShowBaZiZuHe = PlayerPrefs.GetInt("BaZiZuHe");
        var isShowYiPanDuoPai = PlayerPrefs.GetInt("YiPanDuoPai");

        if (PlayerPrefs.GetInt("CaiXiLuoPan", 1) == 0)
        {
            ShouYe_caixiluopan.gameObject.SetActive(false);
        }
        else
        {
            ShouYe_caixiluopan.gameObject.SetActive(true);
        }

        if (PlayerPrefs.GetInt("ChengGuCeSuan", 1) == 0)
        {
            ShouYe_chenggucesuan.gameObject.SetActive(false);
        }
        else
        {
            ShouYe_chenggucesuan.gameObject.SetActive(true);
        }

        if (PlayerPrefs.GetInt("ShengNanNv", 1) == 0)
        {
            ShouYe_shengnannv.gameObject.SetActive(false);
        }
        else
        {
            ShouYe_shengnannv.gameObject.SetActive(true);
        }

        if (PlayerPrefs.GetInt("BaZiHeHun", 1) == 0)
        {
            ShouYe_bazihehun.gameObject.SetActive(false);
        }
        else
        {
            ShouYe_bazihehun.gameObject.SetActive(true);
        }

        if (PlayerPrefs.GetInt("HaoMaCeSuan", 1) == 0)
        {
            ShouYe_haomacesuan.gameObject.SetActive(false);
        }
        else
        {
            ShouYe_haomacesuan.gameObject.SetActive(true);
        }

        if (PlayerPrefs.GetInt("XiangShuFenXi", 1) == 0)
        {
            ShouYe_xiangshufenxi.gameObject.SetActive(false);
        }
        else
        {
            ShouYe_xiangshufenxi.gameObject.SetActive(true);
        }

        if (PlayerPrefs.GetInt("RiGui", 1) == 0)
        {
            ShouYe_rigui.gameObject.SetActive(false);
        }
        else
        {
            ShouYe_rigui.gameObject.SetActive(true);
        }

        if (PlayerPrefs.GetInt("XingXiu", 1) == 0)
        {
            ShouYe_28xingxiu.gameObject.SetActive(false);
        }
        else
        {
            ShouYe_28xingxiu.gameObject.SetActive(true);
        }

        if (PlayerPrefs.GetInt("BaZhaiFengShui", 1) == 0)
        {
            ShouYe_bazhaifengshui.gameObject.SetActive(false);
        }
        else
        {
            ShouYe_bazhaifengshui.gameObject.SetActive(true);
        }

        if (PlayerPrefs.GetInt("XuanKongFengShui", 1) == 0)
        {
            ShouYe_xuankongfengshui.gameObject.SetActive(false);
        }
        else
        {
            ShouYe_xuankongfengshui.gameObject.SetActive(true);
        }

        // Runs after the toggles so it sees their final state. If no child under Content is
        // active, the whole container is hidden; one active child is enough to keep it, and the
        // loop stops at the first.
        Transform _blockContent = ShouYe_MinSuCeSuan.transform.Find("Content");
        bool isHave = false;
        for (int i = 0; i < _blockContent.childCount; i++)
        {
            if (_blockContent.GetChild(i).gameObject.activeSelf)
            {
                isHave = true;
                break;
            }
        }

        if (!isHave)
        {
            ShouYe_MinSuCeSuan.gameObject.SetActive(false);
        }
        //================================================================================
        //-----------------------------万年历-----------------------------------        
        ChineseDateTime date = new ChineseDateTime(System.DateTime.Now);
        // Header fields come from a ChineseDateTime built from the local clock at Init time, so
        // the block shows the day the window was opened.
        ShouYe_HuangLi.transform.Find("Nian").GetComponent<Text>().text = string.Format("{0}年", date.Year);
        ShouYe_HuangLi.transform.Find("NianHaoYueRi").GetComponent<Text>().text = date.GetEraYear() + "年" + date.ToChineseString("Md");
        ShouYe_HuangLi.transform.Find("Week").GetComponent<Text>().text = date.ChineseWeek;
        ShouYe_HuangLi.transform.Find("Day").GetComponent<Text>().text = date.GetDateTime().Day.ToString();

        // The day's entries are looked up from local data using element [1] of GetEraMonth as
        // text, together with GetEraDay; ys and js fill the two content labels.
        YiJiContent dayYiJi = DbData.GetDayYiJi(date.GetEraMonth()[1].ToString(), date.GetEraDay());
        ShouYe_HuangLi.transform.Find("Yi/content").GetComponent<Text>().text = dayYiJi.ys;
        ShouYe_HuangLi.transform.Find("Ji/content").GetComponent<Text>().text = dayYiJi.js;

        // The main page window is unloaded before navigating to ShouYeGuanLi, so the current
        // instance and its wiring are dropped rather than kept behind the next page.
        ShouYe_GuanLi.AddClickEvent(() =>
        {
            UIManager.instance.UnLoadWindows((int)WindowsID.MainPage);
            CommonUtil.NextPage("ShouYeGuanLi");
        });

        //================================================================================
        //-----------------------------二十四节气-----------------------------------        
        ShouYe_24Jieqi.AddClickEvent(() =>
        {
            // The first callback posts the user id and the current year. The second casts the
            // result to ApiResult and stores only ReturnData under the endpoint key, unlike the
            // other loaders here, which store the whole ApiResult. Each result callback returns 0.
            ScreenViewManager.instance.MainLayer.BeginNavToLoadApi("ErSiJieQi", () =>
            {
                MonoSingleton<HttpHelper>.instance.RequestPost("jc/GetErShiSiJieQi",
    string.Format("Uid={0}&Year={1}", UserData.instance.UserId, System.DateTime.Now.Year));
            }, (result) =>
            {
                ApiResult api = (ApiResult)result;
                NetMessage.AddDataManager("jc/GetErShiSiJieQi", api.ReturnData);
                return 0;
            });
        });

        //================================================================================
        //-----------------------------六十甲子-----------------------------------        
        ShouYe_60jiazi.AddClickEvent(() =>
        {
            UserData.instance.WebViewTitle = "六十甲子";
            UserData.instance.WebViewUrl = "http://files.example/files/BaiBaoXiang/app_60jiazi/mulu.html";
            CommonUtil.NextPage("WebviewPage");
        });

        ShouYe_baisuitu.AddClickEvent(() =>
        {
            UserData.instance.WebViewTitle = "百岁图";
            UserData.instance.WebViewUrl = "http://files.example/files/BaiBaoXiang/app_60jiazi/baisuitu.html";
            CommonUtil.NextPage("WebviewPage");
        });

        //================================================================================
        //-----------------------------周公解梦-----------------------------------        
        ShouYe_jiemeng.AddClickEvent(() =>
        {
            ScreenViewManager.instance.MainLayer.BeginNavToLoadApi("ZhouGongJieMeng", () =>
            {
                // Posted with a null body; the full ApiResult is kept under "jc/GetHotJieMeng".
                MonoSingleton<HttpHelper>.instance.RequestPost("jc/GetHotJieMeng", null);
            }, (api) =>
            {
                ApiResult result = (ApiResult)api;
                NetMessage.AddDataManager("jc/GetHotJieMeng", result);
                return 0;
            });
        });

        //================================================================================
        //-----------------------------吉日查询-----------------------------------        
        ShouYe_jirichaxun.AddClickEvent(() =>
        {
            CommonUtil.NextPage("ZeRiChaXun");
        });
        ShouYe_HuangLi.AddClickEvent(() =>
        {
            ScreenViewManager.instance.MainLayer.BeginNavToLoadApi("LaoHuangLiPage", () =>
            {
                // HuangLiDataTime is set inside the request callback, just before the post, so the
                // date in UserData matches the date sent (today here).
                UserData.instance.HuangLiDataTime = System.DateTime.Now;
                MonoSingleton<HttpHelper>.instance.RequestPost("rl/GetHuangLiInfo",
    string.Format("year={0}&month={1}&day={2}", System.DateTime.Now.Year, System.DateTime.Now.Month, System.DateTime.Now.Day));
            }, (api) =>
            {
                ApiResult result = (ApiResult)api;
                NetMessage.AddDataManager("rl/GetHuangLiInfo", result);
                return 0;
            });
        });


        //================================================================================
        //-----------------------------祈福-----------------------------------              

        var _qiuQianData = PlayerPrefs.GetString("qftGetPleaseGods");
        // The stored text is a JSON list of PleaseGodsRecord; an empty or missing key skips the
        // whole block and leaves the prefab's own content.
        if (!string.IsNullOrEmpty(_qiuQianData))
        {
            List<PleaseGodsRecord> _ppGodsRecords = LitJson.JsonMapper.ToObject<List<PleaseGodsRecord>>(_qiuQianData);
            // Picks the record with the largest Id; on an empty list FirstOrDefault yields null
            // and nothing is changed. Example: Ids 3, 7, 5 select the record with Id 7.
            var pgr = _ppGodsRecords.OrderByDescending(n => { return n.Id; }).FirstOrDefault();
            if (pgr != null)
            {
                // GodCode must be a key of DaoJiaoShenMingDic, since the dictionary indexer throws
                // KeyNotFoundException otherwise. The same code, as text, names the texture loaded
                // from PicShenXiang2.
                var sm1 = BlessTowerHelper.DaoJiaoShenMingDic[pgr.GodCode];
                // Children 2 to 5 are addressed by position, so the QiFuTai prefab must keep
                // image, name, direction text and day-count text at those indices.
                ShouYe_QiFuTai.transform.GetChild(2).GetComponent<RawImage>().texture = ResourceMgr.BResources.Load<Texture2D>("PicShenXiang2", pgr.GodCode.ToString());
                ShouYe_QiFuTai.transform.GetChild(3).GetComponent<Text>().text = sm1.name;
                ShouYe_QiFuTai.transform.GetChild(4).GetComponent<Text>().text = "保佑方向：" + sm1.type;
                ShouYe_QiFuTai.transform.GetChild(5).GetComponent<Text>().text = string.Format("累计祈福{0}天,连续祈福{1}天", pgr.AllDay, pgr.SustainDay);
            }
        }

        ShouYe_QiFuTai.transform.Find("ToQiFu").GetComponent<UIMessageButton>().AddClickEvent(() =>
        {
            BlessTowerHelper.FirstToPage();
        });

        //================================================================================
        //-----------------------------抽签-----------------------------------    
        ShouYe_LingQian.transform.Find("QiuQian").GetComponent<UIMessageButton>().AddClickEvent(() =>
        {
            CommonUtil.NextPage("QiuQianPage");
        });


        // 首页设置
        ShouYe_XingZuo.GetComponent<UIMessageButton>().AddClickEvent(ClickXingZuoDetail);
        // The block as a whole opens the detail, while its SetXingZuo child has a separate
        // handler.
        ShouYe_XingZuo.transform.Find("SetXingZuo").GetComponent<UIMessageButton>().AddClickEvent(ClickSetXingZuo);

        ShouYe_caixiluopan.AddClickEvent(() =>
        {
            CommonUtil.NextPage("CaiXiLuoPan");
        });

        ShouYe_chenggucesuan.AddClickEvent(() =>
        {
            CommonUtil.NextPage("ChengGuFenXi");
        });

        ShouYe_shengnannv.AddClickEvent(() =>
        {
            CommonUtil.NextPage("ShengNanNv");
        });

        ShouYe_bazihehun.AddClickEvent(() =>
        {
            CommonUtil.NextPage("BaZiHeHun");
        });

        ShouYe_haomacesuan.AddClickEvent(() =>
        {
            CommonUtil.NextPage("HaoMaCeSuan");
        });

        ShouYe_xiangshufenxi.AddClickEvent(() =>
        {
            UserData.instance.WebViewTitle = "相术分析";
            UserData.instance.WebViewUrl = "http://files.example/Template/AppWeb/xiangshu/xiangshu.html";
            CommonUtil.NextPage("WebviewPage");
        });

        ShouYe_28xingxiu.AddClickEvent(() =>
        {
            UserData.instance.WebViewTitle = "廿八星宿";
            UserData.instance.WebViewUrl = "http://files.example/files/BaiBaoXiang/app_bzwnl_28xiu/index.html";
            CommonUtil.NextPage("WebviewPage");
        });

        ShouYe_rigui.AddClickEvent(() =>
        {
            CommonUtil.NextPage("RiGuiPage");
        });

        ShouYe_bazhaifengshui.AddClickEvent(() =>
        {
            // Both compass blocks open the same FengShuiDingXiang page; only DingXiangType, 1 or
            // 2, differs between them.
            UserData.instance.DingXiangType = 1;
            CommonUtil.NextPage("FengShuiDingXiang");
        });

        ShouYe_xuankongfengshui.AddClickEvent(() =>
        {
            UserData.instance.DingXiangType = 2;
            CommonUtil.NextPage("FengShuiDingXiang");
        });

        ShouYe_shengxiao.AddClickEvent(() =>
        {
            UserData.instance.WebViewTitle = "十二生肖";
            UserData.instance.WebViewUrl = "http://files.example/files/BaiBaoXiang/ShengXiaoXingZuo/Rat.html";
            CommonUtil.NextPage("WebviewPage");
        });

        ShouYe_BaZiPaiPan.GetComponent<UIMessageButton>().AddClickEvent(() =>
        {
            CommonUtil.NextPage("BaZiPaiPan");
        });

        ShouYe_LiuYaoPaiPan.GetComponent<UIMessageButton>().AddClickEvent(() =>
        {
            // The four divination blocks all open QiuShiWenGua and differ only in WsqgType 0, 1, 2
            // or 3, set just before navigating.
            UserData.instance.WsqgType = 0;
            CommonUtil.NextPage("QiuShiWenGua");
        });

        ShouYe_MeiHuaYiShu.GetComponent<UIMessageButton>().AddClickEvent(() =>
        {
            UserData.instance.WsqgType = 1;
            CommonUtil.NextPage("QiuShiWenGua");
        });

        ShouYe_LiuRenPaiPan.GetComponent<UIMessageButton>().AddClickEvent(() =>
        {
            UserData.instance.WsqgType = 2;
            CommonUtil.NextPage("QiuShiWenGua");
        });
        ShouYe_QiMenDunJia.GetComponent<UIMessageButton>().AddClickEvent(() =>
        {
            UserData.instance.WsqgType = 3;
            CommonUtil.NextPage("QiuShiWenGua");
        });

        ShouYe_ZiWeiDouShu.GetComponent<UIMessageButton>().AddClickEvent(() =>
        {
            // Only shows a toast; no page is opened.
            CommonUtil.Toast("近期开放");
        });

        //================================================================================
        //-----------------------------标题星座-----------------------------------        
        xingZuoBean = JsonMapper.ToObject<XingZuoBean>(data);
        // XingZuoChoose is 1-based with default 2, so result is indexed with _chooseOrder - 1.
        // With no stored value, result[1] supplies the icon and name. The stored value must lie
        // between 1 and the number of result entries.
        var _chooseOrder = PlayerPrefs.GetInt("XingZuoChoose", 2);
        GetShiErXingZuoData(_chooseOrder);
        ShouYe_XingZuo.transform.Find("XingZuoIcon").GetComponent<Image>().sprite = ResourceMgr.BResources.LoadSprite("PicXingZuo", xingZuoBean.result[_chooseOrder - 1].astroid.ToString());
        ShouYe_XingZuo.transform.Find("XingZuoName").GetComponent<Text>().text = xingZuoBean.result[_chooseOrder - 1].astroname;

        //================================================================================
        //-----------------------------设置图标-----------------------------------
        ShouYe_HuangLi.transform.Find("Setting").GetComponent<UIMessageButton>().AddClickEvent(ClickBanKuaiGuanLi);
        ShouYe_QiFuTai.transform.Find("Setting").GetComponent<UIMessageButton>().AddClickEvent(ClickBanKuaiGuanLi);
        ShouYe_LingQian.transform.Find("Setting").GetComponent<UIMessageButton>().AddClickEvent(ClickBanKuaiGuanLi);
        ShouYe_XingZuo.transform.Find("Setting").GetComponent<UIMessageButton>().AddClickEvent(ClickBanKuaiGuanLi);
        ShouYe_BaZiPaiPan.transform.Find("Setting").GetComponent<UIMessageButton>().AddClickEvent(ClickBanKuaiGuanLi);
        ShouYe_LiuYaoPaiPan.transform.Find("Setting").GetComponent<UIMessageButton>().AddClickEvent(ClickBanKuaiGuanLi);
        ShouYe_MeiHuaYiShu.transform.Find("Setting").GetComponent<UIMessageButton>().AddClickEvent(ClickBanKuaiGuanLi);
        ShouYe_LiuRenPaiPan.transform.Find("Setting").GetComponent<UIMessageButton>().AddClickEvent(ClickBanKuaiGuanLi);
        ShouYe_QiMenDunJia.transform.Find("Setting").GetComponent<UIMessageButton>().AddClickEvent(ClickBanKuaiGuanLi);
        ShouYe_ZiWeiDouShu.transform.Find("Setting").GetComponent<UIMessageButton>().AddClickEvent(ClickBanKuaiGuanLi);
        ShouYe_MinSuCeSuan.transform.Find("Title/Setting").GetComponent<UIMessageButton>().AddClickEvent(ClickBanKuaiGuanLi);


        //================================================================================
        //-----------------------------日历-----------------------------------
        WanNianLi_Title.text = "公历日历";
        text_ChooseYear.text = System.DateTime.Now.Year.ToString();
        text_ChooseMonth.text = System.DateTime.Now.Month.ToString();
        // The list is a clone of the ScrollViewRiLi template, activated and placed first among
        // ScrollViewContent's children.
        mScrollViewRiLi = GameObject.Instantiate<LoopListView2>(ScrollViewRiLi);
        mScrollViewRiLi.gameObject.SetActive(true);
        mScrollViewRiLi.transform.SetParent(ScrollViewContent.transform, false);
        mScrollViewRiLi.transform.SetSiblingIndex(0);
        LoopListViewInitParam InitParam = LoopListViewInitParam.CopyDefaultInitParam();
        InitParam.mSnapVecThreshold = 99999f; //禁用手指拖拽时的自动快速滚动
        // Snap and end-drag callbacks are assigned before InitListView, so they are in place from
        // the first layout.
        mScrollViewRiLi.mOnSnapNearestChanged = OnSnapTargetGongLiChanged;
        mScrollViewRiLi.mOnEndDragAction = OnEndDrag;
        // One item per month; valid indices run from 0 to mPageCount - 1.
        mPageCount = 176532;
        // IsInit is true only for the duration of InitListView, so anything reading it during that
        // call sees true and sees false afterwards.
        IsInit = true;
        mScrollViewRiLi.InitListView(mPageCount, OnGongLiGetItemByIndex, InitParam);
        IsInit = false;
        // The item index is (4712 + year) * 12 + month - 1. For example, May 2024 gives (4712 +
        // 2024) * 12 + 4 = 80836, inside 0..176531. The list moves there with offset 0 and final
        // argument 1.
        mScrollViewRiLi.MovePanelToItemIndex((4712 + System.DateTime.Now.Year) * 12 + System.DateTime.Now.Month - 1, 0f, 1);
        // toItemType is cleared only after the initial jump has been made.
        toItemType = false;
        WanNianLi_Setting.AddClickEvent(WanNianLiSetClick);
        btn_ChooseYear.AddClickEvent(DataChooseClick, "btn_ChooseYear");
        btn_ChooseMonth.AddClickEvent(DataChooseClick, "btn_ChooseMonth");
        btn_ChooseHoliday.AddClickEvent(DataChooseClick, "btn_ChooseHoliday");
        btn_ChooseToday.AddClickEvent(DataChooseClick, "btn_ChooseToday");
        // The three link buttons share QiTaClick and are told apart by the parameters 1, 2 and 3.
        rediantoutiao.AddClickEvent(QiTaClick, 1);
        baiduxinwen.AddClickEvent(QiTaClick, 2);
        lishijintian.AddClickEvent(QiTaClick, 3);
        // The header icon reuses the navigation handler with "btn_wode", so it acts exactly like
        // that tab button.
        WanNianLi_HeadIcon.AddClickEvent(NavigationBarClick, "btn_wode");

        Wnl_GongLi_Info.AddClickEvent(() =>
        {
        });

        Wnl_NongLi_Info.AddClickEvent(() =>
        {
            // A user who is not logged in is sent to LoginRegisterPage, and nothing is requested.
            if (PlayerPrefs.GetInt("IsLogin") == 0)
            {
                CommonUtil.NextPage("LoginRegisterPage");
                return;
            }
            ScreenViewManager.instance.MainLayer.BeginNavToLoadApi("LaoHuangLiPage", () =>
            {
                // GongLiYear, GongLiMonth and GongLiDay are read when the request runs, not when
                // the handler is attached, so the date used is the one selected in the calendar at
                // click time.
                UserData.instance.HuangLiDataTime = new System.DateTime(GongLiYear, GongLiMonth, GongLiDay);
                MonoSingleton<HttpHelper>.instance.RequestPost("rl/GetHuangLiInfo",
     string.Format("year={0}&month={1}&day={2}", GongLiYear, GongLiMonth, GongLiDay));
            }, (api) =>
            {
                ApiResult result = (ApiResult)api;
                NetMessage.AddDataManager("rl/GetHuangLiInfo", result);
                return 0;
            });
        });

        Wnl_JieQiLi_Info.AddClickEvent(() =>
        {
        });

        //================================================================================
        banquan.text = System.DateTime.Now.Year + " 版权所有 八字万年历";

        //================================================================================
        //-----------------------------咨询师-----------------------------------          
        ZiXun_JiShiZiXun.AddClickEvent(() =>
        {
            MasterHelper.ToMasterQTypes();
        });

        ZiXun_HuDongWenDa.AddClickEvent(() =>
        {
            CommonUtil.NextPage("HuDongWenDa");
        });

        ZiXun_XuanShang.AddClickEvent(() =>
        {
            CommonUtil.NextPage("XuanShangPage");
        });

        btn_OrderZiXun.AddClickEvent(ZiXunOrderClick, "btn_OrderZiXun");
        btn_OrderWenDa.AddClickEvent(ZiXunOrderClick, "btn_OrderWenDa");
        btn_KeFu.AddClickEvent(() =>
        {
            // Before the chat page opens, every chatRoomMessageKeys entry whose Plate is KeFu or
            // Notice has its UnreadNumber set to 0, and the "tell" marker next to the button is
            // hidden.
            NetMessage.chatRoomMessageKeys.FindAll(n => { return n.Plate == PlateEnumCode.KeFu.ToString() || n.Plate == PlateEnumCode.Notice.ToString(); })
                        .ForEach(n => { n.UnreadNumber = 0; });
            btn_KeFu.transform.parent.Find("tell").gameObject.SetActive(false);
            CommonUtil.NextPage("KeFuChatPage");
        });

        btn_DaShiZhaoMu.AddClickEvent(() =>
        {
            ToDaShiRuZhu();
        });

        // Question types are requested only when MasterHelper holds none (null or empty);
        // otherwise DsGetQuestionTypes is called directly and no request is sent.
        if (MasterHelper.Master_HotQuestionType == null || MasterHelper.Master_HotQuestionType.Count == 0)
        {
            MonoSingleton<HttpHelper>.instance.RequestPost("ds/GetQuestionTypes", "tid=1");
        }
        else
        {
            DsGetQuestionTypes();
        }

        // The online socket is opened here only when the tab restored from NavigationFlag is the
        // btn_zixun tab.
        if (UserData.instance.NavigationFlag == "btn_zixun")
            NetMessageProcessing.instance.OnlineSocket();

        //================================================================================
        //-----------------------------起名-----------------------------------          
        UserData.instance.QiMingData = new QMUserInputData();
        // Starting sprites differ between the two gender buttons (the man1/nan1 set versus the
        // woman2/nv2 set) and are assigned before their click handlers are attached.
        btn_QM_XingBieNan.GetComponent<Image>().sprite = ResourceMgr.BResources.LoadSprite("PicCommon", "qm_man1");
        btn_QM_XingBieNan.transform.Find("Image").GetComponent<Image>().sprite = ResourceMgr.BResources.LoadSprite("PicCommon", "qm_nan1");
        btn_QM_XingBieNv.GetComponent<Image>().sprite = ResourceMgr.BResources.LoadSprite("PicCommon", "qm_woman2");
        btn_QM_XingBieNv.transform.Find("Image").GetComponent<Image>().sprite = ResourceMgr.BResources.LoadSprite("PicCommon", "qm_nv2");
        btn_QM_KaiShiQiMing.AddClickEvent(QMKaiShiQiMingClick, "btn_QM_KaiShiQiMing");
        btn_QM_XingBieNan.AddClickEvent(QMXingBieNanClick, "btn_QM_XingBieNan");
        btn_QM_XingBieNv.AddClickEvent(QMXingBieNvClick, "btn_QM_XingBieNv");
        btn_QM_ChuShengRiQi.AddClickEvent(QMShengRiClick, "btn_QM_ChuShengRiQi");
        QiMing_beixuan.AddClickEvent(() =>
        {
            // A new Window_QiMingList is built with an empty string only to call
            // QMBeiXuanDanClick, passing null and this window's Transform.
            new Window_QiMingList("").QMBeiXuanDanClick(null, Transform);
        });
        // This control reports through onValueChanged, so QiMingDanShuangZiClick receives the new
        // value instead of a button name.
        btn_QM_QiMingDanZi.onValueChanged.AddListener(QiMingDanShuangZiClick);

        //================================================================================
        //-----------------------------我的面板-----------------------------------          
        WoDe_head.AddClickEvent(WoDeMianBanClick, "WoDe_head");
        btn_yuanbao.AddClickEvent(WoDeMianBanClick, "btn_yuanbao");
        btn_yongjin.AddClickEvent(WoDeMianBanClick, "btn_yongjin");
        btn_ShouCang.AddClickEvent(WoDeMianBanClick, "btn_ShouCang");
        btn_DaShiRuZhu.AddClickEvent(WoDeMianBanClick, "btn_DaShiRuZhu");
        btn_TuiGuang.AddClickEvent(WoDeMianBanClick, "btn_TuiGuang");
        btn_FanKui.AddClickEvent(WoDeMianBanClick, "btn_FanKui");
        btn_GengXin.AddClickEvent(WoDeMianBanClick, "btn_GengXin");
        btn_Skin.AddClickEvent(WoDeMianBanClick, "btn_Skin");
        btn_Promise1.AddClickEvent(WoDeMianBanClick, "btn_Promise1");
        btn_Promise2.AddClickEvent(WoDeMianBanClick, "btn_Promise2");
        btn_AboutUs.AddClickEvent(WoDeMianBanClick, "btn_AboutUs");
        btn_sign.AddClickEvent(WoDeMianBanClick, "btn_sign");
    }
}
