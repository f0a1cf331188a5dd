/*
 * Draws a compass dial that turns with the device heading and marks where five markers sit today,
 * showing one at a time. The constructor fixes the five explanation texts, the eight
 * angle-to-position slots and the skin color. Init subscribes Update to BDLauncher.OnUpdate,
 * enables the compass and looks up today's angles from DbData. It then places one clone of the
 * shen image per marker on the dial and wires the JiShen tabs to choose which clone and text are
 * shown. Update rotates the dial and counter-rotates the selected clone; Destroy unsubscribes and
 * turns the compass off.
 */
using System.Collections.Generic;
using BDFramework;
using BDFramework.ResourceMgr;
using BDFramework.UI;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

[UI((int)WindowsID.Window_CaiXiLuoPan, "Windows/CaiXiLuoPan")]
public class Window_CaiXiLuoPan : AWindow
{
    [TransformPath("StatusBar")]
    public RawImage StatusBar;
    [TransformPath("TitleBar")]
    public RawImage TitleBar;
    [TransformPath("TitleBar/back")]
    public UIMessageButton btn_back;
    [TransformPath("LuoPan")]
    public Transform LuoPan;
    [TransformPath("WaterDrop")]
    public Transform WaterDrop;
    [TransformPath("Direction")]
    public Text Direction;
    [TransformPath("Direction2")]
    public Text Direction2;
    [TransformPath("Date")]
    public Text Date;

    [TransformPath("shen")]
    public Image shen;

    [TransformPath("JiShen")]
    public Transform JiShen;
    [TransformPath("explan")]
    public Text explan;

    string[] JiShenExplan;
    /// <summary>
    /// Keys are angles in degrees clockwise from the top of the dial, and values are local
    /// positions on a circle of radius about 303; for example, 0 maps to (0, 303), the top, and 90
    /// to (303, 0), the right edge.
    /// </summary>
    Dictionary<int, Vector3> FangWei;

    /// <summary>
    /// The selected tab, shared by the click handlers and Update; it starts at 0, the first marker.
    /// </summary>
    int index;
    List<GameObject> JiShenGameObject;
    Color skinColor;

    public Window_CaiXiLuoPan(string path) : base(path)
    {
        JiShenExplan = new string[] {
            "财神主管神明，在财神方位打牌，打麻将，工商开门祭拜、求财的人能增强财运"
            ,"福神象征多福避难。吉星高照、福大财多、寿命长，福神方位可增添福气、财运、寿元"
            ,"喜神所在方位有利于增强人的感情运势，对于谈恋爱,找桃花运、表白的人有较大作用"
            ,"求人帮忙办事或者需要寻找帮助的时候，贵神方位能容易找到相助的贵人，阳贵人在白天起作用"
            ,"求人帮忙办事或者需要寻找帮助的时候，贵神方位能容易找到相助的贵人，阴贵人在晚上起作用"
        };
        Dictionary<int, Vector3> _FangWei = new Dictionary<int, Vector3>();
        _FangWei.Add(0,new Vector3(0,303,0));
        _FangWei.Add(45,new Vector3(212,223,0));
        _FangWei.Add(90,new Vector3(303,0,0));
        _FangWei.Add(135,new Vector3(214,-216,0));
        _FangWei.Add(180,new Vector3(0,-303,0));
        _FangWei.Add(225,new Vector3(-213,-218,0));
        _FangWei.Add(270,new Vector3(-303,0,0));
        _FangWei.Add(315,new Vector3(-216,218,0));
        FangWei = _FangWei;

        skinColor = CommonUtil.HexToColor(PlayerPrefs.GetString("SkinColor", "e81123"));
    }

    public override void Init()
    {
        BDLauncher.OnUpdate += Update;
        Input.compass.enabled = true;

        base.Init();

        StatusBar.color = skinColor;
        TitleBar.color = skinColor;

        btn_back.AddClickEvent(() =>
        {
            CommonUtil.BackPage();
        });

        string ChinaDate = new ChineseDateTime(System.DateTime.Now).GetEraDay();
        Date.text = ChinaDate + "日";

        explan.text = JiShenExplan[0];

        // The first character of the era-day text is the key for today's angles.
        JiShenFangWei ToDayJiShen = DbData.GetJiShenFangWei(ChinaDate[0].ToString());

        GameObject CaiShen = Object.Instantiate(shen).gameObject;
        // Each angle from the database must be one of the eight FangWei keys or the lookup throws.
        // localPosition is set before SetParent with worldPositionStays false, so it becomes the
        // position inside LuoPan and turns with the dial.
        CaiShen.transform.localPosition = FangWei[ToDayJiShen.csjd];
        CaiShen.transform.SetParent(LuoPan, false);

        GameObject FuShen = Object.Instantiate(shen).gameObject;
        FuShen.transform.localPosition = FangWei[ToDayJiShen.fsjd];
        FuShen.transform.SetParent(LuoPan, false);

        GameObject XiShen = Object.Instantiate(shen).gameObject;
        XiShen.transform.localPosition = FangWei[ToDayJiShen.xsjd];
        XiShen.transform.SetParent(LuoPan, false);

        GameObject YangGuiRen = Object.Instantiate(shen).gameObject;
        YangGuiRen.transform.localPosition = FangWei[ToDayJiShen.gsjd];
        YangGuiRen.transform.SetParent(LuoPan, false);

        GameObject YinGuiRen = Object.Instantiate(shen).gameObject;
        YinGuiRen.transform.localPosition = FangWei[ToDayJiShen.gsjd2];
        YinGuiRen.transform.SetParent(LuoPan, false);

        CaiShen.GetComponent<Image>().sprite = BResources.LoadSprite("PicJiShen", "luopan_cs");
        FuShen.GetComponent<Image>().sprite = BResources.LoadSprite("PicJiShen", "luopan_fs");
        XiShen.GetComponent<Image>().sprite = BResources.LoadSprite("PicJiShen", "luopan_xs");
        YangGuiRen.GetComponent<Image>().sprite = BResources.LoadSprite("PicJiShen", "luopan_yangs");
        YinGuiRen.GetComponent<Image>().sprite = BResources.LoadSprite("PicJiShen", "luopan_yins");

        // The list order matches the tab order and JiShenExplan, so tab i shows marker i and text
        // i; JiShen must therefore have at most five children.
        JiShenGameObject = new List<GameObject>() { CaiShen, FuShen, XiShen, YangGuiRen, YinGuiRen };

        JiShenGameObject[0].SetActive(true);

        for (int i = 0; i < JiShen.childCount; i++)
        {
            if (i == 0)
            {
                JiShen.GetChild(i).GetChild(0).GetComponent<RoundedRawImage>().color = skinColor;
                JiShen.GetChild(i).GetChild(1).GetComponent<Text>().color = new Color32(255, 255, 255, 255);
            }
            else
            {
                JiShen.GetChild(i).GetChild(0).GetComponent<RoundedRawImage>().color = new Color32(255, 255, 255, 255);
                JiShen.GetChild(i).GetChild(1).GetComponent<Text>().color = skinColor;
            }

            // The tab index is passed as the click argument, so each handler sees its own value. A
            // click highlights that tab, shows only its marker and switches the explanation.
            JiShen.GetChild(i).GetComponent<UIMessageButton>().AddClickEvent((obj) =>
            {
                index = (int)obj;
                for (int j = 0; j < JiShen.childCount; j++)
                {
                    if (index == j)
                    {
                        JiShen.GetChild(j).GetChild(0).GetComponent<RoundedRawImage>().color = skinColor;
                        JiShen.GetChild(j).GetChild(1).GetComponent<Text>().color = new Color32(255, 255, 255, 255);
                        JiShenGameObject[j].SetActive(true);
                    }
                    else
                    {
                        JiShen.GetChild(j).GetChild(0).GetComponent<RoundedRawImage>().color = new Color32(255, 255, 255, 255);
                        JiShen.GetChild(j).GetChild(1).GetComponent<Text>().color = skinColor;
                        JiShenGameObject[j].SetActive(false);
                    }
                }
                explan.text = JiShenExplan[index];
            }, i);

        }


    }


    public override void Destroy()
    {
        BDLauncher.OnUpdate -= Update;
        Input.compass.enabled = false;

        base.Destroy();
    }

    public override void Close()
    {
        base.Close();
    }

    float tempdushu;
    int dushu;
    int jsdushu;
    int shuzhu_x;
    int shuzhu_y;
    public override void Update()
    {
        //获取指北针度数
        dushu = (int)Input.compass.magneticHeading;
        // The heading must differ from the last applied value by more than 3 degrees before
        // anything moves. With a last value of 10, a reading of 12 does nothing while 14 rotates;
        // crossing north, from 359 to 1, counts as a 358 degree change.
        if (Mathf.Abs(tempdushu - dushu) > 3)
        {
            LuoPan.DOLocalRotate(new Vector3(0, 0, dushu), 0.5f).SetEase(Ease.Linear);
            Direction.text = string.Format("{0} {1}°", NativeData.getJsWz(dushu), dushu);
            Direction2.text = NativeData.getJsFw(dushu);

            // jsdushu is the opposite rotation, kept between -180 and 180: 90 gives -90 and 270
            // gives 90. Because the marker is a child of LuoPan, this cancels the dial's rotation
            // and keeps the marker upright on screen; only the selected marker gets it.
            if (0 <= dushu && dushu <= 180)
            {
                jsdushu = 0 - dushu;
            }
            else
            {
                jsdushu = 360 - dushu;
            }


            JiShenGameObject[index].transform.DOLocalRotate(new Vector3(0, 0, jsdushu), 0.5f).SetEase(Ease.Linear);


            // The stored heading updates only when a rotation was applied, so slow drift builds up
            // until it passes 3 degrees.
            tempdushu = dushu;
        }



        base.Update();
    }
}
