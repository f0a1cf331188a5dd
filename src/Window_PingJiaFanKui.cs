/*
 * Collects three star scores and a comment for the current order and posts them to
 * ds/MasterComment. Init tints the title bars and the submit button with the stored skin color and
 * wires the back button and the character counter. It also gives each star under the three score
 * rows a click handler that receives the star's child index. Clicking a star sets that row's score
 * to index plus one and redraws the row. Submit posts only when all three scores are nonzero and
 * the text is non-empty, and ScreenView_PingJiaFanKui handles the reply.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using BDFramework.UI;
using LitJson;
using BDFramework.ResourceMgr;
using BDFramework.Mgr;
using BDFramework;
using Framework;

[UI( (int) WindowsID.PingJiaFanKui, "Windows/PingJiaFanKui")]
public class Window_PingJiaFanKui : AWindow
{
	#region 自动生成绑定函数


	#region 变量


	/// <summary>	
	/// 状态栏背景	
	/// </summary>	
	[TransformPath("StatusBar")]
	public RawImage StatusBar;


	/// <summary>	
	/// 标题背景	
	/// </summary>	
	[TransformPath("TitleBar")]
	public RawImage TitleBar;


	/// <summary>	
	/// 返回按钮	
	/// </summary>	
	[TransformPath("TitleBar/back")]
	public UIMessageButton btn_back;


	/// <summary>	
	/// 质量评分	
	/// </summary>	
	[TransformPath("ZhiLiang/pingfen")]
	public Transform ZhiLiang_pingfen;


	/// <summary>	
	/// 态度评分	
	/// </summary>	
	[TransformPath("TaiDu/pingfen")]
	public Transform TaiDu_pingfen;


	/// <summary>	
	/// 回复评分	
	/// </summary>	
	[TransformPath("SuDu/pingfen")]
	public Transform SuDu_pingfen;


	/// <summary>	
	/// 详细描述	
	/// </summary>	
	[TransformPath("Detail")]
	public InputField input_detail;


	/// <summary>	
	/// 字数	
	/// </summary>	
	[TransformPath("Detail/Num")]
	public Text text_num;


	/// <summary>	
	/// 提交	
	/// </summary>	
	[TransformPath("Commit")]
	public UIMessageButton Commit;




	#endregion

    /// <summary>
    /// One score per row. 0 means no star has been chosen yet; a star at index i stores i + 1, so
    /// with five stars the range would be 1 to 5.
    /// </summary>
    private int ZhiLiangNum;
    private int TaiDuNum;
    private int SuDuNum;

    public Window_PingJiaFanKui(string path) : base(path)
	{
	}

	public override void Init()
	{
		base.Init();
		#region 按钮添加函数

		StatusBar.color = CommonUtil.HexToColor(PlayerPrefs.GetString("SkinColor", "e81123"));
        TitleBar.color = CommonUtil.HexToColor(PlayerPrefs.GetString("SkinColor", "e81123"));
		Commit.GetComponent<Image>().color= CommonUtil.HexToColor(PlayerPrefs.GetString("SkinColor", "e81123"));
		btn_back.AddClickEvent(() => { CommonUtil.BackPage(); });

        input_detail.onValueChanged.AddListener(DetailValueChange);

        Debug.LogError("___"+ ZhiLiang_pingfen.childCount);
        for (int i = 0; i < ZhiLiang_pingfen.childCount; i++)
        {
            // The star's index is passed as the click message, and ClickZhiLiang casts it back to
            // int.
            ZhiLiang_pingfen.GetChild(i).GetComponent<UIMessageButton>().AddClickEvent(ClickZhiLiang, i);
        }
        for (int i = 0; i < TaiDu_pingfen.childCount; i++)
        {
            TaiDu_pingfen.GetChild(i).GetComponent<UIMessageButton>().AddClickEvent(ClickTaiDu, i);
        }
        for (int i = 0; i < SuDu_pingfen.childCount; i++)
        {
            SuDu_pingfen.GetChild(i).GetComponent<UIMessageButton>().AddClickEvent(ClickSuDu, i);
        }

        // Submit sends TaiDuNum as ScoreAttitude, SuDuNum as ScoreReply and ZhiLiangNum as
        // ScoreQuality, with the order number taken from MasterHelper.NowChatRoom.
        Commit.AddClickEvent(()=> {
            // The checks run in the order attitude, speed, quality, text, and only the first
            // missing one produces a toast.
            if (TaiDuNum == 0)
            {
                CommonUtil.Toast("请选择态度评分！");
                return;
            }
            if (SuDuNum == 0)
            {
                CommonUtil.Toast("请选择速度评分！");
                return;
            }
            if (ZhiLiangNum == 0)
            {
                CommonUtil.Toast("请选择质量评分！");
                return;
            }
            if (string.IsNullOrEmpty(input_detail.text))
            {
                CommonUtil.Toast("请输入评论信息！");
                return;
            }
            // The comment text is URL encoded before it goes into the form body, so & or = in it
            // stay part of the comment.
            MonoSingleton<HttpHelper>.instance.RequestPost("ds/MasterComment", "UId=" + UserData.instance.UserId + "&OrderNumber=" + MasterHelper.NowChatRoom.OrderNumber + "&Comment=" + System.Uri.EscapeDataString(input_detail.text) + "&ScoreAttitude=" + TaiDuNum + "&ScoreReply=" + SuDuNum + "&ScoreQuality=" + ZhiLiangNum);
        });
        #endregion

    }

    /// <summary>
    /// Tapping the third star passes 2, so ZhiLiangNum becomes 3. Children 0 to 2 get the
    /// xing_liang sprite and the rest get xing_hui. Tapping the same star again gives the same
    /// score, so a chosen score can never return to 0.
    /// </summary>
    private void ClickZhiLiang(object _Message)
    {

        ZhiLiangNum = (int)_Message + 1;       
        for (int i = 0; i < ZhiLiang_pingfen.childCount; i++)
        {

            if (i < ZhiLiangNum)
            {
                ZhiLiang_pingfen.GetChild(i).GetComponent<Image>().sprite = BResources.LoadSprite("PicCommon", "xing_liang");
            }
            else
            {
                ZhiLiang_pingfen.GetChild(i).GetComponent<Image>().sprite = BResources.LoadSprite("PicCommon", "xing_hui");
            }
        }

    }
    /// <summary>
    /// Same fill rule as ClickZhiLiang, applied to the attitude row.
    /// </summary>
    private void ClickTaiDu(object _Message)
    { 
        TaiDuNum = (int)_Message + 1;        
        for (int i = 0; i < TaiDu_pingfen.childCount; i++)
        {
            if (i < TaiDuNum)
            {
                TaiDu_pingfen.GetChild(i).GetComponent<Image>().sprite = BResources.LoadSprite("PicCommon", "xing_liang");
            }
            else
            {
                TaiDu_pingfen.GetChild(i).GetComponent<Image>().sprite = BResources.LoadSprite("PicCommon", "xing_hui");
            }
        }
    }
    /// <summary>
    /// Same fill rule, applied to the reply speed row.
    /// </summary>
    private void ClickSuDu(object _Message)
    {
        SuDuNum = (int)_Message + 1;
        for (int i = 0; i < SuDu_pingfen.childCount; i++)
        {
            if (i < SuDuNum)
            {
                SuDu_pingfen.GetChild(i).GetComponent<Image>().sprite = BResources.LoadSprite("PicCommon", "xing_liang");
            }
            else
            {
                SuDu_pingfen.GetChild(i).GetComponent<Image>().sprite = BResources.LoadSprite("PicCommon", "xing_hui");
            }
        }
    }
    /// <summary>
    /// Shows the current length over a fixed 140; this method does not shorten the input.
    /// </summary>
    private void DetailValueChange(string content)
    {
        text_num.text = content.Length+ "/140";
    }
    #endregion


    /// <summary>
    /// Destroy, Close and Update only forward to AWindow.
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
