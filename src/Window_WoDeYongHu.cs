/*
 * Window 71 lists the user's members in two tabs, registered users and share guests, and fills
 * them page by page from "GetMyMambers" replies. FirstLoadData renders the cached reply into the
 * registered tab. Each tab button clears its list, posts a page-1 request with its IsFx flag, and
 * slides the content and the underline. Later replies arrive through the screen view's binding,
 * which calls LoadData on the static _thisPage set in Init. LoadData uses IsFx to pick the target
 * list and compares Pageindex with allPage to decide whether to add a load-more row.
 */
using BDFramework.Mgr;
using BDFramework.UI;
using DG.Tweening;
using LitJson;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[UI(71, "Windows/WoDeYongHu")]
public class Window_WoDeYongHu : AWindow
{
    [TransformPath("StatusBar")]
    public RawImage StatusBar;
    [TransformPath("TitleBar")]
    public RawImage TitleBar;
    [TransformPath("TitleBar/back")]
    public UIMessageButton btn_back;

    [TransformPath("FunctionChoose/ZhuCeYongHu")]
    public UIMessageButton btn_zhuce;
    [TransformPath("FunctionChoose/FenXiangKe")] 
    public UIMessageButton btn_fenxiang;
    
    [TransformPath("FunctionContent/zcyh/Viewport/Item")]
    public Transform transform_zcyh;
    [TransformPath("FunctionContent/zcyh/Viewport/Content")] 
    public Transform transform_zcyhContent;
    [TransformPath("FunctionContent/zcyh/Viewport/NoData")] 
    public Transform transform_zcyhNoData;

    [TransformPath("FunctionContent/fxk/Viewport/Item")] 
    public Transform transform_fxk;
    [TransformPath("FunctionContent/fxk/Viewport/Content")] 
    public Transform transform_fxkContent;
    [TransformPath("FunctionContent/fxk/Viewport/NoData")] 
    public Transform transform_fxkNoData;

    [TransformPath("FunctionContent/zcyh/Viewport/LoadMore")] 
    public Transform transform_LoadMore;
    
    [TransformPath("FunctionContent")] 
    public Transform transform_FunctionContent;
    [TransformPath("FunctionChoose/Line")]
    public Transform transform_Line;

    /// <summary>
    /// Set in Init so the screen view's reply handler can reach the live window.
    /// </summary>
    public static Window_WoDeYongHu _thisPage;

    /// <summary>
    /// Total page count, taken from the reply's ReturnCode in LoadData.
    /// </summary>
    private int allPage = 0;
    /// <summary>
    /// Last page requested, counted from 1. It is reset on each tab switch and raised by the
    /// load-more row.
    /// </summary>
    private int Pageindex = 0;
    /// <summary>
    /// True while the share-guest tab is active. It picks both the request's IsFx value and the
    /// list LoadData fills.
    /// </summary>
    private bool IsFx = false;
    
    /// <summary>
    /// Static, so the last reply seen outlives this window instance and is reused when nothing is
    /// cached under the key.
    /// </summary>
    private static ApiResult apiResult = null;
    
    public Window_WoDeYongHu(string path) : base(path)
    {
    }

    public override void Init()
    {
        base.Init();
        _thisPage = this;
        
        var _color = CommonUtil.HexToColor(PlayerPrefs.GetString("SkinColor","e81123"));
        StatusBar.color = _color;
        TitleBar.color = _color;
        transform_Line.GetComponent<RawImage>().color = _color;
        
        btn_back.AddClickEvent(() =>
        {
            CommonUtil.BackPage();
        });
        //点击注册用户
        btn_zhuce.AddClickEvent((() =>
        {
            Pageindex = 1;
            IsFx = false;
            // Old rows are destroyed before the new request so page 1 does not stack on them.
            // Unity defers Destroy to the end of the frame, so childCount and GetChild(i) stay
            // stable during the loop.
            for (int i = 0; i < transform_zcyhContent.childCount; i++)
            {
                GameObject.Destroy(transform_zcyhContent.GetChild(i).gameObject);
            }
            MonoSingleton<HttpHelper>.instance.RequestPost("GetMyMambers", $"UId={UserData.instance.UserId}&Page=1&IsFx=false");
            // Content at x 360 shows the registered tab with the underline at -180. The share tab
            // mirrors both values.
            transform_FunctionContent.DOLocalMoveX(360, 0.3f);
            transform_Line.DOLocalMoveX(-180, 0.3f);
        }));
        //点击分享客
        btn_fenxiang.AddClickEvent((() =>
        {
            Pageindex = 1;
            IsFx = true;
            for (int i = 0; i < transform_fxkContent.childCount; i++)
            {
                GameObject.Destroy(transform_fxkContent.GetChild(i).gameObject);
            }
            MonoSingleton<HttpHelper>.instance.RequestPost("GetMyMambers", $"UId={UserData.instance.UserId}&Page=1&IsFx=true");
            transform_FunctionContent.DOLocalMoveX(-360, 0.3f);
            transform_Line.DOLocalMoveX(180, 0.3f);
        }));
    }


    public override void FirstLoadData()
    {
        IsFx = false;
        Pageindex = 1;
        // Reads the reply cached under "GetMyMambers". If it is null, the previous static
        // apiResult is rendered instead.
        var apiContent =
            NetMessage.GetDataManager<ApiResult>("GetMyMambers",false);
        if (apiContent != null)
        {
            apiResult = apiContent;
        }
        LoadData(apiResult.ReturnCode,JsonMapper.ToObject<List<LC_V_UserMambers>>(apiResult.ReturnData));
        base.FirstLoadData();
    }

    public void LoadData(int Page,List<LC_V_UserMambers> lC_V_UserMambers)
    {
        // ReturnCode is stored as the page total. With allPage 3, a load-more row follows pages 1
        // and 2 but not page 3, where Pageindex equals allPage.
        allPage = Page;
        foreach (var _visitor in lC_V_UserMambers)
        {
            var _transform = GameObject.Instantiate(transform_zcyh);
            CommonUtil.ShowHead(_visitor.HeadIcon,_visitor.Id.ToString(),_transform.GetChild(0).GetComponent<RoundedRawImage>());
            _transform.GetChild(1).GetComponent<Text>().text = _visitor.NickName;
            _transform.GetChild(2).GetComponent<Text>().text = _visitor.Telephone;
            _transform.GetChild(3).GetComponent<Text>().text = _visitor.RegisterDate.ToString("yyyy-MM-dd HH:mm");
            _transform.gameObject.SetActive(true);
            // Rows go to the share list when IsFx is true and to the registered list otherwise, so
            // IsFx must still match the request this reply answers.
            _transform.SetParent(IsFx? transform_fxkContent :transform_zcyhContent,false);
        }
        
        if (Pageindex<allPage)
        {
            // The load-more row is placed after the new rows. It destroys itself on click before
            // asking for the next page, so the next reply's row takes its place at the end of the
            // list.
            var _tranf = GameObject.Instantiate(transform_LoadMore);
            _tranf.GetComponent<UIMessageButton>().AddClickEvent(() =>
            {
                GameObject.Destroy(_tranf.gameObject);
                Pageindex++;
                // Posts the same key, so the answer returns through the same binding and LoadData
                // appends it to the current list.
                MonoSingleton<HttpHelper>.instance.RequestPost("GetMyMambers", $"UId={UserData.instance.UserId}&Page={Pageindex}&IsFx={(IsFx ? "true" : "false")}");
            });
            _tranf.gameObject.SetActive(true);
            _tranf.SetParent(IsFx? transform_fxkContent :transform_zcyhContent,false);
        }

        // The registered-users empty marker is switched on but never off here, while the sharing
        // marker follows its list; the "load more" row also counts as a child.
        if (transform_zcyhContent.childCount==0)
        {
            transform_zcyhNoData.gameObject.SetActive(true);
        }

        // Because the load-more row counts as a child, the share marker hides whenever that row is
        // present.
        if (transform_fxkContent.childCount==0)
        {
            transform_fxkNoData.gameObject.SetActive(true);
        }
        else
        {
            transform_fxkNoData.gameObject.SetActive(false);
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
