/*
 * Sends the chart request behind the QiMenDunJiaPaiPang screen. The start button fills the form
 * properties, then navigates through BeginNavToLoadApi with one callback that posts the query and
 * one that handles the reply. A successful reply is parsed into QMDJWebResult, given the form
 * values and stored under the qg/GetQiMenDunJiaData key, which ScreenView_QiMenDunJiaPaiPang binds
 * to forward to the chart page.
 */
using System.Collections.Generic;
using BDFramework.ScreenView;
using BDFramework.UI;
using EVVONEX;
using DG.Tweening;
using Hugula;
using Hugula.Collections;
using Hugula.Databinding;
using Hugula.UGUI;
using Hugula.UI;
using LitJson;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 奇门遁甲页面
/// </summary>
[UI(55, "Windows/QiMenDunJia")]
public class Window_QiMenDunJia : AWindow
{
	public Window_QiMenDunJia(string path) : base(path)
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

	//开始测试
	[TransformPathAttribute("Info/cesuan")]
	public UIMessageButton btn_KaiShiCeShi;


	//占卜事项
	public string ZHAN_BU_SHI_XIANG { get; set; }
	//姓名
	public string XING_MING { get; set; }
	//性别
	public int XING_BIE { get; set; }
	//排盘日期
	public DateTimeEntity PAI_PAN_RI_QI { get; set; }
	//奇门遁甲类型
	public int QI_MEN_LEI_XING { get; set; }
	//时家起局
	public int SHI_JIA_QI_JU { get; set; }
	//时家排盘
	public int SHI_JIA_PAI_PAN { get; set; }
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

		StatusBar.color = CommonUtil.HexToColor(PlayerPrefs.GetString("SkinColor","e81123"));
		TitleBar.color = CommonUtil.HexToColor(PlayerPrefs.GetString("SkinColor", "e81123"));

		#region 返回按钮点击事件	
		btn_back.AddClickEvent(() => {
			CommonUtil.BackPage();
		});
		#endregion

		#region 开始测算
		// The handler receives the click message but does not use it.
		btn_KaiShiCeShi.AddClickEvent(KaiShiCeSuanClick);
		#endregion

	}
	#region 开始测算
	/// <summary>
	/// Fixed sample values overwrite the form fields on every click; the automatic chart is of the
	/// moment of the tap.
	/// </summary>
	public void KaiShiCeSuanClick(object _Message)
	{
		//测试数据
		{
			ZHAN_BU_SHI_XIANG = "气运";
			XING_MING = "奇门遁甲测试";
			XING_BIE = (int)XingBieEnum.男;
			// Now is read once, so every part of the date comes from the same instant. At 14:05:37
			// the entity holds hour 14, minute 5 and second 37.
			System.DateTime now = System.DateTime.Now;
			PAI_PAN_RI_QI = new DateTimeEntity()
							{
								Year = now.Year,
								Month = now.Month,
								Day = now.Day,
								Hour = now.Hour,
								Minute = now.Minute,
								Second = now.Second
							};
			QI_MEN_LEI_XING = (int)QimenDunjiaFormEnum.自动排盘;
			SHI_JIA_QI_JU = (int)QimenDunjiaShijiaQijuEnum.时家拆补法;
			SHI_JIA_PAI_PAN = (int)QimenDunjiaShijiaPaipanEnum.壬分早尾法;
		}

		ScreenViewManager.Instance.MainLayer.BeginNavToLoadApi("QiMenDunJiaPaiPang", () =>
		{
			// In the form-encoded body, second is always sent as 0, so the 37 in that example is
			// dropped. DJLX carries SHI_JIA_QI_JU, and the name, sex, type and paipan fields are
			// not sent.
			List<string> val = new List<string>()
			{
				$"Uid={UserData.instance.UserId}",
				$"year={PAI_PAN_RI_QI.Year}",
				$"month={PAI_PAN_RI_QI.Month}",
				$"day={PAI_PAN_RI_QI.Day}",
				$"hour={PAI_PAN_RI_QI.Hour}",
				$"minute={PAI_PAN_RI_QI.Minute}",
				"second=0",
				$"DJLX={SHI_JIA_QI_JU}"
			};
			MonoSingleton<HttpHelper>.instance.RequestPost("qg/GetQiMenDunJiaData", string.Join("&", val));
		},
		(result) =>
		 {
			 ApiResult apiResult = (ApiResult)result;
			 if (apiResult.ReturnCode == 0)
			 {
				 //解析请求
				 var webResult = JsonMapper.ToObject<QMDJWebResult>(apiResult.ReturnData);

				 // The form values are copied onto the parsed result before it is stored, so
				 // whoever reads this key gets them together with the chart.
				 webResult.ZBSX = ZHAN_BU_SHI_XIANG;
				 webResult.XingMing = XING_MING;
				 webResult.XingBie = XING_BIE;
				 webResult.RiQi = PAI_PAN_RI_QI;
				 webResult.LeiXing = QI_MEN_LEI_XING;
				 webResult.QiJu = SHI_JIA_QI_JU;
				 webResult.PaiPan = SHI_JIA_PAI_PAN;
				 NetMessage.AddDataManager("qg/GetQiMenDunJiaData", webResult);
			 }
			 else
			 {
				 // Any non-zero code shows the server message as a toast and stores nothing.
				 CommonUtil.Toast(apiResult.ReturnMessage);
			 }

			 // Reports 0 to BeginNavToLoadApi for ReturnCode 0 and 1 for any other code.
			 if (apiResult.ReturnCode == 0)
			 {
				 return 0;
			 }
			 else
				 return 1;
		 });

		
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
