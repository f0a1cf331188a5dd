/*
 * Withdraws commission through two tabs: a team reward computed from TeamSpend, and a user-typed
 * amount taken from the available balance. Init colours the page, computes the team reward and
 * wires the buttons, and ClickTeam and ClickYue switch which fragment is visible. Each confirm
 * button runs its checks and opens a PopupWindow prefab; its Sure button calls CommissionTake with
 * type 1 or 2, which posts tg/CommissionTake. HandleCommissionTake then applies the reply: it
 * requests fresh spread info and updates the local UserData money fields and labels.
 */
using UnityEngine;
using UnityEngine.UI;
using BDFramework.UI;
using DG.Tweening;
using BDFramework.ResourceMgr;
using BDFramework.Core.Tools;
using BDFramework.Net;
using BDFramework.Mgr;

/// <summary>
/// Window 模板类
/// </summary>
[UI((int)WindowsID.YongJinTixian, "Windows/YongJinTixian")]
public class Window_YongJinTixian : AWindow
{
    [TransformPath("StatusBar")]
    public RawImage StatusBar;

    [TransformPath("TitleBar")]
    public RawImage TitleBar;

    [TransformPath("TitleBar/back")]
    public UIMessageButton button_back;

    [TransformPath("yue/Text")]
    public Text text_yongjin;

    [TransformPath("team/Text")]
    public Text text_team;

    [TransformPath("teamtixian")]
    public UIMessageButton btn_team;

    [TransformPath("yuetixian")]
    public UIMessageButton btn_yue;

    [TransformPath("teamFragment")]
    public Image img_teamFragment;

    [TransformPath("yueFragment")]
    public Image img_yueFragment;

    [TransformPath("yueFragment/money")]
    public InputField input_yue;

    [TransformPath("teamFragment/money/Text")]
    public Text txt_team;

    [TransformPath("teamFragment/sure")]
    public UIMessageButton btn_team_sure;

    [TransformPath("yueFragment/sure")]
    public UIMessageButton btn_yue_sure;

    [TransformPath("line")]
    public Transform transform_Line;

    /// <summary>
    /// Skin colour read once in Init and reused for the bars, the underline, the confirm buttons
    /// and the selected tab label.
    /// </summary>
    Color skinColor;

    /// <summary>
    /// Team reward that is shown and sent; it is computed in Init and recomputed after a team
    /// withdrawal reply.
    /// </summary>
    int teamMoney;

    /// <summary>
    /// Set in Init so static callers can reach the open page.
    /// </summary>
    public static Window_YongJinTixian _thisPage;

    public Window_YongJinTixian(string path) : base(path)
    {

    }

    /// <summary>
    /// 初始化
    /// </summary>
    public override void Init()
    {
        _thisPage = this;

        base.Init();

        // A missing SkinColor preference falls back to the default hex value.
        skinColor=CommonUtil.HexToColor(PlayerPrefs.GetString("SkinColor","e81123"));
        StatusBar.color=skinColor;
        TitleBar.color=skinColor;
        transform_Line.GetComponent<Image>().color = skinColor;

        // The team spend is floored to whole 500000 blocks and pays 20000 per block, so 1,250,000
        // gives 2 blocks and 40000; anything under 500000 gives 0.
        teamMoney=(int)(UserData.instance.userMyMoney.TeamSpend/500000)*20000;
        // A zero reward disables the team confirm button and shows a no-reward message instead of
        // the number 0.
        if (teamMoney==0)
        {
            txt_team.text ="当前没有团队奖励";
            btn_team_sure.interactable=false;
        }
        else
        {
            txt_team.text =teamMoney.ToString();
            btn_team_sure.interactable=true;
        }

        btn_team_sure.GetComponent<RoundedRawImage>().color = skinColor;
        btn_yue_sure.GetComponent<RoundedRawImage>().color = skinColor;

        //绑定事件
        button_back.AddClickEvent(ClickBack, null);
        btn_team.AddClickEvent(ClickTeam,null);
        btn_yue.AddClickEvent(ClickYue,null);
        btn_team_sure.AddClickEvent(ClickTeamSure,null);
        btn_yue_sure.AddClickEvent(ClickTixianSure,null);

        // Colours the balance tab label as the selected one at start, the same way ClickYue does.
        btn_yue.GetComponent<Text>().color=skinColor;
        // Both headline amounts are wrapped in rich-text colour tags.
        text_yongjin.text=string.Format("<color=#E85757>{0}</color>",UserData.instance.userMyMoney.CanMoney);
        text_team.text=string.Format("<color=#E85757>{0}</color>",teamMoney);
    }

    /// <summary>
    /// 团队提现
    /// </summary>
    /// <param name="_Message"></param>
    void ClickTeamSure (object _Message)
    {
        // Each click creates a fresh popup instance; Cancel and Sure both destroy it, so no popup
        // is left behind after a choice.
        GameObject popupWindow=GameObject.Instantiate(BResources.Load<GameObject>("PrefabCommon","PopupWindow"));
        popupWindow.SetActive(true);
        // SetParent with worldPositionStays false keeps the prefab's local layout under this
        // window.
        popupWindow.transform.SetParent(this.Transform,false);

        // The confirmation shows the user's nickname and the team amount last computed in Init or
        // after a team reply.
        popupWindow.transform.Find("BG/Content").GetComponent<Text>().text = string.Format("<color=#000000><size=30>尊敬的【{0}】确认提现{1}元吗？请核对后点击确定</size></color>",UserData.instance.NickName,teamMoney);
        //取消
        popupWindow.transform.Find("BG/Function/Cancel").GetComponent<UIMessageButton>().AddClickEvent((s) =>
        {
            Object.Destroy(popupWindow);
        }, null);

        //确定
        popupWindow.transform.Find("BG/Function/Sure").GetComponent<UIMessageButton>().AddClickEvent((s) =>
        {
            // The request is sent before the popup is destroyed; nothing local changes until the
            // reply arrives.
            CommissionTake(1);
            Object.Destroy(popupWindow);
        }, null);  
    }

    /// <summary>
    /// 点击返回
    /// </summary>
    /// <param name="obj"></param>
    void ClickBack (object obj)
    {
        CommonUtil.BackPage();
    }

    /// <summary>
    /// 点击团队
    /// </summary>
    /// <param name="obj"></param>
    private void ClickTeam(object obj)
    {
        // Slides the underline to the team tab's x position over 0.3 seconds; ClickYue moves it to
        // the mirrored -180.
        transform_Line.DOLocalMoveX(180,0.3f);
        btn_team.GetComponent<Text>().color=skinColor;
        btn_yue.GetComponent<Text>().color=CommonUtil.HexToColor("000000");
        img_teamFragment.gameObject.SetActive(true);
        // Only one fragment is active at a time, so only one confirm button can be reached.
        img_yueFragment.gameObject.SetActive(false);
    }
    /// <summary>
    /// 点击余额
    /// </summary>
    /// <param name="obj"></param>
    private void ClickYue(object obj)
    {
        transform_Line.DOLocalMoveX(-180,0.3f);
        btn_yue.GetComponent<Text>().color=skinColor;
        btn_team.GetComponent<Text>().color=CommonUtil.HexToColor("000000");
        img_teamFragment.gameObject.SetActive(false);
        img_yueFragment.gameObject.SetActive(true);
    }

    /// <summary>
    /// 余额提现
    /// </summary>
    /// <param name="obj"></param>
    void ClickTixianSure (object obj)
    {
        //如果没有输入金额
        if (string.IsNullOrEmpty(input_yue.text))
        {
            CommonUtil.Toast("请输入金额");
            return;
        }
        // The checks run in order: empty input, below 100, then above CanMoney. For example, with
        // CanMoney 250, an input of 80 hits the minimum toast, 300 hits the balance toast, and 150
        // reaches the popup.
        decimal money=decimal.Parse(input_yue.text);
        //如果小于100元
        if (money<100)
        {
            CommonUtil.Toast("每次提现不可小于100");
            return;
        }
        //如果大于余额
        if (money>UserData.instance.userMyMoney.CanMoney)
        {
            CommonUtil.Toast("您的余额不足，不可提现");
            return;
        }

        GameObject popupWindow=GameObject.Instantiate(BResources.Load<GameObject>("PrefabCommon","PopupWindow"));
        popupWindow.SetActive(true);
        popupWindow.transform.SetParent(this.Transform,false);

        // The popup shows the balance left after the withdrawal, so 150 out of 250 shows 100.
        popupWindow.transform.Find("BG/Content").GetComponent<Text>().text = string.Format("<color=#000000><size=30>尊敬的【{0}】提现后剩余{1}元，请核对后点击确定</size></color>",UserData.instance.NickName,UserData.instance.userMyMoney.CanMoney-money);
        //取消
        popupWindow.transform.Find("BG/Function/Cancel").GetComponent<UIMessageButton>().AddClickEvent((s) =>
        {
            Object.Destroy(popupWindow);
        }, null);

        //确定
        popupWindow.transform.Find("BG/Function/Sure").GetComponent<UIMessageButton>().AddClickEvent((s) =>
        {
            // Type 2 takes the balance branch in CommissionTake.
            CommissionTake(2);
            Object.Destroy(popupWindow);
        }, null);


    }

    /// <summary>
    /// 佣金提取
    /// </summary>
    /// <param name="type">1是团队，2是余额</param>
    void CommissionTake (int type)
    {
        // Type 1 sends the team amount with T=2; any other type sends the typed balance amount
        // with T=0.
        // Nothing is paid here, so no PayCallBack is set: the reply freezes the amount.
        if (type==1)
        {
            HttpHelper.instance.RequestPost("tg/CommissionTake",string.Format("UId={0}&Money={1}&T=2",UserData.instance.UserId,teamMoney));
        }
        else
        {
            // Money is sent as the text the user typed rather than as the parsed value.
            HttpHelper.instance.RequestPost("tg/CommissionTake",string.Format("UId={0}&Money={1}&T=0",UserData.instance.UserId,input_yue.text));
        }

    }

    /// <summary>
    /// Applies a tg/CommissionTake reply: the message is always toasted, codes 0 and 2 request
    /// fresh spread info, and each of those two codes then updates its own money fields.
    /// </summary>
    public void HandleCommissionTake(ApiResult data)
    {
        CommonUtil.Toast(data.ReturnMessage);

        if (data.ReturnCode==0 || data.ReturnCode==2)
        {
            // The callback is installed before the request is posted so that the GetSpreadInfo
            // reply is caught, and it clears itself after its first run.
            ManagerBase<NetMessageProcessing, NETAttribute>.instance.ApiMsgCallBack=(obj)=>
            {
                // Stores the reply's ReturnData under the tg/GetSpreadInfo key.
                NetMessage.AddDataManager("tg/GetSpreadInfo",((ApiResult)obj).ReturnData);
                ManagerBase<NetMessageProcessing, NETAttribute>.instance.ApiMsgCallBack=null;
            };
            HttpHelper.instance.RequestPost("tg/GetSpreadInfo",string.Format("UId={0}",UserData.instance.UserId));
        }

        // On a balance withdrawal the new available balance comes back in ReturnData and replaces
        // the local value; the amount is frozen until it is paid out, and stays in AllMoney.
        if (data.ReturnCode==0)
        {
            // The frozen amount is read from the input field when the reply arrives, so it depends
            // on the field still holding the amount that was sent.
            UserData.instance.userMyMoney.FrozenMoney+=decimal.Parse(input_yue.text);
            // Commission is set from AllMoney, which this method leaves unchanged.
            UserData.instance.Commission =UserData.instance.userMyMoney.AllMoney;
            UserData.instance.userMyMoney.CanMoney=decimal.Parse(data.ReturnData);
            text_yongjin.text=string.Format("<color=#E85757>{0}</color>",UserData.instance.userMyMoney.CanMoney);
        }
        else if (data.ReturnCode==2)
        {
            // For a team withdrawal, ReturnData carries the remaining TeamSpend.
            UserData.instance.userMyMoney.TeamSpend=decimal.Parse(data.ReturnData);
            
            // This is added before teamMoney is recomputed, so the frozen amount is the reward
            // that was actually sent.
            UserData.instance.userMyMoney.FrozenTeamMoney+=teamMoney;

            // Uses the same flooring as Init; for example, a returned 499999 gives 0 and disables
            // the team button.
            teamMoney=(int)(UserData.instance.userMyMoney.TeamSpend/500000)*20000;
            text_team.text=string.Format("<color=#E85757>{0}</color>",teamMoney);
            if (teamMoney==0)
            {
                txt_team.text ="当前没有团队奖励";
                btn_team_sure.interactable=false;
            }
            else
            {
                txt_team.text =teamMoney.ToString();
                btn_team_sure.interactable=true;
            }

        }


    }

    /// <summary>
    /// 销毁
    /// </summary>
    public override void Destroy()
    {
        base.Destroy();

    }

    /// <summary>
    /// 关闭按钮
    /// </summary>
    public override void Close()
    {
        base.Close();
    }

    /// <summary>
    /// 刷新界面
    /// </summary>
    public override void Update()
    {
        base.Update();
    }
}
