/*
 * Window showing a grid of eight share pictures and a share button. Init tints the bars and the
 * button with the skin colour and makes the button share a link carrying the user id to four
 * platforms. It then clones the hidden item template once per picture. Choosing a picture stores
 * its number in UserData.ShareFlag and opens SharePicPage, which reads that value.
 */
using System;
using BDFramework;
using BDFramework.ResourceMgr;
using BDFramework.UI;
using UnityEngine;
using UnityEngine.UI;

[UI((int)WindowsID.Window_SharePage, "Windows/SharePage")]
public class Window_SharePage : AWindow
{
    #region TransformPath

    [TransformPath("StatusBar")]
    public RawImage StatusBar;

    [TransformPath("TitleBar")]
    public RawImage TitleBar;

    [TransformPath("TitleBar/back")]
    public UIMessageButton btn_back;

    [TransformPath("Share")]
    public UIMessageButton Share;
    
    [TransformPath("ScrollView/Viewport/Content")]
    public GridLayoutGroup Pic_Content;
    
    [TransformPath("ScrollView/Viewport/Item")]
    public UIMessageButton Pic_Item;
    
    #endregion

    public Window_SharePage(string path) : base(path)
    {
    }

    public override void Init()
    {
        base.Init();
        Color skinColor = CommonUtil.HexToColor(PlayerPrefs.GetString("SkinColor", "e81123"));
        StatusBar.color = skinColor;
        TitleBar.color = skinColor;
        Share.GetComponent<RoundedRawImage>().color = skinColor;
        btn_back.AddClickEvent(() =>
        {
            CommonUtil.BackPage();
        });
        Share.AddClickEvent(() =>
        {
            Social.OpenShareWithImagePath(new Platform[]{Platform.WEIXIN, Platform.WEIXIN_CIRCLE, Platform.QQ, Platform.QZONE}, "婚恋感情、工作事业、起名改名、流年运势，大师一对一咨询，生活里的好帮手。", "https://static.example/logo/about_logo.png", "八字万年历 15000年公历、农历、节气历日历查询", "https://share.example/share1.html?id=" + UserData.instance.UserId, null);
        });
        // Only the array's length is used: the loop makes eight items whose sprites load from
        // PicShare under the names 1 to 8.
        string[]strs={"1","2","3","4","5","6","7","8"};
        for (int i = 0; i < strs.Length; i++)
        {
            Transform transform_Pic_Item = UnityEngine.Object.Instantiate(Pic_Item).transform;
            transform_Pic_Item.gameObject.SetActive(true);
            // worldPositionStays false lets the grid layout place the clone instead of keeping the
            // template's world position.
            transform_Pic_Item.SetParent(Pic_Content.transform, false);
            transform_Pic_Item.GetComponent<Image>().sprite = BResources.LoadSprite("PicShare", (i + 1).ToString());
            transform_Pic_Item.GetComponent<UIMessageButton>().AddClickEvent((obj) =>
            {
                int j = (int) obj;
                // Index i arrives as the click message, so ShareFlag becomes i + 1, the same name
                // the sprite was loaded under; the third item gives "3".
                UserData.instance.ShareFlag = (j + 1).ToString();
                CommonUtil.NextPage("SharePicPage");
            }, i);
        }
    }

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
