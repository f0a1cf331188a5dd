/*
 * Screen flow entry for the GuaXiangJieGua window. BeginInit loads the window and shows it only
 * when IsLoadPage is true, BeginExit unloads it, and ScreenViewCodeBinding registers network
 * handlers for two save routes.
 */
using BDFramework.ScreenView;
using BDFramework.UI;
using UnityEngine;
using LitJson;

/// <summary>
/// ScreenView_GuaXiangJieGua
/// [flow视图]
/// 功能：逻辑
/// </summary>
[ScreenView("GuaXiangJieGua",false)]
public class ScreenView_GuaXiangJieGua : IScreenView
{

    public string Name { get; private set; }

    public bool IsLoad { get; private set; }

    public void BeginExit()
    {
        IsLoad = false;
        UIManager.instance.UnLoadWindows((int) WindowsID.Window_GuaXiangJieGua);
    }

    public void BeginInit(bool IsLoadPage = true)
    {
        IsLoad = IsLoadPage;
        UIManager.instance.LoadWindows((int) WindowsID.Window_GuaXiangJieGua);
        if (IsLoadPage)
        {
            UIManager.instance.ShowWindow((int) WindowsID.Window_GuaXiangJieGua);
        }
    }
    
    /// <summary>
    /// 代码绑定
    /// </summary>
    public void ScreenViewCodeBinding()
    {
		// Both save routes feed the same HandleSaveData on the window instance held in _thisPage,
		// with the response cast to ApiResult.
		NetMessage.BlindCode("qg/SaveLiuYaoZhanBuData", (obj) =>
		{
			Window_GuaXiangJieGua._thisPage.HandleSaveData((ApiResult)obj);
		});
		NetMessage.BlindCode("qg/SaveMeiHuaYiShuData", (obj) =>
		{
			Window_GuaXiangJieGua._thisPage.HandleSaveData((ApiResult)obj);
		});
    }
}
