/*
 * Screen view for window 70: BeginInit loads the window and shows it only when IsLoadPage is true,
 * BeginExit clears IsLoad and unloads it, and ScreenViewCodeBinding binds no replies.
 */
using UnityEngine;
using BDFramework.ScreenView;
using BDFramework.UI;

[ScreenView("WoDeYuePage",false)]
public class ScreenView_WoDeYuePage:IScreenView
{
	/// <summary>
	/// 我的余额
	/// </summary>
	public string Name { get; private set; }

	public bool IsLoad { get; private set; }

	public void BeginExit()
	{
		IsLoad = false;
		//卸载window
		UIManager.instance.UnLoadWindows(70);
	}

	public void BeginInit(bool IsLoadPage = true)
	{
		IsLoad = IsLoadPage;

		//加载window
		UIManager.instance.LoadWindows(70, true);
		if (IsLoadPage) //是否直接显示页面
		{
			//显示
			UIManager.instance.ShowWindow(70);
		}
		Debug.Log("进入  WoDeYuePage");
	}

	/// <summary>
	/// 协议绑定
	/// </summary>
	public void ScreenViewCodeBinding()
	{
	}
}
