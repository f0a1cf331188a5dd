/*
 * Opens and closes window 55 as a screen. BeginInit loads it and shows it on the bottom layer when
 * the flag is true, and BeginExit clears IsLoad and unloads it.
 */
using System.Timers;
using BDFramework.Editor.BuildTools;
using BDFramework.ScreenView;
using BDFramework.ScreenView.Layer;
using BDFramework.UI;
using EVVONEX;
using EVVONEX.UnityViews;
using UnityEngine;

[ScreenView("QiMenDunJia", false)]
public class ScreenView_QiMenDunJia : IScreenView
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
		UIManager.Instance.UnLoadWindows(55);
	}

	//业务逻辑数据
	public void BeginInit(bool IsLoadPage = true)
	{
		IsLoad = IsLoadPage;
		UIManager.Instance.LoadWindows(55);
		// With false, window 55 stays loaded but hidden, and IsLoad stays false.
		if (IsLoadPage==true)
		{
		    UIManager.Instance.ShowWindow(55, true, UILayer.Bottom);					
		}
	}

	#endregion

	#region 开放API

	#endregion

	public void ScreenViewCodeBinding()
	{
	}
}
