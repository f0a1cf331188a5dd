/*
 * Registers the "HaoMaDetail" screen, which loads window 45 (the Window_HaoMaDetail class below)
 * and binds no network codes. The window gets its data in FirstLoadData from the HaMaCeSuanResult
 * that Window_HaoMaCeSuan stores under "jc/GetHaoMaCeSuanData". The stored CSJG is looked up
 * through DbData.GetHaoMaResult, and the returned entity's fields fill the texts.
 */
using BDFramework.ScreenView;
using BDFramework.UI;
using UnityEngine;
using UnityEngine.UI;

[ScreenView("HaoMaDetail", false)]
public class ScreenView_HaoMaDetail : IScreenView
{
    public string Name { get; private set; }

    public bool IsLoad { get; private set; }

    public void BeginExit()
    {
        this.IsLoad = false;
        UIManager.instance.UnLoadWindows(45);
    }

    public void BeginInit(bool IsLoadPage = true)
    {
        // The window is loaded either way, but it is shown on the bottom layer only when
        // IsLoadPage is true.
        this.IsLoad = IsLoadPage;
        UIManager.instance.LoadWindows(45, true);
        if (IsLoadPage)
        {
	        UIManager.instance.ShowWindow(45, true, UILayer.Bottom);
        }

        UnityEngine.Debug.Log("进入  HaoMaDetail");
    }

	public void ScreenViewCodeBinding()
    {
       
    }
}


 [UI(45, "Windows/HaoMaDetail")]
public class Window_HaoMaDetail : AWindow
{
   [TransformPath("StatusBar")]
   public RawImage StatusBar;
   [TransformPath("TitleBar")]
   public RawImage TitleBar;
   [TransformPath("TitleBar/back")]
   public UIMessageButton btn_back;
   [TransformPath("FindNum/Text")]
   public Text text_CeSuanHaoMa;
   [TransformPath("ScrollView/Viewport/Content/GuZhong")]
   public Text text_JiXiongNeiRong;
   [TransformPath("ScrollView/Viewport/Content/XingGe")] 
   public Text text_XingGeNeiRong;
   [TransformPath("ScrollView/Viewport/Content/JieShi")]
   public Text text_JieShiNeiRong;

   //构造悬着信息--------------------------------------------------
   public Window_HaoMaDetail(string path) : base(path)
   {
   }
   //Function-------------------------------------------------------


   public override void Init()
   {
      base.Init();
      StatusBar.color = CommonUtil.HexToColor(PlayerPrefs.GetString("SkinColor", "e81123"));
      TitleBar.color = CommonUtil.HexToColor(PlayerPrefs.GetString("SkinColor", "e81123"));
      btn_back.AddClickEvent(() => { CommonUtil.BackPage(); });
   }

   public override void FirstLoadData()
   {
      HaMaCeSuanResult ceSuanResult = NetMessage.GetDataManager<HaMaCeSuanResult>("jc/GetHaoMaCeSuanData", false);
      // CSJG is the integer parsed in Window_HaoMaCeSuan's success case. When no entity is
      // returned, a toast appears and the texts keep their prefab content.
      HaoMaCeSuanEntity entity = DbData.GetHaoMaResult(ceSuanResult.CSJG);
      if (entity != null)
      {
         text_CeSuanHaoMa.GetComponent<Text>().text = ceSuanResult.CSHM;
         // SJ is followed by JX in brackets, wrapped in a Unity rich-text red color tag. For
         // example, SJ "A" and JX "B" give A<color=red>【B】</color>.
         text_JiXiongNeiRong.GetComponent<Text>().text = entity.SJ + "<color=red>【" + entity.JX + "】</color>";
         text_XingGeNeiRong.GetComponent<Text>().text = entity.XG;
         text_JieShiNeiRong.GetComponent<Text>().text = entity.JS;
      }
      else
      {
         CommonUtil.Toast("测算失败，请联系客服。");
      }
      // The base call runs after both branches, including the failure toast.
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
