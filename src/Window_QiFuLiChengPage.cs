/*
 * Shows the details of one PleaseGodsRecord and a scrolled list of tribute records. Init tints the
 * status and title bars with the saved SkinColor and wires the back button. FirstLoadData fills
 * four info texts from the BlessTowerHelper.pleaseGodsRecords entry whose Id equals
 * BlessTowerHelper.PleaseGodId. It then clones the Item template once per entry in
 * BlessTowerHelper.TributeRecords.
 */
using BDFramework.UI;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Window逻辑处理Window_QiFuLiChengPage
/// </summary>
[UI((int)WindowsID.Window_QiFuLiChengPage, "Windows/QiFuLiChengPage")]
public class Window_QiFuLiChengPage : AWindow
{
    /// <summary>
    /// 用框架自动化工具生成的代码更换标记!!! [不要删除]
    /// </summary>
	[TransformPath("StatusBar")]
	public RawImage StatusBar;
	[TransformPath("TitleBar")]
	public RawImage TitleBar;
	[TransformPath("TitleBar/back")]
	public UIMessageButton btn_back;
	[TransformPath("Info/chengxin/Text")]
	public Text txt_chengxin;
	[TransformPath("Info/leiji/Text")]
	public Text txt_leiji;
	[TransformPath("Info/lianxu/Text")]
	public Text txt_lianxu;
	[TransformPath("Info/time/Text")]
	public Text txt_time;
	[TransformPath("ScrollView/Viewport/Item")]
	public Transform transform_item;
	[TransformPath("ScrollView/Viewport/Content")]
	public Transform transform_Content;

    /// <summary>
    /// 初始化的时候调用 //代替 OnLoad OnStart等操作
    /// 不能serview启动，则不会调用此方法
    /// </summary>
    public Window_QiFuLiChengPage(string path) : base(path)
    {
    }
  
  
    /// <summary>
	/// 初始化的时候调用
	/// </summary>
    public override void Init()
    {
        base.Init();
		// PlayerPrefs falls back to the hex string e81123 when no SkinColor is saved, so both bars
		// always get the same color.
		StatusBar.color = CommonUtil.HexToColor(PlayerPrefs.GetString("SkinColor", "e81123"));
        TitleBar.color = CommonUtil.HexToColor(PlayerPrefs.GetString("SkinColor", "e81123"));
        btn_back.AddClickEvent(()=>{
        CommonUtil.BackPage();
        });
    }
    public override void FirstLoadData()
	{
        //功德明细
        PleaseGodsRecord pleaseGodsRecord = BlessTowerHelper.pleaseGodsRecords.Find(n => n.Id == BlessTowerHelper.PleaseGodId);
        txt_chengxin.text = pleaseGodsRecord.Sincerity.ToString();
        txt_leiji.text = pleaseGodsRecord.AllDay.ToString();
        txt_lianxu.text = pleaseGodsRecord.SustainDay.ToString();
        txt_time.text = pleaseGodsRecord.PleaseGodTime.ToString();
        //功德记录
        foreach (PleaseGodsRecord i in BlessTowerHelper.TributeRecords)
        {
            // The Item template sits under Viewport, outside Content. Each clone is activated and
            // reparented into Content with worldPositionStays false, so it follows the layout of
            // Content.
            Transform transform = Object.Instantiate(transform_item);
            transform.GetChild(1).GetComponent<Text>().text = i.BlessTowerData;
            // Child 1 shows BlessTowerData. Child 2 joins every TributeList entry's Value.Value
            // with a full-width comma, so entries A and B give 恭请了：A，B.
            transform.GetChild(2).GetComponent<Text>().text = "恭请了："+string.Join("，", i.TributeList.Select(n => n.Value.Value).ToList());
            transform.gameObject.SetActive(true);
            transform.SetParent(transform_Content, false);
        }
        // The base call runs only after all record clones are added.
        base.FirstLoadData();
    }
    #region  固定存根





    /// <summary>
    /// 销毁
    /// </summary>
    public override void Destroy()
    {
        base.Destroy();
    }

    /// <summary>
    /// 窗口关闭动画结束后
    /// </summary>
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
