/*
 * Shows, for the chosen type, the door's position name, its meaning, a good or bad sign, a score
 * and an icon, and lets the user switch type or open a room's detail. FangWeiDuiYing turns a type
 * into a '#'-joined record that is split into info, and InitInfo paints the panel from info; Init
 * and each dialog choice run that pair. UserData.instance is shared: FengShuiType is read at start
 * and rewritten on each choice, and BuJuType is set before moving to the BuJuDetail page.
 */
namespace BDFramework.UI
{
    using UnityEngine;
    using BDFramework.UI;
    using System;
    using BDFramework.ResourceMgr;
    using Excel;
    using System.Data;
    using System.Security.Cryptography;
    using UnityEngine.UI;

    [UI(49, "Windows/FengShuiBuJu")]
    public class Window_FengShuiBuJu : AWindow
    {
        [TransformPath("StatusBar")] public RawImage StatusBar;
        [TransformPath("TitleBar")] public RawImage TitleBar;
        [TransformPath("TitleBar/back")] public UIMessageButton btn_back;
        [TransformPath("TitleBar/title")] public Text text_title;
        [TransformPath("Info/icon")] public RawImage img_icon;
        [TransformPath("Info/fangwei")] public Text text_fangwei;//方位
        [TransformPath("Info/detail")] public Text text_detail;//描述
        [TransformPath("Info/picJ")] public RawImage img_j;
        [TransformPath("Info/picX")] public RawImage img_x;
        [TransformPath("Info/jixiong")] public Text text_jixiong;//吉凶

        [TransformPath("BuJu")] public Transform BuJu;

        [TransformPath("SettingDialog")] public UIMessageButton SettingDialog;
        [TransformPath("SettingDialog/function")] public RawImage Set_function;
        [TransformPath("SettingDialog/function/taohua")] public UIMessageButton Set_taohua;
        [TransformPath("SettingDialog/function/huohai")] public UIMessageButton Set_huohai;
        [TransformPath("SettingDialog/function/wenchang")] public UIMessageButton Set_wenchang;
        [TransformPath("SettingDialog/function/jiankang")] public UIMessageButton Set_jiankang;
        [TransformPath("SettingDialog/function/caiwei")] public UIMessageButton Set_caiwei;
        [TransformPath("SettingDialog/function/hunbian")] public UIMessageButton Set_hunbian;
        [TransformPath("SettingDialog/function/xiaoren")] public UIMessageButton Set_xiaoren;
        [TransformPath("SettingDialog/function/pocai")] public UIMessageButton Set_pocai;

        /// <summary>
        /// The five fields of the current record: position name, description, 吉 or 凶, score text
        /// and icon name.
        /// </summary>
        private string[] info;

        /// <summary>
        /// Chosen by the index of the BuJu children, so child i opens BuJuArray[i]; BuJu needs
        /// these eight in this order and no extra children.
        /// </summary>
        private string[] BuJuArray =
        {
            "大门", "阳台", "书房", "客厅", "厨房", "餐厅", "卫生间",
            "卧室"
        };

        public Window_FengShuiBuJu(string path) : base(path)
        {
        }

        public override void Init()
        {
            base.Init();

            //设置"返回"按钮颜色
            Color skinColor = CommonUtil.HexToColor(PlayerPrefs.GetString("SkinColor", "e81123"));
            StatusBar.color = skinColor;
            TitleBar.color = skinColor;
            // The dialog's panel takes the skin color too; the hex comes from PlayerPrefs, with
            // "e81123" when none is stored.
            Set_function.color = skinColor;


            btn_back.AddClickEvent(() => { CommonUtil.BackPage(); });


            // FengShuiType must be one of the eight names FangWeiDuiYing knows: any other gives an
            // empty string, which splits into one field, while InitInfo reads five.
            info = FangWeiDuiYing(UserData.instance.FengShuiType).Split('#');
            
            InitInfo();

            // The title text carries its own button, and tapping it opens the type dialog.
            text_title.GetComponent<UIMessageButton>().AddClickEvent(ClickTitle);

            for (int i = 0; i < BuJu.childCount; i++)
            {
                // The index is passed as the click argument and cast back from obj, picking the
                // room name for that child.
                int index = i;
                BuJu.GetChild(index).GetComponent<UIMessageButton>().AddClickEvent((obj) =>
                {
                    UserData.instance.BuJuType = BuJuArray[(int) obj];
                    // BuJuType is set before NextPage, so it already holds the room name when the
                    // BuJuDetail page opens.
                    CommonUtil.NextPage("BuJuDetail");
                }, index);

            }
        }

        private void InitInfo()
        {
            // The title drops the last character unless the name is 伏位, e.g. 生气位 becomes 生气 while
            // 伏位 stays whole.
            text_title.text = info[0] == "伏位" ? info[0] : info[0].Substring(0, info[0].Length - 1);
            text_fangwei.text = info[0];
            text_detail.text = info[1];
            // Only 吉 shows the good image; 凶 or any other value shows the bad one, and just one of
            // the two is active.
            if (info[2] == "吉")
            {
                img_j.gameObject.SetActive(true);
                img_x.gameObject.SetActive(false);
            }
            else
            {
                img_x.gameObject.SetActive(true);
                img_j.gameObject.SetActive(false);
            }

            // The score field keeps its leading separator, e.g. " : 100%（大门）" for 文昌.
            text_jixiong.text = info[3] + "（大门）";
            // The fifth field names a texture in the PicFengShui resources, e.g. "sq" for 文昌.
            img_icon.texture = BResources.Load<Texture2D>("PicFengShui", info[4]);
        }

        private void ClickTitle(object _Message)
        {
            SettingDialog.gameObject.SetActive(true);
            // Handlers are removed before being added, so reopening the dialog does not stack a
            // second set on each button; tapping the dialog's own area closes it.
            SettingDialog.RemoveClickEvents();
            SettingDialog.AddClickEvent(() => { SettingDialog.gameObject.SetActive(false); });
            Set_taohua.RemoveClickEvents();
            Set_huohai.RemoveClickEvents();
            Set_wenchang.RemoveClickEvents();
            Set_jiankang.RemoveClickEvents();
            Set_caiwei.RemoveClickEvents();
            Set_hunbian.RemoveClickEvents();
            Set_xiaoren.RemoveClickEvents();
            Set_pocai.RemoveClickEvents();
            // Each choice sets the type the room detail reads, reloads info, refreshes the panel,
            // then closes the dialog. The title also changes, since InitInfo sets it.
            Set_taohua.AddClickEvent(() =>
            {
                // The assignment inside the call both stores the type in UserData and passes it to
                // FangWeiDuiYing, so later pages read the choice made here.
                info = FangWeiDuiYing(UserData.instance.FengShuiType = "桃花").Split('#');
                InitInfo();
                SettingDialog.gameObject.SetActive(false);
            });
            Set_huohai.AddClickEvent(() =>
            {
                info = FangWeiDuiYing(UserData.instance.FengShuiType = "祸害").Split('#');
                InitInfo();
                SettingDialog.gameObject.SetActive(false);
            });
            Set_wenchang.AddClickEvent(() =>
            {
                info = FangWeiDuiYing(UserData.instance.FengShuiType = "文昌").Split('#');
                InitInfo();
                SettingDialog.gameObject.SetActive(false);
            });
            Set_jiankang.AddClickEvent(() =>
            {
                info = FangWeiDuiYing(UserData.instance.FengShuiType = "健康").Split('#');
                InitInfo();
                SettingDialog.gameObject.SetActive(false);
            });
            Set_caiwei.AddClickEvent(() =>
            {
                info = FangWeiDuiYing(UserData.instance.FengShuiType = "财位").Split('#');
                InitInfo();
                SettingDialog.gameObject.SetActive(false);
            });
            Set_hunbian.AddClickEvent(() =>
            {
                info = FangWeiDuiYing(UserData.instance.FengShuiType = "婚变").Split('#');
                InitInfo();
                SettingDialog.gameObject.SetActive(false);
            });
            Set_xiaoren.AddClickEvent(() =>
            {
                info = FangWeiDuiYing(UserData.instance.FengShuiType = "小人").Split('#');
                InitInfo();
                SettingDialog.gameObject.SetActive(false);
            });
            Set_pocai.AddClickEvent(() =>
            {
                info = FangWeiDuiYing(UserData.instance.FengShuiType = "破财").Split('#');
                InitInfo();
                SettingDialog.gameObject.SetActive(false);
            });
        }


        /// <summary>
        /// 通过类型查找方位
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public string FangWeiDuiYing(string str)
        {
            string word = "";
          
            // Maps the eight type names to records "position#meaning#吉 or 凶#score#icon", e.g. 文昌
            // gives 生气位 with score 100% and icon sq; an unknown name returns the empty word.
            switch (str)
            {
                // Scores run from 100% down to -100%, positive for the 吉 records and negative for
                // the 凶 ones.
                case "文昌":
                    word = "生气位#事业、学业、财运#吉# : 100%#sq";
                    break;
                case "破财":
                    word = "绝命位#灭寿、损丁、破财#凶# : -100%#jm";
                    break;
                case "桃花":
                    word = "延年位#旺财、姻缘、长寿#吉# : 75%#yn";
                    break;
                case "财位":
                    word = "伏位#体命财位#吉# : 25%#fw";
                    break;
                case "健康":
                    word = "天医位#体健、贵人、稳财#吉# : 50%#ty";
                    break;
                case "小人":
                    word = "五鬼位#小人、破财#凶# : -75%#wg";
                    break;
                case "婚变":
                    word = "六煞位#吵架、婚姻问题#凶# : -75%#ls";
                    break;
                case "祸害":
                    word = "祸害位#情绪恶化、财运难安#凶# : -25%#hh";
                    break;
             
            }

            return word;
        }

        #region IWindow接口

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

        #endregion
    }
}
