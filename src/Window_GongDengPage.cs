/*
 * Builds the lamp grid when the window initializes. It takes the BlessTowerHelper.blessTowerMyGods
 * entries with GoodType 9, sorts them by Label descending and then by Price ascending, and clones
 * the hidden template item for each one. An entry with a matching purchase in blessTowerLampBuys
 * hides child 3 and shows its remaining days. Clicking an item asks BlessTowerHelper for that
 * lamp's price.
 */
using UnityEngine;
using BDFramework.UI;
using BDFramework.ScreenView;
using System;
using System.Linq;
using LitJson;
using ResourceMgr = BDFramework.ResourceMgr;

/// <summary>
/// Window_GongDengPage
/// 供灯页面
/// 功能：窗口
/// </summary>
[UI((int) WindowsID.Window_GongDengPage,"Windows/GongDengPage")]
public class Window_GongDengPage : AWindow
{
		[TransformPath("Title/back")]
		public UIMessageButton btn_back;

		[TransformPath("ScrollView/Viewport/Content")]
		public Transform transform_Content;

		[TransformPath("ScrollView/Viewport/Item")]
		public Transform transform_Item;

		public Window_GongDengPage(string path) : base( path)
		{
		}

        /// <summary>
        /// (可选)显示界面（不等于打开，如果在同层级界面打开的话有可能不调用这个东西）
        /// </summary>
        public override void Init()
        {
            base.Init();
			btn_back.AddClickEvent(() =>
			{
				CommonUtil.BackPage();
			});
			var i = 0;
			foreach (var item in BlessTowerHelper.blessTowerMyGods.FindAll(n => n.GoodType == 9).OrderByDescending(n => n.Label).ThenBy(n => n.Price))
			{
				Transform trans = UnityEngine.Object.Instantiate(transform_Item);
				// Items 0, 3, 6 and so on, one in every three starting with the first, turn on
				// children 0 and 1.
				if (i % 3 == 0)
				{
					trans.GetChild(0).gameObject.SetActive(true);
					trans.GetChild(1).gameObject.SetActive(true);
				}
				trans.GetChild(2).GetComponent<UnityEngine.UI.Image>().sprite = BDFramework.ResourceMgr.BResources.LoadSprite("PicDeng", item.Code.ToString());
				var entity = BlessTowerHelper.blessTowerLampBuys.Find(n => n.LampCode == item.Code);
				if (entity!=null)
				{
					trans.GetChild(3).gameObject.SetActive(false);
					// TimeSpan.Days truncates, so the label rounds up. With 2 days 5 hours left,
					// Days is 2 and the label shows 3; anything under a day, or already past,
					// shows 1.
					var SYTime = (entity.ExpireTime - DateTime.Now).Days;
					trans.GetChild(6).GetChild(0).GetComponent<UnityEngine.UI.Text>().text = "剩余约" + (SYTime > 0 ? (SYTime + 1).ToString() : "1") + "天";
				}
				else
				{
					trans.GetChild(3).gameObject.SetActive(true);
				}
				trans.GetChild(4).gameObject.SetActive(item.Label > 0);
				trans.GetChild(5).GetComponent<UnityEngine.UI.Text>().text = item.Name;
				trans.GetComponent<UIMessageButton>().AddClickEvent(() =>
				{
					BlessTowerHelper.GetLampPrice(item.Code);
				});
				trans.gameObject.SetActive(true);
				trans.SetParent(transform_Content, false);
				i++;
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
