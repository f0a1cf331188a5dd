/*
 * Turns the phone's compass into a rotating dial and a facing text, and passes that facing on when
 * the user confirms. Init subscribes Update to BDLauncher.OnUpdate and turns the compass on, and
 * Destroy removes both. On confirm, Direction2's text is stored as FengShuiZuoXiang and the
 * FengShuiPaiPan page opens.
 */
namespace BDFramework.UI
{
    using UnityEngine;
    using BDFramework.UI;
    using UnityEngine.UI;
    using System;
    using BDFramework;
    using DG.Tweening;

    [UI(47, "Windows/FengShuiDingXiang")]
    public class Window_FengShuiDingXiang : AWindow
    {
        [TransformPath("StatusBar")] public RawImage StatusBar;
        [TransformPath("TitleBar")] public RawImage TitleBar;
        [TransformPath("TitleBar/back")] public UIMessageButton btn_back;
        [TransformPath("TitleBar/title")] public Text text_title;

        [TransformPath("LuoPan")] public Transform LuoPan;
        [TransformPath("Direction")] public Text Direction;
        [TransformPath("Direction2")] public Text Direction2;
        [TransformPath("Explan")] public Text Explan;

        [TransformPath("DingXiang")] public UIMessageButton DingXiang;

        /// <summary>
        /// Heading last drawn; starting at 0 means a first reading of 0 to 3 degrees leaves the
        /// dial and texts unchanged.
        /// </summary>
        private float tempdushu = 0;
        private int dushu;
        private int jsdushu;

        public Window_FengShuiDingXiang(string path) : base(path)
        {
        }

        public override void Init()
        {
            BDLauncher.OnUpdate += Update;
            Input.compass.enabled = true;
            base.Init();

            //设置"返回"按钮颜色
            Color skinColor = CommonUtil.HexToColor(PlayerPrefs.GetString("SkinColor", "e81123"));
            StatusBar.color = skinColor;
            TitleBar.color = skinColor;
            DingXiang.GetComponent<RoundedRawImage>().color = skinColor;

            btn_back.AddClickEvent(() => { CommonUtil.BackPage(); });

            // DingXiangType 1 and 2 only set the title and help text; other values keep the
            // prefab's text.
            if (UserData.instance.DingXiangType == 1)
            {
                text_title.text = "八宅风水罗盘定向";
                Explan.text = "请位于大门位置，背对大门，面朝室外，待罗盘中水珠变色即可确定坐向";
            }

            if (UserData.instance.DingXiangType == 2)
            {
                text_title.text = "玄空风水罗盘定向";
                Explan.text = "玄空风水，为堪舆学派的一种，用于考察地理风水的吉凶。就是研究人类赖以生存发展的微观物质（空气、水和土）和宏观环境（天地）的学说";
            }

            DingXiang.AddClickEvent(() =>
            {
                // The facing is saved before the type check, so it is stored even when the type is
                // neither 1 nor 2 and no page opens.
                UserData.instance.FengShuiZuoXiang = Direction2.text;
                if (UserData.instance.DingXiangType == 1)
                {
                    CommonUtil.Toast("点击了八宅定向");
                    CommonUtil.NextPage("FengShuiPaiPan");
                   
                }

                if (UserData.instance.DingXiangType == 2)
                {
                    CommonUtil.Toast("点击了玄空定向");
                    CommonUtil.NextPage("FengShuiPaiPan");
                }
            });
        }


        #region IWindow接口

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

        public override void Update()
        {
            // The heading is cut to whole degrees, and a redraw happens only when it moves more
            // than 3 degrees from the last drawn value, e.g. 90 to 93 is ignored and 90 to 94
            // redraws; near north, 359 against 1 differs by 358 and redraws.
            dushu = (int) Input.compass.magneticHeading;

            //简化度数，相近的数值当作相等处理
            if (Mathf.Abs(tempdushu - dushu) > 3)
            {
                LuoPan.transform.DOLocalRotate(new Vector3(0, 0, dushu), 0.5f).SetEase(Ease.Linear);

                Direction.text = String.Format("{0} {1}°", NativeData.getJsWz(dushu), dushu);
                Direction2.text = NativeData.getJsFw(dushu);

                tempdushu = dushu;
            }
        }

        #endregion
    }
}
