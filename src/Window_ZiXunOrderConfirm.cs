/*
 * Window where the user confirms a consultation order and picks how to pay. Init tints the bars
 * and the pay button with the saved skin color. It fills the master, price, order number and time
 * from MasterHelper.NowChatRoom, and tracks the chosen payment method in DeviceType through two
 * toggles. Pressing the pay button posts "ds/BuyImmediatePay" with the user id, order number and
 * DeviceType, and ScreenView_ZiXunOrderConfirm handles the reply.
 */
using BDFramework.UI;
using UnityEngine;
using UnityEngine.UI;

[UI((int)WindowsID.Window_ZiXunOrderConfirm, "Windows/ZiXunOrderConfirm")]
public class Window_ZiXunOrderConfirm : AWindow
{
    [TransformPath("StatusBar")]
    public RawImage StatusBar;

    [TransformPath("TitleBar")]
    public RawImage TitleBar;

    [TransformPath("TitleBar/back")]
    public UIMessageButton btn_back;

    [TransformPath("Info/HeadIcon")]
    public RoundedRawImage img_HeadIcon;

    [TransformPath("Info/Name")]
    public Text txt_name;

    [TransformPath("Info/Price")]
    public Text txt_Price;

    [TransformPath("Info/OrderNum/num")]
    public Text txt_OrderNum;

    [TransformPath("Info/OrderTime/num")]
    public Text txt_OrderTime;

    [TransformPath("PayWay/YongJin")]
    public Toggle Toggle_YongJin;

    [TransformPath("PayWay/XianJin")]
    public Toggle Toggle_XianJin;

    [TransformPath("PaySure")]
    public UIMessageButton btn_PaySure;

    /// <summary>
    /// Payment code sent to the server. It starts as 1 on iPhone and 2 on other platforms, and
    /// becomes 0 while the YongJin toggle is chosen.
    /// </summary>
    private int DeviceType = (Application.platform == RuntimePlatform.IPhonePlayer ? 1 : 2);

    public Window_ZiXunOrderConfirm(string path) : base(path)
    {
    }

    public override void Init()
    {
        base.Init();
        // The saved "SkinColor" hex string falls back to a default when none is stored.
        var color = CommonUtil.HexToColor(PlayerPrefs.GetString("SkinColor", "e81123"));
        StatusBar.color = color;
        TitleBar.color = color;
        btn_PaySure.GetComponent<RoundedRawImage>().color = color;

        btn_back.AddClickEvent(() =>
        {
            CommonUtil.BackPage();
        });

        // The head icon is set in a callback, so it may appear after the texts below are filled.
        HttpHelper.instance.GetPIC(MasterHelper.NowChatRoom.MasterIcon, (obj) =>
        {
            img_HeadIcon.texture = obj;
        });
        txt_name.text = MasterHelper.NowChatRoom.MasterName + "-" + MasterHelper.NowChatRoom.QTypeName;
        txt_Price.text = MasterHelper.NowChatRoom.Price.ToString();
        txt_OrderNum.text = MasterHelper.NowChatRoom.OrderNumber;
        // Formatted as year-month-day followed by zero-padded 24-hour time.
        txt_OrderTime.text = MasterHelper.NowChatRoom.CreateTime.ToString("yyyy-MM-dd HH:mm:ss");

        // The listeners act only when a toggle turns on, so DeviceType keeps the value of the last
        // toggle switched on.
        Toggle_YongJin.onValueChanged.AddListener((obj) => { if (obj) DeviceType = 0; });
        Toggle_XianJin.onValueChanged.AddListener((obj) => { if (obj) DeviceType = (Application.platform == RuntimePlatform.IPhonePlayer ? 1 : 2); });

        btn_PaySure.AddClickEvent(() =>
        {
            // DeviceType is read at press time, so the current toggle choice is what gets sent.
            HttpHelper.instance.RequestPost("ds/BuyImmediatePay", $"UId={UserData.instance.UserId}&OrderNumber={MasterHelper.NowChatRoom.OrderNumber}&DeviceType={DeviceType}");
        });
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
