/*
 * Shows the PaiHangBang page with only its frame set up. Init colors the status and title bars
 * from the stored skin color and makes the back button return to the previous page.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using BDFramework.UI;
using LitJson;
using BDFramework.ResourceMgr;
using BDFramework.Mgr;
using BDFramework;
using Framework;

[UI( (int) WindowsID.PaiHangBang, "Windows/PaiHangBang")]
public class Window_PaiHangBang : AWindow
{
	#region 自动生成绑定函数


	#region 变量


	/// <summary>	
	/// 状态栏背景	
	/// </summary>	
	[TransformPath("StatusBar")]
	public RawImage StatusBar;


	/// <summary>	
	/// 标题背景	
	/// </summary>	
	[TransformPath("TitleBar")]
	public RawImage TitleBar;


	/// <summary>	
	/// 返回按钮	
	/// </summary>	
	[TransformPath("TitleBar/back")]
	public UIMessageButton btn_back;




	#endregion


	public Window_PaiHangBang(string path) : base(path)
	{
	}

	public override void Init()
	{


		base.Init();
		#region 按钮添加函数
		
		// Both bars get the same color. When PlayerPrefs has no SkinColor entry, the fallback hex
		// e81123 is used.
		StatusBar.color= CommonUtil.HexToColor(PlayerPrefs.GetString("SkinColor", "e81123"));
		TitleBar.color = CommonUtil.HexToColor(PlayerPrefs.GetString("SkinColor", "e81123"));
        btn_back.AddClickEvent(() => { CommonUtil.BackPage(); });

        #endregion

    }


    #endregion


    /// <summary>
    /// Destroy, Close and Update only forward to AWindow.
    /// </summary>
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
