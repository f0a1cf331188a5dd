/*
 * Lists the masters available for a question, collects the buyer's details in a dialog and posts
 * the purchase. Init tints the bars with the saved skin colour. It then wires the back, date,
 * place, confirm and pay buttons and the gender and payment toggles, and renders
 * MasterHelper.Master_QTypePrices. ReceiveDsSelectMaster clones a robot or master card template
 * for each entry. Each card's toggle adds or removes its PriceId in list; the confirm button needs
 * list to be non-empty, and the pay request sends it sorted. While pages remain, a load-more
 * button requests the next page.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BDFramework.Core.Tools;
using BDFramework.ResourceMgr;
using BDFramework.UI;
using LitJson;
using UnityEngine;
using UnityEngine.UI;

[UI((int) WindowsID.ChooseDaShi, "Windows/ChooseDaShi")]
public class Window_ChooseDaShi : AWindow
{
    #region UI绑定

    [TransformPath("StatusBar")] public RawImage StatusBar;

    [TransformPath("TitleBar")] public RawImage TitleBar;

    [TransformPath("TitleBar/back")] public UIMessageButton btn_back;

    [TransformPath("ScrollView/Viewport/Content")]
    public Transform transform_Content;

    [TransformPath("ScrollView/Viewport/item")]
    public Transform transform_item;

    [TransformPath("ScrollView/Viewport/robot")]
    public Transform transform_robot;

    [TransformPath("CooseSure")] public UIMessageButton btn_CooseSure;

    [TransformPath("InfoDialog")] public Transform transform_InfoDialog;

    [TransformPath("InfoDialog/SurePay")] public UIMessageButton btn_SurePay;

    [TransformPath("InfoDialog/close")] public UIMessageButton btnInfoDialog_close;

    [TransformPath("InfoDialog/gender/Man")]
    public Toggle Toggle_Man;

    [TransformPath("InfoDialog/gender/Woman")]
    public Toggle Toggle_Woman;

    [TransformPath("InfoDialog/number/1")] public InputField txt_1;

    [TransformPath("InfoDialog/number/2")] public InputField txt_2;

    [TransformPath("InfoDialog/number/3")] public InputField txt_3;

    [TransformPath("InfoDialog/PayWay/YongJin")]
    public Toggle Toggle_YongJin;

    [TransformPath("InfoDialog/PayWay/XianJin")]
    public Toggle Toggle_XianJin;

    [TransformPath("ScrollView/Viewport/LoadMore")]
    public Transform transform_LoadMore;

    [TransformPath("InfoDialog/birthdate/date")]
    public Text txt_birthdate;

    [TransformPath("InfoDialog/birthdate")]
    public UIMessageButton btn_birthdate;

    [TransformPath("InfoDialog/birthdplace")]
    public UIMessageButton btn_birthplace;

    [TransformPath("InfoDialog/birthdplace/place")]
    public Text txt_birthplace;

    /// <summary>
    /// Set to the newest instance each time Init runs.
    /// </summary>
    public static Window_ChooseDaShi _thisPage = null;

    /// <summary>
    /// 0 after the XianJin toggle turns on and 1 after YongJin; it stays at the default 0 until
    /// either fires.
    /// </summary>
    int PayWay;
    /// <summary>
    /// Sent as Qsex; the gender toggle switched on sets it, and it is 男 until one is.
    /// </summary>
    string Sex = "男";
    #endregion

    public Window_ChooseDaShi(string path) : base(path)
    {
    }

    /// <summary>
    /// Holds the place text exactly as shown; empty means nothing was chosen, and that blocks the
    /// pay button.
    /// </summary>
    private string birthplace = string.Empty;
    /// <summary>
    /// Holds the shown date text including its bracketed calendar label, and is sent unchanged as
    /// Qbirthdate.
    /// </summary>
    string birthdate = string.Empty;
    /// <summary>
    /// PriceIds of the checked cards; a toggle turning on adds its id and turning off removes it.
    /// </summary>
    List<int> list = new List<int>();
    public override void Init()
    {
        _thisPage = this;
        base.Init();
        // The saved colour falls back to e81123 when none is stored. The item template's first
        // image is tinted too, so cards cloned later carry the same colour.
        Color skinColor = CommonUtil.HexToColor(PlayerPrefs.GetString("SkinColor", "e81123"));
        StatusBar.color = skinColor;
        TitleBar.color = skinColor;
        btn_CooseSure.GetComponent<RawImage>().color = skinColor;
        btn_SurePay.GetComponent<RoundedRawImage>().color = skinColor;
        transform_item.GetChild(0).GetChild(0).GetComponent<Image>().color = skinColor;
        btn_back.AddClickEvent(() => { CommonUtil.BackPage(); });
        //选择出生年月日
        btn_birthdate.AddClickEvent(() =>
        {
            // Each click builds a new picker. Its callback shows nSelectedData when the calendar
            // choice is 农历 and gSelectedData otherwise, with the choice in brackets before the
            // date.
            var tt = new ChooseGongNongLi();
            tt.GainDataAction = () =>
            {
                if (tt.SelectedRiLi == "农历")
                {
                    txt_birthdate.text = "【" + tt.SelectedRiLi + "】" + tt.nSelectedData;
                }
                else
                {
                    txt_birthdate.text= "【" + tt.SelectedRiLi + "】" + tt.gSelectedData;
                }
                birthdate = txt_birthdate.text;
            };
            tt.Init(this.Transform);
        });


        //选择出生地点
        btn_birthplace.AddClickEvent(() =>
        {
            var tt = new ChoosePlace();
            tt.GainDataAction = () =>
            {
                // The four parts are joined with single spaces, and the same string is sent as
                // Qaddress.
                txt_birthplace.text = tt.chooseCountry + " " + tt.chooseProvince + " " + tt.chooseCity + " " +
                                      tt.chooseCounties ;
                birthplace = txt_birthplace.text;
            };
            tt.Init(this.Transform);




        });

        btn_CooseSure.AddClickEvent(() =>
        {
            // The details dialog opens only once at least one price is selected.
            if (list.Count>0)
            {
                transform_InfoDialog.gameObject.SetActive(true);
            }
            else
            {
                CommonUtil.Toast("请选择老师！");
            }
        });
        btn_SurePay.AddClickEvent(() =>
        {
            // Checks run in order: the three numbers, then birth date, then birth place. The first
            // gap shows its toast and stops the request.
            if (string.IsNullOrEmpty(txt_1.text) || string.IsNullOrEmpty(txt_2.text) || string.IsNullOrEmpty(txt_3.text))
            {
                CommonUtil.Toast("请填写三组数字！");
                return;
            }
            if (string.IsNullOrEmpty(birthdate))
            {
                CommonUtil.Toast("请选择您的出生时间！");
                return;
            }
            if (string.IsNullOrEmpty(birthplace))
            {
                CommonUtil.Toast("请选择您的出生地址！");
                return;
            }

            // The typed question is escaped before it goes into the form-encoded body, so an '&'
            // or '=' in it stays inside the Question field.
            MonoSingleton<HttpHelper>.instance.RequestPost("ds/BuyInteract", string.Format(
                "UId={0}&QTypeId={1}&PriceIds={2}&Question={3}&Qaddress={4}&Qbirthdate={5}&Qrandom={6},{7},{8}&Qsex={9}&DeviceType={10}&QId={11}&PayWay={12}", 
                UserData.instance.UserId, MasterHelper.QTypeId, string.Join(",", (from n in list orderby n select n)), 
                Uri.EscapeDataString(MasterHelper.Question), birthplace, birthdate, 
                txt_1.text, txt_2.text, txt_3.text,Sex, (Application.platform == RuntimePlatform.Android ? 1 : 2),
                MasterHelper.QId,PayWay), null);
        });







        // Only a toggle turning on writes Sex, so turning one off keeps the last value until the
        // other turns on.
        Toggle_Man.onValueChanged.AddListener(obj => { if (obj) Sex = "男"; });
        Toggle_Woman.onValueChanged.AddListener(obj => { if (obj) Sex = "女"; });
        Toggle_XianJin.onValueChanged.AddListener(obj =>
        {
            if (obj)
            {
                PayWay = 0;
            }
        });
        Toggle_YongJin.onValueChanged.AddListener(obj =>
        {
            if (obj)
            {
                PayWay = 1;
            }
        });
        // Hiding the dialog keeps the entered numbers, date, place and selections for the next
        // time it opens.
        btnInfoDialog_close.AddClickEvent(() =>
        {
            transform_InfoDialog.gameObject.SetActive(false);

        });

        // Renders whatever entries MasterHelper already holds when the window opens.
        ReceiveDsSelectMaster(MasterHelper.Master_QTypePrices);
    }

    /// <summary>
    /// Appends one card per entry under transform_Content without removing earlier cards, so later
    /// calls extend the list. The load-more button goes last.
    /// </summary>
    internal void ReceiveDsSelectMaster(List<LC_V_Master_QTypePrice> master_QTypePrices)
    {
        foreach (var entity in master_QTypePrices)
        {
            // MasterId 0 uses the robot template, whose toggle has none of the full-order or
            // self-order checks.
            if (entity.MasterId == 0)
            {
                // The robot card's children are used by position: 1 head, 2 name, 3 price, 4
                // comment, 5 answer count.
                var tt = Transform.Instantiate(transform_robot);
                CommonUtil.ShowHead(entity.MasterIcon, entity.MasterUserId.ToString(),
                    tt.GetChild(1).GetComponent<RoundedRawImage>());

                tt.GetChild(2).GetComponent<Text>().text = entity.MasterName;
                tt.GetChild(3).GetComponent<Text>().text = string.Format("￥{0}", entity.HdPrice);
                tt.GetChild(4).GetComponent<Text>().text = entity.Comment;
                tt.GetChild(5).GetComponent<Text>().text = string.Format("{0}个回答", entity.OrderNumber);
                var toggle = tt.GetComponent<Toggle>();
                toggle.onValueChanged.AddListener(obj =>
                {
                    if (obj)
                        list.Add(entity.PriceId);
                    else
                        list.Remove(entity.PriceId);
                });
                tt.gameObject.SetActive(true);
                // Passing false keeps the clone's local layout values instead of its world
                // position.
                tt.SetParent(transform_Content, false);

            }
            else
            {
                Transform item = Transform.Instantiate(transform_item);
                CommonUtil.ShowHead(entity.MasterIcon, entity.MasterUserId.ToString(),
                    item.GetChild(0).GetChild(1).GetComponent<RoundedRawImage>());
                item.GetChild(0).GetChild(2).GetComponent<Text>().text = entity.MasterName;
                item.GetChild(0).GetChild(3).GetComponent<Text>().text = entity.Score.ToString("f1");
                //输出几个星星


                for (int i = 0; i < Math.Ceiling(entity.Score); i++)
                {
                    item.GetChild(0).GetChild(3).GetChild(i).GetComponent<Image>().sprite =
                        BResources.LoadSprite("PicCommon", "xing_liang");
                }

                // A master whose orders are full for the day shows a notice line, and the toggle
                // below refuses to turn on.
                if (entity.IsOrderTakingHd)
                {
                    item.GetChild(1).gameObject.SetActive(true);
                    item.GetChild(1).GetComponent<Text>().text = entity.MasterName + "今日订单已满";
                }

                var toggle = item.GetChild(0).transform.GetComponent<Toggle>();
                toggle.onValueChanged.AddListener(obj =>
                {
                    if (obj)
                    {
                        if (entity.IsOrderTakingHd)
                        {
                            CommonUtil.Toast(entity.MasterName + "今日订单已满");
                            // Setting isOn back to false runs this listener again with obj false,
                            // which calls Remove on an id never added; List.Remove then just
                            // returns false.
                            item.GetChild(0).transform.GetComponent<Toggle>().isOn = false;
                            return;
                        }

                        // A user cannot select a card whose MasterId matches their own.
                        if (entity.MasterId == UserData.instance.MasterId)
                        {
                            CommonUtil.Toast("不可给自己下订单！");
                            item.GetChild(0).transform.GetComponent<Toggle>().isOn = false;
                            return;
                        }

                        list.Add(entity.PriceId);
                    }

                    else
                    {
                        list.Remove(entity.PriceId);
                    }
                });
                // Child 4 shows only for MasterIdentity 0. The badge text below reads 资深 for
                // identity 2 and 高级 for any other value.
                if (entity.MasterIdentity == 0)
                {
                    item.GetChild(0).GetChild(4).gameObject.SetActive(true);
                }
                else
                {
                    item.GetChild(0).GetChild(4).gameObject.SetActive(false);
                }

                item.GetChild(0).GetChild(5).GetChild(0).GetComponent<Text>().text =
                    entity.MasterIdentity == 2 ? "资深" : "高级";

                // Each comma-separated skill clones the container's first tag and appends it. An
                // empty Skill string still yields one empty tag, because Split returns a single
                // empty element.
                var tags = entity.Skill.Split(',');
                foreach (var tag in tags)
                {
                    Transform tmpTag = Transform.Instantiate(item.GetChild(0).GetChild(6).GetChild(0));
                    tmpTag.GetChild(0).GetComponent<Text>().text = tag;
                    tmpTag.gameObject.SetActive(true);
                    tmpTag.SetParent(item.GetChild(0).GetChild(6), false);
                }
                //强制刷新
                vp_Timer.In(0.05f, () =>
                {
                    LayoutRebuilder.ForceRebuildLayoutImmediate(
                        item.GetChild(0).GetChild(6).GetComponent<RectTransform>());
                });
                // Children 7, 8, 10 and 11 hold price, comment, order count and follow count.
                item.GetChild(0).GetChild(7).GetComponent<Text>().text = string.Format("￥{0}", entity.HdPrice);
                item.GetChild(0).GetChild(8).GetComponent<Text>().text = entity.Comment;
                item.GetChild(0).GetChild(10).GetChild(1).GetComponent<Text>().text =
                    string.Format("{0}单", entity.OrderNumber);
                item.GetChild(0).GetChild(11).GetChild(1).GetComponent<Text>().text =
                    string.Format("{0}关注", entity.FollowNumber);
                item.gameObject.SetActive(true);
                item.SetParent(transform_Content, false);

            }
        }

        // The button appears only while PageIndex is below AllPage. Clicking it destroys the
        // button, advances PageIndex and requests that page, so PageIndex 1 of 3 sends Page=2.
        if (MasterHelper.PageIndex < MasterHelper.AllPage)
        {
            var tt = Transform.Instantiate(transform_LoadMore);
            tt.GetComponent<UIMessageButton>().AddClickEvent(() =>
            {
                   
                    UnityEngine.GameObject.Destroy(tt.gameObject);
                    MasterHelper.PageIndex++;
                MonoSingleton<HttpHelper>.instance.RequestPost("ds/SelectMaster", string.Format("QTypeId={0}&Page={1}",
                    MasterHelper.QTypeId, MasterHelper.PageIndex), null);
            });
            tt.gameObject.SetActive(true);
            tt.SetParent(transform_Content, false);
        }
    }

    

    /// <summary>
    /// These overrides only forward to the base window.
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
