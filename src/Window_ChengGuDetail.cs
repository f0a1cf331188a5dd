/*
 * Shows the result for the birth time chosen in Window_ChengGuFenXi. On first load it takes the
 * ChengGuWebResult stored under jc/GetIsBuyChengGu and looks up four scores in DbData from fields
 * of its BZSJ and NLSJ parts. It adds the scores and asks DbData for the verdict for that total
 * and the stored XB. Each of the four verdict strings fills its own text block, and a blank string
 * hides that block and its icon. Init applies the saved skin colour and wires the buttons.
 */
using BDFramework;
using BDFramework.Core.Tools;
using BDFramework.Log;
using BDFramework.UI;
using UnityEngine;
using UnityEngine.UI;

[UI((int)WindowsID.ChengGuDetail, "Windows/ChengGuDetail")]
public class Window_ChengGuDetail : AWindow
{
    [TransformPath("StatusBar")]
    public RawImage   StatusBar;
    [TransformPath("TitleBar")]
    public RawImage   TitleBar;
    [TransformPath("TitleBar/back")]
    public UIMessageButton btn_back;

    [TransformPath("ScrollView/Viewport/Content")]
    public RectTransform ChengGuNeiRong;
    [TransformPath("ScrollView/Viewport/Content/BaZiCeSuan")]
    public UIMessageButton btn_BaZiCeSuan;
    
    
    private DateTimeEntity CHU_SHENG_RI_QI { get; set; }
    
    public Window_ChengGuDetail(string path) : base(path)
    {
    }

    public override void Init()
    {
        base.Init();
        // The colour comes from PlayerPrefs with a fixed default hex. That same colour tints both
        // bars and the BaZiCeSuan button image.
        Color skinColor = CommonUtil.HexToColor(PlayerPrefs.GetString("SkinColor","e81123"));
        StatusBar.color = skinColor;
        TitleBar.color = skinColor;
        btn_BaZiCeSuan.GetComponent<RoundedRawImage>().color = skinColor;
        btn_back.AddClickEvent(() =>
        {
            CommonUtil.BackPage();
        });
        btn_BaZiCeSuan.AddClickEvent(BaZiDaShiClick, null);
    }

    public override void FirstLoadData()
    {
        // This is the object Window_ChengGuFenXi stores under the same key after a ReturnCode 0
        // reply, with XB and GLSJ filled in from its form.
        ChengGuWebResult result =NetMessage.GetDataManager<ChengGuWebResult>("jc/GetIsBuyChengGu",false);
        CHU_SHENG_RI_QI = result.GLSJ;
        double gengZhong  = DbData.GetChengGuNian(result.BZSJ.NGZ);
        // YGZ[1] and SGZ[1] take the second character of each string, so both need at least two
        // characters or the index throws.
        double gangGu = DbData.GetChengGuYue(result.BZSJ.YGZ[1].ToString());
        double nengZhong =DbData.GetChengGuRi(result.NLSJ.NLR) ;
        double hengGu = DbData.GetChengGuShi(result.BZSJ.SGZ[1].ToString());
        // The verdict depends only on this sum and XB, so different dates whose four scores add to
        // the same total get the same text.
        double totalscore = gengZhong + gangGu + nengZhong + hengGu;
        ChengGuJiSuanReslut  chengGuJiSuanReslut=  DbData.GetChengGuDuanYu(totalscore,result.XB);
        // Null, empty and whitespace-only values all count as blank, and the same rule applies to
        // each of the four blocks below.
        if (!string.IsNullOrWhiteSpace(chengGuJiSuanReslut.ZLJS))
        {
            ChengGuNeiRong.Find("GuZhong").GetComponent<Text>().text = chengGuJiSuanReslut.ZLJS;
        }
        else
        {
            ChengGuNeiRong.Find("icon1").gameObject.SetActive(false);
            ChengGuNeiRong.Find("GuZhong").gameObject.SetActive(false);
        }
        
        if (!string.IsNullOrWhiteSpace(chengGuJiSuanReslut.CGGW))
        {
            ChengGuNeiRong.Find("YuanWen").GetComponent<Text>().text = chengGuJiSuanReslut.CGGW;
        }
        else
        {
            ChengGuNeiRong.Find("icon2").gameObject.SetActive(false);
            ChengGuNeiRong.Find("YuanWen").gameObject.SetActive(false);
        }

        if (!string.IsNullOrWhiteSpace(chengGuJiSuanReslut.CGGJS))
        {
            ChengGuNeiRong.Find("ShiYi").GetComponent<Text>().text = chengGuJiSuanReslut.CGGJS;
        }
        else
        {
            ChengGuNeiRong.Find("icon3").gameObject.SetActive(false);
            ChengGuNeiRong.Find("ShiYi").gameObject.SetActive(false);
        }

        if (!string.IsNullOrWhiteSpace(chengGuJiSuanReslut.MYJS))
        {
            ChengGuNeiRong.Find("XiangJie").GetComponent<Text>().text = chengGuJiSuanReslut.MYJS;
        }
        else
        {
            ChengGuNeiRong.Find("icon4").gameObject.SetActive(false);
            ChengGuNeiRong.Find("XiangJie").gameObject.SetActive(false);
        }
        
        // The base load runs only after all four blocks are filled or hidden.
        base.FirstLoadData();
    }

    /// <summary>
    /// 八字断实战教学
    /// </summary>
    /// <param name="_Message"></param>
    private void BaZiDaShiClick(object _Message)
    {
    }
    
    /// <summary>
    /// Destroy, Close and Update only forward to the base class.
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
