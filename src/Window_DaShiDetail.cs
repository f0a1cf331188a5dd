/*
 * Shows one master record held in MasterHelper.DaShiDetail. Init fills the header, rating stars,
 * skills, up to three comments and the priced items, then wires every button. A static _thisPage
 * lets outside handlers reach the open instance. The tip dialog's four presets and its input all
 * write one money field, which the confirm button posts as a reward. The price toggles set
 * PriceId, which the order button sends. The follow toggle posts a follow request, and
 * DsFollowMaster later applies the returned id to the label.
 */
using BDFramework.UI;
using BDFramework.ResourceMgr;
using System;
using UnityEngine;
using UnityEngine.UI;
using LC.ProtoBuf.ds;
using LitJson;

[UI((int)WindowsID.Window_DaShiDetail, "Windows/DaShiDetail")]
public class Window_DaShiDetail:AWindow
{
    #region Boost

    [TransformPath("StatusBar")]
    public RawImage StatusBar;

    [TransformPath("TitleBar")]
    public RawImage TitleBar;

    [TransformPath("TitleBar/back")]
    public UIMessageButton btn_back;

    [TransformPath("TitleBar/title")]
    public Text text_title;

    [TransformPath("ScrollView/Scrollbar")]
    public Scrollbar scrollbar;

    [TransformPath("ScrollView/Viewport/Content/Top/HeadIcon")]
    public RoundedRawImage img_HeadIcon;

    [TransformPath("ScrollView/Viewport/Content/Top/DengJi")]
    public Text txt_DengJi;

    [TransformPath("ScrollView/Viewport/Content/Top/Name")]
    public Text txt_name;

    [TransformPath("ScrollView/Viewport/Content/Top/Order/num")]
    public Text txt_OrderNum;

    [TransformPath("ScrollView/Viewport/Content/Top/GuanZhu/num")]
    public Text txt_GuanZhuNum;

    [TransformPath("ScrollView/Viewport/Content/Top/HuiFu/num")]
    public Text txt_HuiFuNum;

    [TransformPath("ScrollView/Viewport/Content/Top/CongYe")]
    public Text txt_congye;

    [TransformPath("ScrollView/Viewport/Content/Top/JiNeng")]
    public Transform transform_JiNeng;

    [TransformPath("ScrollView/Viewport/Content/Top/PingFen")]
    public Text txt_PingFen;

    [TransformPath("ScrollView/Viewport/Content/Top/Xing")]
    public Transform transform_Xing;

    [TransformPath("ScrollView/Viewport/Content/Top/DianPing")]
    public Text txt_DianPing;

    [TransformPath("ScrollView/Viewport/Content/Center/BigIcon")]
    public RawImage img_BigIcon;

    [TransformPath("ScrollView/Viewport/Content/Center/JianJie")]
    public Text txt_JianJie;

    [TransformPath("ScrollView/Viewport/Content/project")]
    public Transform transform_project;

    [TransformPath("ScrollView/Viewport/Content/Projects")]
    public Transform transform_Projects;

    [TransformPath("ScrollView/Viewport/Content/zhankai")]
    public UIMessageButton btn_zhankai;

    [TransformPath("ScrollView/Viewport/Content/shouqi")]
    public UIMessageButton btn_shouqi;

    [TransformPath("GuanZhu")]
    public Toggle Toggle_GuanZhu;

    [TransformPath("ZanShang")]
    public UIMessageButton btn_ZanShang;

    [TransformPath("XiaDan")]
    public UIMessageButton btn_XiaDan;

    [TransformPath("ZanShangDialog")]
    public Transform transform_ZanShangDialog;

    [TransformPath("ZanShangDialog/Close")]
    public UIMessageButton btn_DS_Close;

    [TransformPath("ZanShangDialog/Sure")]
    public UIMessageButton btn_DS_Sure;

    [TransformPath("ZanShangDialog/money/1")]
    public Toggle Toggle_1;

    [TransformPath("ZanShangDialog/money/2")]
    public Toggle Toggle_2;

    [TransformPath("ZanShangDialog/money/3")]
    public Toggle Toggle_3;

    [TransformPath("ZanShangDialog/money/4")]
    public Toggle Toggle_4;

    [TransformPath("ZanShangDialog/InputField")]
    public InputField txt_money;

    [TransformPath("ScrollView/Viewport/Content/PingLun/Text")]
    public Text txt_pinglun;

    [TransformPath("ScrollView/Viewport/Content/PingLun/ZhiLiang/pingfen")]
    public Text txt_zhiliang;

    [TransformPath("ScrollView/Viewport/Content/PingLun/TaiDu/pingfen")]
    public Text txt_taidu;

    [TransformPath("ScrollView/Viewport/Content/PingLun/SuDu/pingfen")]
    public Text txt_sudu;

    [TransformPath("ScrollView/Viewport/Content/PingLun")]
    public Transform transform_pinglun;

    [TransformPath("ScrollView/Viewport/Content/PingLun/More")]
    public UIMessageButton btn_More;
    #endregion

    /// <summary>
    /// Set in Init. Stays pointing at the last window initialized.
    /// </summary>
    public static Window_DaShiDetail _thisPage;

    public Window_DaShiDetail(string path) : base(path)
    {
    }

    /// <summary>
    /// Id of the chosen price item. It stays 0 until a price toggle turns on, and the order button
    /// refuses any value that is not positive.
    /// </summary>
    int PriceId;
    /// <summary>
    /// The last preset tip toggle switched on.
    /// </summary>
    Toggle Toggle_XZ;
    /// <summary>
    /// Tip amount in yuan. The presets and the input field write it, and the confirm button reads
    /// it.
    /// </summary>
    int money;
    /// <summary>
    /// True only while Init turns the follow toggle on for an already-followed master. The first
    /// change event then just draws the followed state instead of sending a request.
    /// </summary>
    bool IsFirstFollow;
    public override void Init()
    {
        base.Init();
        _thisPage = this;
        btn_back.AddClickEvent(() => { CommonUtil.BackPage(); });
        // Clearing the input fires its change listener, which sets money to 0. So money must be
        // assigned after the clear, or the preset value would be lost.
        Toggle_1.onValueChanged.AddListener(obj =>
        {
            if (obj)
            {
                Toggle_XZ = Toggle_1;
                txt_money.text = string.Empty;
                money = 50;
            }
        });
        Toggle_2.onValueChanged.AddListener(obj =>
        {
            if (obj)
            {
                Toggle_XZ = Toggle_2;
                txt_money.text = string.Empty;
                money = 100;
            }
        });
        Toggle_3.onValueChanged.AddListener(obj =>
        {
            if (obj)
            {
                Toggle_XZ = Toggle_3;
                txt_money.text = string.Empty;
                money = 200;
            }
        });
        Toggle_4.onValueChanged.AddListener(obj =>
        {
            if (obj)
            {
                Toggle_XZ = Toggle_4;
                txt_money.text = string.Empty;
                money = 500;
            }
        });
        // Typed text replaces the preset amount. TryParse leaves money at 0 for text such as "abc"
        // or a number past int range. Empty text also gives 0.
        txt_money.onValueChanged.AddListener(txt =>
        {
            if (txt.Length > 0)
            {
                int.TryParse(txt, out money);
            }
            else
            {
                money = 0;
            }
        });
        // Turning the first preset on runs its listener, so money starts at 50 if the toggle was
        // off in the layout.
        Toggle_1.isOn = true;
        CommonUtil.ShowHead(MasterHelper.DaShiDetail.MasterIcon, MasterHelper.DaShiDetail.MasterUserId + "", img_HeadIcon);
        HttpHelper.instance.GetPIC(MasterHelper.DaShiDetail.MasterPhoto, obj =>
        {
            img_BigIcon.texture = obj;
        });
        // Identity 0 and 1 pick the first two labels; any other value gives the third.
        txt_DengJi.text = MasterHelper.DaShiDetail.MasterIdentity == 0 ? "新晋老师" : MasterHelper.DaShiDetail.MasterIdentity == 1 ? "高级老师" : "资深老师";
        // Years since joining, rounded to one decimal and added to WorkYear below. For example,
        // 548 days / 365 = 1.501, which gives 1.5.
        decimal year = (decimal)Math.Round((DateTime.Now - MasterHelper.DaShiDetail.CreateTime).TotalDays/365,1);
        txt_HuiFuNum.text = string.Format("{0}分钟", MasterHelper.DaShiDetail.ReplySpeed);
        txt_congye.text = string.Format("{0}年（入驻时间：{1}）", MasterHelper.DaShiDetail.WorkYear + year, MasterHelper.DaShiDetail.CreateTime.ToString("yyyy年MM月"));
        txt_DianPing.text = MasterHelper.DaShiDetail.Comment;
        txt_GuanZhuNum.text = MasterHelper.DaShiDetail.FollowNumber +"";
        txt_JianJie.text = MasterHelper.DaShiDetail.MasterIntro;
        txt_name.text = MasterHelper.DaShiDetail.MasterName;
        txt_OrderNum.text = MasterHelper.DaShiDetail.OrderNumber + "";
        txt_PingFen.text = MasterHelper.DaShiDetail.Score.ToString("f1");
        txt_pinglun.text = string.Format("评价反馈（{0}）", MasterHelper.DaShiDetail.CommentNumber);
        // Lights Ceiling(Score) stars, so a score of 3.2 lights 4. transform_Xing needs at least
        // that many children.
        for (int i = 0; i < Math.Ceiling(MasterHelper.DaShiDetail.Score); i++)
        {
            transform_Xing.GetChild(i).GetComponent<Image>().sprite = BResources.LoadSprite("PicCommon","xing_liang");
        }
        txt_zhiliang.text = MasterHelper.DaShiDetail.ScoreQuality.ToString("f1");
        // The loop runs while i is below the score, so 3.2 also lights 4 children here. The stars
        // are children of the score text.
        for (int i = 0; i < MasterHelper.DaShiDetail.ScoreQuality; i++)
        {
            txt_zhiliang.transform.GetChild(i).GetComponent<Image>().sprite = BResources.LoadSprite("PicCommon", "xing_liang");
        }
        txt_taidu.text = MasterHelper.DaShiDetail.ScoreAttitude.ToString("f1");
        for (int i = 0; i < MasterHelper.DaShiDetail.ScoreAttitude; i++)
        {
            txt_taidu.transform.GetChild(i).GetComponent<Image>().sprite = BResources.LoadSprite("PicCommon", "xing_liang");
        }
        txt_sudu.text = MasterHelper.DaShiDetail.ScoreReply.ToString("f1");
        for (int i = 0; i < MasterHelper.DaShiDetail.ScoreReply; i++)
        {
            txt_sudu.transform.GetChild(i).GetComponent<Image>().sprite = BResources.LoadSprite("PicCommon", "xing_liang");
        }
        // Skill is comma-separated. Each entry clones child 0 of transform_JiNeng, which stays in
        // place as the template, and appends the copy. An empty Skill yields one empty tag.
        string[] nengli = MasterHelper.DaShiDetail.Skill.Split(',');
        foreach (var item in nengli)
        {
            Transform book = Transform.Instantiate(transform_JiNeng.GetChild(0));
            book.GetChild(0).GetComponent<Text>().text = item;
            book.gameObject.SetActive(true);
            book.SetParent(transform_JiNeng,false);
        }
        // Comments fill pre-placed slots Ping1, Ping2 and so on, found by name. There must be a
        // slot for each returned comment.
        for (int i = 0; i < MasterHelper.DaShiDetail.lC_V_Master_Comments.Count; i++)
        {
            Transform pinglun = transform_pinglun.Find(string.Format("Ping{0}",(i+1)));
            CommonUtil.ShowHead(MasterHelper.DaShiDetail.lC_V_Master_Comments[i].HeadIcon, MasterHelper.DaShiDetail.lC_V_Master_Comments[i].UserId+"", pinglun.GetChild(0).GetChild(0).GetComponent<RoundedRawImage>());
            pinglun.GetChild(0).GetChild(1).GetComponent<Text>().text = MasterHelper.DaShiDetail.lC_V_Master_Comments[i].NickName;
            pinglun.GetChild(0).GetChild(2).GetComponent<Text>().text = MasterHelper.DaShiDetail.lC_V_Master_Comments[i].CreateTime.ToString("yyyy年MM月dd日 HH:mm");
            pinglun.GetChild(0).GetChild(3).GetComponent<Text>().text = "购买：" + MasterHelper.DaShiDetail.lC_V_Master_Comments[i].QuestionType;
            pinglun.GetChild(1).GetComponent<Text>().text = MasterHelper.DaShiDetail.lC_V_Master_Comments[i].Comment;
            pinglun.gameObject.SetActive(true);
        }
        // More is shown only when exactly three comments came back.
        btn_More.gameObject.SetActive(MasterHelper.DaShiDetail.lC_V_Master_Comments.Count == 3);
        btn_More.AddClickEvent(() => { CommonUtil.NextPage("DaShiPingLun"); });
        // After a 0.05 s delay, the skill container's layout is rebuilt so the appended tags are
        // sized and placed.
        vp_Timer.In(0.05f, () =>
        {
            LayoutRebuilder.ForceRebuildLayoutImmediate(transform_JiNeng.GetComponent<RectTransform>());
        });
        //Scroll 监听
        scrollbar.onValueChanged.AddListener(value =>
        {
            // The title bar shows the master's name once the scrollbar value falls below 0.92, and
            // is blank above that.
            if (value < 0.92)
            {
                text_title.text = txt_name.text;
            }
            else
            {
                text_title.text = "";
            }
        });
        // Each price entry becomes a clone of transform_project. Only the first five are
        // activated; the rest wait for the expand button.
        for (int i = 0; i < MasterHelper.DaShiDetail.lC_V_Master_Prices.Count; i++)
        {
            LC_V_Master_Price LCMP = MasterHelper.DaShiDetail.lC_V_Master_Prices[i];
            Transform book = GameObject.Instantiate(transform_project);
            book.GetChild(1).GetComponent<Image>().sprite = BResources.Load<Sprite>("PicZiXun",LCMP.Icon);
            book.GetChild(2).GetComponent<Text>().text = LCMP.QTypeName;
            book.GetChild(3).GetComponent<Text>().text = string.Format("￥{0}/次", LCMP.ZxPrice);
            if (i<5)
            {
                book.gameObject.SetActive(true);
            }
            // LCMP is declared inside the loop, so each toggle captures its own entry and sets
            // that entry's Id.
            book.GetComponent<Toggle>().onValueChanged.AddListener(obj =>
            {
                if (obj)
                {
                    PriceId = LCMP.Id;
                }
            });
            // The item matching MasterHelper.QTypeId is preselected, which sets PriceId through
            // the listener above.
            if (LCMP.QTypeId == MasterHelper.QTypeId)
            {
                book.GetComponent<Toggle>().isOn = true;
            }
            book.SetParent(transform_Projects,false);
        }
        // The expand button is parented after all items, so it sits last and the items keep
        // indices 0 to n-1.
        btn_zhankai.transform.SetParent(transform_Projects);
        btn_zhankai.gameObject.SetActive(true);
        btn_zhankai.AddClickEvent(() => {
            // The button is moved back out of transform_Projects before the loop. Otherwise, with
            // five or more items, its own index would be 5 or more and the loop would touch it.
            btn_zhankai.transform.SetParent(btn_zhankai.transform.parent.parent);
            btn_zhankai.gameObject.SetActive(false);
            // Shows every item from index 5 on, then appends the collapse button at the end.
            for (int i = 0; i < transform_Projects.childCount; i++)
            {
                if (i>=5)
                {
                    transform_Projects.GetChild(i).gameObject.SetActive(true);
                }
            }
            btn_shouqi.transform.SetParent(transform_Projects);
            btn_shouqi.gameObject.SetActive(true);
            LayoutRebuilder.ForceRebuildLayoutImmediate(transform_Projects.GetComponent<RectTransform>());
        });
        btn_shouqi.AddClickEvent(()=> {
            // The collapse button leaves the list first so the hiding loop, which covers indices 5
            // and up, cannot hide it.
            btn_shouqi.transform.SetParent(btn_shouqi.transform.parent.parent);
            btn_shouqi.gameObject.SetActive(false);
            for (int i = 0; i < transform_Projects.childCount; i++)
            {
                if (i >= 5)
                {
                    transform_Projects.GetChild(i).gameObject.SetActive(false);
                }
            }
            btn_zhankai.transform.SetParent(transform_Projects);
            btn_zhankai.gameObject.SetActive(true);
            LayoutRebuilder.ForceRebuildLayoutImmediate(transform_Projects.GetComponent<RectTransform>());
        });
        btn_DS_Close.AddClickEvent(() => {
            transform_ZanShangDialog.gameObject.SetActive(false);
        });
        btn_DS_Sure.AddClickEvent(()=> {
            // A minimum of 10 applies. Typed "5", empty input or unparsable text is refused.
            if (money < 10)
            {
                CommonUtil.Toast("打赏金额不能低于10元");
                return;
            }
            // DeviceType is 1 on Android and 2 on any other platform.
            HttpHelper.instance.RequestPost("ds/Reward", string.Format("UId={0}&MUId={1}&Money={2}&DeviceType={3}", UserData.instance.UserId, MasterHelper.DaShiDetail.MasterUserId,money, Application.platform == RuntimePlatform.Android ? 1 : 2));
        });
        btn_ZanShang.AddClickEvent(()=> {
            transform_ZanShangDialog.gameObject.SetActive(true);
        });
        Toggle_GuanZhu.onValueChanged.AddListener(obj =>
        {
            // This branch draws the followed state once and clears the flag. Every later change
            // sends a follow request with the current FollowId.
            if (IsFirstFollow)
            {
                Toggle_GuanZhu.transform.GetChild(0).GetChild(0).gameObject.SetActive(true);
                Toggle_GuanZhu.transform.GetChild(1).GetComponent<Text>().text = "已关注";
                IsFirstFollow = false;
                return;
            }
            // The toggle's label is not changed here; DsFollowMaster updates it from the returned
            // id.
            HttpHelper.instance.RequestPost("ds/FollowMaster", string.Format("UId={0}&MId={1}&FollowId={2}", UserData.instance.UserId, MasterHelper.DaShiDetail.MasterId, MasterHelper.DaShiDetail.FollowId));
        });
        // The flag must be set before isOn turns true, because that assignment fires the listener
        // above.
        if (MasterHelper.DaShiDetail.FollowId > 0)
        {
            IsFirstFollow = true;
            Toggle_GuanZhu.isOn = true;

        }
        else
        {
            IsFirstFollow = false;
        }
        // Ordering from one's own master id is refused, and an order needs a chosen price item.
        btn_XiaDan.AddClickEvent(()=> {
            if (MasterHelper.DaShiDetail.MasterId == UserData.instance.MasterId)
            {
                CommonUtil.Toast("不可给自己下订单！");
                return;
            }
            if (PriceId>0)
            {
                HttpHelper.instance.RequestPost("ds/BuyImmediate", string.Format("UId={0}&PriceId={1}",UserData.instance.UserId, PriceId));
                return;
            }
            CommonUtil.Toast("请选择测算项目");
        });
    }
    /// <summary>
    /// Stores the returned follow id. 0 clears the check mark and restores the unfollowed label;
    /// any other value shows the followed state.
    /// </summary>
    internal void DsFollowMaster(int FId)
    {
        MasterHelper.DaShiDetail.FollowId = FId;
        if (FId == 0)
        {
            Toggle_GuanZhu.transform.GetChild(0).GetChild(0).gameObject.SetActive(false);
            Toggle_GuanZhu.transform.GetChild(1).GetComponent<Text>().text = "关注";
            return;
        }
        Toggle_GuanZhu.transform.GetChild(0).GetChild(0).gameObject.SetActive(true);
        Toggle_GuanZhu.transform.GetChild(1).GetComponent<Text>().text = "已关注";
    }
    /// <summary>
    /// Destroy, Close and Update only call the base class.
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
