/*
 * Displays the user's nickname, phone number, money totals and a scrolling list of
 * commission-withdrawal records. Init tints the bars with the saved skin colour, fills in the user
 * info and posts the record request. The reply returns through ScreenView_TiXianCalendar's
 * listener to HandleTiXianJiLu by way of the static _thisPage. That handler fills the money texts
 * and clones a hidden template row for each record under the scroll content.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.SceneManagement;
using BDFramework.UI;
using LitJson;

[UI((int)WindowsID.WIN_TIXIANCALENDAR, "Windows/TiXianCalendar")]
public class Window_TiXianCalendar : AWindow
{
    //此代码块为自动化工具生成，请不要修改
    //开始注Tag代码块,Tag_Type=TransfromInit
    #region  变量和控件 
    [TransformPath("StatusBar")]
    public RawImage StatusBar;
    [TransformPath("TitleBar")]
    public RawImage TitleBar;
    [TransformPath("TitleBar/back")]
    public UIMessageButton button_back;
    [TransformPath("userinfo/name")]
    public Text text_name;
    [TransformPath("userinfo/phone")]
    public Text text_phone;
    [TransformPath("moneyinfo/txnum")]
    public Text text_txnum;
    [TransformPath("moneyinfo/yjnum")]
    public Text text_yjnum;


    #endregion
    #region 其他变量
    private Color skinColor;
    /// <summary>
    /// Set in Init so the screen view's network callback, which holds no window reference, can
    /// reach the current instance.
    /// </summary>
    public static Window_TiXianCalendar _thisPage;
    #endregion
    #region 构造
    public Window_TiXianCalendar(string path)
    : base(path)
    {
    }
    #endregion

    public override void Init()
    {
        // Assigned before the request is posted at the end of Init, so the reply handler already
        // has this window.
        _thisPage = this;
        //针对控件的初始化（包含按钮的事件绑定）
        base.Init();
        // The colour comes from PlayerPrefs, with a built-in hex fallback when no SkinColor has
        // been saved.
        skinColor = CommonUtil.HexToColor(PlayerPrefs.GetString("SkinColor", "e81123"));
        StatusBar.color = skinColor;
        TitleBar.color = skinColor;
        button_back.AddClickEvent(ClickBack);
        text_name.text = "昵称："+ UserData.instance.NickName;
        text_phone.text = "手机号：" + UserData.instance.Telephone;
        GetTiXianJiLu();
    }
    //ClickBack
    private void ClickBack(object obj)
    {
        CommonUtil.BackPage();
    }
    //请求提现记录
    private void GetTiXianJiLu()
    {
        // Nothing is returned here; the reply reaches HandleTiXianJiLu through the listener bound
        // under the same operation name.
        MonoSingleton<HttpHelper>.instance.RequestPost("tg/GetCommissionTakeRecord",string.Format("UId={0}", UserData.instance.UserId));
    }
    //处理提现数据
    public void  HandleTiXianJiLu(ApiResult data)
    {
        // ReturnCode 0 means success; any other code only shows ReturnMessage as a toast and
        // leaves the list as it is.
        switch (data.ReturnCode)
        {
            case 0:
                List<Takecommissionrecord> dataModel = JsonMapper.ToObject<List<Takecommissionrecord>>(data.ReturnData);
                // Both money figures come from UserData.userMyMoney, not from this reply; for
                // example, frozen team money 12.5 plus frozen money 7.5 shows 20.0.
                text_txnum.text = string.Format("{0}",UserData.instance.userMyMoney.FrozenTeamMoney + UserData.instance.userMyMoney.FrozenMoney);
                text_yjnum.text = UserData.instance.userMyMoney.CanMoney.ToString();

                var content = Transform.Find("ScrollView/Viewport/Content");
                var item = Transform.Find("ScrollView/Viewport/Item");
                // The template row stays hidden; each record gets an activated clone, parented
                // with worldPositionStays false so it takes on Content's layout.
                item.gameObject.SetActive(false);
                for (int i = 0; i < dataModel.Count; i++)
                {
                    var go = GameObject.Instantiate(item);
                    go.gameObject.SetActive(true);
                    go.SetParent(content, false);
                    // Status 0 or 1 labels the row as a withdrawal application and status 3 as
                    // settled; for any other status, the title keeps the template's text.
                    if(dataModel[i].Status == 0 || dataModel[i].Status == 1)
                    {
                        go.Find("title").GetComponent<Text>().text = string.Format("申请提现：{0}", dataModel[i].Money);
                    }
                    if (dataModel[i].Status == 3)
                    {
                        go.Find("title").GetComponent<Text>().text = string.Format("已结算：{0}", dataModel[i].Money);
                    }
                        // HandleTime is written for every row, whatever its status.
                        go.Find("date").GetComponent<Text>().text = dataModel[i].HandleTime;
                    
                }
                // An empty record list reveals the NoData placeholder instead of rows.
                if (dataModel.Count == 0)
                {
                    Transform.Find("ScrollView/Viewport/NoData").gameObject.SetActive(true);
                }            
                break;
            default:
                CommonUtil.Toast(data.ReturnMessage);
                break;
        }
    }     




    //窗口的销毁
    public override void Destroy()
    {
        base.Destroy();


    }
    //关闭窗口
    public override void Close()
    {
        base.Close();


    }

    //刷新面板
    public override void Update()
    {
        base.Update();
    }

}
