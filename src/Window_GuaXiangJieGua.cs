/*
 * Builds the result page for a six-line divination. Init reads the casting data left in UserData
 * and derives a base line list and a changed line list from the raw line values. It then asks
 * NativeData for '#'-separated detail records for each list. The four set… methods fill the top,
 * center, bottom and interpretation panels from those records, so they must run after the data
 * step in Init. Two tab buttons slide a shared content strip between the hexagram panel and the
 * interpretation panel. The save button posts the casting time and the base code to one of two
 * endpoints.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.UI;
using LitJson;
using DG.Tweening;
using BDFramework.UI;
using BDFramework.ResourceMgr;

[UI((int)WindowsID.Window_GuaXiangJieGua, "Windows/GuaXiangJieGua")]
public class Window_GuaXiangJieGua :AWindow
{
    //顶部状态栏颜色
    [TransformPath("StatusBar")]
    public RawImage StatusBar;
    //顶部标题栏颜色
    [TransformPath("TitleBar")]
    public RawImage TitleBar;
    //顶部标题
    [TransformPath("TitleBar/title")]
    public Text text_title;
    //顶部返回按钮
    [TransformPath("TitleBar/back")]
    public UIMessageButton btn_back;
    //卦象选择
    [TransformPath("FunctionChoose/guaxiang")]
    public UIMessageButton guaxiang;
    //解卦选择
    [TransformPath("FunctionChoose/jiegua")]
    public UIMessageButton jiegua;
    //卦象切换线
    [TransformPath("FunctionChoose/line")]
    public Transform line;
    //卦象解卦滚动内容
    [TransformPath("FunctionCentent")]
    public Transform FunctionCentent;
    //卦象项-顶部四柱等信息
    [TransformPath("FunctionCentent/GuaXiang/Viewport/Content/Top")]
    public Transform Top;
    //卦象项-中间卦象部分
    [TransformPath("FunctionCentent/GuaXiang/Viewport/Content/Center")]
    public Transform Center;
    //卦象项-底部空亡神煞部分
    [TransformPath("FunctionCentent/GuaXiang/Viewport/Content/Bottom")]
    public Transform Bottom;
    //卦象项-重新起卦按钮
    [TransformPath("FunctionCentent/GuaXiang/Viewport/Content/Buttons/onceMore")]
    public UIMessageButton onceMore;
    //卦象项-保存卦象按钮
    [TransformPath("FunctionCentent/GuaXiang/Viewport/Content/Buttons/saveGua")]
    public UIMessageButton saveGua;
    //解卦项-主卦项
    [TransformPath("FunctionCentent/JieGua/Viewport/Content/ZhuGua")]
    public Transform ZhuGua;
    //解卦项-变卦项
    [TransformPath("FunctionCentent/JieGua/Viewport/Content/BianGua")]
    public Transform BianGua;
    /// <summary>
    /// 起卦过程返回卦象类数据
    /// </summary>
    private LiuYaoBean liuYaoBean;
    /// <summary>
    /// 本卦基础数据
    /// </summary>
    public string[] benGuaData;
    /// <summary>
    /// 变卦基础数据
    /// </summary>
    public string[] bianGuaData;
    /// <summary>
    /// 变卦代动爻交换后基础数据
    /// </summary>
    public string[] bianGuaData2;
    /// <summary>
    /// 单例引用变量
    /// </summary>
    public static Window_GuaXiangJieGua _thisPage;
    /// <summary>
    /// 卦象数列表
    /// </summary>
    public List<int> guaList = new List<int>();
    /// <summary>
    /// 本卦卦象数列表
    /// </summary>
    public List<int> benGuaList = new List<int>();
    /// <summary>
    /// 变卦卦象数列表（动爻变为静爻，未良卦象定性）
    /// </summary>
    public List<int> bianGuaList = new List<int>();
    /// <summary>
    /// 阴阳卦的资源名字
    /// </summary>
    public string[] guaTuName = new string[] { "gx_syin", "gx_syang", "gx_lyin", "gx_lyang" };
    
    /// <summary>
    /// Hands the resource path straight to AWindow. All setup waits until Init.
    /// </summary>
    public Window_GuaXiangJieGua(string path) : base(path){}
    
    public override void Init()
    {
        //_thisPage为全局变量，可以被其余页面引用，本页子组件监听事件引用赋值
        _thisPage = this;
        // _thisPage is assigned before base.Init, so other pages can reach this window through the
        // static field as soon as it starts initialising.
        base.Init();
        #region 页面主题色设置
        //colorSkin为本页面主题色
        Color colorSkin = CommonUtil.HexToColor(PlayerPrefs.GetString("SkinColor", "e81123"));
        //设置页面标题栏为本页面主题色
        StatusBar.color = colorSkin;
        TitleBar.color = colorSkin;
        //设置卦象选择颜色为本页面主题色
        guaxiang.GetComponent<Text>().color = colorSkin;
        //设置切换线为本页面主题色
        line.GetComponent<RawImage>().color = colorSkin;
        //设置重新起卦与保存卦象按钮颜色为本页面主题色
        onceMore.GetComponent<RoundedRawImage>().color = colorSkin;
        saveGua.GetComponent<RoundedRawImage>().color = colorSkin;
        #endregion
        //返回按钮事件监听
        btn_back.AddClickEvent(() =>
        {
            // Back only leaves the page. Nothing here is saved or cleared first.
            CommonUtil.BackPage();
        });

        //设置标题栏文字
        text_title.text = UserData.instance.ZhanBuType;
        //守卦页面传递卦象数据类获取
        liuYaoBean = LitJson.JsonMapper.ToObject<LiuYaoBean>(UserData.instance.LiuYaoBeanString);
        
        //卦象选择监听
        guaxiang.AddClickEvent(() =>
        {
            //选中卦象时进行主题色变化
            guaxiang.GetComponent<Text>().color = colorSkin;
            // The tab that is not selected gets the fixed colour 323232, and the selected tab gets
            // the skin colour. The two handlers swap these, so only one tab is highlighted at a
            // time.
            jiegua.GetComponent<Text>().color = CommonUtil.HexToColor("323232");
            //卦象解卦平移效果
            line.DOLocalMoveX(-180, 0.5f);
            // The underline and the content strip move in opposite directions over 0.5 s. Here the
            // line goes to x=-180 and the strip to x=360, the reverse of the 解卦 handler, so the
            // strip travels 720 units between the two panels.
            FunctionCentent.DOLocalMoveX(360, 0.5f);
        });
        //解卦选择监听
        jiegua.AddClickEvent(() =>
        {
            guaxiang.GetComponent<Text>().color = CommonUtil.HexToColor("323232");
            jiegua.GetComponent<Text>().color = colorSkin;
            //卦象解卦平移效果
            line.DOLocalMoveX(180, 0.5f);
            // This mirrors the 卦象 handler: the line goes to x=180 and the strip to x=-360.
            FunctionCentent.DOLocalMoveX(-360, 0.5f);
        });
        #region 卦象数据获取
        //原始卦象数列表
        guaList = UserData.instance.LiuGuaList;
        //获取本卦卦象数列表
        benGuaList = NativeData.getBenGua(guaList);
        // The benGuaList digits are joined with no separator; for example, [1,0,1,1,0,0] gives
        // "101100". liuyaopaipan's reply to that string is split on '#' into benGuaData. The set…
        // methods read its fields 0 to 10, so the reply must hold at least eleven fields.
        string benGuaListString = "";
        foreach (int i in benGuaList)
        {
            //拼接获取本卦阴阳字符串
            benGuaListString += i;
        }
        //获取本卦基本信息数据
        benGuaData = NativeData.liuyaopaipan(benGuaListString).Split('#');

        //拼接变卦阴阳爻字符串
        string bianGuaListString = "";
        //获取变卦卦象数列表
        bianGuaList = NativeData.getFanGua(guaList);
        // The changed list is joined the same way. It is then looked up twice. liuyaopaipan2 gets
        // the first two characters of benGuaData[1] plus this string and yields bianGuaData, whose
        // fields sit one place lower than in benGuaData: palace at 0, name at 1, then two per-line
        // lists at 2 and 3. liuyaopaipan on the string alone yields bianGuaData2 in the base
        // layout, which the interpretation panel uses.
        foreach (int i in bianGuaList)
        {
            //拼接获取变卦阴阳字符串
            bianGuaListString += i;
        }
        //获取变卦基本信息数据
        bianGuaData = NativeData.liuyaopaipan2(benGuaData[1][0] + "" + benGuaData[1][1], bianGuaListString).Split('#');
        //获取变卦代动爻交换后基础数据
        bianGuaData2 = NativeData.liuyaopaipan(bianGuaListString).Split('#');
        #endregion
        #region 不同区域数据初始化
        //上部区域数据初始化
        setTopData();
        //中部区域数据初始化
        setCenterData();
        //底部空亡神煞区域初始化
        setBottomData();
        //解卦区域数据初始化
        setJieGuaData();
        #endregion
        //重新起卦返回起卦页面
        onceMore.AddClickEvent(() =>
        {
            // Goes back to the QiuShiWenGua page to cast again. The current result is not saved
            // first.
            CommonUtil.NextPage("QiuShiWenGua");
        });
        //保存卦象按钮监听
        saveGua.AddClickEvent(() =>
        {
            SaveGuaData();
        });
    }
    /// <summary>
    /// 上部区域数据初始化
    /// </summary>
    public void setTopData()
    {
        //占事
        Top.Find("zhanshi").GetComponent<Text>().text = text_title.text;
        //所属节气与下个节气名称
        Top.Find("jie1").GetComponent<Text>().text = "公历" + liuYaoBean.SSJQ.JQMC;
        // SSJQ and XGJQ supply the two solar-term names and their handover times (DTSTR_CN) for
        // the jie and jieqi rows. Both objects must be present in the JSON parsed in Init.
        Top.Find("jie2").GetComponent<Text>().text = "公历" + liuYaoBean.XGJQ.JQMC;
        //节气交接时间
        Top.Find("jieqi1").GetComponent<Text>().text = liuYaoBean.SSJQ.JJSJ.DTSTR_CN;
        Top.Find("jieqi2").GetComponent<Text>().text = liuYaoBean.XGJQ.JJSJ.DTSTR_CN;
        //起卦公历时间
        Top.Find("time1").GetComponent<Text>().text = "<color=#E01818>" + liuYaoBean.QGGL.Year + "</color>年<color=#E01818>" + liuYaoBean.QGGL.Month + "</color>月<color=#E01818>" + liuYaoBean.QGGL.Day + "</color>日<color=#E01818>" + liuYaoBean.QGGL.Hour + "</color>时<color=#E01818>" + liuYaoBean.QGGL.Minute + "</color>分";
        //起卦农历时间
        Top.Find("time2").GetComponent<Text>().text = "<color=#E01818>" + liuYaoBean.QGNL.NLN + "</color>年<color=#E01818>" + liuYaoBean.QGNL.NLY + "</color>月<color=#E01818>" + liuYaoBean.QGNL.NLR + "</color>日<color=#E01818>" + liuYaoBean.QGNL.NLS + "</color>时";
        //四柱干支
        Top.Find("ganzhi").GetComponent<Text>().text = "<color=#E01818>" + liuYaoBean.MLBZ.NGZ + "</color>年<color=#E01818>" + liuYaoBean.MLBZ.YGZ + "</color>月<color=#E01818>" + liuYaoBean.MLBZ.RGZ + "</color>日<color=#E01818>" + liuYaoBean.MLBZ.SGZ + "</color>时";
    }
    /// <summary>
    /// 中部区域数据初始化
    /// </summary>
    public void setCenterData()
    {
        //本卦各爻伏神数组
        string[] fushen = benGuaData[4].Split(',');
        //伏神赋值，有数据显示，无数据显示空
        Center.Find("fushen0").GetComponent<Text>().text = fushen[0] == "无" ? "" : fushen[0];
        // Each per-line field in this panel is a comma list indexed 0 to 5, from the first line up
        // to the top line, and it needs six entries. Entries equal to 无 are blanked, so an empty
        // slot shows no text.
        Center.Find("fushen1").GetComponent<Text>().text = fushen[1] == "无" ? "" : fushen[1];
        Center.Find("fushen2").GetComponent<Text>().text = fushen[2] == "无" ? "" : fushen[2];
        Center.Find("fushen3").GetComponent<Text>().text = fushen[3] == "无" ? "" : fushen[3];
        Center.Find("fushen4").GetComponent<Text>().text = fushen[4] == "无" ? "" : fushen[4];
        Center.Find("fushen5").GetComponent<Text>().text = fushen[5] == "无" ? "" : fushen[5];

        //六神从对应当周六神基数数组
        string[] liushen = NativeData.liuyaoliushen(liuYaoBean.MLBZ.RGZ[0] + "").Split(',');
        //六神赋值
        Center.Find("liushen0").GetComponent<Text>().text = liushen[0];
        // liuyaoliushen is keyed only by the first character of the day pillar RGZ. Its comma list
        // must supply six names.
        Center.Find("liushen1").GetComponent<Text>().text = liushen[1];
        Center.Find("liushen2").GetComponent<Text>().text = liushen[2];
        Center.Find("liushen3").GetComponent<Text>().text = liushen[3];
        Center.Find("liushen4").GetComponent<Text>().text = liushen[4];
        Center.Find("liushen5").GetComponent<Text>().text = liushen[5];

        //动爻标识列表
        List<string> dongyaoList = new List<string>();
        //便利原始爻数据数组
        for (int i = 0; i < guaList.Count; i++)
        {
            //如果为阴爻动爻
            if (guaList[i] == 2)
            {
                //动爻标识添加对应阴爻动图标识名称
                dongyaoList.Add("gx_jx");
            }
            //如果为阳爻动爻
            else if (guaList[i] == 3)
            {
                //动爻标识添加对应阳爻动图标识名称
                dongyaoList.Add("gx_jo");
            }
            //如果为静爻
            else
            {
                //动爻标识添加为不展示
                dongyaoList.Add("0");
            }
        }
        //初爻有动爻图片显示，没有不显示
        if (dongyaoList[0] != "0")
        {
            // guaList values 2 and 3 mark moving lines and pick a moving-line sprite. Other values
            // map to "0", and that dongyao image is left untouched, so it keeps the sprite the
            // prefab set. For example, [1,2,0,3,1,0] gives "0","gx_jx","0","gx_jo","0","0", so
            // only dongyao1 and dongyao3 change.
            Center.Find("dongyao0").GetComponent<Image>().sprite = BResources.LoadSprite("PicQswg", dongyaoList[0]);
        }
        //二爻有动爻图片显示，没有不显示
        if (dongyaoList[1] != "0")
        {
            Center.Find("dongyao1").GetComponent<Image>().sprite = BResources.LoadSprite("PicQswg", dongyaoList[1]);
        }
        //三爻有动爻图片显示，没有不显示
        if (dongyaoList[2] != "0")
        {
            Center.Find("dongyao2").GetComponent<Image>().sprite = BResources.LoadSprite("PicQswg", dongyaoList[2]);
        }
        //四爻有动爻图片显示，没有不显示
        if (dongyaoList[3] != "0")
        {
            Center.Find("dongyao3").GetComponent<Image>().sprite = BResources.LoadSprite("PicQswg", dongyaoList[3]);
        }
        //五爻有动爻图片显示，没有不显示
        if (dongyaoList[4] != "0")
        {
            Center.Find("dongyao4").GetComponent<Image>().sprite = BResources.LoadSprite("PicQswg", dongyaoList[4]);
        }
        //上爻有动爻图片显示，没有不显示
        if (dongyaoList[5] != "0")
        {
            Center.Find("dongyao5").GetComponent<Image>().sprite = BResources.LoadSprite("PicQswg", dongyaoList[5]);
        }


        // The base palace and name come from benGuaData fields 1 and 2.
        Center.Find("gongwei1").GetComponent<Text>().text = benGuaData[1];
        Center.Find("guaming1").GetComponent<Text>().text = benGuaData[2];
        // guaTuName has four entries, so every guaList value must be 0 to 3 or the index throws.
        // Values 0 and 1 pick gx_syin and gx_syang, and 2 and 3 pick gx_lyin and gx_lyang. As a
        // result, moving lines get their own sprite in the base drawing.
        Center.Find("benguaimg0").GetComponent<Image>().sprite = BResources.LoadSprite("PicQswg", guaTuName[guaList[0]]);
        Center.Find("benguaimg1").GetComponent<Image>().sprite = BResources.LoadSprite("PicQswg", guaTuName[guaList[1]]);
        Center.Find("benguaimg2").GetComponent<Image>().sprite = BResources.LoadSprite("PicQswg", guaTuName[guaList[2]]);
        Center.Find("benguaimg3").GetComponent<Image>().sprite = BResources.LoadSprite("PicQswg", guaTuName[guaList[3]]);
        Center.Find("benguaimg4").GetComponent<Image>().sprite = BResources.LoadSprite("PicQswg", guaTuName[guaList[4]]);
        Center.Find("benguaimg5").GetComponent<Image>().sprite = BResources.LoadSprite("PicQswg", guaTuName[guaList[5]]);
        string[] benshiying = benGuaData[3].Split(',');
        // benGuaData field 3 holds the shi-ying marks, with the same 无 blanking as the fushen row.
        Center.Find("benshiying0").GetComponent<Text>().text = benshiying[0] =="无"?"": benshiying[0];
        Center.Find("benshiying1").GetComponent<Text>().text = benshiying[1] == "无" ? "" : benshiying[1];
        Center.Find("benshiying2").GetComponent<Text>().text = benshiying[2] == "无" ? "" : benshiying[2];
        Center.Find("benshiying3").GetComponent<Text>().text = benshiying[3] == "无" ? "" : benshiying[3];
        Center.Find("benshiying4").GetComponent<Text>().text = benshiying[4] == "无" ? "" : benshiying[4];
        Center.Find("benshiying5").GetComponent<Text>().text = benshiying[5] == "无" ? "" : benshiying[5];

        // benGuaData field 5 fills the six bengua slots as given, with no blanking.
        string[] benguashengke = benGuaData[5].Split(',');
        Center.Find("bengua0").GetComponent<Text>().text = benguashengke[0];
        Center.Find("bengua1").GetComponent<Text>().text = benguashengke[1];
        Center.Find("bengua2").GetComponent<Text>().text = benguashengke[2];
        Center.Find("bengua3").GetComponent<Text>().text = benguashengke[3];
        Center.Find("bengua4").GetComponent<Text>().text = benguashengke[4];
        Center.Find("bengua5").GetComponent<Text>().text = benguashengke[5];

        // The changed hexagram reads bianGuaData starting at index 0, one lower than the matching
        // base fields. Palace is 0, name is 1, bianshiying is 2 and biangua is 3.
        Center.Find("gongwei2").GetComponent<Text>().text = bianGuaData[0];
        Center.Find("guaming2").GetComponent<Text>().text = bianGuaData[1];
        // bianGuaList indexes the same four-entry guaTuName table, so its values must also be 0 to
        // 3.
        Center.Find("bianguaimg0").GetComponent<Image>().sprite = BResources.LoadSprite("PicQswg", guaTuName[bianGuaList[0]]);
        Center.Find("bianguaimg1").GetComponent<Image>().sprite = BResources.LoadSprite("PicQswg", guaTuName[bianGuaList[1]]);
        Center.Find("bianguaimg2").GetComponent<Image>().sprite = BResources.LoadSprite("PicQswg", guaTuName[bianGuaList[2]]);
        Center.Find("bianguaimg3").GetComponent<Image>().sprite = BResources.LoadSprite("PicQswg", guaTuName[bianGuaList[3]]);
        Center.Find("bianguaimg4").GetComponent<Image>().sprite = BResources.LoadSprite("PicQswg", guaTuName[bianGuaList[4]]);
        Center.Find("bianguaimg5").GetComponent<Image>().sprite = BResources.LoadSprite("PicQswg", guaTuName[bianGuaList[5]]);
        string[] bianshiying = bianGuaData[2].Split(',');
        Center.Find("bianshiying0").GetComponent<Text>().text = bianshiying[0] == "无" ? "" : bianshiying[0];
        Center.Find("bianshiying1").GetComponent<Text>().text = bianshiying[1] == "无" ? "" : bianshiying[1];
        Center.Find("bianshiying2").GetComponent<Text>().text = bianshiying[2] == "无" ? "" : bianshiying[2];
        Center.Find("bianshiying3").GetComponent<Text>().text = bianshiying[3] == "无" ? "" : bianshiying[3];
        Center.Find("bianshiying4").GetComponent<Text>().text = bianshiying[4] == "无" ? "" : bianshiying[4];
        Center.Find("bianshiying5").GetComponent<Text>().text = bianshiying[5] == "无" ? "" : bianshiying[5];
        string[] bianguashengke = bianGuaData[3].Split(',');
        Center.Find("biangua0").GetComponent<Text>().text = bianguashengke[0];
        Center.Find("biangua1").GetComponent<Text>().text = bianguashengke[1];
        Center.Find("biangua2").GetComponent<Text>().text = bianguashengke[2];
        Center.Find("biangua3").GetComponent<Text>().text = bianguashengke[3];
        Center.Find("biangua4").GetComponent<Text>().text = bianguashengke[4];
        Center.Find("biangua5").GetComponent<Text>().text = bianguashengke[5];
    }
    /// <summary>
    /// 底部空亡信息区域
    /// </summary>
    public void setBottomData()
    {
        //日空初始化
        Bottom.Find("kongwang").GetComponent<Text>().text = "日空："+NativeData.kongwangcha(liuYaoBean.MLBZ.RGZ);
        //各爻神煞查询数据数组
        string[] shesnshafushen = benGuaData[0].Split(',');
        // The day pillar RGZ must be at least two characters long. Its first character goes to
        // both lookups as the stem and its second as the branch.
        string bazitiangan = liuYaoBean.MLBZ.RGZ[0] + "";
        string bazidizhi = liuYaoBean.MLBZ.RGZ[1] + "";
        // Each row is the line label, then the stem-based result, then the branch-based result.
        // Both results are computed from the same per-line entry of benGuaData[0].
        Bottom.Find("shensha0").GetComponent<Text>().text = "初爻  " + NativeData.bazishensha_tiangan(bazitiangan, shesnshafushen[0]) + " " + NativeData.bazishensha_dizhi(bazidizhi, shesnshafushen[0]);
        Bottom.Find("shensha1").GetComponent<Text>().text = "二爻  " + NativeData.bazishensha_tiangan(bazitiangan, shesnshafushen[1]) + " " + NativeData.bazishensha_dizhi(bazidizhi, shesnshafushen[1]);
        Bottom.Find("shensha2").GetComponent<Text>().text = "三爻  " + NativeData.bazishensha_tiangan(bazitiangan, shesnshafushen[2]) + " " + NativeData.bazishensha_dizhi(bazidizhi, shesnshafushen[2]);
        Bottom.Find("shensha3").GetComponent<Text>().text = "四爻  " + NativeData.bazishensha_tiangan(bazitiangan, shesnshafushen[3]) + " " + NativeData.bazishensha_dizhi(bazidizhi, shesnshafushen[3]);
        Bottom.Find("shensha4").GetComponent<Text>().text = "五爻  " + NativeData.bazishensha_tiangan(bazitiangan, shesnshafushen[4]) + " " + NativeData.bazishensha_dizhi(bazidizhi, shesnshafushen[4]);
        Bottom.Find("shensha5").GetComponent<Text>().text = "上爻  " + NativeData.bazishensha_tiangan(bazitiangan, shesnshafushen[5]) + " " + NativeData.bazishensha_dizhi(bazidizhi, shesnshafushen[5]);
    }
    /// <summary>
    /// 解卦项内容数据初始化
    /// </summary>
    public void setJieGuaData()
    {
        //主卦解卦
        //主卦类型
        ZhuGua.Find("info/guatype").GetComponent<Text>().text = benGuaData[6];
        //主卦图片
        ZhuGua.Find("info/guaimg0").GetComponent<Image>().sprite = BResources.LoadSprite("PicQswg", guaTuName[guaList[0]]);
        // Uses the same sprite mapping as the center panel, so moving lines drawn from guaList
        // look the same here.
        ZhuGua.Find("info/guaimg1").GetComponent<Image>().sprite = BResources.LoadSprite("PicQswg", guaTuName[guaList[1]]);
        ZhuGua.Find("info/guaimg2").GetComponent<Image>().sprite = BResources.LoadSprite("PicQswg", guaTuName[guaList[2]]);
        ZhuGua.Find("info/guaimg3").GetComponent<Image>().sprite = BResources.LoadSprite("PicQswg", guaTuName[guaList[3]]);
        ZhuGua.Find("info/guaimg4").GetComponent<Image>().sprite = BResources.LoadSprite("PicQswg", guaTuName[guaList[4]]);
        ZhuGua.Find("info/guaimg5").GetComponent<Image>().sprite = BResources.LoadSprite("PicQswg", guaTuName[guaList[5]]);
        //卦名
        ZhuGua.Find("info/guaming").GetComponent<Text>().text = benGuaData[2];
        //意象翻译
        ZhuGua.Find("info/yixiang1").GetComponent<Text>().text = benGuaData[7].Split(',')[0];
        // benGuaData[7] must contain a comma, because its first two parts go to yixiang1 and
        // yixiang2. Field 10 fills guayi and field 9 fills tuiduan, the reverse of their order in
        // the record.
        ZhuGua.Find("info/yixiang2").GetComponent<Text>().text = benGuaData[7].Split(',')[1];
        //卦辞
        ZhuGua.Find("guaci/Text").GetComponent<Text>().text = benGuaData[8];
        //卦意
        ZhuGua.Find("guayi/Text").GetComponent<Text>().text = benGuaData[10];
        //象传
        ZhuGua.Find("tuiduan/Text").GetComponent<Text>().text = benGuaData[9];
        
        //变卦解卦
        //变卦类型
        BianGua.Find("info/guatype").GetComponent<Text>().text = bianGuaData2[6];
        //变卦图像
        BianGua.Find("info/guaimg0").GetComponent<Image>().sprite = BResources.LoadSprite("PicQswg", guaTuName[bianGuaList[0]]);
        // This panel reads bianGuaData2, the base-layout record, so its indices match the main
        // block above and not the center panel's bianGuaData.
        BianGua.Find("info/guaimg1").GetComponent<Image>().sprite = BResources.LoadSprite("PicQswg", guaTuName[bianGuaList[1]]);
        BianGua.Find("info/guaimg2").GetComponent<Image>().sprite = BResources.LoadSprite("PicQswg", guaTuName[bianGuaList[2]]);
        BianGua.Find("info/guaimg3").GetComponent<Image>().sprite = BResources.LoadSprite("PicQswg", guaTuName[bianGuaList[3]]);
        BianGua.Find("info/guaimg4").GetComponent<Image>().sprite = BResources.LoadSprite("PicQswg", guaTuName[bianGuaList[4]]);
        BianGua.Find("info/guaimg5").GetComponent<Image>().sprite = BResources.LoadSprite("PicQswg", guaTuName[bianGuaList[5]]);
        //卦名
        BianGua.Find("info/guaming").GetComponent<Text>().text = bianGuaData2[2];
        //意象翻译
        BianGua.Find("info/yixiang1").GetComponent<Text>().text = bianGuaData2[7].Split(',')[0];
        // bianGuaData2[7] is split the same way and also needs at least one comma.
        BianGua.Find("info/yixiang2").GetComponent<Text>().text = bianGuaData2[7].Split(',')[1];
        //卦辞
        BianGua.Find("guaci/Text").GetComponent<Text>().text = bianGuaData2[8];
        //卦意
        BianGua.Find("guayi/Text").GetComponent<Text>().text = bianGuaData2[10];
        //象传
        BianGua.Find("tuiduan/Text").GetComponent<Text>().text = bianGuaData2[9];
        
        //当文本赋值后触发该函数，刷新节点布局数据
        LayoutRebuilder.ForceRebuildLayoutImmediate(ZhuGua.GetComponent<RectTransform>());
        // Setting the text changes the preferred sizes inside these layout groups. An immediate
        // rebuild updates their RectTransforms in this frame instead of waiting for Unity's
        // deferred layout pass.
        LayoutRebuilder.ForceRebuildLayoutImmediate(BianGua.GetComponent<RectTransform>());
    }
    /// <summary>
    /// Collects the casting time from QGGL, the base hexagram name from benGuaData[2], the question
    /// type and the base code. It then posts them as a form-encoded string.
    /// </summary>
    private void SaveGuaData()
    {
        int UserId = UserData.instance.UserId;
        int Year = liuYaoBean.QGGL.Year;
        int Month = liuYaoBean.QGGL.Month;
        int Day = liuYaoBean.QGGL.Day;
        int Hour = liuYaoBean.QGGL.Hour;
        int Minute = liuYaoBean.QGGL.Minute;
        int Second = liuYaoBean.QGGL.Second;
        string QGMC = benGuaData[2];
        string SQSX = UserData.instance.ZhanBuType;
        string QGBM = "";
        foreach (int i in benGuaList)
        {
            // QGBM is built the same way as the string sent to liuyaopaipan; for example,
            // [1,0,1,1,0,0] gives "101100".
            QGBM += i;
        }

        // WsqgType picks the endpoint. 0 posts to SaveLiuYaoZhanBuData, 1 posts to
        // SaveMeiHuaYiShuData, and any other value sends nothing. The parameter string is the same
        // in both branches.
        if (UserData.instance.WsqgType == 0)
        {
            string param = string.Format("Uid={0}&year={1}&month={2}&day={3}&hour={4}&minute={5}&second={6}&QGBM={7}&QGMC={8}&SQSX={9}",
                UserId, Year, Month, Day, Hour, Minute, Second, QGBM, QGMC, SQSX);
            HttpHelper.instance.RequestPost("qg/SaveLiuYaoZhanBuData", param, null);
        }
        if (UserData.instance.WsqgType == 1)
        {
            string param = string.Format("Uid={0}&year={1}&month={2}&day={3}&hour={4}&minute={5}&second={6}&QGBM={7}&QGMC={8}&SQSX={9}",
                UserId, Year, Month, Day, Hour, Minute, Second, QGBM, QGMC, SQSX);
            HttpHelper.instance.RequestPost("qg/SaveMeiHuaYiShuData", param, null);
        }
    }
    //返回数据绑定
    public void HandleSaveData(ApiResult data)
    {
        // ReturnCode 0 counts as success: a toast confirms it and NextPage("") is called. Any
        // other code shows the server's ReturnMessage, and no navigation call is made.
        int ReturnCode = data.ReturnCode;
        if (ReturnCode == 0)
        {
            CommonUtil.Toast("保存成功");
            CommonUtil.NextPage("");
        }
        else
        {
            CommonUtil.Toast(data.ReturnMessage);
        }
    }

    //销毁方法
    public override void Destroy()
    {
        // Only defers to the base teardown and adds no cleanup of its own.
        base.Destroy();
    }
    //退出方法，用于退出一些处理
    public override void Close()
    {
        // Only defers to the base close.
        base.Close();
    }

    //每帧刷新
    public override void Update()
    {
        // Adds no per-frame work beyond AWindow.Update.
        base.Update();
    }
}
