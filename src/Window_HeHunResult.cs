/*
 * Registers the "HeHunResult" screen, which loads window 39. Window_HeHunResult displays, in
 * FirstLoadData, the ApiResult stored under "bz/GetBaZiHeHun". On return code 0, LitJson maps
 * ReturnData into a BaZiHeHunResult, and text nodes under the scroll content are filled by their
 * transform paths. Any other code shows the server message as a toast. Init applies the skin color
 * and wires the back button.
 */
using BDFramework.ScreenView;
using BDFramework.UI;
using LitJson;
using UnityEngine;
using UnityEngine.UI;

[ScreenView("HeHunResult", false)]
public class ScreenView_HeHunResult : IScreenView
{
    public string Name { get; private set; }

    public bool IsLoad { get; private set; }

    public void BeginExit()
    {
        this.IsLoad = false;
        UIManager.instance.UnLoadWindows(39);
    }

    public void BeginInit(bool IsLoadPage = true)
    {
        // IsLoad mirrors the argument, and window 39 is shown on the bottom layer only when
        // IsLoadPage is true.
        this.IsLoad = IsLoadPage;
        UIManager.instance.LoadWindows(39, true);
        if (IsLoadPage)
        {
	        UIManager.instance.ShowWindow(39, true, UILayer.Bottom);
        }

        UnityEngine.Debug.Log("进入  HeHunResult");
    }

	public void ScreenViewCodeBinding()
    {
       
    }
}


 [UI(39, "Windows/HeHunResult")]
public class Window_HeHunResult : AWindow
{
   [TransformPath("StatusBar")]
   public RawImage StatusBar;
   [TransformPath("TitleBar")]
   public RawImage TitleBar;
   [TransformPath("TitleBar/back")]
   public UIMessageButton btn_back;
   [TransformPath("ScrollView/Viewport/Content")]
   public RectTransform Recr_BaZiHeHunResult;
   [TransformPath("ScrollView/Viewport/Content/Detail/ToFenXi")]
   public UIMessageButton btn_ToFenXi;

   public static Window_HeHunResult _thisPage;
   
   //构造悬着信息--------------------------------------------------
   public Window_HeHunResult(string path) : base(path)
   {
   }
   //Function-------------------------------------------------------


   public override void Init()
   {
      // Assigned before base.Init, so the static reference exists from the start of
      // initialization.
      _thisPage = this;
      base.Init();
      Color skinColor = CommonUtil.HexToColor(PlayerPrefs.GetString("SkinColor", "e81123"));
      StatusBar.color = skinColor;
      TitleBar.color = skinColor;
      btn_ToFenXi.GetComponent<RoundedRawImage>().color = skinColor;
      btn_back.AddClickEvent(() => { CommonUtil.BackPage();});
   }

   public override void FirstLoadData()
   {
      // This reads the whole ApiResult, not a parsed object, so the return code is checked here
      // before any JSON is mapped.
      ApiResult result = NetMessage.GetDataManager<ApiResult>("bz/GetBaZiHeHun", false);
      switch (result.ReturnCode)
      {
         case 0:
            BaZiHeHunResult bzhhr = JsonMapper.ToObject<BaZiHeHunResult>(result.ReturnData);
            // The four NBZ fields NGZ, YGZ, RGZ and SGZ are joined with single spaces, for example
            // "a b c d".
            Recr_BaZiHeHunResult.Find("NanFang/bz/bazi").GetComponent<Text>().text = bzhhr.NBZ.NGZ+" "+bzhhr.NBZ.YGZ+" "+bzhhr.NBZ.RGZ+" "+bzhhr.NBZ.SGZ;
            Recr_BaZiHeHunResult.Find("NanFang/sx/shengxiao").GetComponent<Text>().text = bzhhr.NSX;
            Recr_BaZiHeHunResult.Find("NanFang/mg/minggong").GetComponent<Text>().text = bzhhr.NMG;
            Recr_BaZiHeHunResult.Find("NanFang/tt/toutai").GetComponent<Text>().text = bzhhr.NTT;
            
            // The NvFang block uses the same layout, built from the V-prefixed fields and VBZ.
            Recr_BaZiHeHunResult.Find("NvFang/bz/bazi").GetComponent<Text>().text = bzhhr.VBZ.NGZ+" "+bzhhr.VBZ.YGZ+" "+bzhhr.VBZ.RGZ+" "+bzhhr.VBZ.SGZ;
            Recr_BaZiHeHunResult.Find("NvFang/sx/shengxiao").GetComponent<Text>().text = bzhhr.VSX;
            Recr_BaZiHeHunResult.Find("NvFang/mg/minggong").GetComponent<Text>().text = bzhhr.VMG;
            Recr_BaZiHeHunResult.Find("NvFang/tt/toutai").GetComponent<Text>().text = bzhhr.VTT;
            
            // Appending "" turns each numeric score into its string form for the Text component.
            Recr_BaZiHeHunResult.Find("Detail/MingGong").GetComponent<Text>().text = bzhhr.MGSJ.FS+"";
            // A fixed prefix is followed by the MGZZ fields. NDXSM and VDXSM each pick one of two
            // labels, true giving the first and false the second.
            Recr_BaZiHeHunResult.Find("Detail/detail1").GetComponent<Text>().text = "此项为30分说明：东四命与西四命之说来合，如果相合，那么在购房时，应买与自己命宫相合的房子。"+
                                                                                     "男方命宫为"+bzhhr.MGSJ.MGZZ.NMG+"宫属于"+(bzhhr.MGSJ.MGZZ.NDXSM?"东四命":"西四命") +
                                                                                     "，最佳坐向为坐"+bzhhr.MGSJ.MGZZ.NGWCZ+"。女方命宫为"+ bzhhr.MGSJ.MGZZ.VMG+"宫属于"+(bzhhr.MGSJ.MGZZ.VDXSM?"东四命":"西四命")+
                                                                                     "，最佳坐向为坐"+bzhhr.MGSJ.MGZZ.VGWCZ+"。";
            Recr_BaZiHeHunResult.Find("Detail/NianZhiTongQi").GetComponent<Text>().text = bzhhr.NZTQFS+"";
            Recr_BaZiHeHunResult.Find("Detail/YueLingTai").GetComponent<Text>().text = bzhhr.YLHFS+"";
            Recr_BaZiHeHunResult.Find("Detail/RiGanXiangHe").GetComponent<Text>().text = bzhhr.RGXHFS+"";
            Recr_BaZiHeHunResult.Find("Detail/TianGanWuHe").GetComponent<Text>().text = bzhhr.TGWHFS+"";
            Recr_BaZiHeHunResult.Find("Detail/ZiNvTongBu").GetComponent<Text>().text = bzhhr.ZNTBFS+"";
            // ZFS fills the ZongHeDeFen node, separately from the five partial scores above it.
            Recr_BaZiHeHunResult.Find("Detail/ZongHeDeFen").GetComponent<Text>().text = bzhhr.ZFS+"";
            break;
         default:
            // No node is filled on this branch, so all texts keep their prefab content.
            CommonUtil.Toast(result.ReturnMessage);
            break;
      }
      base.FirstLoadData();
   }

   //Destroy-------------------------------------------------------
   public override void Destroy()
   {
      base.Destroy();

   }

   //Close-------------------------------------------------------
   public override void Close()
   {
      base.Close();
   }

   public override void Update()
   {
      base.Update();
   }
}
