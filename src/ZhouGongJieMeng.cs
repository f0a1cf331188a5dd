/*
 * Drives the dream-lookup entry page, registered as page 61. Its window lists hot entries from
 * data already stored under "jc/GetHotJieMeng", and each entry opens a web page. It also offers a
 * keyword search and ten category buttons. Both store the query in the static JieMengType and
 * JieMengTypeId, then navigate to ZhouGongList after posting the first-page request. The response
 * is saved under "jc/GetSonClassify", where the list page reads it, and the list page's load-more
 * button later reads the two statics to request further pages.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using static CommonUtil;
using BDFramework;
using BDFramework.Configure;
using BDFramework.UI;
using BDFramework.ScreenView;
using LitJson;

[ScreenView("ZhouGongJieMeng", false)]
public class ScreenView_ZhouGongJieMeng : IScreenView
{
    //名称
    public string Name
    {
        get;
        private set;
    }
    //是否加载
    public bool IsLoad
    {
        get;
        private set;
    }
    //起始制定
    public void BeginExit()
    {
        IsLoad = false;
        UIManager.instance.UnLoadWindows(61);
    }
    //起始制定
    public void BeginInit(bool IsLoadPage = true)
    {
        IsLoad = IsLoadPage;
        //UI管理器加载UI
        UIManager.instance.LoadWindows(61, true);
        //是否加载
        if (IsLoadPage)
            UIManager.instance.ShowWindow(61, true, UILayer.Bottom);

		Debug.Log("进入  ZhouGongJieMeng");
    }

    //防止屏蔽代码的方法
    public void ScreenViewCodeBinding()
    {
    }
}

[UI(61, "Windows/ZhouGongJieMeng")]
public class Window_ZhouGongJieMeng : AWindow
{
    //0----------------绑定的工具---------------
    [TransformPath("StatusBar")]
    public RawImage StatusBar;
    [TransformPath("TitleBar")]
    public RawImage TitleBar;

    [TransformPath("TitleBar/back")]
    public UIMessageButton btn_back;
    [TransformPath("ReMen/item")]
    public Transform transform_item;

    [TransformPath("ReMen")]
    public Transform transform_list;

    [TransformPath("Type")]
    public Transform transform_Type;

    [TransformPath("MengJing/JieMeng")]
    public UIMessageButton btn_jiemeng;

    [TransformPath("MengJing/Text")]
    public Text txt_jiemeng;

    /// <summary>
    /// JieMengType and JieMengTypeId are static so that ZhouGongList can read the last query after
    /// navigation; they keep their values until the next search or category click.
    /// </summary>
    public static string JieMengType;
    /// <summary>
    /// 1 查询
    /// 2 分类查询
    /// </summary>
    public static int JieMengTypeId;
    /// <summary>
    /// Filled once in the static constructor, this maps category button names "0" to "9" to the
    /// category text sent to the server.
    /// </summary>
    private static Dictionary<string, string> keyValuePairs;

    //1--------------------构造方法-----------------------
    public Window_ZhouGongJieMeng(string path) : base(path)
    {
    }

    //2---------------------具体方法-------------------------
    //初始化方法
    public override void Init()
    {
        base.Init();

        StatusBar.color = CommonUtil.HexToColor(PlayerPrefs.GetString("SkinColor", "e81123"));
        TitleBar.color = CommonUtil.HexToColor(PlayerPrefs.GetString("SkinColor", "e81123"));
        //关闭弹窗
        btn_back.AddClickEvent(() =>
        {
            CommonUtil.BackPage();
        });
    }


    public override void FirstLoadData()
    {
        // The handlers are wired here rather than in Init, and the hot list is read from
        // NetMessage, so the "jc/GetHotJieMeng" result must be stored before the first load.
        btn_jiemeng.AddClickEvent(() =>
        {
            // An empty input only shows a toast; no request is sent and the query statics stay
            // unchanged.
            if(string.IsNullOrEmpty(txt_jiemeng.text))
            {
                Toast("请输入解梦关键词");
                return;
            }
            JieMengTypeId = 1;
            JieMengType = txt_jiemeng.text;
            // A keyword search also saves its response under the "jc/GetSonClassify" key, because
            // ZhouGongList.FirstLoadData reads only that key for both query kinds.
            ScreenViewManager.instance.MainLayer.BeginNavToLoadApi("ZhouGongList", () =>
            {
                MonoSingleton<HttpHelper>.instance.RequestPost("jc/SearchJieMeng", "Keyword=" + Uri.EscapeDataString(txt_jiemeng.text) + "&Page=1", null);
            }, (object api) =>
            {
                NetMessage.AddDataManager("jc/GetSonClassify", (ApiResult)api);
                return 0;
            });
        });

        var datalist = NetMessage.GetDataManager<ApiResult>("jc/GetHotJieMeng", false);
        var data = JsonMapper.ToObject<List<ZhouGongJieMengModel>>(datalist.ReturnData);
        foreach(var item in data)
        {
            // Each hot entry clones the hidden item template; the click closure captures that
            // loop's entry, so each button opens its own page.
            var tran =  UnityEngine.Object.Instantiate(transform_item.gameObject).transform;
            tran.GetChild(0).GetComponent<Text>().text = item.JMMC;
            tran.GetComponent<UIMessageButton>().AddClickEvent(()=>
            {
                // Before opening WebviewPage, the click posts a browse request with the entry's ID
                // and stores the entry's title and URL in UserData for that page to read.
                MonoSingleton<HttpHelper>.instance.RequestPost("jc/Browse", string.Format("ID={0}", item.ID), null);
                UserData.instance.WebViewTitle = item.JMMC;
                UserData.instance.WebViewUrl = item.WYLJ;
                //跳转到下一个页面
                CommonUtil.NextPage("WebviewPage");
            });
            tran.gameObject.SetActive(true);
            tran.SetParent(transform_list,false);
        }

        // Each child of Type passes its own name as the click message, and that name is looked up
        // in keyValuePairs, so a child named outside "0" to "9" throws when clicked.
        for(int i=0;i<transform_Type.childCount;i++)
        {
            transform_Type.GetChild(i).GetComponent<UIMessageButton>().AddClickEvent((object mess) =>
            {
                JieMengTypeId = 2;
                JieMengType = keyValuePairs[mess.ToString()];
                ScreenViewManager.instance.MainLayer.BeginNavToLoadApi("ZhouGongList", () =>
                {
                    MonoSingleton<HttpHelper>.instance.RequestPost("jc/GetSonClassify", "Class=" + JieMengType + "&Page=1", null);
                }, (object api) =>
                {
                    NetMessage.AddDataManager("jc/GetSonClassify", (ApiResult)api);
                    return 0;
                });
            },transform_Type.GetChild(i).name);
        }
        base.FirstLoadData();
    }

    //销毁方法
    public override void Destroy()
    {
        base.Destroy();   
    }

    //关闭方法
    public override void Close()
    {
        base.Close();
    }

    //每帧调用
    public override void Update()
    {
        base.Update();
    }

    /// <summary>
    /// The static constructor runs before any instance is created, so the map is ready before
    /// FirstLoadData wires the category buttons.
    /// </summary>
    static Window_ZhouGongJieMeng()
    {
        Dictionary<string, string> tempDictionary = new Dictionary<string, string>();
        tempDictionary.Add("0", "人物类");
        tempDictionary.Add("1", "动物类");
        tempDictionary.Add("2", "植物类");
        tempDictionary.Add("3", "物品类");
        tempDictionary.Add("4", "活动类");
        tempDictionary.Add("5", "生活类");
        tempDictionary.Add("6", "自然类");
        tempDictionary.Add("7", "鬼神类");
        tempDictionary.Add("8", "建筑类");
        tempDictionary.Add("9", "其他类");
        keyValuePairs = tempDictionary;
    }
}

/// <summary>
/// 周公解梦 词条模型
/// </summary>
public class ZhouGongJieMengModel
{
    /// <summary>
    /// 词条ID
    /// </summary>
    public int ID { get; set; }

    /// <summary>
    /// 词条名称
    /// </summary>
    public string JMMC { get; set; }

    /// <summary>
    /// 网页链接
    /// </summary>
    public string WYLJ { get; set; }

    public ZhouGongJieMengModel()
    { }
}
