/*
 * Shows the tribute shop as tabs of goods and opens a purchase popup for each item. Init stores
 * the instance in the static _thisPage, tints the bars, binds each tab button to ChooseClick with
 * a type number, and opens tab 1. ChooseClick clears the current tab content, resets every tab
 * tint and highlights the chosen one. It then calls GetShopping, which builds the item grid from
 * BlessTowerHelper.blessTowerMyGods. ReceiveExchangeShop later rewrites one item's stock label in
 * place, finding that item by its Code.
 */
using BDFramework.UI;
using System;
using System.Linq;
using BDFramework.ResourceMgr;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Window逻辑处理Window_QiFuShopPage
/// </summary>
[UI((int)WindowsID.Window_QiFuShopPage, "Windows/QiFuShopPage")]
public class Window_QiFuShopPage : AWindow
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
	[TransformPath("FunctionChoose/Hua")]
	public UIMessageButton btn_Hua;
	[TransformPath("FunctionChoose/Guo")]
	public UIMessageButton btn_Guo;
	[TransformPath("FunctionChoose/Xiang")]
	public UIMessageButton btn_Xiang;
	[TransformPath("FunctionChoose/You")]
	public UIMessageButton btn_You;
	[TransformPath("FunctionChoose/Bei")]
	public UIMessageButton btn_Bei;
	[TransformPath("FunctionChoose/Zhu")]
	public UIMessageButton btn_Zhu;
	[TransformPath("FunctionChoose/Zhuo")]
	public UIMessageButton btn_Zhuo;
	[TransformPath("FunctionChoose/Feng")]
	public UIMessageButton btn_Feng;
	[TransformPath("FunctionChoose/")]
	public RawImage FunctionChoose;
	[TransformPath("FunctionContent")]
	public RawImage FunctionContent;
    /// <summary>
    /// 初始化的时候调用 //代替 OnLoad OnStart等操作
    /// 不能serview启动，则不会调用此方法
    /// </summary>
    public Window_QiFuShopPage(string path) : base(path)
    {
    }
    /// <summary>
    /// Set in Init so code outside the window can reach the live instance, for example to call
    /// ReceiveExchangeShop.
    /// </summary>
    public static Window_QiFuShopPage _thisPage;
    /// <summary>
    /// 初始化的时候调用
    /// </summary>
    public override void Init()
    {
        base.Init();
        _thisPage = this;
		StatusBar.color = CommonUtil.HexToColor(PlayerPrefs.GetString("SkinColor", "e81123"));
        TitleBar.color = CommonUtil.HexToColor(PlayerPrefs.GetString("SkinColor", "e81123"));
        btn_back.AddClickEvent(()=>{
        CommonUtil.BackPage();
        });
        
        // Each button passes its type number as the click message. The numbers skip 4 and 9, and
        // Feng maps to 7, so they do not follow button order. GetShopping casts the same number to
        // TributeTypeEnum.
        btn_Hua.AddClickEvent(ChooseClick,1);
        btn_Guo.AddClickEvent(ChooseClick,2);
        btn_Xiang.AddClickEvent(ChooseClick,3);
        btn_You.AddClickEvent(ChooseClick,5);
        btn_Bei.AddClickEvent(ChooseClick,6);
        btn_Zhu.AddClickEvent(ChooseClick,8);
        btn_Zhuo.AddClickEvent(ChooseClick,10);
        btn_Feng.AddClickEvent(ChooseClick,7);
        // Selects the Hua tab (type 1), so its goods are built as soon as the window initializes.
        ChooseClick(1);
    }
    void ChooseClick(object _Message)
    {
        // Removes the previous tab's content. Unity's Object.Destroy takes effect at the end of
        // the frame, so old children still count until then.
        for (int i = 0; i < FunctionContent.transform.childCount; i++)
        {
            UnityEngine.Object.Destroy(FunctionContent.transform.GetChild(i).gameObject);
        }
        for (int i = 0; i < FunctionChoose.transform.childCount; i++)
        {
            // Every child of FunctionChoose must carry a RoundedRawImage. All of them get the
            // unselected tint FFE4DC before the chosen button is set to white.
            FunctionChoose.transform.GetChild(i).GetComponent<RoundedRawImage>().color = CommonUtil.HexToColor("FFE4DC");
        }
        switch ((int)_Message)
        {
            case 1:
            btn_Hua.GetComponent<RoundedRawImage>().color = CommonUtil.HexToColor("FFFFFF");
                break;
            case 2:
                btn_Guo.GetComponent<RoundedRawImage>().color = CommonUtil.HexToColor("FFFFFF");
                break;
            case 3:
                btn_Xiang.GetComponent<RoundedRawImage>().color = CommonUtil.HexToColor("FFFFFF");
                break;
            case 5:
                btn_You.GetComponent<RoundedRawImage>().color = CommonUtil.HexToColor("FFFFFF");
                break;
            case 6:
                btn_Bei.GetComponent<RoundedRawImage>().color = CommonUtil.HexToColor("FFFFFF");
                break;
            case 8:
                btn_Zhu.GetComponent<RoundedRawImage>().color = CommonUtil.HexToColor("FFFFFF");
                break;
            case 10:
                btn_Zhuo.GetComponent<RoundedRawImage>().color = CommonUtil.HexToColor("FFFFFF");
                break;
            case 7:
                btn_Feng.GetComponent<RoundedRawImage>().color = CommonUtil.HexToColor("FFFFFF");
                break;
            // A number with no matching button leaves every tab unselected, but GetShopping still
            // runs with it.
            default:
                break;
        }
        GetShopping((int)_Message);
    }
    void GetShopping(int ShopType)
    {
        // The enum member's name picks both the tab prefab inside PrefabGongPin and the sprite
        // folder named Pic plus that name.
        var tribute = ((TributeTypeEnum)ShopType).ToString();
        // Content is a fresh instance of that prefab. Its child 0 holds the grid container at
        // child 0 and the card template at child 1.
        Transform Content = Transform.Instantiate(BResources.Load<GameObject>("PrefabGongPin", tribute).transform);
        int ShowMonthAll = 0;
        // Lists only goods of this type with a price above zero, sorted cheapest first.
        foreach (var item in BlessTowerHelper.blessTowerMyGods.FindAll(n => n.GoodType == ShopType && n.Price > 0).OrderBy(n => n.Price))
        {
            Transform transform = Transform.Instantiate(Content.GetChild(0).GetChild(1));
            // Turns on child 1 for cards 0, 3, 6 and so on, the first card of each group of three.
            // With five goods, cards 0 and 3 are marked.
            if (ShowMonthAll % 3 == 0)
            {
                transform.GetChild(1).gameObject.SetActive(true);
            }
            // Type 3 goods fill every image under child 2 with the same sprite from PicXiang.
            // Other types set one image from Pic plus the type name.
            if (item.GoodType == 3)
            {
                var GroupImage = transform.GetChild(2);
                for (int i = 0; i < GroupImage.childCount; i++)
                {
                    GroupImage.GetChild(i).GetComponent<Image>().sprite = BResources.LoadSprite("PicXiang",item.Code.ToString());
                    GroupImage.GetChild(i).gameObject.SetActive(true);
                }
            }
            else
            {
                transform.GetChild(2).GetComponent<Image>().sprite = BResources.LoadSprite("Pic"+ tribute, item.Code.ToString());
            }
            // The name reads as Name(Stock) and the price as Price/Number个. For example, price 10
            // and number 1 give 10/1个.
            transform.GetChild(3).GetComponent<Text>().text = item.Price == 0 ? item.Name + " 免费" : string.Format("{0}({1})", item.Name, item.Stock);
            transform.GetChild(4).GetComponent<Text>().text = item.Price == 0 ? "0元宝" : string.Format("{0}/{1}个", item.Price, item.Number);
            transform.gameObject.SetActive(true);
            // Naming the card by its Code lets ReceiveExchangeShop find it later with Find.
            transform.name = item.Code.ToString();
            // The foreach variable is captured fresh on each iteration, so each card's handler
            // sees its own item.
            transform.GetComponent<UIMessageButton>().AddClickEvent(()=>{
                {
                // Clicking the popup root closes it. The inner confirm button calls
                // BlessTowerHelper.ExchangeShop with the item Code and then destroys the popup.
                Transform ShangGong = Transform.Instantiate(BResources.Load<GameObject>("PrefabGongPin", "ShangGong").transform);
                ShangGong.GetComponent<UIMessageButton>().AddClickEvent(()=>{
                UnityEngine.Object.Destroy(ShangGong.gameObject);
                });
                    ShangGong.GetChild(0).GetChild(0).GetChild(0).GetComponent<Text>().text = item.Name;
                    ShangGong.GetChild(0).GetChild(1).GetComponent<Text>().text = BlessTowerHelper.TributeMoral(item.Code);
                    ShangGong.GetChild(0).GetChild(2).GetComponent<UIMessageButton>().AddClickEvent(()=>{
                        BlessTowerHelper.ExchangeShop(item.Code);
                        UnityEngine.Object.Destroy(ShangGong.gameObject);
                    });
                    ShangGong.GetChild(0).GetChild(2).GetChild(0).GetComponent<Text>().text = string.Format("兑换{0}元宝", item.Price);
                    // The popup is parented to the window root so it overlays the tab content. The
                    // forced rebuild sizes its panel to the new texts in this same frame.
                    ShangGong.SetParent(Transform,false);
                    LayoutRebuilder.ForceRebuildLayoutImmediate(ShangGong.GetChild(0).GetComponent<RectTransform>());
                }});
            // Cards go into the grid container, not beside the template at child 1.
            transform.SetParent(Content.GetChild(0).GetChild(0).transform, false);
            ShowMonthAll++;
        }
        // The tab content is attached to FunctionContent only after all its cards are built.
        Content.SetParent(FunctionContent.transform, false);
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

    internal void ReceiveExchangeShop(BlessTowerMyGods blessTowerMy)
    {
        // Walks FunctionContent child 0, the prefab's child 0, and then its grid container. It
        // finds the card named by the Code and rewrites that card's child 3 as Name(Stock) with
        // the new stock.
        FunctionContent.transform.GetChild(0).GetChild(0).GetChild(0).Find(blessTowerMy.Code.ToString()).GetChild(3).GetComponent<Text>().text = string.Format("{0}({1})", blessTowerMy.Name,blessTowerMy.Stock);
    }
    #endregion
}
