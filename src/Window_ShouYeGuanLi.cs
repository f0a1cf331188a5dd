/*
 * Builds a settings page that lists three groups of entries. Each entry has a switch image whose
 * state is stored in PlayerPrefs under its own integer key. Init tints the bars from the stored
 * skin color, loads the two switch textures `guan` and `kai`, and paints every switch from its
 * stored value. It then registers one shared handler, ClickListener, on every button, passing a
 * string message that names the button. ClickListener switches on that message: a group header
 * button hides or shows its group and rebuilds the layout, while an entry button flips its
 * PlayerPrefs value between 0 and 1 and repaints its image. Switch state lives only in
 * PlayerPrefs, while the three group-visibility flags live only in this instance.
 */
using System;
using BDFramework.UI;
using BDFramework;
using BDFramework.ResourceMgr;
using DG.Tweening;
using LitJson;
using UnityEngine;
using UnityEngine.UI;
using ResourceMgr = BDFramework.ResourceMgr;

/// <summary>
/// Ties this class to its WindowsID entry and to the path string the UI attribute carries.
/// </summary>
[UI((int)WindowsID.Window_ShouYeGuanLi, (@"Windows/ShouYeGuanLi"))]
public class Window_ShouYeGuanLi : AWindow
{
    /// <summary>
    /// Init recolors both bars from the same stored skin color.
    /// </summary>
    [TransformPath("StatusBar")]
    public RawImage StatusBar;
    [TransformPath("TitleBar")]
    public RawImage TitleBar;
    /// <summary>
    /// Back button; its click goes straight to CommonUtil.BackPage.
    /// </summary>
    [TransformPath("TitleBar/back")]
    public UIMessageButton btn_back;

    /// <summary>
    /// Parent layout of all three groups. ClickListener rebuilds its RectTransform after a group is
    /// shown or hidden, so the groups below move at once.
    /// </summary>
    [TransformPath("ScrollView/Viewport/Content")]
    public VerticalLayoutGroup content;

    /// <summary>
    /// Header button of the first group; its message "changyong_zhedie" toggles changyong_type and
    /// swaps the texture of its own child named RawImage.
    /// </summary>
    [TransformPath("ScrollView/Viewport/Content/changyong/group/zhedie")]
    public UIMessageButton changyong_zhedie;
    /// <summary>
    /// Container for the first group's entries; deactivating it hides all five entry buttons at
    /// once.
    /// </summary>
    [TransformPath("ScrollView/Viewport/Content/changyong/type")]
    public VerticalLayoutGroup changyong_type;
    /// <summary>
    /// Each entry button below sends its own lowercase name as its message. ClickListener maps that
    /// name to a PlayerPrefs key in mixed case, for example "xingzuo" to "XingZuo".
    /// </summary>
    [TransformPath("ScrollView/Viewport/Content/changyong/type/xingzuo")]
    public UIMessageButton xingzuo;
    [TransformPath("ScrollView/Viewport/Content/changyong/type/shengxiao")]
    public UIMessageButton shengxiao;
    [TransformPath("ScrollView/Viewport/Content/changyong/type/qifutai")]
    public UIMessageButton qifutai;
    [TransformPath("ScrollView/Viewport/Content/changyong/type/lingqian")]
    public UIMessageButton lingqian;
    [TransformPath("ScrollView/Viewport/Content/changyong/type/huangli")]
    public UIMessageButton huangli;

    /// <summary>
    /// Second group header, handled like changyong_zhedie but with paipan_type and paipan_flag.
    /// </summary>
    [TransformPath("ScrollView/Viewport/Content/paipan/group/zhedie")]
    public UIMessageButton paipan_zhedie;
    [TransformPath("ScrollView/Viewport/Content/paipan/type")]
    public VerticalLayoutGroup paipan_type;
    [TransformPath("ScrollView/Viewport/Content/paipan/type/bazipaipan")]
    public UIMessageButton bazipaipan;
    [TransformPath("ScrollView/Viewport/Content/paipan/type/liuyaopaipan")]
    public UIMessageButton liuyaopaipan;
    [TransformPath("ScrollView/Viewport/Content/paipan/type/meihuayishu")]
    public UIMessageButton meihuayishu;
    [TransformPath("ScrollView/Viewport/Content/paipan/type/liurenpaipan")]
    public UIMessageButton liurenpaipan;
    [TransformPath("ScrollView/Viewport/Content/paipan/type/qimendunjia")]
    public UIMessageButton qimendunjia;
    [TransformPath("ScrollView/Viewport/Content/paipan/type/ziweidoushu")]
    public UIMessageButton ziweidoushu;
    [TransformPath("ScrollView/Viewport/Content/paipan/type/bazizuhe")]
    public UIMessageButton bazizuhe;
    [TransformPath("ScrollView/Viewport/Content/paipan/type/yipanduopai")]
    public UIMessageButton yipanduopai;

    /// <summary>
    /// Third group header, same pattern with minsu_type and minsu_flag.
    /// </summary>
    [TransformPath("ScrollView/Viewport/Content/minsu/group/zhedie")]
    public UIMessageButton minsu_zhedie;
    [TransformPath("ScrollView/Viewport/Content/minsu/type")]
    public VerticalLayoutGroup minsu_type;
    [TransformPath("ScrollView/Viewport/Content/minsu/type/caixiluopan")]
    public UIMessageButton caixiluopan;
    [TransformPath("ScrollView/Viewport/Content/minsu/type/chenggucesuan")]
    public UIMessageButton chenggucesuan;
    [TransformPath("ScrollView/Viewport/Content/minsu/type/shengnannv")]
    public UIMessageButton shengnannv;
    [TransformPath("ScrollView/Viewport/Content/minsu/type/bazihehun")]
    public UIMessageButton bazihehun;
    [TransformPath("ScrollView/Viewport/Content/minsu/type/haomacesuan")]
    public UIMessageButton haomacesuan;
    [TransformPath("ScrollView/Viewport/Content/minsu/type/xiangshufenxi")]
    public UIMessageButton xiangshufenxi;
    [TransformPath("ScrollView/Viewport/Content/minsu/type/rigui")]
    public UIMessageButton rigui;
    /// <summary>
    /// The field and its message are named xingxiu, while the hierarchy node is 28xingxiu and the
    /// PlayerPrefs key is XingXiu; all three must stay in step when any of them is renamed.
    /// </summary>
    [TransformPath("ScrollView/Viewport/Content/minsu/type/28xingxiu")]
    public UIMessageButton xingxiu;
    [TransformPath("ScrollView/Viewport/Content/minsu/type/bazhaifengshui")]
    public UIMessageButton bazhaifengshui;
    [TransformPath("ScrollView/Viewport/Content/minsu/type/xuankongfengshui")]
    public UIMessageButton xuankongfengshui;

    /// <summary>
    /// Switch images, one per entry, each a child named kaiguan under its entry button; Init and
    /// ClickListener only ever assign `guan` or `kai` to them.
    /// </summary>
    [TransformPath("ScrollView/Viewport/Content/changyong/type/xingzuo/kaiguan")]
    public RawImage xingzuo_kaiguan;
    [TransformPath("ScrollView/Viewport/Content/changyong/type/shengxiao/kaiguan")]
    public RawImage shengxiao_kaiguan;
    [TransformPath("ScrollView/Viewport/Content/changyong/type/qifutai/kaiguan")]
    public RawImage qifutai_kaiguan;
    [TransformPath("ScrollView/Viewport/Content/changyong/type/lingqian/kaiguan")]
    public RawImage lingqian_kaiguan;
    [TransformPath("ScrollView/Viewport/Content/changyong/type/huangli/kaiguan")]
    public RawImage huangli_kaiguan;

    [TransformPath("ScrollView/Viewport/Content/paipan/type/bazipaipan/kaiguan")]
    public RawImage bazipaipan_kaiguan;
    [TransformPath("ScrollView/Viewport/Content/paipan/type/liuyaopaipan/kaiguan")]
    public RawImage liuyaopaipan_kaiguan;
    [TransformPath("ScrollView/Viewport/Content/paipan/type/meihuayishu/kaiguan")]
    public RawImage meihuayishu_kaiguan;
    [TransformPath("ScrollView/Viewport/Content/paipan/type/liurenpaipan/kaiguan")]
    public RawImage liurenpaipan_kaiguan;
    [TransformPath("ScrollView/Viewport/Content/paipan/type/qimendunjia/kaiguan")]
    public RawImage qimendunjia_kaiguan;
    [TransformPath("ScrollView/Viewport/Content/paipan/type/ziweidoushu/kaiguan")]
    public RawImage ziweidoushu_kaiguan;
    [TransformPath("ScrollView/Viewport/Content/paipan/type/bazizuhe/kaiguan")]
    public RawImage bazizuhe_kaiguan;
    [TransformPath("ScrollView/Viewport/Content/paipan/type/yipanduopai/kaiguan")]
    public RawImage yipanduopai_kaiguan;
    
    [TransformPath("ScrollView/Viewport/Content/minsu/type/caixiluopan/kaiguan")]
    public RawImage caixiluopan_kaiguan;
    [TransformPath("ScrollView/Viewport/Content/minsu/type/chenggucesuan/kaiguan")]
    public RawImage chenggucesuan_kaiguan;
    [TransformPath("ScrollView/Viewport/Content/minsu/type/shengnannv/kaiguan")]
    public RawImage shengnannv_kaiguan;
    [TransformPath("ScrollView/Viewport/Content/minsu/type/bazihehun/kaiguan")]
    public RawImage bazihehun_kaiguan;
    [TransformPath("ScrollView/Viewport/Content/minsu/type/haomacesuan/kaiguan")]
    public RawImage haomacesuan_kaiguan;
    [TransformPath("ScrollView/Viewport/Content/minsu/type/xiangshufenxi/kaiguan")]
    public RawImage xiangshufenxi_kaiguan;
    [TransformPath("ScrollView/Viewport/Content/minsu/type/rigui/kaiguan")]
    public RawImage rigui_kaiguan;
    [TransformPath("ScrollView/Viewport/Content/minsu/type/28xingxiu/kaiguan")]
    public RawImage xingxiu_kaiguan;
    [TransformPath("ScrollView/Viewport/Content/minsu/type/bazhaifengshui/kaiguan")]
    public RawImage bazhaifengshui_kaiguan;
    [TransformPath("ScrollView/Viewport/Content/minsu/type/xuankongfengshui/kaiguan")]
    public RawImage xuankongfengshui_kaiguan;

    [TransformPath("ScrollView/Viewport/Content/banquan/Text")]
    public Text txt_banquan;

    /// <summary>
    /// Texture shown when an entry's stored value is exactly 0; loaded once in Init and shared by
    /// every switch image.
    /// </summary>
    private Texture guan;
    /// <summary>
    /// Texture shown for any other stored value, including the default 1 used when the key has
    /// never been written.
    /// </summary>
    private Texture kai;

    /// <summary>
    /// Group visibility flags: true means the group's type container is active. They start true on
    /// every new window instance and, unlike the entry switches, are not saved.
    /// </summary>
    private bool changyong_flag = true;
    private bool paipan_flag = true;
    private bool minsu_flag = true;

    /// <summary>
    /// The path is passed straight to AWindow; no setup happens here, since the fields are used
    /// only from Init on.
    /// </summary>
    public Window_ShouYeGuanLi(string path) : base(path)
    {

    }

    /// <summary>
    /// Must run before any click: it assigns `guan` and `kai`, which ClickListener later puts on
    /// the switch images, and it registers all the click handlers.
    /// </summary>
    public override void Init()
    {
        base.Init();

        // Reads the key "SkinColor" with a fixed hex default and converts it through
        // CommonUtil.HexToColor. The same read is repeated for the title bar, so both bars always
        // get the same color.
        StatusBar.color = CommonUtil.HexToColor(PlayerPrefs.GetString("SkinColor", "e81123"));
        TitleBar.color = CommonUtil.HexToColor(PlayerPrefs.GetString("SkinColor", "e81123"));

        // The lambda ignores any message; CommonUtil.BackPage decides where navigation goes.
        btn_back.AddClickEvent(() =>
        {
            CommonUtil.BackPage();
        });

        // Uses DateTime.Now, so the year follows the device's local clock when Init runs and is
        // not updated while the window stays open.
        txt_banquan.text = DateTime.Now.Year + " 版权所有 八字万年历";

        // Both switch textures come from the "PicCommon" group of BResources. They must be loaded
        // before the assignments below, otherwise each switch image would be given the still-null
        // field.
        guan = ResourceMgr.BResources.Load<Texture2D>("PicCommon", "zhedie_guan");
        kai = ResourceMgr.BResources.Load<Texture2D>("PicCommon", "zhedie_kai");
        
        // Each line reads one entry's key with default 1, so a missing key shows `kai` and only an
        // exact 0 shows `guan`. For example, a stored 0 gives `guan`, while a stored 1 or 7 gives
        // `kai`.
        if (PlayerPrefs.GetInt("XingZuo", 1) == 0) xingzuo_kaiguan.texture = guan;
        else xingzuo_kaiguan.texture = kai;
        if (PlayerPrefs.GetInt("ShengXiao", 1) == 0) shengxiao_kaiguan.texture = guan;
        else shengxiao_kaiguan.texture = kai;
        if (PlayerPrefs.GetInt("QiFuTai", 1) == 0) qifutai_kaiguan.texture = guan;
        else qifutai_kaiguan.texture = kai;
        if (PlayerPrefs.GetInt("LingQian", 1) == 0) lingqian_kaiguan.texture = guan;
        else lingqian_kaiguan.texture = kai;
        if (PlayerPrefs.GetInt("HuangLi", 1) == 0) huangli_kaiguan.texture = guan;
        else huangli_kaiguan.texture = kai;

        // Same rule for the second group's eight entries. Each key here must match the key in the
        // matching case of ClickListener, or the image shown at start would disagree with the
        // value a click flips.
        if (PlayerPrefs.GetInt("BaZiPaiPan", 1) == 0) bazipaipan_kaiguan.texture = guan;
        else bazipaipan_kaiguan.texture = kai;
        if (PlayerPrefs.GetInt("LiuYaoPaiPan", 1) == 0) liuyaopaipan_kaiguan.texture = guan;
        else liuyaopaipan_kaiguan.texture = kai;
        if (PlayerPrefs.GetInt("MeiHuaYiShu", 1) == 0) meihuayishu_kaiguan.texture = guan;
        else meihuayishu_kaiguan.texture = kai;
        if (PlayerPrefs.GetInt("LiuRenPaiPan", 1) == 0) liurenpaipan_kaiguan.texture = guan;
        else liurenpaipan_kaiguan.texture = kai;
        if (PlayerPrefs.GetInt("QiMenDunJia", 1) == 0) qimendunjia_kaiguan.texture = guan;
        else qimendunjia_kaiguan.texture = kai;
        if (PlayerPrefs.GetInt("ZiWeiDouShu", 1) == 0) ziweidoushu_kaiguan.texture = guan;
        else ziweidoushu_kaiguan.texture = kai;
        if (PlayerPrefs.GetInt("BaZiZuHe", 1) == 0) bazizuhe_kaiguan.texture = guan;
        else bazizuhe_kaiguan.texture = kai;
        if (PlayerPrefs.GetInt("YiPanDuoPai", 1) == 0) yipanduopai_kaiguan.texture = guan;
        else yipanduopai_kaiguan.texture = kai;
        
        // Same rule for the third group's ten entries.
        if (PlayerPrefs.GetInt("CaiXiLuoPan", 1) == 0) caixiluopan_kaiguan.texture = guan;
        else caixiluopan_kaiguan.texture = kai;
        if (PlayerPrefs.GetInt("ChengGuCeSuan", 1) == 0) chenggucesuan_kaiguan.texture = guan;
        else chenggucesuan_kaiguan.texture = kai;
        if (PlayerPrefs.GetInt("ShengNanNv", 1) == 0) shengnannv_kaiguan.texture = guan;
        else shengnannv_kaiguan.texture = kai;
        if (PlayerPrefs.GetInt("BaZiHeHun", 1) == 0) bazihehun_kaiguan.texture = guan;
        else bazihehun_kaiguan.texture = kai;
        if (PlayerPrefs.GetInt("HaoMaCeSuan", 1) == 0) haomacesuan_kaiguan.texture = guan;
        else haomacesuan_kaiguan.texture = kai;
        if (PlayerPrefs.GetInt("XiangShuFenXi", 1) == 0) xiangshufenxi_kaiguan.texture = guan;
        else xiangshufenxi_kaiguan.texture = kai;
        if (PlayerPrefs.GetInt("RiGui", 1) == 0) rigui_kaiguan.texture = guan;
        else rigui_kaiguan.texture = kai;
        if (PlayerPrefs.GetInt("XingXiu", 1) == 0) xingxiu_kaiguan.texture = guan;
        else xingxiu_kaiguan.texture = kai;
        if (PlayerPrefs.GetInt("BaZhaiFengShui", 1) == 0) bazhaifengshui_kaiguan.texture = guan;
        else bazhaifengshui_kaiguan.texture = kai;
        if (PlayerPrefs.GetInt("XuanKongFengShui", 1) == 0) xuankongfengshui_kaiguan.texture = guan;
        else xuankongfengshui_kaiguan.texture = kai;

        // Every button shares ClickListener, and the string passed here is what arrives as its
        // message. It must equal one case label exactly; otherwise the click matches no case and
        // does nothing.
        changyong_zhedie.AddClickEvent(ClickListener, "changyong_zhedie");
        xingzuo.AddClickEvent(ClickListener, "xingzuo");
        shengxiao.AddClickEvent(ClickListener, "shengxiao");
        qifutai.AddClickEvent(ClickListener, "qifutai");
        lingqian.AddClickEvent(ClickListener, "lingqian");
        huangli.AddClickEvent(ClickListener, "huangli");

        // Second group's header and its eight entries.
        paipan_zhedie.AddClickEvent(ClickListener, "paipan_zhedie");
        bazipaipan.AddClickEvent(ClickListener, "bazipaipan");
        liuyaopaipan.AddClickEvent(ClickListener, "liuyaopaipan");
        meihuayishu.AddClickEvent(ClickListener, "meihuayishu");
        liurenpaipan.AddClickEvent(ClickListener, "liurenpaipan");
        qimendunjia.AddClickEvent(ClickListener, "qimendunjia");
        ziweidoushu.AddClickEvent(ClickListener, "ziweidoushu");
        bazizuhe.AddClickEvent(ClickListener, "bazizuhe");
        yipanduopai.AddClickEvent(ClickListener, "yipanduopai");

        // Third group's header and its ten entries.
        minsu_zhedie.AddClickEvent(ClickListener, "minsu_zhedie");
        caixiluopan.AddClickEvent(ClickListener, "caixiluopan");
        chenggucesuan.AddClickEvent(ClickListener, "chenggucesuan");
        shengnannv.AddClickEvent(ClickListener, "shengnannv");
        bazihehun.AddClickEvent(ClickListener, "bazihehun");
        haomacesuan.AddClickEvent(ClickListener, "haomacesuan");
        xiangshufenxi.AddClickEvent(ClickListener, "xiangshufenxi");
        rigui.AddClickEvent(ClickListener, "rigui");
        xingxiu.AddClickEvent(ClickListener, "xingxiu");
        bazhaifengshui.AddClickEvent(ClickListener, "bazhaifengshui");
        xuankongfengshui.AddClickEvent(ClickListener, "xuankongfengshui");
    }

    /// <summary>
    /// Dispatches on the message string: the three *_zhedie cases toggle a group, and every other
    /// case flips one entry's stored value. A message with no matching case passes through the
    /// switch with no effect.
    /// </summary>
    private void ClickListener(object _Message)
    {
         // ToString is called on the message, so a null message would throw a
         // NullReferenceException; the messages registered in Init are all non-null strings.
         switch (_Message.ToString())
        {
            case "changyong_zhedie":
                // Looks up the header's child named RawImage on every click. If that child is
                // missing or renamed, Find returns null and the GetComponent call on it throws.
                Transform _trans = changyong_zhedie.transform.Find("RawImage");
                RawImage rawImage = _trans.GetComponent<RawImage>();
                // A true flag means the group is currently shown, so this branch hides it and
                // shows the zhedie_up texture; the else branch reverses both. Starting from true,
                // successive clicks go hide, show, hide.
                if (changyong_flag)
                {
                    changyong_type.gameObject.SetActive(false);
                    // The arrow textures are loaded from PicCommon on each click rather than
                    // cached the way `guan` and `kai` are.
                    rawImage.texture = ResourceMgr.BResources.Load<Texture2D>("PicCommon", "zhedie_up");
                    changyong_flag = false;
                }
                else
                {
                    changyong_type.gameObject.SetActive(true);
                    rawImage.texture = ResourceMgr.BResources.Load<Texture2D>("PicCommon", "zhedie_down");
                    changyong_flag = true;
                }

                // Forces the vertical layout to recompute now, so the groups below close the gap
                // or make room in this frame instead of waiting for the next layout pass.
                LayoutRebuilder.ForceRebuildLayoutImmediate(content.GetComponent<RectTransform>());
                break;
            // Every entry case follows one pattern: read the key with default 1; if it is 0, write
            // 1 and show `kai`, otherwise write 0 and show `guan`. A never-written key reads 1, so
            // the first click writes 0 and shows `guan`, and the second writes 1 and shows `kai`.
            // A stored 7 is treated like 1 and becomes 0.
            case "xingzuo":
                // The value is read back from PlayerPrefs rather than taken from the image, so the
                // saved key alone decides the switch state.
                if (PlayerPrefs.GetInt("XingZuo", 1) == 0)
                {
                    // This class never calls PlayerPrefs.Save, so the value reaches disk only when
                    // Unity saves PlayerPrefs itself, such as on a normal quit.
                    PlayerPrefs.SetInt("XingZuo", 1);
                    xingzuo_kaiguan.texture = kai;
                }
                else
                {
                    PlayerPrefs.SetInt("XingZuo", 0);
                    xingzuo_kaiguan.texture = guan;
                }
                break;
            case "shengxiao":
                if (PlayerPrefs.GetInt("ShengXiao", 1) == 0)
                {
                    PlayerPrefs.SetInt("ShengXiao", 1);
                    shengxiao_kaiguan.texture = kai;
                }
                else
                {
                    PlayerPrefs.SetInt("ShengXiao", 0);
                    shengxiao_kaiguan.texture = guan;
                }
                break;
            case "qifutai":
                if (PlayerPrefs.GetInt("QiFuTai", 1) == 0)
                {
                    PlayerPrefs.SetInt("QiFuTai", 1);
                    qifutai_kaiguan.texture = kai;
                }
                else
                {
                    PlayerPrefs.SetInt("QiFuTai", 0);
                    qifutai_kaiguan.texture = guan;
                }
                break;
            case "lingqian":
                if (PlayerPrefs.GetInt("LingQian", 1) == 0)
                {
                    PlayerPrefs.SetInt("LingQian", 1);
                    lingqian_kaiguan.texture = kai;
                }
                else
                {
                    PlayerPrefs.SetInt("LingQian", 0);
                    lingqian_kaiguan.texture = guan;
                }
                break;
            case "huangli":
                if (PlayerPrefs.GetInt("HuangLi", 1) == 0)
                {
                    PlayerPrefs.SetInt("HuangLi", 1);
                    huangli_kaiguan.texture = kai;
                }
                else
                {
                    PlayerPrefs.SetInt("HuangLi", 0);
                    huangli_kaiguan.texture = guan;
                }
                break;
            // Second header: same toggle as changyong_zhedie, using paipan_flag, paipan_type and
            // the header's own RawImage child.
            case "paipan_zhedie":
                Transform _trans2 = paipan_zhedie.transform.Find("RawImage");
                RawImage rawImage2 = _trans2.GetComponent<RawImage>();
                if (paipan_flag)
                {
                    paipan_type.gameObject.SetActive(false);
                    rawImage2.texture = ResourceMgr.BResources.Load<Texture2D>("PicCommon", "zhedie_up");
                    paipan_flag = false;
                }
                else
                {
                    paipan_type.gameObject.SetActive(true);
                    rawImage2.texture = ResourceMgr.BResources.Load<Texture2D>("PicCommon", "zhedie_down");
                    paipan_flag = true;
                }
                
                LayoutRebuilder.ForceRebuildLayoutImmediate(content.GetComponent<RectTransform>());
                break;
            // The second group's entries use the same flip on their own keys; a wrong key here
            // would flip a different value from the one Init shows for this image.
            case "bazipaipan":
                if (PlayerPrefs.GetInt("BaZiPaiPan", 1) == 0)
                {
                    PlayerPrefs.SetInt("BaZiPaiPan", 1);
                    bazipaipan_kaiguan.texture = kai;
                }
                else
                {
                    PlayerPrefs.SetInt("BaZiPaiPan", 0);
                    bazipaipan_kaiguan.texture = guan;
                }
                break;
            case "liuyaopaipan":
                if (PlayerPrefs.GetInt("LiuYaoPaiPan", 1) == 0)
                {
                    PlayerPrefs.SetInt("LiuYaoPaiPan", 1);
                    liuyaopaipan_kaiguan.texture = kai;
                }
                else
                {
                    PlayerPrefs.SetInt("LiuYaoPaiPan", 0);
                    liuyaopaipan_kaiguan.texture = guan;
                }
                break;
            case "meihuayishu":
                if (PlayerPrefs.GetInt("MeiHuaYiShu", 1) == 0)
                {
                    PlayerPrefs.SetInt("MeiHuaYiShu", 1);
                    meihuayishu_kaiguan.texture = kai;
                }
                else
                {
                    PlayerPrefs.SetInt("MeiHuaYiShu", 0);
                    meihuayishu_kaiguan.texture = guan;
                }
                break;
            case "liurenpaipan":
                if (PlayerPrefs.GetInt("LiuRenPaiPan", 1) == 0)
                {
                    PlayerPrefs.SetInt("LiuRenPaiPan", 1);
                    liurenpaipan_kaiguan.texture = kai;
                }
                else
                {
                    PlayerPrefs.SetInt("LiuRenPaiPan", 0);
                    liurenpaipan_kaiguan.texture = guan;
                }
                break;
            case "qimendunjia":
                if (PlayerPrefs.GetInt("QiMenDunJia", 1) == 0)
                {
                    PlayerPrefs.SetInt("QiMenDunJia", 1);
                    qimendunjia_kaiguan.texture = kai;
                }
                else
                {
                    PlayerPrefs.SetInt("QiMenDunJia", 0);
                    qimendunjia_kaiguan.texture = guan;
                }
                break;
            case "ziweidoushu":
                if (PlayerPrefs.GetInt("ZiWeiDouShu", 1) == 0)
                {
                    PlayerPrefs.SetInt("ZiWeiDouShu", 1);
                    ziweidoushu_kaiguan.texture = kai;
                }
                else
                {
                    PlayerPrefs.SetInt("ZiWeiDouShu", 0);
                    ziweidoushu_kaiguan.texture = guan;
                }
                break;
            case "bazizuhe":
                if (PlayerPrefs.GetInt("BaZiZuHe", 1) == 0)
                {
                    PlayerPrefs.SetInt("BaZiZuHe", 1);
                    bazizuhe_kaiguan.texture = kai;
                }
                else
                {
                    PlayerPrefs.SetInt("BaZiZuHe", 0);
                    bazizuhe_kaiguan.texture = guan;
                }
                break;
            case "yipanduopai":
                if (PlayerPrefs.GetInt("YiPanDuoPai", 1) == 0)
                {
                    PlayerPrefs.SetInt("YiPanDuoPai", 1);
                    yipanduopai_kaiguan.texture = kai;
                }
                else
                {
                    PlayerPrefs.SetInt("YiPanDuoPai", 0);
                    yipanduopai_kaiguan.texture = guan;
                }
                break;
            // Third header: same toggle with minsu_flag, minsu_type and its own RawImage child.
            case "minsu_zhedie":
                Transform _trans3 = minsu_zhedie.transform.Find("RawImage");
                RawImage rawImage3 = _trans3.GetComponent<RawImage>();
                if (minsu_flag)
                {
                    minsu_type.gameObject.SetActive(false);
                    rawImage3.texture = ResourceMgr.BResources.Load<Texture2D>("PicCommon", "zhedie_up");
                    minsu_flag = false;
                }
                else
                {
                    minsu_type.gameObject.SetActive(true);
                    rawImage3.texture = ResourceMgr.BResources.Load<Texture2D>("PicCommon", "zhedie_down");
                    minsu_flag = true;
                }
                
                LayoutRebuilder.ForceRebuildLayoutImmediate(content.GetComponent<RectTransform>());
                break;
            // The third group's entries use the same flip on their own keys.
            case "caixiluopan":
                if (PlayerPrefs.GetInt("CaiXiLuoPan", 1) == 0)
                {
                    PlayerPrefs.SetInt("CaiXiLuoPan", 1);
                    caixiluopan_kaiguan.texture = kai;
                }
                else
                {
                    PlayerPrefs.SetInt("CaiXiLuoPan", 0);
                    caixiluopan_kaiguan.texture = guan;
                }
                break;
            case "chenggucesuan":
                if (PlayerPrefs.GetInt("ChengGuCeSuan", 1) == 0)
                {
                    PlayerPrefs.SetInt("ChengGuCeSuan", 1);
                    chenggucesuan_kaiguan.texture = kai;
                }
                else
                {
                    PlayerPrefs.SetInt("ChengGuCeSuan", 0);
                    chenggucesuan_kaiguan.texture = guan;
                }
                break;
            case "shengnannv":
                if (PlayerPrefs.GetInt("ShengNanNv", 1) == 0)
                {
                    PlayerPrefs.SetInt("ShengNanNv", 1);
                    shengnannv_kaiguan.texture = kai;
                }
                else
                {
                    PlayerPrefs.SetInt("ShengNanNv", 0);
                    shengnannv_kaiguan.texture = guan;
                }
                break;
            case "bazihehun":
                if (PlayerPrefs.GetInt("BaZiHeHun", 1) == 0)
                {
                    PlayerPrefs.SetInt("BaZiHeHun", 1);
                    bazihehun_kaiguan.texture = kai;
                }
                else
                {
                    PlayerPrefs.SetInt("BaZiHeHun", 0);
                    bazihehun_kaiguan.texture = guan;
                }
                break;
            case "haomacesuan":
                if (PlayerPrefs.GetInt("HaoMaCeSuan", 1) == 0)
                {
                    PlayerPrefs.SetInt("HaoMaCeSuan", 1);
                    haomacesuan_kaiguan.texture = kai;
                }
                else
                {
                    PlayerPrefs.SetInt("HaoMaCeSuan", 0);
                    haomacesuan_kaiguan.texture = guan;
                }
                break;
            case "xiangshufenxi":
                if (PlayerPrefs.GetInt("XiangShuFenXi", 1) == 0)
                {
                    PlayerPrefs.SetInt("XiangShuFenXi", 1);
                    xiangshufenxi_kaiguan.texture = kai;
                }
                else
                {
                    PlayerPrefs.SetInt("XiangShuFenXi", 0);
                    xiangshufenxi_kaiguan.texture = guan;
                }
                break;
            case "rigui":
                if (PlayerPrefs.GetInt("RiGui", 1) == 0)
                {
                    PlayerPrefs.SetInt("RiGui", 1);
                    rigui_kaiguan.texture = kai;
                }
                else
                {
                    PlayerPrefs.SetInt("RiGui", 0);
                    rigui_kaiguan.texture = guan;
                }
                break;
            // Message xingxiu maps to key XingXiu, the same key Init reads for xingxiu_kaiguan.
            case "xingxiu":
                if (PlayerPrefs.GetInt("XingXiu", 1) == 0)
                {
                    PlayerPrefs.SetInt("XingXiu", 1);
                    xingxiu_kaiguan.texture = kai;
                }
                else
                {
                    PlayerPrefs.SetInt("XingXiu", 0);
                    xingxiu_kaiguan.texture = guan;
                }
                break;
            case "bazhaifengshui":
                if (PlayerPrefs.GetInt("BaZhaiFengShui", 1) == 0)
                {
                    PlayerPrefs.SetInt("BaZhaiFengShui", 1);
                    bazhaifengshui_kaiguan.texture = kai;
                }
                else
                {
                    PlayerPrefs.SetInt("BaZhaiFengShui", 0);
                    bazhaifengshui_kaiguan.texture = guan;
                }
                break;
            case "xuankongfengshui":
                if (PlayerPrefs.GetInt("XuanKongFengShui", 1) == 0)
                {
                    PlayerPrefs.SetInt("XuanKongFengShui", 1);
                    xuankongfengshui_kaiguan.texture = kai;
                }
                else
                {
                    PlayerPrefs.SetInt("XuanKongFengShui", 0);
                    xuankongfengshui_kaiguan.texture = guan;
                }
                break;
        }
    }

    /// <summary>
    /// Only forwards to AWindow; this class releases none of the textures it loaded.
    /// </summary>
    public override void Destroy()
    {
        base.Destroy();

    }

    /// <summary>
    /// Adds nothing to AWindow's close; entry switch state stays in PlayerPrefs regardless of what
    /// the base does.
    /// </summary>
    public override void Close()
    {
        base.Close();
    }

    /// <summary>
    /// Per-frame hook that only forwards to the base; this window reacts to clicks and does no
    /// polling of its own.
    /// </summary>
    public override void Update()
    {
        base.Update();
    }
    
}
