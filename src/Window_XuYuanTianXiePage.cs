/*
 * Collects a wish and an EdgeMaster name and posts them as a qft/Pray request for the deity in
 * BlessTowerHelper.PleaseGodId. The next button checks both fields and opens a confirm dialog.
 * Only the dialog's Sure button sends the request, whose reply the qft/Pray binding in
 * ScreenView_XuYuanTianXiePage hands to BlessTowerHelper.ReceivePray.
 */
using BDFramework.UI;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine;

/// <summary>
/// 祈愿添写内容
/// </summary>
[UI((int) WindowsID.UI_XUYUANTIANXIEPAGE_PAGE, @"Windows/XuYuanTianXiePage")]
public class Window_XuYuanTianXiePage : AWindow
{
    #region  控件属性
    [TransformPath("StatusBar")]   public RawImage StatusBar;
    [TransformPath("TitleBar")]   public RawImage TitleBar;
    [TransformPath("TitleBar/back")]   public UIMessageButton btn_back;
    [TransformPath("TitleBar/next")]   public UIMessageButton btn_next;
    [TransformPath("Content/Num")]   public Text txt_Num;
    [TransformPath("Content")]   public InputField txt_Content;
    [TransformPath("Name")]   public InputField txt_Name;

    /// <summary>
    /// Confirm dialog; btn_next shows it only after both fields pass, and btn_Cancel hides it.
    /// </summary>
    [TransformPath("XuYuanDialog")]   public Transform transform_XuYuanDialog;
    [TransformPath("XuYuanDialog/Sure")]   public UIMessageButton btn_Sure;
    [TransformPath("XuYuanDialog/Cancel")]   public UIMessageButton btn_Cancel;
   

    #endregion



    public  Window_XuYuanTianXiePage(string path) : base(path)
    {
        //xml 路径
    }

    public override void Init()
    {
        base.Init();
        StatusBar.color = CommonUtil.HexToColor(PlayerPrefs.GetString("SkinColor", "e81123"));
        TitleBar.color =  CommonUtil.HexToColor(PlayerPrefs.GetString("SkinColor", "e81123"));
        btn_back.AddClickEvent(() =>
        {
            CommonUtil.BackPage();
        });
        txt_Content.onValueChanged.AddListener((txt) =>
        {
            // Shows the current length over a fixed 120; for 15 characters it reads 15/120.
            // Nothing here limits the input to 120.
            txt_Num.text = string.Format("{0}/120", txt.Length);
        });
        btn_next.AddClickEvent(()=>
        {
            // The wish is checked before the name, so with both empty only the 请输入愿望 toast appears
            // and the dialog stays hidden.
            if(string.IsNullOrEmpty(txt_Content.text))
            {
                CommonUtil.Toast("请输入愿望");
                return;
            }
            if(string.IsNullOrEmpty(txt_Name.text))
            {
                CommonUtil.Toast("请输入缘主");
                return;
            }
            transform_XuYuanDialog.gameObject.SetActive(true);
        });
        // IsFirst carries BlessTowerHelper.IsFirstPray as True or False; the dialog is not hidden
        // here.
        btn_Sure.AddClickEvent(() =>
        {
           // The user-typed values are escaped before they are put into the form string.
           HttpHelper.instance.RequestPost("qft/Pray", string.Format("UId={0}&PleaseGodId={1}&Desire={2}&EdgeMaster={3}&IsFirst={4}", UserData.instance.UserId, BlessTowerHelper.PleaseGodId, System.Uri.EscapeDataString(txt_Content.text), System.Uri.EscapeDataString(txt_Name.text), BlessTowerHelper.IsFirstPray));
        });
        btn_Cancel.AddClickEvent(() =>
        {
           // Cancel only hides the dialog; the typed text stays in the fields.
           transform_XuYuanDialog.gameObject.SetActive(false);
        });
    }

    /// <summary>
    /// 在这里修改基类数据
    /// </summary>
    public override void Destroy()
    {
        base.Destroy();
    }
    
    /// <summary>
    /// 隐藏窗口时
    /// </summary>
    public override void Close()
    {
        base.Close();
    }

    /// <summary>
    /// UI 显示时,的刷新函数
    /// </summary>
    public override void Update()
    {
        base.Update();
    }
    
}
