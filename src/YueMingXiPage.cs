/*
 * Paged list of balance records. FirstLoadData resets to page 1, takes the cached
 * "GetMyBalanceInfo" result, reads the page count from its ReturnCode and parses ReturnData into
 * rows. When nothing is cached, the last result kept in a static field is used. Later pages arrive
 * through the screen view's binding, which calls LoadDetailed on the static _thisPage set in Init,
 * so new rows are appended after the existing ones.
 */
using BDFramework.UI;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using BDFramework.ScreenView;
using LitJson;

[ScreenView("YueMingXiPage", false)]
public class ScreenView_YueMingXiPage : IScreenView
{
    public string Name { get; private set; }
    public bool IsLoad { get; private set; }

    public void BeginExit()
    {
        IsLoad = false;
        UIManager.instance.UnLoadWindows(74);
    }

    public void BeginInit(bool IsLoadPage = true)
    {
        IsLoad = IsLoadPage;
        UIManager.instance.LoadWindows(74, true);
        if (IsLoadPage)
        {
            UIManager.instance.ShowWindow(74, true, UILayer.Bottom);
        }
        Debug.Log("进入  YueMingXiPage");
    }

    public void ScreenViewCodeBinding()
    {
        NetMessage.BlindCode("GetMyBalanceInfo",(obj) => {
            ApiResult apiResult = (ApiResult)obj;
            Window_YueMingXiPage._thisPage.LoadDetailed(JsonMapper.ToObject<List<CommissionDetailed>>(apiResult.ReturnData));
        });
    }
}

[UI(74,Path = "Windows/YueMingXiPage")]
public class Window_YueMingXiPage : AWindow
{
    #region 脚本工具生成的代码
    [TransformPath("StatusBar")]
    public RawImage StatusBar;
	[TransformPath("TitleBar")]
	public RawImage TitleBar;
	[TransformPath("TitleBar/back")]
	public UIMessageButton btn_back;
	[TransformPath("ScrollView/Viewport/Item")]
	public Transform transform_item;
	[TransformPath("ScrollView/Viewport/Content")]
	public Transform transform_Content;
	[TransformPath("ScrollView/Viewport/NoData")]
	public Transform transform_NoData;
	[TransformPath("ScrollView/Viewport/LoadMore")]
	public Transform transform_LoadMore;
	#endregion
	public Window_YueMingXiPage(string path) : base(path) { }
	public static Window_YueMingXiPage _thisPage;
	/// <summary>
	/// Static, so the previous result is reused when the data manager has nothing new.
	/// </summary>
	static ApiResult apiResult;
	int Pageindex;
	int allPage;
	public override void Init()
	{
		_thisPage = this;
		base.Init();
		//UI事件绑定unit
		StatusBar.color = CommonUtil.HexToColor(PlayerPrefs.GetString("SkinColor", "e81123"));
		TitleBar.color = CommonUtil.HexToColor(PlayerPrefs.GetString("SkinColor", "e81123"));
		btn_back.AddClickEvent(() => { CommonUtil.BackPage(); });
	}

	public override void FirstLoadData()
	{
		Pageindex = 1;

		var _apiResult = NetMessage.GetDataManager<ApiResult>("GetMyBalanceInfo");
		if (_apiResult != null)
		{
			apiResult = _apiResult;
		}
		// ReturnCode is used as the total page count.
		allPage = apiResult.ReturnCode;
		LoadDetailed(JsonMapper.ToObject<List<CommissionDetailed>>(apiResult.ReturnData));
		base.FirstLoadData();
	}

	public void LoadDetailed(List<CommissionDetailed> list)
	{
		// The empty marker appears only for an empty first page; an empty later page adds nothing.
		if (Pageindex == 1 && list.Count == 0)
		{
			transform_NoData.gameObject.SetActive(true);
		}

		foreach (var item in list)
		{
			var _tranf = UnityEngine.Object.Instantiate(transform_item);
			_tranf.GetChild(0).GetComponent<Text>().text = item.Remarks;
			_tranf.GetChild(1).GetComponent<Text>().text = item.CreateTime.ToString("yyyy-MM-dd HH:mm:ss");
			// Green with a plus sign when IsAdd, red with a minus otherwise, so Commission 5 shows
			// +5 or -5.
			_tranf.GetChild(3).GetComponent<Text>().text = $"<color=#{(item.IsAdd ? "3EE34A" : "E3443E")}>{(item.IsAdd ? "+" : "-")}{item.Commission}</color>";
			_tranf.gameObject.SetActive(true);
			_tranf.SetParent(transform_Content, false);
		}

		// A load-more row is appended after this page's rows while pages remain; page 2 of 3 adds
		// one, page 3 of 3 does not.
		if (Pageindex < allPage) {
			var _tranf = UnityEngine.Object.Instantiate(transform_LoadMore);
			_tranf.GetComponent<UIMessageButton>().AddClickEvent(() => {
				// Clicking removes the row, advances Pageindex and requests that page; the reply's
				// rows then land after the existing ones.
				UnityEngine.Object.Destroy(_tranf.gameObject);
				Pageindex++;
				HttpHelper.instance.RequestPost("GetMyBalanceInfo",$"UId={UserData.instance.UserId}&Page={Pageindex}");
			});
			_tranf.gameObject.SetActive(true);
			_tranf.SetParent(transform_Content, false);
		}
	}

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
