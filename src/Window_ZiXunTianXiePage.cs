/*
 * Form window where the user fills in personal details and a question for a consultation order.
 * Init shows the master's icon, name, type and current question from MasterHelper.NowChatRoom. It
 * then wires the gender toggles, the birth date and birth place pickers, and the submit button.
 * Each picker writes its result both to a label and to a backing field. The submit handler checks
 * those fields along with the name and question inputs. A valid form is copied into NowChatRoom
 * and posted to "ds/ImmediateWrite", and ScreenView_ZiXunTianXiePage handles the reply.
 */
using BDFramework.UI;
using System;
using UnityEngine;
using UnityEngine.UI;
using static Newtonsoft.Json.JsonConvert;

[UI((int)WindowsID.Window_ZiXunTianXiePage, "Windows/ZiXunTianXiePage")]
public class Window_ZiXunTianXiePage : AWindow
{
    [TransformPath("StatusBar")]
    public RawImage StatusBar;

    [TransformPath("TitleBar")]
    public RawImage TitleBar;

    [TransformPath("TitleBar/back")]
    public UIMessageButton btn_back;

    [TransformPath("Info/Icon")]
    public RoundedRawImage img_Icon;

    [TransformPath("Info/Name")]
    public Text txt_Name;
    [TransformPath("Info/Type")]
    public Text txt_Type;
    [TransformPath("Info/Desc")]
    public Text txt_Desc;

    [TransformPath("PersonInfo/name/InputField")]
    public InputField txt_PersonInfo_name;

    [TransformPath("PersonInfo/gender/Man")]
    public Toggle Toggle_Man;
    [TransformPath("PersonInfo/gender/Woman")]
    public Toggle Toggle_Woman;

    [TransformPath("InputField")]
    public InputField txt_question;

    [TransformPath("ZiXun")]
    public UIMessageButton btn_ZiXun;

    [TransformPath("PersonInfo/birthdate/Time")]
    public Text txt_birthdate;

    [TransformPath("PersonInfo/birthdate")]
    public UIMessageButton btn_birthdate;

    [TransformPath("PersonInfo/birthplace")]
    public UIMessageButton btn_birthplace;

    [TransformPath("PersonInfo/birthplace/Place")]
    public Text txt_birthplace;
    /// <summary>
    /// Empty until the birth place picker returns; submit refuses while it is empty.
    /// </summary>
    string birthplace = string.Empty;
    /// <summary>
    /// Empty until the birth date picker returns; submit refuses while it is empty.
    /// </summary>
    string birthdate = string.Empty;
    /// <summary>
    /// Gender sent with the form; it stays "女" unless the Man toggle is turned on.
    /// </summary>
    string sex = "女";
    public Window_ZiXunTianXiePage(string path) : base(path)
    {
    }

    public override void Init()
    {
        base.Init();
        var color = CommonUtil.HexToColor(PlayerPrefs.GetString("SkinColor", "e81123"));
        StatusBar.color = color;
        TitleBar.color = color;
        btn_ZiXun.GetComponent<RoundedRawImage>().color = color;

        btn_back.AddClickEvent(() =>
        {
            CommonUtil.BackPage();
        });
        HttpHelper.instance.GetPIC(MasterHelper.NowChatRoom.MasterIcon, (obj) =>
        {
            img_Icon.texture = obj;
        });
        txt_Name.text = MasterHelper.NowChatRoom.MasterName;
        txt_Type.text = MasterHelper.NowChatRoom.QTypeName;
        txt_Desc.text = MasterHelper.NowChatRoom.Question;
        // Each listener acts only on turning on, so sex follows whichever toggle was switched on
        // last.
        Toggle_Man.onValueChanged.AddListener((obj) =>
        {
            if (obj)
            {
                sex = "男";
            }
        });
        Toggle_Woman.onValueChanged.AddListener((obj) =>
        {
            if (obj)
            {
                sex = "女";
            }
        });

        btn_birthdate.AddClickEvent(() =>
        {
            // A new picker is made on every press. Its callback is set before Init, which attaches
            // the picker under this window's Transform.
            ChooseGongNongLi time = new ChooseGongNongLi();
            time.GainDataAction = () =>
            {
                // The label shows the calendar type in brackets, then the date in that calendar:
                // nSelectedData for "农历" and gSelectedData for anything else.
                if (time.SelectedRiLi == "农历")
                    txt_birthdate.text = "【" + time.SelectedRiLi + "】" + time.nSelectedData;
                else
                    txt_birthdate.text = "【" + time.SelectedRiLi + "】" + time.gSelectedData;
                // The field keeps the full label text, bracketed calendar type included, and that
                // text is what gets posted.
                birthdate = txt_birthdate.text;
            };
            time.Init(Transform);
        });

        btn_birthplace.AddClickEvent(() =>
        {
            ChoosePlace dizhi = new ChoosePlace();
            dizhi.GainDataAction = () =>
            {

                // Country, province, city and county are joined with single spaces.
                txt_birthplace.text = dizhi.chooseCountry + " " + dizhi.chooseProvince + " " + dizhi.chooseCity + " " + dizhi.chooseCounties;
                birthplace = txt_birthplace.text;
            };
            dizhi.Init(Transform);
        });
        btn_ZiXun.AddClickEvent(() =>
        {
            // ScreenView_ZiXunTianXiePage sets this after a successful write, so a form already
            // submitted for this room is refused.
            if(MasterHelper.NowChatRoom.IsDataIntact)
            {
                CommonUtil.Toast("操作失败，请返回订单列表重试！");
                return;
            }
            // The checks run in this order, and only the first failure is shown.
            if (string.IsNullOrEmpty(txt_PersonInfo_name.text))
            {
                CommonUtil.Toast("请输入您的姓名！");
                return;
            }
            if (string.IsNullOrEmpty(txt_question.text))
            {
                CommonUtil.Toast("请简述您的问题！");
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
            // NowChatRoom is updated before the request, so these values stay on it even if the
            // server rejects them.
            MasterHelper.NowChatRoom.Qaddress = birthplace;
            MasterHelper.NowChatRoom.Qbirthdate = birthdate;
            MasterHelper.NowChatRoom.Qname = txt_PersonInfo_name.text;
            MasterHelper.NowChatRoom.Qrandom = "";
            MasterHelper.NowChatRoom.Qsex = sex;
            MasterHelper.NowChatRoom.Question = txt_question.text;
            // The free-text name and question are escaped with Uri.EscapeDataString, so characters
            // such as & or = in them do not split the form body.
            HttpHelper.instance.RequestPost("ds/ImmediateWrite", $"UId={UserData.instance.UserId}&Onum={MasterHelper.NowChatRoom.OrderNumber}&Qname={Uri.EscapeDataString(txt_PersonInfo_name.text)}&Qsex={sex}&Qbirthdate={birthdate}&Qaddress={birthplace}&Question={Uri.EscapeDataString(txt_question.text)}");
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
