/*
 * Window for buying, upgrading or renewing a membership grade. FirstLoadData builds one selectable
 * card per price tier from the cached tg/GetSpreadGrade list. The pay button chooses a flow from
 * the selected and current grades: a prorated upgrade confirmed in a dialog, a first purchase, or
 * a renewal in the last 30 days. Each flow stores a PayCallBack that refreshes tg/GetSpreadInfo
 * and updates the local grade and expiry. It then posts tg/SpreadGradeRenew, and
 * ScreenView_ShengJiFenXiangKe handles the reply.
 */
using System;
using System.Collections.Generic;
using BDFramework;
using BDFramework.Mgr;
using BDFramework.Net;
using BDFramework.ResourceMgr;
using BDFramework.UI;
using UnityEngine;
using UnityEngine.UI;

[UI((int)WindowsID.Window_ShengJiFenXiangKe, "Windows/ShengJiFenXiangKe")]
public class Window_ShengJiFenXiangKe : AWindow
{
    #region TransformPath

    [TransformPath("StatusBar")]
    public RawImage StatusBar;

    [TransformPath("TitleBar")]
    public RawImage TitleBar;

    [TransformPath("TitleBar/back")]
    public UIMessageButton btn_back;

    [TransformPath("OrderWay")]
    public Transform transform_OrderWay;

    [TransformPath("type")]
    public Transform transform_type;

    [TransformPath("SurePay")]
    public UIMessageButton btn_SurePay;

    [TransformPath("TiShiDialog")]
    public Transform transform_TiShiDialog;

    [TransformPath("TiShiDialog/BG/Content")]
    public Text txt_Content;

    [TransformPath("TiShiDialog/BG/option/sure")]
    public UIMessageButton btn_sure;

    [TransformPath("TiShiDialog/BG/option/cancel")]
    public UIMessageButton btn_cancel;
    /// <summary>
    /// Id and Grade of the tier card last clicked. Both start at 0, which the pay button treats as
    /// nothing chosen.
    /// </summary>
    int Id;
    int Grade;
    /// <summary>
    /// Static, so the tier list outlives any one instance of this window.
    /// </summary>
    private static List<LC_T_MoneyGradePrice> lC_T_MoneyGradePrices;
    #endregion

    public Window_ShengJiFenXiangKe(string path) : base(path)
    {
    }

    public override void Init()
    {
        base.Init();
    }

    public override void FirstLoadData()
    {
        //常驻UI设置颜色
        Color skinColor = CommonUtil.HexToColor(PlayerPrefs.GetString("SkinColor", "e81123"));
        StatusBar.color = skinColor;
        TitleBar.color = skinColor;
        transform_type.GetComponent<Outline>().effectColor = skinColor;
        btn_SurePay.GetComponent<RoundedRawImage>().color = skinColor;
        btn_back.AddClickEvent(() =>
        {
            CommonUtil.BackPage();
        });
        btn_cancel.AddClickEvent(() =>
        {
            transform_TiShiDialog.gameObject.SetActive(false);
        });
        // Confirms the upgrade dialog. It posts the order with the user id, the chosen tier Id and
        // DeviceType (1 on Android, 2 elsewhere), relying on the PayCallBack the pay button
        // already set.
        btn_sure.AddClickEvent(() =>
        {
            HttpHelper.instance.RequestPost("tg/SpreadGradeRenew",
                string.Format("UId={0}&Id={1}&DeviceType={2}", UserData.instance.UserId, Id,
                    Application.platform == RuntimePlatform.Android ? 1 : 2), null);
            transform_TiShiDialog.gameObject.SetActive(false);
        });
        btn_SurePay.AddClickEvent(() =>
        {
            if (Id > 0 && Grade > 0)
            {
                // dt is taken at click time, so the callbacks below set a new expiry one year from
                // the click.
                DateTime dt = DateTime.Now;
                if (Grade > UserData.instance.userMyMoney.Grade &&
                    UserData.instance.userMyMoney.Grade > 0) //升级，按剩余天数折算补差价
                {
                    // Stored for NetMessageProcessing to invoke later. When it runs, it installs a
                    // one-shot ApiMsgCallBack that caches the tg/GetSpreadInfo reply and clears
                    // itself, requests that info, and then updates the local grade, IsFirstGrade
                    // and expiry.
                    NetMessageProcessing.instance.PayCallBack = () =>
                    {
                        NetMessageProcessing.instance.ApiMsgCallBack = obj =>
                        {
                            ApiResult apiResult = (ApiResult) obj;
                            NetMessage.AddDataManager("tg/GetSpreadInfo", apiResult.ReturnData);
                            NetMessageProcessing.instance.ApiMsgCallBack = null;
                        };
                        HttpHelper.instance.RequestPost("tg/GetSpreadInfo",
                            string.Format("UId={0}", UserData.instance.UserId), null);
                        UserData.instance.userMyMoney.Grade = Grade;
                        UserData.instance.userMyMoney.IsFirstGrade = true;
                        UserData.instance.userMyMoney.ExpireTime = dt.AddYears(1);
                    };
                    TimeSpan ts = UserData.instance.userMyMoney.ExpireTime - dt;
                    // Remaining days are counted inclusively. TimeSpan.Days truncates, so 99.5
                    // days left gives 99 + 1 = 100.
                    int Days = ts.Days + 1;
                    LC_T_MoneyGradePrice lC_T_MoneyGradePrice =
                        lC_T_MoneyGradePrices.Find(n => n.Grade == UserData.instance.userMyMoney.Grade);
                    // The credit is the current tier's FirstPrice / 365 per day times the
                    // remaining days, rounded by decimal Math.Round's default banker's rounding.
                    // FirstPrice 365 with 100 days gives 100; a target FirstPrice of 999 then
                    // costs 999 - 100 = 899.
                    decimal dvalue = (decimal) lC_T_MoneyGradePrice.FirstPrice / 365;
                    decimal value = 0;
                    decimal value1 = System.Math.Round((dvalue * Days));
                    if (UserData.instance.userMyMoney.IsFirstGrade)
                    {
                        value = lC_T_MoneyGradePrices.Find(n => n.Grade == Grade).FirstPrice -
                                value1;
                    }
                    else
                    {
                        // For a current grade that was renewed (IsFirstGrade false) there is no
                        // proration: the price is the new FirstPrice minus the current tier's
                        // SecondPrice.
                        value = lC_T_MoneyGradePrices.Find(n => n.Grade == Grade).FirstPrice -
                                lC_T_MoneyGradePrice.SecondPrice;
                    }
                        
                    // Grades 1 to 3 map to their own titles and any other value maps to the
                    // fallback title, for both the current and the chosen grade.
                    txt_Content.text = string.Format("您{0}身份还剩余约{1}天，折合现金约{2}元，升级到{3}需支付差额{4}元",
                        UserData.instance.userMyMoney.Grade == 1
                            ? "店长"
                            : UserData.instance.userMyMoney.Grade == 2
                                ? "经理"
                                : UserData.instance.userMyMoney.Grade == 3
                                    ? "合伙人"
                                    : "注册会员", Days, value1, Grade == 1
                            ? "店长"
                            : Grade == 2
                                ? "经理"
                                : Grade == 3
                                    ? "合伙人"
                                    : "注册会员", value);
                    transform_TiShiDialog.gameObject.SetActive(true);
                    // The order is posted by the dialog's sure button.
                    return;
                }
                else if (UserData.instance.userMyMoney.Grade == 0) //开通会员
                {
                    // A first purchase from grade 0 shows no dialog; the order is posted directly
                    // below, and on success a one-year term starts from the click.
                    NetMessageProcessing.instance.PayCallBack = () =>
                    {
                        NetMessageProcessing.instance.ApiMsgCallBack = obj =>
                        {
                            ApiResult apiResult = (ApiResult) obj;
                            NetMessage.AddDataManager("tg/GetSpreadInfo", apiResult.ReturnData);
                            NetMessageProcessing.instance.ApiMsgCallBack = null;
                        };
                        HttpHelper.instance.RequestPost("tg/GetSpreadInfo",
                            string.Format("UId={0}", UserData.instance.UserId), null);
                        UserData.instance.userMyMoney.Grade = Grade;
                        UserData.instance.userMyMoney.IsFirstGrade = true;
                        UserData.instance.userMyMoney.ExpireTime = dt.AddYears(1);
                    };
                }
                else
                {
                    // What remains is a current grade above 0 and a chosen grade no higher than
                    // it. Lower tiers are disabled in the list, so this is a renewal of the same
                    // grade.
                    TimeSpan ts1 = UserData.instance.userMyMoney.ExpireTime - dt;
                    // Renewal is allowed only when at most 30 inclusive days remain. Otherwise a
                    // popup gives the period from 30 days before expiry to expiry, and no order is
                    // made.
                    if (ts1.Days + 1 > 30)
                    {
                        Transform transform_Popup = UnityEngine.Object.Instantiate(BResources.Load<GameObject>("PrefabCommon", "PopupWindow")).transform;
                        // Here the message goes into child 0/0, and both buttons under child 0/2
                        // only destroy the popup.
                        transform_Popup.GetChild(0).GetChild(0).GetComponent<Text>().text = "请您于" + UserData.instance.userMyMoney.ExpireTime.AddDays(-30).ToString("yyyy/MM/dd HH:mm") + " 至 " + UserData.instance.userMyMoney.ExpireTime.ToString("yyyy/MM/dd HH:mm") + " 期间续费";
                        transform_Popup.GetChild(0).GetChild(2).GetChild(1).GetComponent<UIMessageButton>().AddClickEvent(() =>
                        {
                            UnityEngine.Object.Destroy(transform_Popup.gameObject);
                        });
                        transform_Popup.GetChild(0).GetChild(2).GetChild(0).GetComponent<UIMessageButton>().AddClickEvent(() =>
                        {
                            UnityEngine.Object.Destroy(transform_Popup.gameObject);
                        });
                        transform_Popup.SetParent(Transform, false);
                        return;
                    }
                    else
                    {
                        NetMessageProcessing.instance.PayCallBack = () =>
                        {
                            NetMessageProcessing.instance.ApiMsgCallBack = obj =>
                            {
                                ApiResult apiResult = (ApiResult) obj;
                                NetMessage.AddDataManager("tg/GetSpreadInfo", apiResult.ReturnData);
                                NetMessageProcessing.instance.ApiMsgCallBack = null;
                            };
                            HttpHelper.instance.RequestPost("tg/GetSpreadInfo",
                                string.Format("UId={0}", UserData.instance.UserId), null);
                            UserData.instance.userMyMoney.Grade = Grade;
                            // A renewal clears IsFirstGrade and extends from the old expiry rather
                            // than from now, so the days still left are kept.
                            UserData.instance.userMyMoney.IsFirstGrade = false;
                            UserData.instance.userMyMoney.ExpireTime =
                                UserData.instance.userMyMoney.ExpireTime.AddYears(1);
                        };
                    }
                }
                // Only the first-purchase and in-window renewal paths reach this post; the upgrade
                // and too-early paths return before it.
                HttpHelper.instance.RequestPost("tg/SpreadGradeRenew",
                    string.Format("UId={0}&Id={1}&DeviceType={2}", UserData.instance.UserId, Id,
                        Application.platform == RuntimePlatform.Android ? 1 : 2), null);
            }
            else
            {
                CommonUtil.Toast("请重新选择");
            }
        });
        // A null result from the data cache leaves the static list as it was.
        List<LC_T_MoneyGradePrice> moneyGradePrices = NetMessage.GetDataManager<List<LC_T_MoneyGradePrice>>("tg/GetSpreadGrade", false);
        if (moneyGradePrices != null)
        {
            lC_T_MoneyGradePrices = moneyGradePrices;
        }

        foreach (LC_T_MoneyGradePrice item in lC_T_MoneyGradePrices)
        {
            Transform transform = UnityEngine.Object.Instantiate(transform_type);
            transform.GetChild(0).GetComponent<Text>().text = item.Title;
            // The current tier shows its SecondPrice and turns child 2 on. Higher tiers show
            // FirstPrice. Lower tiers show FirstPrice, are greyed out and cannot be clicked.
            if (item.Grade == UserData.instance.userMyMoney.Grade)
            {
                transform.GetChild(1).GetComponent<Text>().text = string.Format("￥{0}元", item.SecondPrice);
                transform.GetChild(2).gameObject.SetActive(true);
            }
            else if (item.Grade > UserData.instance.userMyMoney.Grade)
            {
                transform.GetChild(1).GetComponent<Text>().text = string.Format("￥{0}元", item.FirstPrice);
            }
            else
            {
                transform.GetChild(1).GetComponent<Text>().text = string.Format("￥{0}元", item.FirstPrice);
                transform.GetComponent<RoundedRawImage>().color = new Color32(180, 180, 180,255);
                transform.GetComponent<UIMessageButton>().interactable = false;
            }
            transform.GetComponent<UIMessageButton>().AddClickEvent(() =>
            {
                // item and transform are per-iteration locals, so each card's handler stores its
                // own tier's Id and Grade and highlights its own card.
                Id = item.Id;
                Grade = item.Grade;
                // Resets every card to white with black text, except cards for tiers below the
                // current grade, which keep their grey. Child i is treated as list item i because
                // the loop appends cards in list order.
                for (int i = 0; i < transform_OrderWay.childCount; i++)
                {
                    if (lC_T_MoneyGradePrices[i].Grade >= UserData.instance.userMyMoney.Grade)
                    {
                        transform_OrderWay.GetChild(i).GetComponent<RoundedRawImage>().color = new Color32(255, 255, 255,255);
                        transform_OrderWay.GetChild(i).Find("Text1").GetComponent<Text>().color = new Color32(0, 0, 0,255);
                        transform_OrderWay.GetChild(i).Find("Text2").GetComponent<Text>().color = new Color32(0, 0, 0,255);
                    }
                }
                transform.GetComponent<RoundedRawImage>().color = skinColor;
                transform.Find("Text1").GetComponent<Text>().color = new Color32(255, 255, 255,255);
                transform.Find("Text2").GetComponent<Text>().color = new Color32(255, 255, 255,255);
            });
            transform.gameObject.SetActive(true);
            transform.SetParent(transform_OrderWay, false);
        }
        base.FirstLoadData();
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
