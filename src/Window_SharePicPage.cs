/*
 * Window that builds a share poster from the picture chosen on SharePage. It draws a QR code of
 * the user's share link with the head icon as its image and lays it onto the chosen background. It
 * then shows the result and saves it as a PNG, which the share button sends. The head icon is
 * downloaded when it contains "http" and is otherwise loaded from local resources.
 */
using System;
using BDFramework;
using BDFramework.ResourceMgr;
using BDFramework.UI;
using UnityEngine;
using UnityEngine.UI;

[UI((int)WindowsID.Window_SharePicPage, "Windows/SharePicPage")]
public class Window_SharePicPage : AWindow
{
    #region TransformPath

    [TransformPath("StatusBar")]
    public RawImage StatusBar;

    [TransformPath("TitleBar")]
    public RawImage TitleBar;

    [TransformPath("TitleBar/back")]
    public UIMessageButton btn_back;

    [TransformPath("TitleBar/share")]
    public UIMessageButton btn_share;
    
    [TransformPath("ditu")]
    public RawImage ditu;
    
    [TransformPath("code")]
    public RawImage code;
    
    [TransformPath("poster")]
    public RawImage poster;
    
    #endregion

    public Window_SharePicPage(string path) : base(path)
    {
    }

    public override void Init()
    {
        base.Init();
        Color skinColor = CommonUtil.HexToColor(PlayerPrefs.GetString("SkinColor", "e81123"));
        StatusBar.color = skinColor;
        TitleBar.color = skinColor;
        btn_back.AddClickEvent(() =>
        {
            CommonUtil.BackPage();
        });
        string shareUrl = "https://share.example/share1.html?id=" + UserData.instance.UserId;
        string imagePath = Application.persistentDataPath + "/ShotShare.png";
        // ShareFlag, set by SharePage, names the background texture in PicShare, so it has to be
        // set before this window initialises.
        ditu.texture = BResources.Load<Texture2D>("PicShare", UserData.instance.ShareFlag);
        // A HeadIcon containing "http" is fetched asynchronously, so in this branch the QR code,
        // the poster and the saved file appear only after the callback runs.
        if(!string.IsNullOrEmpty(UserData.instance.HeadIcon) && UserData.instance.HeadIcon.Contains("http")){
            HttpHelper.instance.GetPIC(UserData.instance.HeadIcon, texture =>
            {
                code.texture= QRcodeDraw.CreateQRImage(shareUrl,256, 256, texture);
                // The QR image is made twice, once for display and once for mixing, both 256×256
                // from the same link and icon. Only the mixed poster is encoded and written to
                // imagePath.
                Texture2D texture2D =  QRcodeDraw.MixImagAndQRCode(QRcodeDraw.TextureToTexture2D(ditu.texture),
                QRcodeDraw.CreateQRImage(shareUrl,256, 256, texture), 225, 720);
                poster.texture = texture2D;
                CommonUtil.SaveTexture(texture2D.EncodeToPNG(), imagePath);
            });
        }
        else
        {
            Texture2D RoleIcon = BResources.Load<Texture2D>("PicHead", UserData.instance.HeadIcon);
            code.texture= QRcodeDraw.CreateQRImage(shareUrl,256, 256, RoleIcon);
            Texture2D texture2D =  QRcodeDraw.MixImagAndQRCode(QRcodeDraw.TextureToTexture2D(ditu.texture),
                QRcodeDraw.CreateQRImage(shareUrl,256, 256, RoleIcon), 225, 720);
            poster.texture = texture2D;
            CommonUtil.SaveTexture(texture2D.EncodeToPNG(), imagePath);
        }
        btn_share.AddClickEvent(() =>
        {
            Social.OpenShareWithImagePath(new Platform[]{Platform.WEIXIN, Platform.WEIXIN_CIRCLE, Platform.QQ, Platform.QZONE}, "", Application.persistentDataPath + "/ShotShare.png", "", "", null);
        });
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
