/*
 * Lets the current master choose service entries and set two prices, ZxPrice and HdPrice, for each
 * one, working from a list of LC_V_Master_Price rows loaded in FirstLoadData. Rows with MasterId 0
 * appear in the unselected list and the rest in the selected list, and each item is named by its
 * Id so it can be found again. Clicking an item stores its Id in XzId, which the add and revise
 * popups and the internal MasterAddPrice, MasterEditPrice and MasterDeletePrice methods all read.
 * The price dialog writes the chosen price into a button caption, and btn_Sure parses it back
 * before posting the add or edit request.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using BDFramework.UI;
using BDFramework.ScreenView;
using LitJson;
using DG.Tweening;
using BDFramework.ResourceMgr;
using System.Text.RegularExpressions;

/// <summary>
/// Window_FuWuDingJia
/// 功能：窗口
/// </summary>
[UI((int) WindowsID.Window_FuWuDingJia,"Windows/FuWuDingJia")]
public class Window_FuWuDingJia : AWindow
{
		[TransformPath("StatusBar")]
		public RawImage StatusBar;

		[TransformPath("TitleBar")]
		public RawImage TitleBar;

		[TransformPath("TitleBar/back")]
		public UIMessageButton btn_back;

		[TransformPath("FunctionChoose/DaiXuanZe")]
		public UIMessageButton DaiXuanZe;
		[TransformPath("FunctionChoose/YiXuanZe")]
		public UIMessageButton YiXuanZe;
		[TransformPath("FunctionChoose/Line")]
		public RawImage Line;

		[TransformPath("FunctionContent")]
		public Transform FunctionContent;
		[TransformPath("FunctionContent/daixuan/Viewport/Item")]
		public Transform transform_daixuan;
		[TransformPath("FunctionContent/daixuan/Viewport/Content")]
		public Transform transform_daixuanContent;
		[TransformPath("FunctionContent/daixuan/Viewport/NoData")]
		public Transform transform_daixuanNoData;
		[TransformPath("FunctionContent/yixuan/Viewport/Item")]
		public Transform transform_yixuan;
		[TransformPath("FunctionContent/yixuan/Viewport/Content")]
		public Transform transform_yixuanContent;
		[TransformPath("FunctionContent/yixuan/Viewport/NoData")]
		public Transform transform_yixuanNoData;

		[TransformPath("AddFuWu")]
		public Transform transform_AddFuWu;
		[TransformPath("AddFuWu/Title/Text")]
		public Text txt_Title;
		[TransformPath("AddFuWu/Type/SetPrice1")]
		public UIMessageButton btn_zxprice;
		[TransformPath("AddFuWu/Type/SetPrice2")]
		public UIMessageButton btn_hdprice;
		[TransformPath("AddFuWu/Operation/Sure")]
		public UIMessageButton btn_Sure;
		[TransformPath("AddFuWu/Operation/Cencle")]
		public UIMessageButton btn_Cencle;

		[TransformPath("ReviseFuwu")]
		public Transform transform_ReviseFuwu;
		[TransformPath("ReviseFuwu/Popup/revise")]
		public Toggle toggle_revise;
		[TransformPath("ReviseFuwu/Operation/Sure")]
		public UIMessageButton btn_xgSure;
		[TransformPath("ReviseFuwu/Operation/Cencle")]
		public UIMessageButton btn_xgCencle;
		[TransformPath("ReviseFuwu/Popup/delete")]
		public Toggle toggle_delete;

		[TransformPath("SetPriceDialog")]
		public Transform transform_SetPriceDialog;
		[TransformPath("SetPriceDialog/Price")]
		public Transform transform_Prices;
		[TransformPath("SetPriceDialog/Item")]
		public Transform transform_PricesItem;
		[TransformPath("SetPriceDialog/ZiDingYi/InputPrice")]
		public InputField txt_InputPrice;
		[TransformPath("SetPriceDialog/ZiDingYi")]
		public Toggle toggle_ZiDingYi;
		[TransformPath("SetPriceDialog/Operation/Cancel")]
		public UIMessageButton btn_quxiao;
		[TransformPath("SetPriceDialog/Operation/Sure")]
		public UIMessageButton btn_queding;

		/// <summary>
		/// Set in Init, so it holds the most recently initialized instance of this window for code
		/// outside it to reach.
		/// </summary>
		public static Window_FuWuDingJia _thisPage;

		/// <summary>
		/// Price picked in the dialog; 0 means nothing is chosen, and btn_queding rejects that.
		/// </summary>
		int price;
		/// <summary>
		/// Selects which button the price dialog fills: true for btn_hdprice, false for
		/// btn_zxprice.
		/// </summary>
		bool IsHd;
		/// <summary>
		/// Fixed price table: the btn_hdprice dialog offers its values and the btn_zxprice dialog
		/// offers its keys, so the entry 168 → 26 shows as ￥26 in one dialog and ￥168 in the other.
		/// </summary>
		Dictionary<int, int> keyValuePrice;
		List<LC_V_Master_Price> lC_V_Master_Prices;
		/// <summary>
		/// Id of the last clicked list item; every popup action and each Master* method looks up
		/// its row by this value.
		/// </summary>
		int XzId;

		public Window_FuWuDingJia(string path) : base( path)
		{
			IsHd = true;
			keyValuePrice = new Dictionary<int, int>();
			keyValuePrice.Add(138, 28);
			keyValuePrice.Add(168, 26);
			keyValuePrice.Add(198, 28);
			keyValuePrice.Add(238, 33);
			keyValuePrice.Add(268, 36);
			keyValuePrice.Add(298, 38);
			keyValuePrice.Add(338, 58);
			keyValuePrice.Add(368, 68);
			keyValuePrice.Add(398, 88);
		}

		/// <summary>
		/// Moves the row for XzId from the unselected list to the selected one. It destroys the
		/// unselected item, stamps the row with the current MasterId and sets QTypeId to XzId. It
		/// then builds a selected item whose click reopens the revise popup.
		/// </summary>
		internal void MasterAddPrice()
		{
			var entity = lC_V_Master_Prices.Find(n => n.Id == XzId);

			//销毁待选择列表
			UnityEngine.Object.Destroy(transform_daixuanContent.Find(entity.Id.ToString()).gameObject);
			entity.MasterId = UserData.instance.MasterId;
			entity.QTypeId = XzId;

			//添加到已选择列表
			Transform trans = UnityEngine.Object.Instantiate(transform_yixuan);
			trans.name = entity.Id.ToString();
			trans.GetChild(0).GetComponent<RoundedRawImage>().texture = BResources.Load<Texture2D>("PicZiXun", entity.Icon);
			trans.GetChild(1).GetComponent<Text>().text = entity.QTypeName;
			trans.GetChild(4).GetComponent<Text>().text = string.Format("￥{0}", entity.ZxPrice);
			trans.GetChild(5).GetComponent<Text>().text = string.Format("￥{0}", entity.HdPrice);
			trans.GetComponent<UIMessageButton>().AddClickEvent(() =>
			{
				XzId = entity.Id;
				transform_ReviseFuwu.gameObject.SetActive(true);
			});
			trans.gameObject.SetActive(true);
			trans.SetParent(transform_yixuanContent, false);
		}

		/// <summary>
		/// Stores the new prices on the row for XzId and rewrites the price captions on its
		/// selected item, which it finds by name (the Id as text).
		/// </summary>
		internal void MasterEditPrice(int ZxPrice, int HdPrice)
		{
			var entity = lC_V_Master_Prices.Find(n => n.Id == XzId);
			entity.ZxPrice = ZxPrice;
			entity.HdPrice = HdPrice;
			Transform trans = transform_yixuanContent.Find(entity.Id.ToString());
			trans.GetChild(4).GetComponent<Text>().text = string.Format("￥{0}", entity.ZxPrice);
			trans.GetChild(5).GetComponent<Text>().text = string.Format("￥{0}", entity.HdPrice);
		}

		/// <summary>
		/// Reverse of MasterAddPrice, with the row located through XzId. It destroys the selected
		/// item, resets MasterId and QTypeId to 0, and rebuilds an unselected item with the same
		/// add-popup click handler that LoadData uses.
		/// </summary>
		internal void MasterDeletePrice(int Id)
		{
			var entity = lC_V_Master_Prices.Find(n => n.Id == XzId);

			//销毁已选择列表trans
			UnityEngine.Object.Destroy(transform_yixuanContent.Find(entity.Id.ToString()).gameObject);
			entity.MasterId = 0;
			entity.QTypeId = 0;

			//添加未选择列表
			Transform trans = UnityEngine.Object.Instantiate(transform_daixuan);
			trans.name = entity.Id.ToString();
			trans.GetChild(0).GetComponent<RoundedRawImage>().texture = BResources.Load<Texture2D>("PicZiXun", entity.Icon);
			trans.GetChild(1).GetComponent<Text>().text = entity.QTypeName;
			trans.GetChild(2).GetComponent<Text>().text = entity.Detail;
			trans.GetComponent<UIMessageButton>().AddClickEvent(() =>
			{
				//点击呼出设置添加页面。
				XzId = entity.Id;
				txt_Title.text = "添加" + entity.QTypeName + "服务到已选择";
				btn_hdprice.transform.GetChild(0).GetComponent<Text>().text = "去设置";
				btn_zxprice.transform.GetChild(0).GetComponent<Text>().text = "去设置";
				transform_AddFuWu.gameObject.SetActive(true);
			});
			trans.gameObject.SetActive(true);
			trans.SetParent(transform_daixuanContent, false);
		}

        /// <summary>
        /// (可选)显示界面（不等于打开，如果在同层级界面打开的话有可能不调用这个东西）
        /// </summary>
        public override void Init()
        {
			_thisPage = this;

            base.Init();
			// The skin colour comes from PlayerPrefs as hex text, with a built-in default when no
			// SkinColor key is stored. It tints the status bar, title bar and tab underline.
			var Sc = CommonUtil.HexToColor(PlayerPrefs.GetString("SkinColor", "e81123"));
			StatusBar.color = Sc;
			TitleBar.color = Sc;
			Line.color = Sc;

			btn_back.AddClickEvent(() =>
			{
				CommonUtil.BackPage();
			});

			DaiXuanZe.AddClickEvent(() =>
			{
				// The two tabs slide the content 360 units each way and the underline 180 units.
				// The unselected list shows at +360 and the selected list at -360.
				Line.transform.DOLocalMoveX(-180, 0.3f);
				FunctionContent.DOLocalMoveX(360, 0.3f);
			});

			YiXuanZe.AddClickEvent(() =>
			{
				Line.transform.DOLocalMoveX(180, 0.3f);
				FunctionContent.DOLocalMoveX(-360, 0.3f);
			});

			btn_Sure.AddClickEvent(() =>
			{
				// The price is read back from the button caption by deleting every non-digit.
				// "￥168" parses to 168, but the "去设置" placeholder leaves an empty string, which
				// does not parse, so the user is asked to set both prices first.
				int zxprice, hdprice;
				if (!int.TryParse(Regex.Replace(btn_zxprice.transform.GetChild(0).GetComponent<Text>().text, "[^0-9]+", ""), out zxprice)
					|| !int.TryParse(Regex.Replace(btn_hdprice.transform.GetChild(0).GetComponent<Text>().text, "[^0-9]+", ""), out hdprice))
				{
					CommonUtil.Toast("请选择价格");
					return;
				}

				// MasterId 0 means the row is not selected yet, so this posts an add; any other
				// value posts an edit. For an add the prices are stored on the row now, while an
				// edit leaves the row's prices unchanged here.
				var entity = lC_V_Master_Prices.Find(n => n.Id == XzId);
				if (entity.MasterId == 0)
				{
					entity.HdPrice = hdprice;
					entity.ZxPrice = zxprice;
					//添加
					MonoSingleton<HttpHelper>.instance.RequestPost("ds/MasterAddPrice", string.Format("MasterId={0}&QTypeId={1}&ZxPrice={2}&HdPrice={3}", UserData.instance.MasterId, XzId, zxprice, hdprice));
				}
				else
				{
					//修改
					MonoSingleton<HttpHelper>.instance.RequestPost("ds/MasterEditPrice", string.Format("MasterId={0}&QTypeId={1}&ZxPrice={2}&HdPrice={3}", UserData.instance.MasterId, XzId, zxprice, hdprice));
				}
				transform_AddFuWu.gameObject.SetActive(false);
			});

			btn_Cencle.AddClickEvent(() =>
			{
				//取消
				transform_AddFuWu.gameObject.SetActive(false);
			});

			btn_xgCencle.AddClickEvent(() =>
			{
				//取消
				transform_ReviseFuwu.gameObject.SetActive(false);
			});

			btn_xgSure.AddClickEvent(() =>
			{
				// Delete takes priority when both toggles are on. Revise reuses the add popup,
				// prefilled with the row's current prices as ￥ captions so btn_Sure can parse them
				// straight away. Because MasterId is nonzero, btn_Sure then posts an edit.
				if (toggle_delete.isOn)
				{
					//删除
					MonoSingleton<HttpHelper>.instance.RequestPost("ds/MasterDeletePrice", string.Format("MasterId={0}&QTypeId={1}", UserData.instance.MasterId, XzId));
					transform_ReviseFuwu.gameObject.SetActive(false);
				}
				else if (toggle_revise.isOn)
				{
					var entity = lC_V_Master_Prices.Find(n => n.Id == XzId);
					txt_Title.text = "修改" + entity.QTypeName + "服务价格";
					btn_hdprice.transform.GetChild(0).GetComponent<Text>().text = string.Format("￥{0}", entity.HdPrice);
					btn_zxprice.transform.GetChild(0).GetComponent<Text>().text = string.Format("￥{0}", entity.ZxPrice);
					transform_AddFuWu.gameObject.SetActive(true);
					transform_ReviseFuwu.gameObject.SetActive(false);
				}
				else
				{
					CommonUtil.Toast("请选择您要进行的操作");
				}
			});

			//选择价格窗口===============================
			toggle_ZiDingYi.onValueChanged.AddListener((obj) =>
			{
				// Switching the custom option on or off takes the typed number as the price if any
				// text is present; empty text keeps the previous price.
				if (!string.IsNullOrEmpty(txt_InputPrice.text))
				{
					price = int.Parse(txt_InputPrice.text);
				}
			});

			btn_quxiao.AddClickEvent(() =>
			{
				// Cancel clears the choice, so confirming later without a new pick is rejected.
				price = 0;
				transform_SetPriceDialog.gameObject.SetActive(false);
			});

			btn_queding.AddClickEvent(() =>
			{
				if (price == 0)
				{
					CommonUtil.Toast("请选择价格");
				}
				else
				{
					// Only the caption changes here; the number reaches the row only when btn_Sure
					// parses it back.
					if (IsHd)
					{
						btn_hdprice.transform.GetChild(0).GetComponent<Text>().text = string.Format("￥{0}",price);
					}
					else
					{
						btn_zxprice.transform.GetChild(0).GetComponent<Text>().text = string.Format("￥{0}", price);
					}
					transform_SetPriceDialog.gameObject.SetActive(false);
				}
			});

			btn_hdprice.AddClickEvent(() =>
			{
				// Opening the dialog clears the previous choice. Clearing the text fires the input
				// listener, which turns the custom toggle on when the text changed, so the toggle
				// is switched off afterwards; keep this order.
				IsHd = true;
				price = 0;
				txt_InputPrice.text = "";
				toggle_ZiDingYi.isOn = false;
				//刷新价格
				for (var i = 0; i < transform_Prices.childCount; i++)
				{
					UnityEngine.Object.Destroy(transform_Prices.GetChild(i).gameObject);
				}
				foreach (var item in keyValuePrice)
				{
					// Each option's toggle sets price to the value it shows, e.g. ￥28 sets 28;
					// turning an option off leaves price as it was.
					Transform trans = UnityEngine.Object.Instantiate(transform_PricesItem);
					trans.GetChild(1).GetComponent<Text>().text = string.Format("￥{0}", item.Value);
					trans.GetComponent<Toggle>().onValueChanged.AddListener((obj) =>
					{
						if (obj)
						{price = item.Value;}
					});
					trans.gameObject.SetActive(true);
					trans.SetParent(transform_Prices, false);
				}
				transform_SetPriceDialog.gameObject.SetActive(true);
			});

			btn_zxprice.AddClickEvent(() =>
			{
				IsHd = false;
				price = 0;
				txt_InputPrice.text = "";
				toggle_ZiDingYi.isOn = false;
				//刷新价格
				for (var i = 0; i < transform_Prices.childCount; i++)
				{
					UnityEngine.Object.Destroy(transform_Prices.GetChild(i).gameObject);
				}
				foreach (var item in keyValuePrice)
				{
					Transform trans = UnityEngine.Object.Instantiate(transform_PricesItem);
					// Same as btn_hdprice, but this lists the table's keys, so the options read
					// ￥138, ￥168 and so on.
					trans.GetChild(1).GetComponent<Text>().text = string.Format("￥{0}", item.Key);
					trans.GetComponent<Toggle>().onValueChanged.AddListener((obj) =>
					{
						if (obj)
						{price = item.Key;}
					});
					trans.gameObject.SetActive(true);
					trans.SetParent(transform_Prices, false);
				}
				transform_SetPriceDialog.gameObject.SetActive(true);
			});

			// Typing a value selects the custom option and sets price to the parsed number;
			// clearing the field keeps the last price.
			txt_InputPrice.onValueChanged.AddListener((str) =>
			{
				if (!string.IsNullOrEmpty(str))
				{
					price = int.Parse(str);
				}
				toggle_ZiDingYi.isOn = true;
			});
        }

		public override void FirstLoadData()
		{
			// Reads the ds/MasterSetPriceList result through NetMessage and deserializes its
			// ReturnData into the row list. Every click handler searches that list, and the list
			// items they hang on are built from it in LoadData.
			var retStr = NetMessage.GetDataManager<ApiResult>("ds/MasterSetPriceList", true);
			lC_V_Master_Prices = JsonMapper.ToObject<List<LC_V_Master_Price>>(retStr.ReturnData);
			LoadData();
			base.FirstLoadData();
		}

		public void LoadData() {
			// Rows with MasterId 0 go to the unselected list and rows with a positive MasterId go
			// to the selected list. A side with no rows shows its NoData placeholder instead.
			var Data1 = lC_V_Master_Prices.FindAll(n=>n.MasterId == 0);
			if (Data1.Count > 0) {
				foreach (var item in Data1)
				{
					Transform trans = UnityEngine.Object.Instantiate(transform_daixuan);
					// Naming the clone by Id is what lets MasterAddPrice, MasterEditPrice and
					// MasterDeletePrice find it later with Find.
					trans.name = item.Id.ToString();
					trans.GetChild(0).GetComponent<RoundedRawImage>().texture = BResources.Load<Texture2D>("PicZiXun", item.Icon);
					trans.GetChild(1).GetComponent<Text>().text = item.QTypeName;
					trans.GetChild(2).GetComponent<Text>().text = item.Detail;
					trans.GetComponent<UIMessageButton>().AddClickEvent(() =>
						{
							XzId = item.Id;
							// Captions are reset to the placeholder so btn_Sure refuses to submit
							// until both prices are picked.
							txt_Title.text = "添加" + item.QTypeName + "服务到已选择";
							btn_hdprice.transform.GetChild(0).GetComponent<Text>().text = "去设置";
							btn_zxprice.transform.GetChild(0).GetComponent<Text>().text = "去设置";
							transform_AddFuWu.gameObject.SetActive(true);
						});
                    trans.gameObject.SetActive(true);
					trans.SetParent(transform_daixuanContent, false);
				}
			} else {
				transform_daixuanNoData.gameObject.SetActive(true);
			}
			var Data2 = lC_V_Master_Prices.FindAll(n => n.MasterId > 0);
			if (Data2.Count > 0)
			{
				foreach (var item in Data2)
				{
					Transform trans = UnityEngine.Object.Instantiate(transform_yixuan);
					trans.name = item.Id.ToString();
					trans.GetChild(0).GetComponent<RoundedRawImage>().texture = BResources.Load<Texture2D>("PicZiXun", item.Icon);
					trans.GetChild(1).GetComponent<Text>().text = item.QTypeName;
					// Children 4 and 5 hold the ZxPrice and HdPrice captions, and MasterEditPrice
					// rewrites these same indexes.
					trans.GetChild(4).GetComponent<Text>().text = string.Format("￥{0}", item.ZxPrice);
					trans.GetChild(5).GetComponent<Text>().text = string.Format("￥{0}", item.HdPrice);
					trans.GetComponent<UIMessageButton>().AddClickEvent(() =>
						{
							XzId = item.Id;
							transform_ReviseFuwu.gameObject.SetActive(true);
						});
                    trans.gameObject.SetActive(true);
					trans.SetParent(transform_yixuanContent, false);
				}
			}
			else
			{
				transform_yixuanNoData.gameObject.SetActive(true);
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
