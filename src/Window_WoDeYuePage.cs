/*
 * Window 70 is the balance menu. Init tints the bars and the top-up icon with the saved skin color
 * and wires each button to another page. Two buttons go through BeginNavToLoadApi with a request
 * action and a reply callback. Each callback caches the reply in NetMessage under its request key,
 * where the target page can read it.
 */
using BDFramework.Mgr;
using BDFramework.ScreenView;
using BDFramework.UI;
using DG.Tweening;
using LitJson;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[UI(70, "Windows/WoDeYuePage")]
public class Window_WoDeYuePage : AWindow
{
    [TransformPath("StatusBar")]
    public RawImage StatusBar;
    [TransformPath("TitleBar")]
    public RawImage TitleBar;
    [TransformPath("TitleBar/back")]
    public UIMessageButton btn_back;

    [TransformPath("FunctionCentent/TiXianJiLu")]
    public UIMessageButton btn_TiXianJiLu;
    
    [TransformPath("FunctionCentent/KeTiXian")]
    public UIMessageButton btn_KeTiXian;
    
    [TransformPath("FunctionCentent/BuKeTiMingXi")]
    public UIMessageButton btn_BuKeTiXIan;
    
    [TransformPath("FunctionCentent/MingXi")]
    public UIMessageButton btn_MingXi;
    
    [TransformPath("FunctionCentent/YueChongZhi")]
    public UIMessageButton btn_YueChongZhi;
    
    public Window_WoDeYuePage(string path) : base(path)
    {
    }

    public override void Init()
    {
        base.Init();

        var _color = CommonUtil.HexToColor(PlayerPrefs.GetString("SkinColor","e81123"));
        StatusBar.color = _color;
        TitleBar.color = _color;
        // The "Image" child of the top-up button takes the skin color, matching the top-up icon in
        // the coin window.
        btn_YueChongZhi.transform.Find("Image").GetComponent<RoundedRawImage>().color = _color;

        btn_back.AddClickEvent(() =>
        {
            CommonUtil.BackPage();
        });
        btn_KeTiXian.AddClickEvent(() =>
        {
            
        });
        btn_BuKeTiXIan.AddClickEvent(() =>
        {
            
        });

        btn_TiXianJiLu.AddClickEvent((() =>
        {
            CommonUtil.NextPage("TiXianCalendar");
        }));

        btn_MingXi.AddClickEvent((() =>
        {
            // The request action posts page 1 of "GetMyBalanceInfo". The callback caches the raw
            // ApiResult under that key and returns 0.
            ScreenViewManager.instance.MainLayer.BeginNavToLoadApi("YueMingXiPage",() =>
            {
                MonoSingleton<HttpHelper>.instance.RequestPost("GetMyBalanceInfo", $"UId={UserData.instance.UserId}&Page=1");
            }, obj =>
            {
                NetMessage.AddDataManager("GetMyBalanceInfo",(ApiResult)obj);
                return 0;
            });
        }));
        
        btn_BuKeTiXIan.AddClickEvent((() =>
        {
            ScreenViewManager.instance.MainLayer.BeginNavToLoadApi("YueBuKeTiMingXi",() =>
            {
                // This request sends no Page field, so the whole non-withdrawable list is asked
                // for at once.
                MonoSingleton<HttpHelper>.instance.RequestPost("GetMyNoBalanceInfo", $"UId={UserData.instance.UserId}");
            }, obj =>
            {
                // Unlike the detail button, this callback parses ReturnData into a list of
                // LC_T_Money before caching, so readers of "GetMyNoBalanceInfo" get that list
                // rather than an ApiResult.
                NetMessage.AddDataManager("GetMyNoBalanceInfo",JsonMapper.ToObject<List<LC_T_Money>>(((ApiResult)obj).ReturnData));
                return 0;
            });
        }));
        
        btn_KeTiXian.AddClickEvent((() =>
        {
            // The withdrawable button opens "YongJinTixian" by plain navigation, with no request
            // first.
            CommonUtil.NextPage("YongJinTixian");
        }));

        btn_YueChongZhi.AddClickEvent((() =>
        {
            CommonUtil.NextPage("YuErChongZhi");
        }));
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
