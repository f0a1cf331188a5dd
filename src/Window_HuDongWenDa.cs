/*
 * Registers the "HuDongWenDa" screen, which loads window 6 and binds "ds/GetHotQuestions"
 * responses to UIBind. UIBind stores ReturnCode as MasterHelper.AllPage and passes the
 * deserialized question list to the window's DsGetQuestions. The window requests page 1 in Init,
 * and its change button cycles through the pages. DsGetQuestions replaces earlier clones with new
 * ones made from the WenDa template. The three category buttons set MasterHelper state and
 * navigate to "WenDaTiWen" with a "ds/GetQuestions" request.
 */
using System.Collections.Generic;
using BDFramework.ScreenView;
using BDFramework.UI;
using LitJson;
using UnityEngine;
using UnityEngine.UI;
using ResourceMgr = BDFramework.ResourceMgr;

[ScreenView("HuDongWenDa", false)]
public class ScreenView_HuDongWenDa : IScreenView
{
    public string Name { get; private set; }

    public bool IsLoad { get; private set; }

    public void BeginExit()
    {
        this.IsLoad = false;
        UIManager.instance.UnLoadWindows(6);
    }

    public void BeginInit(bool IsLoadPage = true)
    {
        this.IsLoad = IsLoadPage;
        UIManager.instance.LoadWindows(6, true);
        if (IsLoadPage)
        {
	        UIManager.instance.ShowWindow(6, true, UILayer.Bottom);
        }

        UnityEngine.Debug.Log("进入  HuDongWenDa");
    }

	public void ScreenViewCodeBinding()
    {
       NetMessage.BlindCode("ds/GetHotQuestions", UIBind, false);
    }   
    
    
    /// <summary>
    /// 大师获取问题指令绑定
    /// </summary>
    /// <param name="obj"></param>
    private void UIBind(object obj )
    {
       ApiResult result = (ApiResult)obj;
       // ReturnCode is stored as the page count, which the change button uses as its upper bound.
       MasterHelper.AllPage = result.ReturnCode;
       // This depends on Window_HuDongWenDa._thisPage, which the window assigns in Init.
       Window_HuDongWenDa._thisPage.DsGetQuestions(JsonMapper.ToObject<List<LC_T_Master_Question>>(result.ReturnData));
    }


}


 [UI(6, "Windows/HuDongWenDa")]
public class Window_HuDongWenDa : AWindow
{
   [TransformPath("StatusBar")]
   public RawImage StatusBar;
   [TransformPath("TitleBar")]
   public RawImage TitleBar;
   [TransformPath("TitleBar/back")]
   public UIMessageButton btn_back;
   [TransformPath("ScrollView/Viewport/Content/HunLian")]  
   public UIMessageButton btn_hunlian;
   [TransformPath("ScrollView/Viewport/Content/ShiYe")]  
   public UIMessageButton btn_shiye;
   [TransformPath("ScrollView/Viewport/Content/ShengHuo")]  
   public UIMessageButton btn_shenghuo;
   [TransformPath("ScrollView/Viewport/Content/ReMen/change")]  
   public UIMessageButton btn_change;
   [TransformPath("ScrollView/Viewport/Content")]
   public Transform transform_Content;
   [TransformPath("ScrollView/Viewport/Content/WenDa")] 
   public Transform transform_WenDa;
   
   public static Window_HuDongWenDa _thisPage;
   
   /// <summary>
   /// Holds the clones made by DsGetQuestions so the next response can destroy them; the WenDa
   /// template itself is never added.
   /// </summary>
   private List<Transform> hotList = new List<Transform>();
   
   /// <summary>
   /// The hot-question page sent as Page; it starts at 1 and stays within 1 to AllPage.
   /// </summary>
   private int _HotPage=1;
   
   //构造悬着信息--------------------------------------------------
   public Window_HuDongWenDa(string path) : base(path)
   {
   }
   //Function-------------------------------------------------------


   public override void Init()
   {
      base.Init();
      _thisPage = this;
      StatusBar.color = CommonUtil.HexToColor(PlayerPrefs.GetString("SkinColor", "e81123"));
      TitleBar.color = CommonUtil.HexToColor(PlayerPrefs.GetString("SkinColor", "e81123"));
      btn_back.AddClickEvent(() => { CommonUtil.BackPage();});
      // The values 1, 2 and 3 arrive in GetQuestion as the message object, which is cast to int
      // for QTypeId.
      btn_hunlian.AddClickEvent(GetQuestion,1);
      btn_shiye.AddClickEvent(GetQuestion,2);
      btn_shenghuo.AddClickEvent(GetQuestion,3);
      btn_change.AddClickEvent(() =>
      {
         // With AllPage 3, the pages go 1→2→3→1. If AllPage is 0 or negative, every click resets
         // the page to 1.
         if (_HotPage >= MasterHelper.AllPage)
         {
            _HotPage = 1;
         }
         else
         {
            _HotPage++;
         }
                  MonoSingleton<HttpHelper>.instance.RequestPost("ds/GetHotQuestions",
            $"Page={_HotPage}");     });
      // The initial request for page 1; its response reaches DsGetQuestions through UIBind.
      MonoSingleton<HttpHelper>.instance.RequestPost("ds/GetHotQuestions",
         $"Page={_HotPage}");
   }

   

   internal void DsGetQuestions(List<LC_T_Master_Question> list )
   {
      // Old clones are destroyed before new ones are added, so repeated responses replace the list
      // instead of stacking.
      for (int i = 0;i<hotList.Count;i++)
      {
         GameObject.Destroy(hotList[i].gameObject);
      }
      hotList.Clear();
      foreach (var item in list)
      {
         // Each item clones the template, whose child order is fixed: 0 is the icon, 1 the title,
         // 3 the heat text and 4 the button.
         Transform obj = GameObject.Instantiate(transform_WenDa);
         obj.GetChild(1).GetComponent<Text>().text=item.Title;
         obj.GetChild(0).GetComponent<Image>().transform.GetComponent<Image>().sprite = BDFramework.ResourceMgr.BResources.LoadSprite("PicZiXun",item.Icon);
         obj.GetChild(3).GetComponent<Text>().text=string.Format("{0}人已测",item.Heat);
         // The foreach variable is fresh on each iteration, so each button keeps its own item's Id
         // and QTypeId.
         obj.GetChild(4).GetComponent<UIMessageButton>().AddClickEvent(()=>
         {
            MasterHelper.QId = item.Id;
            MasterHelper.QTypeId = item.QTypeId;
            MasterHelper.ToChooseDaShi(2);
         });
         obj.gameObject.SetActive(true);
         // The clone is parented without keeping world position and is appended after the existing
         // children of Content.
         obj.SetParent(transform_Content,false);
         hotList.Add(obj);
      }
   }

   private void GetQuestion(object _Message) 
   {
      MasterHelper.QTypeId = (int)_Message;
      // QId -1 and an empty Question are set before navigating, so stale values from an earlier
      // question are not carried into "WenDaTiWen".
      MasterHelper.QId = -1;
      MasterHelper.Question = string.Empty;
      ScreenViewManager.instance.MainLayer.BeginNavToLoadApi("WenDaTiWen", () =>
      {
         // The request sends the category number, and the response is handed to
         // MasterHelper.ReceiveDsGetQuestions.
         MonoSingleton<HttpHelper>.instance.RequestPost("ds/GetQuestions",
            $"QTypeId={_Message}");
      }, (object obj) => MasterHelper.ReceiveDsGetQuestions(obj));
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
