/*
 * Ties the screen registered as "ShouCangPage" to Window_ShouCangPage. It loads the window on
 * BeginInit, showing it only when IsLoadPage is true, and unloads it on BeginExit.
 * ScreenViewCodeBinding routes the "ds/GetMasterFollow" reply into that window, which sends the
 * matching request from its own Init.
 */
using System.Collections.Generic;
using BDFramework.ScreenView;
using BDFramework.UI;
using BDFramework.Mgr;
using LitJson;
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// 模块名:ScreenView_ShouCangPage
/// 创建时间: 2025-01-16 20:17
/// 描述:-  list of the masters the user follows  -
/// </summary>
[ScreenView("ShouCangPage")]
public class ScreenView_ShouCangPage : IScreenView
{
    #region private
    public string Name { get; private set; }
    public bool IsLoad { get; private set; }
    #endregion
   
    public void BeginExit()
    {
        this.IsLoad = false;
        UIManager.instance.UnLoadWindows((int)WindowsID.Window_ShouCangPage);
    }

    public void BeginInit(bool IsLoadPage = true)
    {
        this.IsLoad = IsLoadPage;
        UIManager.instance.LoadWindows((int)WindowsID.Window_ShouCangPage, true);
        if (IsLoadPage)
        {
            UIManager.instance.ShowWindow((int)WindowsID.Window_ShouCangPage);
        }

        Debug.Log("进入  ShouCangPage");
    }
    public void ScreenViewCodeBinding()
    {

		// The reply's ReturnData is read by LitJson as a list and handed to the static _thisPage.
		// Window_ShouCangPage.Init sets that reference, so the window must be initialized before
		// this handler runs.
		NetMessage.BlindCode("ds/GetMasterFollow", (obj) => {
			var apiResult = (ApiResult)obj;
			Window_ShouCangPage._thisPage.GetMasterFollow(JsonMapper.ToObject<System.Collections.Generic.List<LC_V_Master_QTypePrice>>(apiResult.ReturnData));
		}, false);
	}

}
