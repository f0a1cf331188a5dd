/*
 * Lists the user's prayer records. Init tints the bars with the saved skin colour, wires the back
 * button, then builds one row per record with a god code above zero by cloning a hidden template
 * into the scroll content. Each row's buttons write the chosen record Id into BlessTowerHelper
 * before starting a pray, first-wish or tribute flow. The first-wish path posts a login error
 * through the NetData listener when no user is signed in.
 */
using BDFramework.ScreenView;
using BDFramework.UI;
using EVVONEX;
using DG.Tweening;
using Hugula;
using Hugula.Collections;
using Hugula.Databinding;
using Hugula.UGUI;
using Hugula.UI;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 祈福许愿页面
/// </summary>
[UI(26, "Windows/QiFuXuYuanPage")]
public class Window_QiFuXuYuanPage : AWindow
{
	/// <summary>
	/// Listener service named NetData, used in this class only to post the login error key below.
	/// </summary>
	DataListenerService dd = DataListenerServer.Create("NetData");
	public Window_QiFuXuYuanPage(string path) : base(path)
	{
	}

	#region 初始化变量

	#region 控件变量

	[TransformPathAttribute("StatusBar")]
	public RawImage StatusBar;
	[TransformPathAttribute("TitleBar")]
	public RawImage TitleBar;

	//返回按钮
	[TransformPathAttribute("TitleBar/back")]
	public UIMessageButton btn_back;

	//列表Item
	[TransformPathAttribute("ScrollView/Viewport/Item")]
	public Transform transform_item;
	//内容
	[TransformPathAttribute("ScrollView/Viewport/Content")]
	public Transform transform_Content;
	#endregion

	#endregion

	#region 事件	

	#region 初始化加载	

	/// <summary>
	///  当窗体被初始化调用
	/// </summary>
	public override void Init()
	{
		base.Init();

		// The saved SkinColor hex is read once per bar and falls back to e81123 when nothing is
		// stored.
		StatusBar.color = CommonUtil.HexToColor(PlayerPrefs.GetString("SkinColor","e81123"));
		TitleBar.color = CommonUtil.HexToColor(PlayerPrefs.GetString("SkinColor", "e81123"));

		#region 返回按钮点击事件	
		btn_back.AddClickEvent(() => {
			CommonUtil.BackPage();
		});
		#endregion

		#region 祈福列表
		LoadPleaseGodsRecords();
		#endregion

	}

	#region  祈福列表
	void LoadPleaseGodsRecords()
	{
		// Records with GodCode 0 or below are skipped, and every other code must be a key of
		// DaoJiaoShenMingDic or the name lookup throws.
		foreach (var pleaseGodsRecordItem in BlessTowerHelper.pleaseGodsRecords.FindAll(n => n.GodCode > 0))
		{
			// The template fixes the child indexes: 3 is the name, 4 to 7 hold values, 8 is the
			// first-wish button and 9 is the continue-praying button.
			Transform item = GameObject.Instantiate(transform_item);
			//处理数据
			//名称
			item.GetChild(3).GetComponent<Text>().text = BlessTowerHelper.DaoJiaoShenMingDic[pleaseGodsRecordItem.GodCode].name;
			//诚心
			item.GetChild(4).GetChild(0).GetComponent<Text>().text = pleaseGodsRecordItem.Sincerity.ToString();
			//本周
			item.GetChild(5).GetChild(0).GetComponent<Text>().text = pleaseGodsRecordItem.AllDay.ToString();
			//连续
			item.GetChild(6).GetChild(0).GetComponent<Text>().text = pleaseGodsRecordItem.SustainDay.ToString();
			//祈福时间
			item.GetChild(7).GetChild(0).GetComponent<Text>().text = pleaseGodsRecordItem.PleaseGodTime.ToString();
			// Exactly one of children 8 and 9 is made active per row, chosen by IsPray.
			if (pleaseGodsRecordItem.IsPray)
			{
				item.GetChild(9).GetComponent<UIMessageButton>().AddClickEvent(() => {
							BlessTowerHelper.IsFirstPray = false;
							BlessTowerHelper.PleaseGodId = pleaseGodsRecordItem.Id;
							BlessTowerHelper.GetPrayRecords();
						});
				item.GetChild(9).gameObject.SetActive(true);
				item.GetChild(8).gameObject.SetActive(false);
			}
			else
			{
				item.GetChild(8).GetComponent<UIMessageButton>().AddClickEvent(() => {
					BlessTowerHelper.PleaseGodId = pleaseGodsRecordItem.Id;
					BlessTowerHelper.IsFirstPray = true;
					// UserId 0 means no one is signed in. The posted key is ErrorLogin plus
					// LoadDllExtraPath, and navigation is skipped.
					if (UserData.instance.UserId == 0)
					{
						dd.SetData("ErrorLogin" + BDFramework.BDLauncher.LoadDllExtraPath, new ApiResult { ReturnMessage = "跳转登录" });
						return;
					}
					ScreenViewManager.Instance.MainLayer.BeginNavTo("XuYuanTianXiePage");
				});
				item.GetChild(8).gameObject.SetActive(true);
				item.GetChild(9).gameObject.SetActive(false);
			}

			//功德榜点击事件
			item.GetComponent<UIMessageButton>().AddClickEvent(() => {
				BlessTowerHelper.PleaseGodId = pleaseGodsRecordItem.Id;
				BlessTowerHelper.GetTributeRecord();
			});

			item.gameObject.SetActive(true);
			// Passing false keeps the clone's local layout instead of its world position.
			item.SetParent(transform_Content, false);
		}
	}
    #endregion
  
    #endregion
    #endregion
    #region 方法
    /// <summary>
    /// 当窗体被摧毁时
    /// </summary>
    public override void Destroy()
	{
		base.Destroy();
	}

	/// <summary>
	///  当窗体被关闭
	/// </summary>
	public override void Close()
	{
		base.Close();
	}

	/// <summary>
	/// 当窗体被更新
	/// </summary>
	public override void Update()
	{
		base.Update();
	}
    #endregion
}
