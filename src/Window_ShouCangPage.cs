/*
 * Shows the masters the user follows. Init stores the instance in the static _thisPage and posts
 * "ds/GetMasterFollow" with the user id. It then either starts the socket or calls
 * MasterHelper.ToZiXun, depending on the connection. The reply comes back through the handler
 * bound in ScreenView_ShouCangPage, which calls GetMasterFollow. That method fills one cloned row
 * per master, and tapping a row opens the master's detail unless IsOrderTakingJs is set.
 */
using System.Collections.Generic;
using System.Text;
using BDFramework;
using BDFramework.UI;
using UnityEngine;
using UnityEngine.UI;
using System;
using LitJson;
using BDFramework.Http;
using BDFramework.JsonFx;
using BDFramework.Mgr;
using BDFramework.Net;
using BDFramework.ResourceMgr;
/// <summary>
/// 模块名：Window_ShouCangPage
/// 创建时间：2025-01-16 20:17
/// 描述：- list of the masters the user follows -
/// </summary>
[UI((int)WindowsID.Window_ShouCangPage, "Windows/ShouCangPage")]
public class Window_ShouCangPage : AWindow
{

    #region 对象绑定
    [TransformPath("StatusBar")]
    public RawImage StatusBar;
    [TransformPath("TitleBar")]
    public RawImage TitleBar;
    [TransformPath("TitleBar/back")]
    public UIMessageButton btn_back;
	[TransformPath("ScrollView/Viewport/item")]
	public Transform transform_item;
	[TransformPath("ScrollView/Viewport/Content")]
	public Transform transform_Content;
	[TransformPath("ScrollView/Viewport/NoData")]
	public Transform transform_NoData;

	#endregion 对象绑定


	#region public
	public static Window_ShouCangPage _thisPage;
    #endregion public

    #region override

    public Window_ShouCangPage(string path) : base(path)
    {

    }

    public override void Init()
    {
		// _thisPage is the only route the GetMasterFollow reply handler has to this window.
		_thisPage = this;
		base.Init();

        StatusBar.color = CommonUtil.HexToColor(PlayerPrefs.GetString("SkinColor", "e81123"));
        TitleBar.color = CommonUtil.HexToColor(PlayerPrefs.GetString("SkinColor", "e81123"));

        btn_back.AddClickEvent(() => { CommonUtil.BackPage(); });

        // The request is sent whatever the connection state; the check below only decides between
        // OnlineSocket and ToZiXun.
        MonoSingleton<HttpHelper>.instance.RequestPost("ds/GetMasterFollow", $"UId={UserData.instance.UserId}", null);
        if (!ConnecteManager.instance.connected)
        {

            NetMessageProcessing.instance.OnlineSocket();
            return;
        }
        else
        {
            MasterHelper.ToZiXun();
        }
    }

    internal void GetMasterFollow(System.Collections.Generic.List<LC_V_Master_QTypePrice> lC_V_Master_QTypePrice)
    {
		// NoData is shown only for an empty list. Rows already under Content are not removed, so
		// each call appends.
		if (lC_V_Master_QTypePrice.Count == 0)
		{
            transform_NoData.gameObject.SetActive(true);
		}
        else
        {
            transform_NoData.gameObject.SetActive(false);
        }
		foreach (var item in lC_V_Master_QTypePrice)
		{
			var FollowItem = UnityEngine.Object.Instantiate(transform_item);
			CommonUtil.ShowHead(item.MasterIcon, item.MasterUserId.ToString(), FollowItem.GetChild(0).GetChild(0).GetComponent<RoundedRawImage>());
			FollowItem.GetChild(0).GetChild(1).GetComponent<Text>().text = item.MasterName;
			// Score is shown with one decimal, for example 4.36 as "4.4". Math.Ceiling sets how
			// many star children light up, so 3.2 lights 4, and the score node needs at least that
			// many children.
			FollowItem.GetChild(0).GetChild(2).GetComponent<Text>().text = item.Score.ToString("f1");
			for (int i = 0; i < Math.Ceiling(item.Score); i++)
			{
				FollowItem.GetChild(0).GetChild(2).GetChild(i).GetComponent<Image>().sprite = BResources.LoadSprite("PicCommon", "xing_liang");
			}
            if (item.IsOrderTakingJs)
            {
                FollowItem.GetChild(1).gameObject.SetActive(true);
                FollowItem.GetChild(1).GetComponent<Text>().text = item.MasterName + "今日订单已满";
            }
			// Child 3 shows only for MasterIdentity 0. The badge text is "资深" for identity 2 and
			// "高级" for every other value.
			FollowItem.GetChild(0).GetChild(3).gameObject.SetActive(item.MasterIdentity == 0 ? true : false);
			FollowItem.GetChild(0).GetChild(4).GetChild(0).GetComponent<Text>().text = item.MasterIdentity == 2 ? "资深" : "高级";
			// One chip is cloned from the template under child 5 for each comma-separated skill;
			// an empty Skill still yields one empty chip.
			foreach (var sk in item.Skill.Split(','))
			{
				Transform skill = UnityEngine.Object.Instantiate(FollowItem.GetChild(0).GetChild(5).GetChild(0));
				skill.GetChild(0).GetComponent<Text>().text = sk;
				skill.gameObject.SetActive(true);
				skill.SetParent(FollowItem.GetChild(0).GetChild(5), false);
			}
			// The chip layout is rebuilt after a 0.05 s delay, once the new chips are parented and
			// active.
			vp_Timer.In(0.05f, () => {
				LayoutRebuilder.ForceRebuildLayoutImmediate(FollowItem.GetChild(0).GetChild(5).GetComponent<RectTransform>());
			});
			FollowItem.GetChild(0).GetChild(6).gameObject.SetActive(false);
			FollowItem.GetChild(0).GetChild(7).GetComponent<Text>().text = item.Comment;
			FollowItem.GetChild(0).GetChild(9).GetChild(1).GetComponent<Text>().text = $"{item.OrderNumber}单";
			FollowItem.GetChild(0).GetChild(10).GetChild(1).GetComponent<Text>().text = $"{item.FollowNumber}关注";
			// Average reply time is ReplySpeed divided by OrderNumber and floored, with 0 orders
			// treated as 1: 125 over 4 orders shows 31.
			FollowItem.GetChild(0).GetChild(11).GetChild(1).GetComponent<Text>().text = $"{(int)Math.Floor(Convert.ToDecimal(item.ReplySpeed) / (item.OrderNumber == 0 ? 1 : item.OrderNumber))}分钟回复";
			FollowItem.GetComponent<UIMessageButton>().AddClickEvent(() =>
			{
                // Rows flagged IsOrderTakingJs show a toast instead of opening
                // MasterHelper.ToDaShiDetail.
                if (item.IsOrderTakingJs)
                {//被限制了
                    CommonUtil.Toast(item.MasterName+ "今日订单已满");
                    return;
                }
				MasterHelper.ToDaShiDetail(item.MasterId);
			});
			FollowItem.gameObject.SetActive(true);
			// Parenting with worldPositionStays false keeps the template's local layout values.
			FollowItem.SetParent(transform_Content, false);
		}

	}

	/// <summary>
	/// 页面关闭的时候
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

    #endregion
}
