/*
 * Shows the NanNvTable page. Init tints the status and title bars with the stored skin color and
 * makes the back button return to the previous page. It then turns on one of two images, chosen by
 * UserData.instance.NanNvFlag.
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

[UI( (int) WindowsID.NanNvTable, "Windows/NanNvTable")]
public class Window_NanNvTable : AWindow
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


	/// <summary>	
	/// 生男	
	/// </summary>	
	[TransformPath("ScrollView/Viewport/Content/ShengNan")]
	public RawImage ShengNan;


	/// <summary>	
	/// 生女	
	/// </summary>	
	[TransformPath("ScrollView/Viewport/Content/ShengNv")]
	public RawImage ShengNv;




	#endregion


	public Window_NanNvTable(string path) : base(path)
	{
	}

	public override void Init()
	{


		base.Init();
		#region 按钮添加函数

		// SkinColor is read from PlayerPrefs. The hex string e81123 is used when nothing is
		// stored.
		StatusBar.color = CommonUtil.HexToColor(PlayerPrefs.GetString("SkinColor", "e81123"));
		TitleBar.color = CommonUtil.HexToColor(PlayerPrefs.GetString("SkinColor", "e81123"));
        btn_back.AddClickEvent(() => { CommonUtil.BackPage(); });

        // Only the exact string 男 shows ShengNan. Any other value, null included, shows ShengNv.
        if (UserData.instance.NanNvFlag== "男")
        {
			ShengNan.gameObject.SetActive(true);
        }
		else
        {
			ShengNv.gameObject.SetActive(true);
        }

		#endregion

	}


	#endregion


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
