/*
 * Builds a Unity window that asks a server for a chart calculation, shows the reply in four
 * panels, and lets the user step the stored birth time and reload. Init tints the bars, wires the
 * buttons and calls BaZiCeSuanShuJu, which posts the fields of UserData.instance.BaZiPaiPanData
 * with no callback. HandleBaZiPaiPan takes the ApiResult reply and passes the parsed data to
 * XuanRanBaZiPaiPan. Clicking a PaiDaYun row calls HuoQuLiuNianShuJu, and HandleLiuNianShuJu uses
 * that reply to rebuild the PaiLiuNian rows. The two DANG_QIAN year fields let HuoQuLiuNianShuJu
 * skip a request for the range already loaded.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using BDFramework.UI;
using BDFramework.ResourceMgr;
using Newtonsoft.Json;
using LitJson;
using DG.Tweening;

[UI(36, "Windows/XianTianMingPan")] //目录是全路径
public class Window_XianTianMingPan : AWindow
{
    /// <summary>
    /// Each TransformPath names the child this field is bound to. Init and the render methods use
    /// these fields and their children without null checks, so every path must exist in the
    /// window's prefab.
    /// </summary>
    [TransformPath("StatusBar")]
    public RawImage StatusBar;
    [TransformPath("TitleBar")]
    public RawImage TitleBar;
    [TransformPath("TitleBar/back")]
    public UIMessageButton btn_back;
    /// <summary>
    /// Layout root of the scroll view. ClickZheDie rebuilds it after a panel's body is shown or
    /// hidden, so the panels below move straight away.
    /// </summary>
    [TransformPath("ScrollView/Viewport/Content")]
    public VerticalLayoutGroup Content;
    [TransformPath("ScrollView/Viewport/Content/PersonInfo")]
    public RawImage JiChuShuJuBanKuai;
    [TransformPath("ScrollView/Viewport/Content/PaiBaZi")]
    public RawImage PiBaZiBanKuai;
    /// <summary>
    /// Init looks up the children RiJia, RiJian, ShiJia and ShiJian by name, so renaming them in
    /// the prefab breaks Init.
    /// </summary>
    [TransformPath("ScrollView/Viewport/Content/ChangeTime")]
    public RectTransform ShiJianAnNiuBanKuai;
    [TransformPath("ScrollView/Viewport/Content/PaiDaYun")]
    public RawImage PaiDaYunBanKuai;
    [TransformPath("ScrollView/Viewport/Content/PaiLiuNian")]
    public RawImage PaiLiuNianBanKuai;

    /// <summary>
    /// Set to the running instance at the start of Init, before base.Init runs. It holds only the
    /// most recently initialized window.
    /// </summary>
    public static Window_XianTianMingPan _thisPage;
    /// <summary>
    /// These are the KSLN and JSLN of the PaiLiuNian range that HandleLiuNianShuJu last loaded.
    /// HuoQuLiuNianShuJu compares against them to skip a repeat request, and XuanRanBaZiPaiPan
    /// resets both to 0.
    /// </summary>
    int DANG_QIAN_KAI_SHI_NIAN;
    int DANG_QIAN_JIE_SHU_NIAN;
    /// <summary>
    /// Fold state of each panel's Bottom child. All three start false, so the first title click on
    /// a panel shows its Bottom and sets the up icon.
    /// </summary>
    bool PaiBaZiFlag = false;
    bool PaiDaYunFlag = false;
    bool PaiLiuNianFlag = false;


    /// <summary>
    /// Only forwards the window path to AWindow; all setup is in Init.
    /// </summary>
    public Window_XianTianMingPan(string path) : base(path)
    {
        
    }

    public override void Init()
    {
        _thisPage = this;
        base.Init();

        // Both bars read the same PlayerPrefs key and fall back to the hex default when nothing is
        // saved. CommonUtil.HexToColor converts the string into a Color.
        StatusBar.color = CommonUtil.HexToColor(PlayerPrefs.GetString("SkinColor", "e81123"));
        TitleBar.color = CommonUtil.HexToColor(PlayerPrefs.GetString("SkinColor", "e81123"));

        // The back button only calls CommonUtil.BackPage; this window clears none of its own state
        // here.
        btn_back.AddClickEvent(() =>
        {
            CommonUtil.BackPage();
        });

        // The message strings given here are never read by the handlers. The four handlers differ
        // only in the offset they apply: plus or minus one day, or plus or minus two hours.
        ShiJianAnNiuBanKuai.Find("RiJia").GetComponent<UIMessageButton>().AddClickEvent(RiJiaButtonClike, "btn_BaZiRiJia");
        ShiJianAnNiuBanKuai.Find("RiJian").GetComponent<UIMessageButton>().AddClickEvent(RiJianButtonClike, "btn_BaZiRiJian");
        ShiJianAnNiuBanKuai.Find("ShiJia").GetComponent<UIMessageButton>().AddClickEvent(ShiJiaButtonClike, "btn_BaZiShiJia");
        ShiJianAnNiuBanKuai.Find("ShiJian").GetComponent<UIMessageButton>().AddClickEvent(ShiJianButtonClike, "btn_BaZiShiJian");

        // All three title buttons share ClickZheDie, and the message string passed here is its
        // switch key. These strings must match the case labels exactly.
        PiBaZiBanKuai.transform.Find("Title").GetComponent<UIMessageButton>().AddClickEvent(ClickZheDie, "PiBaZiBanKuai");
        PaiDaYunBanKuai.transform.Find("Title").GetComponent<UIMessageButton>().AddClickEvent(ClickZheDie, "PaiDaYunBanKuai");
        PaiLiuNianBanKuai.transform.Find("Title").GetComponent<UIMessageButton>().AddClickEvent(ClickZheDie, "PaiLiuNianBanKuai");

        // Loads the first chart at once from whatever is stored in
        // UserData.instance.BaZiPaiPanData; the argument is not used.
        BaZiCeSuanShuJu(null);
    }

    /// <summary>
    /// 点击折叠按钮
    /// </summary>
    /// <param name="_Message"></param>
    void ClickZheDie(object _Message)
    {
        // A message that matches no case toggles nothing but still reaches the layout rebuild at
        // the end.
        switch (_Message.ToString())
        {
            case "PiBaZiBanKuai":
                // A true flag means Bottom is showing: hide it and show the down icon. Otherwise
                // show it and the up icon. BResources loads the sprite from "PicCommon" on every
                // click.
                if(PaiBaZiFlag)
                {
                    PaiBaZiFlag = false;

                    PiBaZiBanKuai.transform.Find("Bottom").gameObject.SetActive(false);
                    PiBaZiBanKuai.transform.Find("Title/ZheDie").GetComponent<Image>().sprite = BResources.LoadSprite("PicCommon", "zhedie_down");
                }
                else
                {
                    PaiBaZiFlag = true;

                    PiBaZiBanKuai.transform.Find("Bottom").gameObject.SetActive(true);
                    PiBaZiBanKuai.transform.Find("Title/ZheDie").GetComponent<Image>().sprite = BResources.LoadSprite("PicCommon", "zhedie_up");
                }
                break;
            // Same toggle for the PaiDaYun panel, using its own flag.
            case "PaiDaYunBanKuai":
                if (PaiDaYunFlag)
                {
                    PaiDaYunFlag = false;

                    PaiDaYunBanKuai.transform.Find("Bottom").gameObject.SetActive(false);
                    PaiDaYunBanKuai.transform.Find("Title/ZheDie").GetComponent<Image>().sprite = BResources.LoadSprite("PicCommon", "zhedie_down");
                }
                else
                {
                    PaiDaYunFlag = true;

                    PaiDaYunBanKuai.transform.Find("Bottom").gameObject.SetActive(true);
                    PaiDaYunBanKuai.transform.Find("Title/ZheDie").GetComponent<Image>().sprite = BResources.LoadSprite("PicCommon", "zhedie_up");
                }
                break;
            // Same toggle for the PaiLiuNian panel.
            case "PaiLiuNianBanKuai":
                if (PaiLiuNianFlag)
                {
                    PaiLiuNianFlag = false;

                    PaiLiuNianBanKuai.transform.Find("Bottom").gameObject.SetActive(false);
                    PaiLiuNianBanKuai.transform.Find("Title/ZheDie").GetComponent<Image>().sprite = BResources.LoadSprite("PicCommon", "zhedie_down");
                }
                else
                {
                    PaiLiuNianFlag = true;

                    PaiLiuNianBanKuai.transform.Find("Bottom").gameObject.SetActive(true);
                    PaiLiuNianBanKuai.transform.Find("Title/ZheDie").GetComponent<Image>().sprite = BResources.LoadSprite("PicCommon", "zhedie_up");
                }
                break;
        }
        // Showing or hiding Bottom changes the panel's height. Forcing the rebuild now makes the
        // VerticalLayoutGroup reposition the panels below it in this frame rather than at the next
        // layout pass.
        LayoutRebuilder.ForceRebuildLayoutImmediate(Content.GetComponent<RectTransform>());
    }

    /// <summary>
    /// 渲染八字排盘
    /// </summary>
    void XuanRanBaZiPaiPan(BaZiPaiPanData bzPaiPan)
    {
        //基础数据
        JiChuShuJuBanKuai.transform.Find("name/Text").GetComponent<Text>().text = bzPaiPan.XM;
        // Each field is copied in as text. If a Find path is missing, Find returns null and the
        // GetComponent call throws.
        JiChuShuJuBanKuai.transform.Find("gender/Text").GetComponent<Text>().text = bzPaiPan.XB;
        JiChuShuJuBanKuai.transform.Find("xingzuo/Text").GetComponent<Text>().text = bzPaiPan.XZ;
        JiChuShuJuBanKuai.transform.Find("shengxiao/Text").GetComponent<Text>().text = bzPaiPan.SX;
        // Rich-text tags colour each number red, and {1:00} pads to two digits. For example, GLSJ
        // 1990-5-3 7:08:00 shows as 1990年05月03日 07时08分00秒. ZTYS on the next line uses the same
        // format.
        JiChuShuJuBanKuai.transform.Find("gongli/Text").GetComponent<Text>().text = string.Format("<color=red>{0}</color>年<color=red>{1:00}</color>月<color=red>{2:00}</color>日 <color=red>{3:00}</color>时<color=red>{4:00}</color>分<color=red>{5:00}</color>秒", bzPaiPan.GLSJ.Year, bzPaiPan.GLSJ.Month, bzPaiPan.GLSJ.Day, bzPaiPan.GLSJ.Hour, bzPaiPan.GLSJ.Minute, bzPaiPan.GLSJ.Second);
        JiChuShuJuBanKuai.transform.Find("taiyangshi/Text").GetComponent<Text>().text = string.Format("<color=red>{0}</color>年<color=red>{1:00}</color>月<color=red>{2:00}</color>日 <color=red>{3:00}</color>时<color=red>{4:00}</color>分<color=red>{5:00}</color>秒", bzPaiPan.ZTYS.Year, bzPaiPan.ZTYS.Month, bzPaiPan.ZTYS.Day, bzPaiPan.ZTYS.Hour, bzPaiPan.ZTYS.Minute, bzPaiPan.ZTYS.Second);
        // The month gets a "闰" prefix only when RYZT is true. The hour slot shows SGZ[1], the
        // second character of SGZ, so SGZ must have at least two characters or indexing throws.
        JiChuShuJuBanKuai.transform.Find("nongli/Text").GetComponent<Text>().text = string.Format("<color=red>{0}</color>年<color=red>{1}{2}</color>月<color=red>{3}</color>日<color=red>{4}</color>时", bzPaiPan.NLSJ.NLN, bzPaiPan.NLSJ.RYZT == true ? "闰" : string.Empty, bzPaiPan.NLSJ.NLY, bzPaiPan.NLSJ.NLR, bzPaiPan.MLBZ.SGZ[1]);

        //公历节气
        JiChuShuJuBanKuai.transform.Find("jieqi1").GetComponent<Text>().text = "公历" + bzPaiPan.SSJQ.JQMC + "：";
        // Each jieqi row shows "公历" plus the term name JQMC as its label, and the time string
        // DTSTR_CN as its value. SSJQ fills the first row and XGJQ the second.
        JiChuShuJuBanKuai.transform.Find("jieqi1/Text").GetComponent<Text>().text = bzPaiPan.SSJQ.JJSJ.DTSTR_CN;

        JiChuShuJuBanKuai.transform.Find("jieqi2").GetComponent<Text>().text = "公历" + bzPaiPan.XGJQ.JQMC + "：";
        JiChuShuJuBanKuai.transform.Find("jieqi2/Text").GetComponent<Text>().text = bzPaiPan.XGJQ.JJSJ.DTSTR_CN;

        //大运数据
        JiChuShuJuBanKuai.transform.Find("nipai").GetComponent<Text>().text = "大运" + (bzPaiPan.SNDY.DYSN == 1 ? "顺排" : "逆排") + "：";
        // On the line above, DYSN equal to 1 picks "顺排" and any other value picks "逆排". QYSC's
        // day, hour, minute and second are shown unpadded, e.g. 3天5小时0分钟0秒.
        JiChuShuJuBanKuai.transform.Find("nipai/Text").GetComponent<Text>().text = string.Format("{0}天{1}小时{2}分钟{3}秒", bzPaiPan.SNDY.QYSC.Day, bzPaiPan.SNDY.QYSC.Hour, bzPaiPan.SNDY.QYSC.Minute, bzPaiPan.SNDY.QYSC.Second);
        // QYSJ is shown exactly as received; the jiaoyun row uses JYSJ's DTSTR_CN.
        JiChuShuJuBanKuai.transform.Find("qiyun/Text").GetComponent<Text>().text = bzPaiPan.SNDY.QYSJ;
        JiChuShuJuBanKuai.transform.Find("jiaoyun/Text").GetComponent<Text>().text = bzPaiPan.SNDY.JYSJ.DTSTR_CN;

        //排八字
        PiBaZiBanKuai.transform.Find("Top/ShiShen/Nian").GetComponent<Text>().text = bzPaiPan.SSSJ.N;
        PiBaZiBanKuai.transform.Find("Top/ShiShen/Yue").GetComponent<Text>().text = bzPaiPan.SSSJ.Y;
        PiBaZiBanKuai.transform.Find("Top/ShiShen/Ri").GetComponent<Text>().text = bzPaiPan.SSSJ.R;
        PiBaZiBanKuai.transform.Find("Top/ShiShen/Shi").GetComponent<Text>().text = bzPaiPan.SSSJ.S;

        // This label reads XB from the stored request in UserData, not bzPaiPan.XB. A value of 1
        // gives "乾造" and any other value gives "坤造".
        if (UserData.instance.BaZiPaiPanData.XB == 1)
            PiBaZiBanKuai.transform.Find("Top/QianKun").GetComponent<Text>().text = "乾造";
        else
            PiBaZiBanKuai.transform.Find("Top/QianKun").GetComponent<Text>().text = "坤造";

        // BaZiYanSeSheZhiStr formats each string, and its result goes straight into the Text.
        PiBaZiBanKuai.transform.Find("Top/QianKun/Nian").GetComponent<Text>().text = CommonUtil.BaZiYanSeSheZhiStr(bzPaiPan.MLBZ.NGZ);
        PiBaZiBanKuai.transform.Find("Top/QianKun/Yue").GetComponent<Text>().text = CommonUtil.BaZiYanSeSheZhiStr(bzPaiPan.MLBZ.YGZ);
        PiBaZiBanKuai.transform.Find("Top/QianKun/Ri").GetComponent<Text>().text = CommonUtil.BaZiYanSeSheZhiStr(bzPaiPan.MLBZ.RGZ);
        PiBaZiBanKuai.transform.Find("Top/QianKun/Shi").GetComponent<Text>().text = CommonUtil.BaZiYanSeSheZhiStr(bzPaiPan.MLBZ.SGZ);

        // The Arr variant formats the CGSJ arrays for the same four columns.
        PiBaZiBanKuai.transform.Find("Top/CangGan/Nian").GetComponent<Text>().text = CommonUtil.BaZiYanSeSheZhiArr(bzPaiPan.CGSJ.N);
        PiBaZiBanKuai.transform.Find("Top/CangGan/Yue").GetComponent<Text>().text = CommonUtil.BaZiYanSeSheZhiArr(bzPaiPan.CGSJ.Y);
        PiBaZiBanKuai.transform.Find("Top/CangGan/Ri").GetComponent<Text>().text = CommonUtil.BaZiYanSeSheZhiArr(bzPaiPan.CGSJ.R);
        PiBaZiBanKuai.transform.Find("Top/CangGan/Shi").GetComponent<Text>().text = CommonUtil.BaZiYanSeSheZhiArr(bzPaiPan.CGSJ.S);

        // Each ZhiShen column first hides all its children, then shows and fills the children
        // named "1", "2" and so on, one per entry. An array of 2 shows "1" and "2" and leaves the
        // rest hidden. The column needs a child with each of those names, or Find returns null and
        // the loop throws.
        Transform NY = PiBaZiBanKuai.transform.Find("Bottom/ZhiShen/Nian");
        for (int i = 0; i < NY.childCount; i++)
        {
            NY.GetChild(i).gameObject.SetActive(false);
        }
        for (int i = 0; i < bzPaiPan.ZSSJ.N.Length; i++)
        {
            NY.Find((i + 1).ToString()).gameObject.SetActive(true);
            NY.Find((i + 1).ToString()).GetComponent<Text>().text = bzPaiPan.ZSSJ.N[i];
        }
        // Same hide-then-fill pattern for the Yue column; Ri and Shi below repeat it.
        Transform YY = PiBaZiBanKuai.transform.Find("Bottom/ZhiShen/Yue");
        for (int i = 0; i < YY.childCount; i++)
        {
            YY.GetChild(i).gameObject.SetActive(false);
        }
        for (int i = 0; i < bzPaiPan.ZSSJ.Y.Length; i++)
        {
            YY.Find((i + 1).ToString()).gameObject.SetActive(true);
            YY.Find((i + 1).ToString()).GetComponent<Text>().text = bzPaiPan.ZSSJ.Y[i];
        }
        Transform RY = PiBaZiBanKuai.transform.Find("Bottom/ZhiShen/Ri");
        for (int i = 0; i < RY.childCount; i++)
        {
            RY.GetChild(i).gameObject.SetActive(false);
        }
        for (int i = 0; i < bzPaiPan.ZSSJ.R.Length; i++)
        {
            RY.Find((i + 1).ToString()).gameObject.SetActive(true);
            RY.Find((i + 1).ToString()).GetComponent<Text>().text = bzPaiPan.ZSSJ.R[i];
        }
        Transform SY = PiBaZiBanKuai.transform.Find("Bottom/ZhiShen/Shi");
        for (int i = 0; i < SY.childCount; i++)
        {
            SY.GetChild(i).gameObject.SetActive(false);
        }
        for (int i = 0; i < bzPaiPan.ZSSJ.S.Length; i++)
        {
            SY.Find((i + 1).ToString()).gameObject.SetActive(true);
            SY.Find((i + 1).ToString()).GetComponent<Text>().text = bzPaiPan.ZSSJ.S[i];
        }

        // NYSJ, DSSJ and KWSJ fill one Text per column directly, with no formatting.
        PiBaZiBanKuai.transform.Find("Bottom/ShiShen/Nian").GetComponent<Text>().text = bzPaiPan.NYSJ.N;
        PiBaZiBanKuai.transform.Find("Bottom/ShiShen/Yue").GetComponent<Text>().text = bzPaiPan.NYSJ.Y;
        PiBaZiBanKuai.transform.Find("Bottom/ShiShen/Ri").GetComponent<Text>().text = bzPaiPan.NYSJ.R;
        PiBaZiBanKuai.transform.Find("Bottom/ShiShen/Shi").GetComponent<Text>().text = bzPaiPan.NYSJ.S;

        PiBaZiBanKuai.transform.Find("Bottom/DiShi/Nian").GetComponent<Text>().text = bzPaiPan.DSSJ.N;
        PiBaZiBanKuai.transform.Find("Bottom/DiShi/Yue").GetComponent<Text>().text = bzPaiPan.DSSJ.Y;
        PiBaZiBanKuai.transform.Find("Bottom/DiShi/Ri").GetComponent<Text>().text = bzPaiPan.DSSJ.R;
        PiBaZiBanKuai.transform.Find("Bottom/DiShi/Shi").GetComponent<Text>().text = bzPaiPan.DSSJ.S;

        PiBaZiBanKuai.transform.Find("Bottom/KongWang/Nian").GetComponent<Text>().text = bzPaiPan.KWSJ.N;
        PiBaZiBanKuai.transform.Find("Bottom/KongWang/Yue").GetComponent<Text>().text = bzPaiPan.KWSJ.Y;
        PiBaZiBanKuai.transform.Find("Bottom/KongWang/Ri").GetComponent<Text>().text = bzPaiPan.KWSJ.R;
        PiBaZiBanKuai.transform.Find("Bottom/KongWang/Shi").GetComponent<Text>().text = bzPaiPan.KWSJ.S;

        // TaiYuan and MingGong show the GZ string followed by the NY string in square brackets,
        // for example TYGZ[TYNY].
        PiBaZiBanKuai.transform.Find("Bottom/TaiYuan/Text").GetComponent<Text>().text = bzPaiPan.TYSJ.TYGZ + "[" + bzPaiPan.TYSJ.TYNY + "]";
        PiBaZiBanKuai.transform.Find("Bottom/MingGong/Text").GetComponent<Text>().text = bzPaiPan.MGSJ.MGGZ + "[" + bzPaiPan.MGSJ.MGNY + "]";

        //排大运
        for (int i = 0; i < PaiDaYunBanKuai.transform.Find("Top/Info").childCount; i++)
        {
            // GameObject.Destroy takes effect at the end of the frame, so childCount does not
            // shrink during the loop and every old row is removed. Until then, the old rows still
            // sit before the new ones.
            GameObject.Destroy(PaiDaYunBanKuai.transform.Find("Top/Info").GetChild(i).gameObject);
        }
        for (int i = 0; i < PaiDaYunBanKuai.transform.Find("Bottom/Info").childCount; i++)
        {
            GameObject.Destroy(PaiDaYunBanKuai.transform.Find("Bottom/Info").GetChild(i).gameObject);
        }

        // For each SNDY entry, one top row and one bottom row are cloned in the same order. Child
        // j of Top/Info and child j of Bottom/Info therefore describe the same entry, and the
        // click handlers rely on that pairing.
        for (int i = 0; i < bzPaiPan.SNDY.SNDY.Count; i++)
        {
            // Declared inside the loop, so each click lambda captures its own entry rather than
            // the last one.
            var Data = bzPaiPan.SNDY.SNDY[i];

            //上面
            var TopItem = GameObject.Instantiate(PaiDaYunBanKuai.transform.Find("Top/item"));
            // The template is cloned and activated, then parented with worldPositionStays false so
            // it keeps the template's local layout values under Info.
            TopItem.gameObject.SetActive(true);
            TopItem.SetParent(PaiDaYunBanKuai.transform.Find("Top/Info").transform, false);

            TopItem.Find("nian1").GetComponent<Text>().text = Data.KSQY.Year.ToString();
            // Month and day are zero-padded and joined: month 3, day 9 gives "0309".
            TopItem.Find("yueri1").GetComponent<Text>().text = string.Format("{0:00}{1:00}", Data.KSQY.Month, Data.KSQY.Day);
            TopItem.Find("ganzhi").GetComponent<Text>().text = CommonUtil.BaZiYanSeSheZhiStr(Data.SNGZ);
            TopItem.Find("nian2").GetComponent<Text>().text = Data.JSQY.Year.ToString();
            TopItem.Find("yueri2").GetComponent<Text>().text = string.Format("{0:00}{1:00}", Data.JSQY.Month, Data.JSQY.Day);

            //下面
            var BottomItem = GameObject.Instantiate(PaiDaYunBanKuai.transform.Find("Bottom/item"));
            BottomItem.gameObject.SetActive(true);
            BottomItem.SetParent(PaiDaYunBanKuai.transform.Find("Bottom/Info").transform, false);

            BottomItem.Find("zhishen").GetComponent<Text>().text = Data.SNSS;
            BottomItem.Find("dishi").GetComponent<Text>().text = Data.SNDS;

            // Tints the row whose range contains the current year. The end year is excluded, so
            // KSQY.Year 2015 and JSQY.Year 2025 match the years 2015 to 2024.
            if (Data.KSQY.Year <= DateTime.Now.Year && Data.JSQY.Year > DateTime.Now.Year)
            {
                TopItem.GetComponent<RawImage>().color = new Color32(231, 184, 47, 46);
                BottomItem.GetComponent<RawImage>().color = new Color32(231, 184, 47, 46);
            }

            // Looked up once per row and captured by both click handlers below.
            Scrollbar ScrollbarTram = this.Transform.Find("ScrollView/Viewport/Scrollbar").GetComponent<Scrollbar>();

            //上面点击切换
            TopItem.GetComponent<UIMessageButton>().AddClickEvent((result) => {
                // The row index comes from the message passed to AddClickEvent (the trailing i),
                // not from capturing i. A for-loop variable is shared across iterations, so a
                // captured i would read its final value.
                int index = (int)result;
                // Tints the clicked pair and resets every other pair to opaque white. This also
                // clears the current-year tint set when the rows were built.
                for (int j = 0; j < PaiDaYunBanKuai.transform.Find("Top/Info").childCount; j++)
                {
                    if (j == index)
                    {
                        PaiDaYunBanKuai.transform.Find("Top/Info").GetChild(j).GetComponent<RawImage>().color = new Color32(231, 184, 47, 46);
                        PaiDaYunBanKuai.transform.Find("Bottom/Info").GetChild(j).GetComponent<RawImage>().color = new Color32(231, 184, 47, 46);
                    }
                    else
                    {
                        PaiDaYunBanKuai.transform.Find("Top/Info").GetChild(j).GetComponent<RawImage>().color = new Color32(255, 255, 255, 255);
                        PaiDaYunBanKuai.transform.Find("Bottom/Info").GetChild(j).GetComponent<RawImage>().color = new Color32(255, 255, 255, 255);
                    }
                }

                // The getter sets the scrollbar to 1 before returning, so the scroll jumps to 1
                // and then eases to 0 over 0.5 seconds with InElastic. The call below then loads
                // the PaiLiuNian range for this entry.
                DOTween.To(() => ScrollbarTram.value = 1, (v) => ScrollbarTram.value = v, 0, 0.5f).SetEase(Ease.InElastic);

                //获取流年数据
                HuoQuLiuNianShuJu(Data.KSQY.Year, Data.KSQY.Month, Data.KSQY.Day, Data.KSQY.Hour, Data.KSQY.Minute, Data.KSQY.Second, Data.JSQY.Year, bzPaiPan.MLBZ.RGZ[0].ToString(), bzPaiPan.GLSJ.Year);

            }, i);

            //下面点击切换
            BottomItem.GetComponent<UIMessageButton>().AddClickEvent((result) => {
                // Same as the top-row handler, so clicking either half of a pair selects it and
                // loads its range.
                int index = (int)result;
                for (int j = 0; j < PaiDaYunBanKuai.transform.Find("Bottom/Info").childCount; j++)
                {
                    if (j == index)
                    {
                        PaiDaYunBanKuai.transform.Find("Top/Info").GetChild(j).GetComponent<RawImage>().color = new Color32(231, 184, 47, 46);
                        PaiDaYunBanKuai.transform.Find("Bottom/Info").GetChild(j).GetComponent<RawImage>().color = new Color32(231, 184, 47, 46);
                    }
                    else
                    {
                        PaiDaYunBanKuai.transform.Find("Top/Info").GetChild(j).GetComponent<RawImage>().color = new Color32(255, 255, 255, 255);
                        PaiDaYunBanKuai.transform.Find("Bottom/Info").GetChild(j).GetComponent<RawImage>().color = new Color32(255, 255, 255, 255);
                    }
                }

                DOTween.To(() => ScrollbarTram.value = 1, (v) => ScrollbarTram.value = v, 0, 0.5f).SetEase(Ease.InElastic);

                //获取流年数据
                HuoQuLiuNianShuJu(Data.KSQY.Year, Data.KSQY.Month, Data.KSQY.Day, Data.KSQY.Hour, Data.KSQY.Minute, Data.KSQY.Second, Data.JSQY.Year, bzPaiPan.MLBZ.RGZ[0].ToString(), bzPaiPan.GLSJ.Year);

            }, i);
        }

        //排流年
        DANG_QIAN_KAI_SHI_NIAN = 0;
        // Clearing both cached years means the next row click always sends a request, even for a
        // range that was loaded before this re-render.
        DANG_QIAN_JIE_SHU_NIAN = 0;
        for (int i = 0; i < PaiLiuNianBanKuai.transform.Find("Top/Viewport/Content").childCount; i++)
        {
            // Deferred destroy, as with the PaiDaYun lists, so the loop removes every old row.
            GameObject.Destroy(PaiLiuNianBanKuai.transform.Find("Top/Viewport/Content").GetChild(i).gameObject);
        }
        for (int i = 0; i < PaiLiuNianBanKuai.transform.Find("Bottom/Viewport/Content").childCount; i++)
        {
            GameObject.Destroy(PaiLiuNianBanKuai.transform.Find("Bottom/Viewport/Content").GetChild(i).gameObject);
        }

        // The first PaiLiuNian rows come from LNDY in this reply. Later row clicks replace them
        // through HandleLiuNianShuJu.
        for (int i = 0; i < bzPaiPan.LNDY.Count; i++)
        {
            var Data = bzPaiPan.LNDY[i];

            //上面
            var TopItem = GameObject.Instantiate(PaiLiuNianBanKuai.transform.Find("Top/Viewport/item"));
            TopItem.gameObject.SetActive(true);
            TopItem.SetParent(PaiLiuNianBanKuai.transform.Find("Top/Viewport/Content").transform, false);

            TopItem.Find("nian").GetComponent<Text>().text = Data.LNSJ.Year.ToString();
            TopItem.Find("ganzhi").GetComponent<Text>().text = CommonUtil.BaZiYanSeSheZhiStr(Data.LNGZ);
            // The age label's width depends on how many characters LNNL has: 9 or 45 gives 40, and
            // 100 gives 50. A negative such as -10 also has three characters and gets 50.
            if (Data.LNNL.ToString().Length < 3)
            {
                TopItem.Find("nianling").GetComponent<RectTransform>().sizeDelta = new Vector2(40, 70);
            }
            else
            {
                TopItem.Find("nianling").GetComponent<RectTransform>().sizeDelta = new Vector2(50, 70);
            }
            TopItem.Find("nianling").GetComponent<Text>().text = Data.LNNL.ToString() + "岁";

            //下面
            var BottomItem = GameObject.Instantiate(PaiLiuNianBanKuai.transform.Find("Bottom/Viewport/item"));
            BottomItem.gameObject.SetActive(true);
            BottomItem.SetParent(PaiLiuNianBanKuai.transform.Find("Bottom/Viewport/Content").transform, false);

            BottomItem.Find("zhishen").GetComponent<Text>().text = Data.LNSS;
            BottomItem.Find("dishi").GetComponent<Text>().text = Data.LNDS;

            // Only the row whose LNSJ.Year equals the current year is tinted.
            if (Data.LNSJ.Year == DateTime.Now.Year)
            {
                TopItem.GetComponent<RawImage>().color = new Color32(231, 184, 47, 46);
                BottomItem.GetComponent<RawImage>().color = new Color32(231, 184, 47, 46);
            }

            //上面
            TopItem.GetComponent<UIMessageButton>().AddClickEvent((result) => {
                // These handlers only move the highlight between paired rows; unlike PaiDaYun
                // rows, they send no request and do not scroll.
                int index = (int)result;
                for (int j = 0; j < PaiLiuNianBanKuai.transform.Find("Top/Viewport/Content").childCount; j++)
                {
                    if (j == index)
                    {
                        PaiLiuNianBanKuai.transform.Find("Top/Viewport/Content").GetChild(j).GetComponent<RawImage>().color = new Color32(231, 184, 47, 46);
                        PaiLiuNianBanKuai.transform.Find("Bottom/Viewport/Content").GetChild(j).GetComponent<RawImage>().color = new Color32(231, 184, 47, 46);
                    }
                    else
                    {
                        PaiLiuNianBanKuai.transform.Find("Top/Viewport/Content").GetChild(j).GetComponent<RawImage>().color = new Color32(255, 255, 255, 255);
                        PaiLiuNianBanKuai.transform.Find("Bottom/Viewport/Content").GetChild(j).GetComponent<RawImage>().color = new Color32(255, 255, 255, 255);
                    }
                }
            }, i);

            //下面
            BottomItem.GetComponent<UIMessageButton>().AddClickEvent((result) => {
                int index = (int)result;
                for (int j = 0; j < PaiLiuNianBanKuai.transform.Find("Bottom/Viewport/Content").childCount; j++)
                {
                    if (j == index)
                    {
                        PaiLiuNianBanKuai.transform.Find("Top/Viewport/Content").GetChild(j).GetComponent<RawImage>().color = new Color32(231, 184, 47, 46);
                        PaiLiuNianBanKuai.transform.Find("Bottom/Viewport/Content").GetChild(j).GetComponent<RawImage>().color = new Color32(231, 184, 47, 46);
                    }
                    else
                    {
                        PaiLiuNianBanKuai.transform.Find("Top/Viewport/Content").GetChild(j).GetComponent<RawImage>().color = new Color32(255, 255, 255, 255);
                        PaiLiuNianBanKuai.transform.Find("Bottom/Viewport/Content").GetChild(j).GetComponent<RawImage>().color = new Color32(255, 255, 255, 255);
                    }
                }
            }, i);
        }
    }

    /// <summary>
    /// 加一日点击按钮事件
    /// </summary>
    /// <param name="_Message"></param>
    private void RiJiaButtonClike(object _Message)
    {
        // Builds a "y-M-d H:m:s" string from CSRQ and parses it with Convert.ToDateTime, which
        // follows the current culture. It throws FormatException if CSRQ does not form a valid
        // date.
        DateTime date = Convert.ToDateTime(string.Format("{0}-{1}-{2} {3}:{4}:{5}", UserData.instance.BaZiPaiPanData.CSRQ.Year, UserData.instance.BaZiPaiPanData.CSRQ.Month, UserData.instance.BaZiPaiPanData.CSRQ.Day, UserData.instance.BaZiPaiPanData.CSRQ.Hour, UserData.instance.BaZiPaiPanData.CSRQ.Minute, UserData.instance.BaZiPaiPanData.CSRQ.Second));
        // AddDays rolls over month and year ends: 2000-2-28 22:00 becomes 2000-2-29 22:00, and
        // 1999-12-31 becomes 2000-1-1.
        date = date.AddDays(1);

        // A new DateTimeEntity replaces CSRQ, and BaZiCeSuanShuJu reads these fields for the next
        // request.
        UserData.instance.BaZiPaiPanData.CSRQ = new DateTimeEntity()
        {
            Year = date.Year,
            Month = date.Month,
            Day = date.Day,
            Hour = date.Hour,
            Minute = date.Minute,
            Second = date.Second,
        };

        // IsXBZ is cleared before every step, so each stepped request sends false for isxbz.
        UserData.instance.BaZiPaiPanData.IsXBZ = false;

        // Requests the chart again; the reply rebuilds every panel and resets the PaiLiuNian
        // cache.
        BaZiCeSuanShuJu(null);
    }

    /// <summary>
    /// 减一日点击按钮事件
    /// </summary>
    /// <param name="_Message"></param>
    private void RiJianButtonClike(object _Message)
    {
        DateTime date = Convert.ToDateTime(string.Format("{0}-{1}-{2} {3}:{4}:{5}", UserData.instance.BaZiPaiPanData.CSRQ.Year, UserData.instance.BaZiPaiPanData.CSRQ.Month, UserData.instance.BaZiPaiPanData.CSRQ.Day, UserData.instance.BaZiPaiPanData.CSRQ.Hour, UserData.instance.BaZiPaiPanData.CSRQ.Minute, UserData.instance.BaZiPaiPanData.CSRQ.Second));
        // Steps back one day, e.g. 2000-3-1 becomes 2000-2-29.
        date = date.AddDays(-1);

        UserData.instance.BaZiPaiPanData.CSRQ = new DateTimeEntity()
        {
            Year = date.Year,
            Month = date.Month,
            Day = date.Day,
            Hour = date.Hour,
            Minute = date.Minute,
            Second = date.Second,
        };

        UserData.instance.BaZiPaiPanData.IsXBZ = false;

        BaZiCeSuanShuJu(null);
    }

    /// <summary>
    /// 加一时辰点击按钮事件
    /// </summary>
    /// <param name="_Message"></param>
    private void ShiJiaButtonClike(object _Message)
    {
        DateTime date = Convert.ToDateTime(string.Format("{0}-{1}-{2} {3}:{4}:{5}", UserData.instance.BaZiPaiPanData.CSRQ.Year, UserData.instance.BaZiPaiPanData.CSRQ.Month, UserData.instance.BaZiPaiPanData.CSRQ.Day, UserData.instance.BaZiPaiPanData.CSRQ.Hour, UserData.instance.BaZiPaiPanData.CSRQ.Minute, UserData.instance.BaZiPaiPanData.CSRQ.Second));
        // One step is two hours: 23:30 becomes 01:30 the next day, and the date rolls over as
        // needed.
        date = date.AddHours(2);

        UserData.instance.BaZiPaiPanData.CSRQ = new DateTimeEntity()
        {
            Year = date.Year,
            Month = date.Month,
            Day = date.Day,
            Hour = date.Hour,
            Minute = date.Minute,
            Second = date.Second,
        };

        UserData.instance.BaZiPaiPanData.IsXBZ = false;

        BaZiCeSuanShuJu(null);
    }

    /// <summary>
    /// 减一时辰点击按钮事件
    /// </summary>
    /// <param name="_Message"></param>
    private void ShiJianButtonClike(object _Message)
    {
        DateTime date = Convert.ToDateTime(string.Format("{0}-{1}-{2} {3}:{4}:{5}", UserData.instance.BaZiPaiPanData.CSRQ.Year, UserData.instance.BaZiPaiPanData.CSRQ.Month, UserData.instance.BaZiPaiPanData.CSRQ.Day, UserData.instance.BaZiPaiPanData.CSRQ.Hour, UserData.instance.BaZiPaiPanData.CSRQ.Minute, UserData.instance.BaZiPaiPanData.CSRQ.Second));
        // Steps back two hours: 00:30 becomes 22:30 the previous day.
        date = date.AddHours(-2);

        UserData.instance.BaZiPaiPanData.CSRQ = new DateTimeEntity()
        {
            Year = date.Year,
            Month = date.Month,
            Day = date.Day,
            Hour = date.Hour,
            Minute = date.Minute,
            Second = date.Second,
        };

        UserData.instance.BaZiPaiPanData.IsXBZ = false;

        BaZiCeSuanShuJu(null);
    }

    /// <summary>
    /// 获取八字数据
    /// </summary>
    public static void BaZiCeSuanShuJu(object _Message)
    {
        //排八字请求
        MonoSingleton<HttpHelper>.instance.RequestPost("bz/GetBaZiPaiPan", string.Format("uid={0}&year={1}&month={2}&day={3}&hour={4}&minute={5}&second={6}&srlx={7}&isrun={8}&jd={9}&wd={10}&xb={11}&xm={12}&isxbz={13}",
            UserData.instance.UserId,
            UserData.instance.BaZiPaiPanData.CSRQ.Year,
            UserData.instance.BaZiPaiPanData.CSRQ.Month,
            UserData.instance.BaZiPaiPanData.CSRQ.Day,
            UserData.instance.BaZiPaiPanData.CSRQ.Hour,
            UserData.instance.BaZiPaiPanData.CSRQ.Minute,
            UserData.instance.BaZiPaiPanData.CSRQ.Second,
            UserData.instance.BaZiPaiPanData.SRLX,
            UserData.instance.BaZiPaiPanData.IsRun,
            UserData.instance.BaZiPaiPanData.JD,
            UserData.instance.BaZiPaiPanData.WD,
            UserData.instance.BaZiPaiPanData.XB,
            Uri.EscapeDataString(UserData.instance.BaZiPaiPanData.XM),
            UserData.instance.BaZiPaiPanData.IsXBZ),
        null);
    }

    /// <summary>
    /// 排八字，返回结果
    /// </summary>
    /// <param name="data"></param>
    public void HandleBaZiPaiPan(ApiResult data)
    {
        // Only ReturnCode 0 renders. Any other code shows ReturnMessage as a toast and leaves the
        // panels as they were.
        long ReturnCode = data.ReturnCode;
        switch (ReturnCode)
        {
            case 0:
                // ReturnData must be JSON that LitJson can map onto BaZiPaiPanData.
                BaZiPaiPanData entity = JsonMapper.ToObject<BaZiPaiPanData>(data.ReturnData);

                //渲染基础排盘
                XuanRanBaZiPaiPan(entity);
                
                break;
            default:
                // Panels keep the previous chart when a step request fails, while CSRQ already
                // holds the stepped time.
                CommonUtil.Toast(data.ReturnMessage);
                break;
        }
    }

    /// <summary>
    /// 获取流年数据
    /// </summary>
    void HuoQuLiuNianShuJu(int Y, int M, int D, int H, int m, int s, int jsn, string rg, int srn)
    {
        // Skips the request when Y and jsn equal the range last loaded. Example: with 2010 to 2020
        // loaded, clicking that row again returns here. The cache is set only when a reply
        // arrives, so a second click sent before then posts again. The skip also works only if the
        // reply's KSLN and JSLN match the Y and jsn that were sent. Otherwise the start time, end
        // year, rg and srn are posted with no callback.
        if (DANG_QIAN_KAI_SHI_NIAN == Y && DANG_QIAN_JIE_SHU_NIAN == jsn)
        {
            return;
        }
        else
        {
            //获取大运数据
            MonoSingleton<HttpHelper>.instance.RequestPost("bz/GetLiuNianDaYun", string.Format("year={0}&month={1}&day={2}&hour={3}&minute={4}&second={5}&jsn={6}&rg={7}&srn={8}", Y, M, D, H, m, s, jsn, rg, srn), null);
        }
    }

    /// <summary>
    /// 获取流年数据，返回结果
    /// </summary>
    /// <param name="data"></param>
    public void HandleLiuNianShuJu(ApiResult data)
    {
        long ReturnCode = data.ReturnCode;
        switch (ReturnCode)
        {
            case 0:
                // The existing rows are rebuilt only after ReturnCode 0; a failed reply leaves
                // them in place.
                LiuNianShuJu entity = JsonMapper.ToObject<LiuNianShuJu>(data.ReturnData);

                // Cached here, not when the request is sent, so HuoQuLiuNianShuJu skips only a
                // range that has actually arrived.
                DANG_QIAN_KAI_SHI_NIAN = entity.KSLN;
                DANG_QIAN_JIE_SHU_NIAN = entity.JSLN;

                // Deferred destroy, as in XuanRanBaZiPaiPan, so every old row is removed before
                // the new rows take their place.
                for (int i = 0; i < PaiLiuNianBanKuai.transform.Find("Top/Viewport/Content").childCount; i++)
                {
                    GameObject.Destroy(PaiLiuNianBanKuai.transform.Find("Top/Viewport/Content").GetChild(i).gameObject);
                }
                for (int i = 0; i < PaiLiuNianBanKuai.transform.Find("Bottom/Viewport/Content").childCount; i++)
                {
                    GameObject.Destroy(PaiLiuNianBanKuai.transform.Find("Bottom/Viewport/Content").GetChild(i).gameObject);
                }

                // Rebuilds the rows from entity.SNDY the same way XuanRanBaZiPaiPan builds them
                // from LNDY: age-label width, current-year tint and paired click highlighting.
                for (int i = 0; i < entity.SNDY.Count; i++)
                {
                    var Data = entity.SNDY[i];

                    //上面
                    var TopItem = GameObject.Instantiate(PaiLiuNianBanKuai.transform.Find("Top/Viewport/item"));
                    TopItem.gameObject.SetActive(true);
                    TopItem.SetParent(PaiLiuNianBanKuai.transform.Find("Top/Viewport/Content").transform, false);

                    TopItem.Find("nian").GetComponent<Text>().text = Data.LNSJ.Year.ToString();
                    TopItem.Find("ganzhi").GetComponent<Text>().text = CommonUtil.BaZiYanSeSheZhiStr(Data.LNGZ);
                    // Same width rule as the first build: fewer than three characters gives 40,
                    // otherwise 50.
                    if (Data.LNNL.ToString().Length < 3)
                    {
                        TopItem.Find("nianling").GetComponent<RectTransform>().sizeDelta = new Vector2(40, 70);
                    }
                    else
                    {
                        TopItem.Find("nianling").GetComponent<RectTransform>().sizeDelta = new Vector2(50, 70);
                    }
                    TopItem.Find("nianling").GetComponent<Text>().text = Data.LNNL.ToString() + "岁";
                    
                    //下面
                    var BottomItem = GameObject.Instantiate(PaiLiuNianBanKuai.transform.Find("Bottom/Viewport/item"));
                    BottomItem.gameObject.SetActive(true);
                    BottomItem.SetParent(PaiLiuNianBanKuai.transform.Find("Bottom/Viewport/Content").transform, false);

                    BottomItem.Find("zhishen").GetComponent<Text>().text = Data.LNSS;
                    BottomItem.Find("dishi").GetComponent<Text>().text = Data.LNDS;

                    // The current-year tint is applied again on each rebuild.
                    if (Data.LNSJ.Year == DateTime.Now.Year)
                    {
                        TopItem.GetComponent<RawImage>().color = new Color32(231, 184, 47, 46);
                        BottomItem.GetComponent<RawImage>().color = new Color32(231, 184, 47, 46);
                    }

                    //上面
                    TopItem.GetComponent<UIMessageButton>().AddClickEvent((result) => {
                        // The index comes from the message i passed to AddClickEvent and picks
                        // child j in both the Top and Bottom contents, so the two lists must stay
                        // the same length.
                        int index = (int)result;
                        for (int j = 0; j < PaiLiuNianBanKuai.transform.Find("Top/Viewport/Content").childCount; j++)
                        {
                            if (j == index)
                            {
                                PaiLiuNianBanKuai.transform.Find("Top/Viewport/Content").GetChild(j).GetComponent<RawImage>().color = new Color32(231, 184, 47, 46);
                                PaiLiuNianBanKuai.transform.Find("Bottom/Viewport/Content").GetChild(j).GetComponent<RawImage>().color = new Color32(231, 184, 47, 46);
                            }
                            else
                            {
                                PaiLiuNianBanKuai.transform.Find("Top/Viewport/Content").GetChild(j).GetComponent<RawImage>().color = new Color32(255, 255, 255, 255);
                                PaiLiuNianBanKuai.transform.Find("Bottom/Viewport/Content").GetChild(j).GetComponent<RawImage>().color = new Color32(255, 255, 255, 255);
                            }
                        }
                    }, i);

                    //下面
                    BottomItem.GetComponent<UIMessageButton>().AddClickEvent((result) => {
                        int index = (int)result;
                        for (int j = 0; j < PaiLiuNianBanKuai.transform.Find("Bottom/Viewport/Content").childCount; j++)
                        {
                            if (j == index)
                            {
                                PaiLiuNianBanKuai.transform.Find("Top/Viewport/Content").GetChild(j).GetComponent<RawImage>().color = new Color32(231, 184, 47, 46);
                                PaiLiuNianBanKuai.transform.Find("Bottom/Viewport/Content").GetChild(j).GetComponent<RawImage>().color = new Color32(231, 184, 47, 46);
                            }
                            else
                            {
                                PaiLiuNianBanKuai.transform.Find("Top/Viewport/Content").GetChild(j).GetComponent<RawImage>().color = new Color32(255, 255, 255, 255);
                                PaiLiuNianBanKuai.transform.Find("Bottom/Viewport/Content").GetChild(j).GetComponent<RawImage>().color = new Color32(255, 255, 255, 255);
                            }
                        }
                    }, i);
                }

                break;
            default:
                CommonUtil.Toast(data.ReturnMessage);
                break;
        }
    }

    /// <summary>
    /// Destroy, Close and Update only call the base implementation; none of them resets _thisPage,
    /// the flags or the cached years.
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
