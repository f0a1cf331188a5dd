/*
 * Shows paged dream-lookup results for the query saved by ZhouGongJieMeng; it is registered as
 * page 62. FirstLoadData reads the first page from NetMessage and takes the page count from
 * ReturnCode. The load-more button posts the next page request. The handlers registered in
 * ScreenViewCodeBinding receive those later responses and append them through the static _page, so
 * Init must have run before any handler fires.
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

[ScreenView("ZhouGongList", false)]
public class ScreenView_ZhouGongList : IScreenView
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
        UIManager.instance.UnLoadWindows(62);
    }
    //起始制定
    public void BeginInit(bool IsLoadPage = true)
    {
        IsLoad = IsLoadPage;
        //UI管理器加载UI
        UIManager.instance.LoadWindows(62, true);
        //是否加载
        if (IsLoadPage)
            UIManager.instance.ShowWindow(62, true, UILayer.Bottom);

		Debug.Log("进入  ZhouGongList");
    }

    //防止屏蔽代码的方法
    public void ScreenViewCodeBinding()
    {
       
        // Both handlers append to the page currently open through _page rather than replacing its
        // content, so each response adds rows below the ones already shown.
        NetMessage.BlindCode("jc/SearchJieMeng", (object api) =>
        {
            var apiResulet = (ApiResult)api;
            var data = JsonMapper.ToObject<List<ZhouGongJieMengModel>>(apiResulet.ReturnData);
            Window_ZhouGongList._page.LoadData(data);
        }, false);

        NetMessage.BlindCode("jc/GetSonClassify", (object api) =>
        {
            var result = (ApiResult)api;
            var d = JsonMapper.ToObject<List<ZhouGongJieMengModel>>(result.ReturnData);
            Window_ZhouGongList._page.LoadData(d);
        },false);
    }
}

[UI(62, "Windows/ZhouGongList")]
public class Window_ZhouGongList : AWindow
{
    //0----------------绑定的工具---------------
    [TransformPath("StatusBar")]
    public RawImage StatusBar;
    [TransformPath("TitleBar")]
    public RawImage TitleBar;

    [TransformPath("TitleBar/back")]
    public UIMessageButton btn_back;
    [TransformPath("ScrollView/Viewport/Item")]
    public Transform transform_item;
    [TransformPath("ScrollView/Viewport/Content")]
    public Transform transform_Content;

    [TransformPath("ScrollView/Viewport/LoadMore")]
    public Transform transform_LoadMore;

    private int PageIndex;
    private int AllPage;
    /// <summary>
    /// Set at the start of Init; the response handlers use it to reach the open window.
    /// </summary>
    public static Window_ZhouGongList _page;

    //1--------------------构造方法-----------------------
    public Window_ZhouGongList(string path) : base(path)
    {
    }

    //2---------------------具体方法-------------------------
    //初始化方法
    public override void Init()
    {
        _page = this;
        base.Init();

        StatusBar.color = CommonUtil.HexToColor(PlayerPrefs.GetString("SkinColor", "e81123"));
        TitleBar.color = CommonUtil.HexToColor(PlayerPrefs.GetString("SkinColor", "e81123"));
        //关闭弹窗
        btn_back.AddClickEvent(() =>
        {
            CommonUtil.BackPage();
        });
    }
    /// <summary>
    /// 第一次加载
    /// </summary>
    public override void FirstLoadData()
    {
        // AllPage is taken only from the first response's ReturnCode, and later pages do not
        // update it.
        PageIndex = 1;
        var apiResulet = NetMessage.GetDataManager<ApiResult>("jc/GetSonClassify", false);
        AllPage = apiResulet.ReturnCode;
        var data = JsonMapper.ToObject<List<ZhouGongJieMengModel>>(apiResulet.ReturnData);
        LoadData(data);
        base.FirstLoadData();
    }

    /// <summary>
    /// 加载数据
    /// </summary>
    /// <param name="list"></param>
    public void LoadData(List<ZhouGongJieMengModel> list)
    {
        // Rows are cloned from the Item template and appended in list order; an empty list adds no
        // rows but can still add the load-more button.
        foreach (var item in list)
        {
            var tran = UnityEngine.Object.Instantiate(transform_item.gameObject).transform;
            tran.GetChild(0).GetComponent<Text>().text = item.JMMC;
            tran.GetComponent<UIMessageButton>().AddClickEvent(() =>
            {
                MonoSingleton<HttpHelper>.instance.RequestPost("jc/Browse", string.Format("ID={0}", item.ID), null);
                UserData.instance.WebViewTitle = item.JMMC;
                UserData.instance.WebViewUrl = item.WYLJ;
                //跳转到下一个页面
                CommonUtil.NextPage("WebviewPage");
            });
            tran.gameObject.SetActive(true);
            tran.SetParent(transform_Content, false);
        }
        // With AllPage 3, the first load shows the button. A click requests page 2, and the
        // appended response shows the button again because 2 is less than 3. After page 3 is
        // loaded, 3 is not less than 3, so no button is added.
        if(PageIndex<AllPage)
        {
            //加载更多
            var t = UnityEngine.Object.Instantiate(transform_LoadMore);
            t.GetComponent<UIMessageButton>().AddClickEvent(() =>
            {
                // The clicked button is destroyed before the request is sent, so at most one
                // load-more button stays at the end of the list.
                UnityEngine.Object.Destroy(t.gameObject);
                PageIndex++;
                // The id saved by ZhouGongJieMeng picks the API: 1 repeats the keyword search and
                // any other value repeats the category query, each with the incremented page.
                if (Window_ZhouGongJieMeng.JieMengTypeId == 1)
                {
                    MonoSingleton<HttpHelper>.instance.RequestPost("jc/SearchJieMeng", string.Format("Keyword={0}&Page={1}", Uri.EscapeDataString(Window_ZhouGongJieMeng.JieMengType),PageIndex), null);
                }
                else
                {
                    MonoSingleton<HttpHelper>.instance.RequestPost("jc/GetSonClassify", string.Format("Class={0}&Page={1}", Window_ZhouGongJieMeng.JieMengType,PageIndex), null);
                }
            });
            t.gameObject.SetActive(true);
            t.SetParent(transform_Content, false);
        }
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
}
