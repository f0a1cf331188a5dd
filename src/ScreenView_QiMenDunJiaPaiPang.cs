/*
 * Opens and closes window 56 like the other screens. ScreenViewCodeBinding registers a handler for
 * the qg/GetQiMenDunJiaData key that hands each result to the chart page.
 */
using System.Timers;
using BDFramework.Editor.BuildTools;
using BDFramework.ScreenView;
using BDFramework.ScreenView.Layer;
using BDFramework.UI;
using EVVONEX;
using EVVONEX.UnityViews;
using UnityEngine;

[ScreenView("QiMenDunJiaPaiPang", false)]
public class ScreenView_QiMenDunJiaPaiPang : IScreenView
{
	#region Generate
	/// <summary>
	/// 获取主页的名字
	/// </summary>
	public string Name { get; private set; }

	//当前页面是否在打开状态
	public bool IsLoad { get; private set; }

	//退出
	public void BeginExit()
	{
		IsLoad = false;
		UIManager.Instance.UnLoadWindows(56);
	}

	//业务逻辑数据
	public void BeginInit(bool IsLoadPage = true)
	{
		IsLoad = IsLoadPage;
		UIManager.Instance.LoadWindows(56);
		if (IsLoadPage==true)
		{
		    UIManager.Instance.ShowWindow(56, true, UILayer.Bottom);					
		}
	}

	#endregion

	#region 开放API

	#endregion

	public void ScreenViewCodeBinding()
	{


		//API 请求处理
		NetMessage.BlindCode("qg/GetQiMenDunJiaData", (args) => {
		  // Window_QiMenDunJia stores its parsed chart under this same key through
		  // NetMessage.AddDataManager. The argument is cast straight to ApiResult and passed to
		  // the page held in the static _thisPage.
		  Window_QiMenDunJiaPaiPang._thisPage.HandleQiMenDunJia((ApiResult)args);
		});
	}


}
