/*
 * Opens and closes window 26 as a screen. BeginInit loads the window and shows it on the bottom
 * layer only when the flag is true, and BeginExit clears IsLoad and unloads the same window.
 */
using System.Timers;
using BDFramework.Editor.BuildTools;
using BDFramework.ScreenView;
using BDFramework.ScreenView.Layer;
using BDFramework.UI;
using EVVONEX;
using EVVONEX.UnityViews;
using UnityEngine;

[ScreenView("QiFuXuYuanPage", false)]
public class ScreenView_QiFuXuYuanPage : IScreenView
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
		UIManager.Instance.UnLoadWindows(26);
	}

	//业务逻辑数据
	public void BeginInit(bool IsLoadPage = true)
	{
		// Passing false preloads window 26 hidden and leaves IsLoad false.
		IsLoad = IsLoadPage;
		UIManager.Instance.LoadWindows(26);
		if (IsLoadPage==true)
		{
		    UIManager.Instance.ShowWindow(26, true, UILayer.Bottom);					
		}
		UnityEngine.Debug.Log("进入  QiFuXuYuanPage");
	}

	#endregion

	#region 开放API

	#endregion

	public void ScreenViewCodeBinding()
	{
	}
}
