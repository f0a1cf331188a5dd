/*
 * Drives the main page's bottom tab bar and fills several of its panels with data. A tab click
 * recolours the five tab icons and shows one panel; most tabs first check a saved login flag and
 * send logged-out users to the login page instead. Server replies for user info, version checks
 * and horoscope scores arrive as ApiResult objects and are copied into the UserData singleton and
 * the UI. The calendar settings dialog swaps the calendar view between three modes. Two of those
 * modes read year files from local storage and download a file only when it is missing. The
 * skinColor field set by SetSkinColor is used again by the tab highlight and the horoscope dialog.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using BDFramework.UI;
using BDFramework.Net;
using BDFramework.ResourceMgr;
using LitJson;
using DG.Tweening;
using System.Linq;

public partial class Window_MainPage : AWindow
{
	/// <summary>
	/// The grey colour built here is given to every tab icon that is not selected, and skinColor
	/// marks the selected one. Each case sets NavigationFlag, the icon colours and the panels
	/// together, so exactly one panel stays visible.
	/// </summary>
	void NavigationBarClick(object _Message)
	{
		Color blackColor = CommonUtil.HexToColor("C0C0C0");
		switch (_Message.ToString())
			{
			case "btn_shouye":
				// A missing IsLogin key counts as logged out. In that branch NavigationFlag and
				// the panels keep their previous state and only a page change happens.
				if (PlayerPrefs.GetInt("IsLogin", 0) == 0)
				{
					CommonUtil.NextPage("LoginRegisterPage");
				}
				else
				{
					UserData.instance.NavigationFlag = "btn_shouye";
					icon_shouye_color.color = skinColor;
					icon_wannianli_color.color = blackColor;
					icon_zixun_color.color = blackColor;
					icon_qiming_color.color = blackColor;
					icon_wode_color.color = blackColor;
					ShouYeMianBan.gameObject.SetActive(true);
					WanNianLiBan.gameObject.SetActive(false);
					ZiXunMianBan.gameObject.SetActive(false);
					QiMingBan.gameObject.SetActive(false);
					WoDeMianBan.gameObject.SetActive(false);
				}
				break;
			// This tab has no login check, so it is the one tab a logged-out user can open.
			case "btn_wannianli":
				UserData.instance.NavigationFlag = "btn_wannianli";
				icon_wannianli_color.color = skinColor;
				icon_shouye_color.color = blackColor;
				icon_zixun_color.color = blackColor;
				icon_qiming_color.color = blackColor;
				icon_wode_color.color = blackColor;
				WanNianLiBan.gameObject.SetActive(true);
				ShouYeMianBan.gameObject.SetActive(false);
				ZiXunMianBan.gameObject.SetActive(false);
				QiMingBan.gameObject.SetActive(false);
				WoDeMianBan.gameObject.SetActive(false);
				break;
			case "btn_zixun":
				if (PlayerPrefs.GetInt("IsLogin", 0) == 0)
				{
					CommonUtil.NextPage("LoginRegisterPage");
				}
				else
				{
					// The tab switches only if OnlineSocket returns true. On false the current tab
					// stays and nothing else changes.
					if (NetMessageProcessing.instance.OnlineSocket())
					{
						UserData.instance.NavigationFlag = "btn_zixun";
						icon_zixun_color.color = skinColor;
						icon_shouye_color.color = blackColor;
						icon_wannianli_color.color = blackColor;
						icon_qiming_color.color = blackColor;
						icon_wode_color.color = blackColor;
						ZiXunMianBan.gameObject.SetActive(true);
						ShouYeMianBan.gameObject.SetActive(false);
						WanNianLiBan.gameObject.SetActive(false);
						QiMingBan.gameObject.SetActive(false);
						WoDeMianBan.gameObject.SetActive(false);
					}
				}
				break;
			case "btn_qiming":
				if (PlayerPrefs.GetInt("IsLogin", 0) == 0)
				{
					CommonUtil.NextPage("LoginRegisterPage");
				}
				else
				{
					UserData.instance.NavigationFlag = "btn_qiming";
					icon_qiming_color.color = skinColor;
					icon_shouye_color.color = blackColor;
					icon_wannianli_color.color = blackColor;
					icon_zixun_color.color = blackColor;
					icon_wode_color.color = blackColor;
					QiMingBan.gameObject.SetActive(true);
					ShouYeMianBan.gameObject.SetActive(false);
					WanNianLiBan.gameObject.SetActive(false);
					ZiXunMianBan.gameObject.SetActive(false);
					WoDeMianBan.gameObject.SetActive(false);
				}
                break;
			case "btn_wode":
				if (PlayerPrefs.GetInt("IsLogin", 0) == 0)
				{
					CommonUtil.NextPage("LoginRegisterPage");
				}
				else
				{
					UserData.instance.NavigationFlag = "btn_wode";
					// The profile request is sent before the panel appears, so the panel first
					// shows older UserData values until the reply is applied.
					GetUserInfo();
					icon_wode_color.color = skinColor;
					icon_shouye_color.color = blackColor;
					icon_wannianli_color.color = blackColor;
					icon_zixun_color.color = blackColor;
					icon_qiming_color.color = blackColor;
					WoDeMianBan.gameObject.SetActive(true);
					ShouYeMianBan.gameObject.SetActive(false);
					WanNianLiBan.gameObject.SetActive(false);
					ZiXunMianBan.gameObject.SetActive(false);
					QiMingBan.gameObject.SetActive(false);
				}
				break;
			// An unknown message changes nothing in the switch, but the connection check below
			// still runs using the flag left from before.
			default:
                break;
		}
		// When the chosen tab is not the chat tab and the user has no MasterId, the socket
		// connection is closed. Because of this, leaving the chat tab drops the connection, while
		// a user with a MasterId keeps it open.
		if (UserData.instance.NavigationFlag != "btn_zixun" && UserData.instance.MasterId == 0)
		{
			ConnecteManager.instance.Dispose(true);
		}
	}

	private void SetSkinColor()
	{
		// Without a saved SkinColor preference, the hex default is used. The colour is stored in
		// skinColor because NavigationBarClick and ClickSetXingZuo read it later.
		skinColor = CommonUtil.HexToColor(PlayerPrefs.GetString("SkinColor", "e81123"));
		WoDe_StatusBar.color = skinColor;
		WoDe_TitleBar.color = skinColor;
		icon_wode_color.color = skinColor;
		WanNianLi_StatusBar.color = skinColor;
		WanNianLi_TitleBar.color = skinColor;
		Wnl_Set_function.color = skinColor;
		ZiXun_StatusBar.color = skinColor;
		ZiXun_TitleBar.color = skinColor;
		QiMing_StatusBar.color = skinColor;
		QiMing_TitleBar.color = skinColor;
		btn_QM_KaiShiQiMing.GetComponent<RoundedRawImage>().color = skinColor;
		ShouYe_StatusBar.color = skinColor;
		ShouYe_TitleBar.color = skinColor;
	}

	void GetUserInfo()
	{
		// Sends the saved UserId as a form field. A missing UserId key is sent as 0. The request
		// does not wait for the reply here.
		HttpHelper.instance.RequestPost("GetUserInfo", $"UId={PlayerPrefs.GetInt("UserId")}");
	}

	public void HandleUserInfo(ApiResult data)
	{
		int _ReturnCode = data.ReturnCode;
		// A ReturnCode of 0 means success. Any other code leaves UserData untouched and shows the
		// server message as a toast.
		if (_ReturnCode == 0)
		{
			// Every field of the reply is copied into the UserData singleton first, so the UI
			// updates below and other pages read one consistent snapshot.
			UserInfoBean userInfoBean = JsonMapper.ToObject<UserInfoBean>(data.ReturnData);
			UserData.instance.UserId = userInfoBean.UserId;
			UserData.instance.NickName = userInfoBean.NickName;
			UserData.instance.Telephone = userInfoBean.Telephone;
			UserData.instance.HeadIcon = userInfoBean.HeadIcon;
			UserData.instance.Gender = userInfoBean.Gender;
			UserData.instance.Yuanbao = userInfoBean.Yuanbao;
			UserData.instance.Commission = userInfoBean.Commission;
			UserData.instance.MemberNumber1 = userInfoBean.MemberNumber1;
			UserData.instance.MemberNumber2 = userInfoBean.MemberNumber2;
			UserData.instance.IsVip = userInfoBean.IsVip;
			UserData.instance.IsSign = userInfoBean.IsSign;
			UserData.instance.IsMaster = userInfoBean.IsMaster;
			UserData.instance.Grade = userInfoBean.Grade;
			UserData.instance.MasterId = userInfoBean.MasterId;
			UserData.instance.IsBindQQ = userInfoBean.IsBindQQ;
			UserData.instance.IsBindWx = userInfoBean.IsBindWx;
			UserData.instance.IsOrderTakingHd = userInfoBean.IsOrderTakingHd;
			UserData.instance.IsOrderTakingJs = userInfoBean.IsOrderTakingJs;
			
			// The same head icon goes to both the calendar panel and the profile panel, so both
			// show the same avatar.
			CommonUtil.ShowHead(UserData.instance.HeadIcon, UserData.instance.UserId.ToString(), WanNianLi_HeadIcon.GetComponent<RoundedRawImage>());
			CommonUtil.ShowHead(UserData.instance.HeadIcon, UserData.instance.UserId.ToString(), WoDe_head.GetComponent<RoundedRawImage>());
			WoDe_name.text = UserData.instance.NickName;
			img_vip.gameObject.SetActive(UserData.instance.IsVip);
			
			btn_yuanbao.transform.Find("Text").GetComponent<Text>().text = UserData.instance.Yuanbao.ToString();
			btn_yongjin.transform.Find("Text").GetComponent<Text>().text = UserData.instance.Commission.ToString();
			string ruzhuText = "";
			// IsMaster selects the button label: 0 and 1 each have their own text, and any other
			// value counts as an approved master. Only that last case looks at the unread count.
			if (UserData.instance.IsMaster == 0)
			{
				ruzhuText = "老师入驻";
			}
			else if (UserData.instance.IsMaster == 1)
			{
				ruzhuText = "老师审核";
			}
			else
			{
				ruzhuText = "老师接单";
				// Adds up the unread counts of chat rooms on the "Master" plate that this user did
				// not create. For example, rooms with 2 and 3 unread give a badge of 5, and a room
				// created by the user itself is not counted.
				int unReadNum = NetMessage.chatRoomMessageKeys.FindAll(n => n.Plate == "Master" && n.CreateUserId != UserData.instance.UserId).Sum(n => n.UnreadNumber);
				if (unReadNum > 0)
				{
					// Child 3 of the button is the badge and its first child holds the number, so
					// this depends on the child order in the prefab.
					btn_DaShiRuZhu.transform.GetChild(3).GetChild(0).GetComponent<Text>().text = unReadNum.ToString();
					btn_DaShiRuZhu.transform.GetChild(3).gameObject.SetActive(true);
				}
				else
				{
					btn_DaShiRuZhu.transform.GetChild(3).gameObject.SetActive(false);
				}
			}
			// Users with a MasterId reconnect here if the socket has dropped. This matches the
			// rule in NavigationBarClick that only users without a MasterId are disconnected.
			if (UserData.instance.MasterId > 0 && !ConnecteManager.instance.connected)
			{
				NetMessageProcessing.instance.OnlineSocket();
			}
            btn_DaShiRuZhu.transform.Find("Text").GetComponent<Text>().text = ruzhuText;
			// Users who have signed in today see the lighter grey colour, and everyone else sees
			// white.
			btn_sign.GetComponent<RawImage>().color = UserData.instance.IsSign ? CommonUtil.HexToColor("f1f1f1") : CommonUtil.HexToColor("ffffff");
			// VIPs with grade 0 get only the VIP badge. VIPs with a higher grade also get a rank
			// badge loaded by the grade number. Non-VIPs see their grade sprite in the VIP image
			// slot instead.
			if (UserData.instance.IsVip)
			{
				if (UserData.instance.Grade == 0)
				{
					img_vip.sprite = BResources.LoadSprite("PicRank", $"vip");
					img_vip.SetNativeSize();
					img_vip.gameObject.SetActive(true);
				}
				else
				{
					img_rank.sprite = BResources.LoadSprite("PicRank", $"{UserData.instance.Grade}");
					img_rank.SetNativeSize();
					img_rank.gameObject.SetActive(true);

					img_vip.sprite = BResources.LoadSprite("PicRank", $"vip");
					img_vip.SetNativeSize();
					img_vip.gameObject.SetActive(true);
				}
			}
			else
			{
				img_vip.sprite = BResources.LoadSprite("PicRank", $"{UserData.instance.Grade}");
				img_vip.SetNativeSize();
				img_vip.gameObject.SetActive(true);
			}
		}
		else
		{
			CommonUtil.Toast(data.ReturnMessage);
		}
	}

	void GetCheckVersion(int flag)
	{
		// checkVersionFlag holds the caller's intent until the reply arrives. HandleCheckVersion
		// shows the "already up to date" toast only when this value is 2, so other callers get no
		// message in that case.
		checkVersionFlag = flag;
		// Sends the platform, the display version and the numeric VersionCode so the server can
		// decide whether an update exists.
		HttpHelper.instance.RequestPost("CheckVersion", $"UId={PlayerPrefs.GetInt("UserId")}&Device={Application.platform}&Version={Application.version}&Code={ProjectSetting.instance.VersionCode}");
	}

	public void HandleCheckVersion(ApiResult data)
	{
		int _ReturnCode = data.ReturnCode;
		switch (_ReturnCode)
		{
			// Code 0 means an update is available and opens a popup. Code 1 means up to date.
			// Other codes are ignored without a message.
			case 0:
				CheckUpdataBean checkUpdataBean = JsonMapper.ToObject<CheckUpdataBean>(data.ReturnData);
				GameObject popupWindow = GameObject.Instantiate(BResources.Load<GameObject>("PrefabCommon", "BigUpdateTip"));
				popupWindow.transform.SetParent(Transform, false);
				// Each note line is a copy of the hidden template Text placed under the same
				// content node. Every copy is activated, one per Explain entry, shown as its Sort
				// number followed by the text.
				for (int i = 0; i < checkUpdataBean.Explain.Length; i++)
				{
					Transform go = GameObject.Instantiate<Transform>(popupWindow.transform.Find("Popup/content/Text"));
					go.GetComponent<Text>().text = $"{checkUpdataBean.Explain[i].Sort}、{checkUpdataBean.Explain[i].Content}";
					go.gameObject.SetActive(true);
					go.SetParent(popupWindow.transform.Find("Popup/content"), false);
				}
				// For a required update, only the single confirm button is shown. It opens the
				// download link without closing the popup, so the user cannot dismiss it.
				if (checkUpdataBean.IsCompel)
				{
					UIMessageButton only = popupWindow.transform.Find("Popup/option/onlysure").GetComponent<UIMessageButton>();
					only.gameObject.SetActive(true);
					only.AddClickEvent(() =>
					{
						Application.OpenURL(checkUpdataBean.Download);
					});
				}
				else
				{
					// For an optional update, cancel destroys the popup. Confirm opens the
					// download link and leaves the popup in place.
					popupWindow.transform.Find("Popup/option/cancel").GetComponent<UIMessageButton>().AddClickEvent(() =>
					{
						GameObject.Destroy(popupWindow);
					});
					popupWindow.transform.Find("Popup/option/sure").GetComponent<UIMessageButton>().AddClickEvent(() =>
					{
						Application.OpenURL(checkUpdataBean.Download);
					});
				}
				break;
			case 1:
				if (checkVersionFlag == 2)
				{
					CommonUtil.Toast("当前为最新版本");
				}
				break;
			default:
				break;
		}
	}

	void ClickBanKuaiGuanLi(object _Message)
	{
		// Unloads every window on the Windows layer before opening the management page.
		UIManager.instance.UnLoadWindows(UILayer.Windows);
		CommonUtil.NextPage("ShouYeGuanLi");
	}

	/// <summary>
	/// Builds the sign picker by cloning the hidden XZItem template once for each entry in
	/// xingZuoBean.result. The clones go into the XingZuo container in the same order, so child i
	/// stands for result[i].
	/// </summary>
	void ClickSetXingZuo(object _Message)
	{
		GameObject xingZuoDialog = GameObject.Instantiate(BResources.Load<GameObject>("PrefabCommon", "XingZuoDialog"));
		xingZuoDialog.transform.Find("Title").GetComponent<RawImage>().color = skinColor;
		Transform xzItem = xingZuoDialog.transform.Find("XZItem");
		Transform xzContent = xingZuoDialog.transform.Find("XingZuo");
		for (int i = 0; i < xingZuoBean.result.Length; i++)
		{
			Transform xingZuo = GameObject.Instantiate(xzItem);
			xingZuo.gameObject.SetActive(true);
			xingZuo.SetParent(xzContent, false);
			xingZuo.Find("icon").GetComponent<Image>().sprite = BResources.LoadSprite("PicXingZuo", xingZuoBean.result[i].astroid.ToString());
			xingZuo.Find("name").GetComponent<Text>().text = xingZuoBean.result[i].astroname;
			xingZuo.Find("date").GetComponent<Text>().text = xingZuoBean.result[i].date;
		}
		Transform sure = xingZuoDialog.transform.Find("Operation/Sure");
		sure.GetComponent<Text>().color = skinColor;
		sure.GetComponent<UIMessageButton>().AddClickEvent(() =>
		{
			// The confirm handler maps each child index back to result[i]. This only holds if the
			// container has no children other than the clones.
			for (int i = 0; i < xzContent.childCount; i++)
			{
				// Every toggled child is applied. If more than one is on, each one sends a
				// request, and the last one decides the saved choice and the labels.
				if (xzContent.GetChild(i).GetComponent<Toggle>().isOn)
				{
					// The chosen astroid is saved, so ClickXingZuoDetail and later sessions start
					// from this sign.
					PlayerPrefs.SetInt("XingZuoChoose", xingZuoBean.result[i].astroid);
					GetShiErXingZuoData(xingZuoBean.result[i].astroid);
					ShouYe_XingZuo.transform.Find("XingZuoIcon").GetComponent<Image>().sprite = BResources.LoadSprite("PicXingZuo", xingZuoBean.result[i].astroid.ToString());
					ShouYe_XingZuo.transform.Find("XingZuoName").GetComponent<Text>().text = xingZuoBean.result[i].astroname;
				}
			}
			GameObject.Destroy(xingZuoDialog);
		});
		xingZuoDialog.transform.Find("Operation/Cancel").GetComponent<UIMessageButton>().AddClickEvent(() =>
		{
			GameObject.Destroy(xingZuoDialog);
		});
		// The dialog is attached to the window last, with worldPositionStays false, so it takes
		// its layout from the window's canvas.
		xingZuoDialog.transform.SetParent(Transform, false);
	}

	void ClickXingZuoDetail(object _Message)
	{
		UserData.instance.WebViewTitle = "星座运势";
		// Without a saved choice, sign 2 is used. A value outside 1–12 matches no case, so
		// WebViewUrl keeps whatever it held before the page opens.
		switch (PlayerPrefs.GetInt("XingZuoChoose", 2))
		{
			case 1:
				UserData.instance.WebViewUrl = "http://files.fortune-app.example/files/BaiBaoXiang/ShengXiaoXingZuo/Aries.html";
				break;
			case 2:
				UserData.instance.WebViewUrl = "http://files.fortune-app.example/files/BaiBaoXiang/ShengXiaoXingZuo/Taurus.html";
				break;
			case 3:
				UserData.instance.WebViewUrl = "http://files.fortune-app.example/files/BaiBaoXiang/ShengXiaoXingZuo/Gemini.html";
				break;
			case 4:
				UserData.instance.WebViewUrl = "http://files.fortune-app.example/files/BaiBaoXiang/ShengXiaoXingZuo/Cancer.html";
				break;
			case 5:
				UserData.instance.WebViewUrl = "http://files.fortune-app.example/files/BaiBaoXiang/ShengXiaoXingZuo/Leo.html";
				break;
			case 6:
				UserData.instance.WebViewUrl = "http://files.fortune-app.example/files/BaiBaoXiang/ShengXiaoXingZuo/Virgo.html";
				break;
			case 7:
				UserData.instance.WebViewUrl = "http://files.fortune-app.example/files/BaiBaoXiang/ShengXiaoXingZuo/Libra.html";
				break;
			case 8:
				UserData.instance.WebViewUrl = "http://files.fortune-app.example/files/BaiBaoXiang/ShengXiaoXingZuo/Scorpio.html";
				break;
			case 9:
				UserData.instance.WebViewUrl = "http://files.fortune-app.example/files/BaiBaoXiang/ShengXiaoXingZuo/Sagittarius.html";
				break;
			case 10:
				UserData.instance.WebViewUrl = "http://files.fortune-app.example/files/BaiBaoXiang/ShengXiaoXingZuo/Capricorn.html";
				break;
			case 11:
				UserData.instance.WebViewUrl = "http://files.fortune-app.example/files/BaiBaoXiang/ShengXiaoXingZuo/Aquarius.html";
				break;
			case 12:
				UserData.instance.WebViewUrl = "http://files.fortune-app.example/files/BaiBaoXiang/ShengXiaoXingZuo/Pisces.html";
				break;
		}
		// The title and URL must be set in UserData before this call, because they are the only
		// values the web view page gets.
		CommonUtil.NextPage("WebviewPage");
	}

	void GetShiErXingZuoData(int xingzuo)
	{
		// Sends the sign id as the Astroid form field. The scores are applied to the home panel
		// later by HandleShiErXingZuoData.
		HttpHelper.instance.RequestPost("jc/GetShiErXingZuoData", $"Astroid={xingzuo}");
	}

	public void HandleShiErXingZuoData(ApiResult data)
	{
		int _ReturnCode = data.ReturnCode;
		switch (_ReturnCode)
		{
			case 0:
				XingZuoYunShi xzys = JsonMapper.ToObject<XingZuoYunShi>(data.ReturnData);
				Transform cf = ShouYe_XingZuo.transform.Find("CaiFu");
				// Each score string is parsed and rounded, and the first round(score) stars are
				// lit. Math.Round uses round-half-to-even, so with five star children a score of
				// "2.5" lights 2 stars, "3.5" lights 4, and the rest are grey.
				for (int i = 0; i < cf.childCount; i++)
				{
					// A score that is not a number makes double.Parse throw, so stars after the
					// failing one keep their old sprites.
					if (i < Math.Round(double.Parse(xzys.CFYS)))
					{
						cf.GetChild(i).GetComponent<Image>().sprite = BResources.LoadSprite("PicCommon", "xingxing_liang");
					}
					else
					{
						cf.GetChild(i).GetComponent<Image>().sprite = BResources.LoadSprite("PicCommon", "xingxing_hui");
					}
				}

				Transform sy = ShouYe_XingZuo.transform.Find("ShiYe");
				for (int i = 0; i < sy.childCount; i++)
				{
					if (i < Math.Round(double.Parse(xzys.SYYS)))
					{
						sy.GetChild(i).GetComponent<Image>().sprite = BResources.LoadSprite("PicCommon", "xingxing_liang");
					}
					else
					{
						sy.GetChild(i).GetComponent<Image>().sprite = BResources.LoadSprite("PicCommon", "xingxing_hui");
					}
				}

				Transform aq = ShouYe_XingZuo.transform.Find("AiQing");
				for (int i = 0; i < aq.childCount; i++)
				{
					if (i < Math.Round(double.Parse(xzys.AQYS)))
					{
						aq.GetChild(i).GetComponent<Image>().sprite = BResources.LoadSprite("PicCommon", "xingxing_liang");
					}
					else
					{
						aq.GetChild(i).GetComponent<Image>().sprite = BResources.LoadSprite("PicCommon", "xingxing_hui");
					}
				}

				Transform jk = ShouYe_XingZuo.transform.Find("JianKang");
				for (int i = 0; i < jk.childCount; i++)
				{
					if (i < Math.Round(double.Parse(xzys.JKYS)))
					{
						jk.GetChild(i).GetComponent<Image>().sprite = BResources.LoadSprite("PicCommon", "xingxing_liang");
					}
					else
					{
						jk.GetChild(i).GetComponent<Image>().sprite = BResources.LoadSprite("PicCommon", "xingxing_hui");
					}
				}

				// The overall score row uses the same lighting rule as the four rows above it.
				Transform zh = ShouYe_XingZuo.transform.Find("ZongHe");
				for (int i = 0; i < zh.childCount; i++)
				{
					if (i < Math.Round(double.Parse(xzys.ZHYS)))
					{
						zh.GetChild(i).GetComponent<Image>().sprite = BResources.LoadSprite("PicCommon", "xingxing_liang");
					}
					else
					{
						zh.GetChild(i).GetComponent<Image>().sprite = BResources.LoadSprite("PicCommon", "xingxing_hui");
					}
				}
				break;
			default:
				CommonUtil.Toast(data.ReturnMessage);
				break;
		}
	}

	void WanNianLiSetClick(object _Message)
	{
		WanNianLi_SetDialog.gameObject.SetActive(true);
		// Old handlers are removed before each new one is added. Without this, every opening of
		// the dialog would stack another copy of each click action.
		WanNianLi_SetDialog.RemoveClickEvents();
		// A click on the dialog's background closes it without changing the mode.
		WanNianLi_SetDialog.AddClickEvent(() =>
		{
			WanNianLi_SetDialog.gameObject.SetActive(false);
		});
		Wnl_Set_gongli.RemoveClickEvents();
		Wnl_Set_gongli.AddClickEvent(() =>
		{
			// The title text stands for the current mode, so choosing the mode already shown does
			// nothing except close the dialog.
			if (WanNianLi_Title.text != "公历日历")
			{
				// Child 0 of ScrollViewContent is the calendar view currently shown. It is
				// destroyed and a fresh copy is put back at index 0.
				GameObject.Destroy(ScrollViewContent.transform.GetChild(0).gameObject);
				btn_ChooseHoliday.gameObject.SetActive(true);
				WanNianLi_Title.text = "公历日历";
                // The year and month labels are reset to today, because the new view opens at the
                // current month.
                text_ChooseYear.text = DateTime.Now.Year.ToString();
                text_ChooseMonth.text = DateTime.Now.Month.ToString();
                mScrollViewRiLi = GameObject.Instantiate(ScrollViewRiLi);
				mScrollViewRiLi.gameObject.SetActive(true);
				mScrollViewRiLi.transform.SetParent(ScrollViewContent.transform,false);
				mScrollViewRiLi.transform.SetSiblingIndex(0);
				SuperScrollView.LoopListViewInitParam cfgViewInitParam = SuperScrollView.LoopListViewInitParam.CopyDefaultInitParam();
				cfgViewInitParam.mSnapVecThreshold = 99999f;
				mScrollViewRiLi.mOnSnapNearestChanged = new Action<SuperScrollView.LoopListView2, SuperScrollView.LoopListViewItem2>((SuperScrollView.LoopListView2 csListView, SuperScrollView.LoopListViewItem2 target) =>
				{
					OnSnapTargetGongLiChanged(csListView, target);
				});
				// mOnEndDragAction receives OnEndDrag when a drag ends, and mOnSnapNearestChanged
				// sends the snapped item to OnSnapTargetGongLiChanged.
				mScrollViewRiLi.mOnEndDragAction = OnEndDrag;
                // Each month is one item, counted from year −4712 up to year 9999: 4712 × 12 +
                // 9999 × 12 = 176,532 items.
                mPageCount = 4712 * 12 + 9999 * 12;
				// IsInit is true only during InitListView, so item callbacks made during setup can
				// tell they come from setup.
				IsInit = true;
				mScrollViewRiLi.InitListView(mPageCount, (list, index) =>
				{
					return OnGongLiGetItemByIndex(list, index);
				}, cfgViewInitParam, 0);
				toItemType = false;
				IsInit = false;
                // Index (4712 + year) × 12 + month − 1 places the current month. With this layout,
                // year 0 month 1 is item 56,544.
                mScrollViewRiLi.MovePanelToItemIndex((4712+System.DateTime.Now.Year)*12 + System.DateTime.Now.Month - 1, 0);
                // The detail panels are put back at indices 1–4 after the new calendar view, so
                // their order under ScrollViewContent stays fixed.
                Wnl_ChaoDai.transform.SetSiblingIndex(1);
                GongLiDetail.transform.SetSiblingIndex(2);
                NongLiDetail.transform.SetSiblingIndex(3);
                JieQiLiDetail.transform.SetSiblingIndex(4);
            }
			WanNianLi_SetDialog.gameObject.SetActive(false);
		});
		Wnl_Set_nongli.RemoveClickEvents();
		Wnl_Set_nongli.AddClickEvent(() =>
		{
			if (WanNianLi_Title.text != "农历日历")
			{
				// The cache folder is created before any file path in it is used, so SaveFiles in
				// the download callback has a folder to write into.
				if (!Directory.Exists($"{Application.persistentDataPath}/NongLiData"))
				{
					Directory.CreateDirectory($"{Application.persistentDataPath}/NongLiData");
				}
				// One file is cached per calendar year, named after the current year. Once the
				// year changes, a new file is downloaded.
				string Path = $"{Application.persistentDataPath}/NongLiData/{DateTime.Now.Year}.wnl";
				if (File.Exists(Path))
				{
					string riliStr = CommonUtil.ReadFiles(Path);
					InitNongLiScrollView(riliStr);
				}
				else
				{
					HttpHelper.instance.GetTxtText($"https://calendar-data.cdn.example/NongLiData/{DateTime.Now.Year}.wnl", (riliStr) =>
					{
						// The downloaded text is written to disk before the view is built, and
						// later opens read that file instead of downloading again. A failed
						// download ("error") is not cached.
						if (riliStr == "error") { CommonUtil.Toast("农历数据下载失败"); return; }
						CommonUtil.SaveFiles(riliStr, Path);
						InitNongLiScrollView(riliStr);
					});
				}
			}
			// The dialog closes right away, even when a download is still pending. The view
			// appears once the callback runs.
			WanNianLi_SetDialog.gameObject.SetActive(false);
		});
		Wnl_Set_jieqili.RemoveClickEvents();
		Wnl_Set_jieqili.AddClickEvent(() =>
		{
			if (WanNianLi_Title.text != "节气日历")
			{
				if (!Directory.Exists($"{Application.persistentDataPath}/JieQiLiData"))
				{
					Directory.CreateDirectory($"{Application.persistentDataPath}/JieQiLiData");
				}
				// The solar-term mode uses the same per-year caching as the lunar mode, in its own
				// folder.
				string Path = $"{Application.persistentDataPath}/JieQiLiData/{DateTime.Now.Year}.wnl";
				if (File.Exists(Path))
				{
					string riliStr = CommonUtil.ReadFiles(Path);
					InitJieQiLiScrollView(riliStr);
				}
				else
				{
					HttpHelper.instance.GetTxtText($"https://calendar-data.cdn.example/JieQiLiData/{DateTime.Now.Year}.wnl", (riliStr) =>
					{
						// A failed download shows a toast and writes no file, so the next try
						// downloads again.
						if (riliStr == "error") { CommonUtil.Toast("节气历数据下载失败"); return; }
						CommonUtil.SaveFiles(riliStr, Path);
						InitJieQiLiScrollView(riliStr);
					});
				}
			}
			WanNianLi_SetDialog.gameObject.SetActive(false);
		});
		Wnl_Set_fankui.RemoveClickEvents();
		// Feedback navigates away without closing the dialog first.
		Wnl_Set_fankui.AddClickEvent(()=> {
			CommonUtil.NextPage("FeedBackPage");
		});
	}
}
