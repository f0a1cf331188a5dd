/*
 * Shows a lamp-purchase page built from the cached lists in BlessTowerHelper. LoadPageThis sorts
 * the lamp prices by Duration, fills the numbered choice slots, and uses the first entry for the
 * header, the lamp sprite and the button state. Each type toggle sets Lampid to a value from 1 to
 * 4 and plays a glow and flash animation. The buy button opens a PayDialog that shows that row's
 * name, duration and price, lets the user change Equipment, and posts qft/BuyLamp with the row's
 * Id. Init must run before FirstLoadData, because it assigns the static _thisPage and wires the
 * toggles.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using BDFramework.UI;
using DG.Tweening;
using ResourceMgr = BDFramework.ResourceMgr;

[UI((int)WindowsID.Window_DianDengPage, "Windows/DianDengPage")]
public class Window_DianDengPage : AWindow
{
    [TransformPath("TitleBar/back")] public UIMessageButton btn_back;
    [TransformPath("TitleBar/title")] public Text txt_title;

    [TransformPath("ShanGuang")] public Image ShanGuang;
    [TransformPath("Name")] public Text txt_name;
    [TransformPath("Deng")] public Image img_Deng;
    [TransformPath("Deng/guang")] public Image img_Deng_guang;

    [TransformPath("ChooseDengYou")] public Transform transform_ChooseDengYou;

    [TransformPath("ChooseDengYou/type1")] public Toggle ChooseDengYou_type1;
    [TransformPath("ChooseDengYou/type2")] public Toggle ChooseDengYou_type2;
    [TransformPath("ChooseDengYou/type3")] public Toggle ChooseDengYou_type3;
    [TransformPath("ChooseDengYou/type4")] public Toggle ChooseDengYou_type4;

    [TransformPath("Function/DianDengTianYou")]
    public UIMessageButton btn_DianDeng;

    [TransformPath("Function/XianShiYinCang")]
    public UIMessageButton btn_xianshi;

    /// <summary>
    /// Set to 2 on iPhone and 1 elsewhere; the PayDialog's first option sets it to 0, and the value
    /// is sent as Equipment when a purchase is confirmed.
    /// </summary>
    private int Equipment = Application.platform == RuntimePlatform.IPhonePlayer ? 2 : 1;
    /// <summary>
    /// 1-based position in the Duration-sorted price list; it starts at 1 so the buy button prices
    /// the shortest lamp before any toggle is chosen.
    /// </summary>
    private int Lampid = 1;
    /// <summary>
    /// Created only when type 4 is selected and destroyed for any other type; Unity's overloaded
    /// null check treats a destroyed object as null, so choosing 4 again creates a new one.
    /// </summary>
    private GameObject yingHuoChong;
    /// <summary>
    /// Static handle to the current page, assigned in Init so code outside this instance can reach
    /// it.
    /// </summary>
    public static Window_DianDengPage _thisPage;

    public Window_DianDengPage(string path) : base(path)
    {
    }

    public override void Init()
    {
        base.Init();

        _thisPage = this;
        btn_back.AddClickEvent(() =>
        {
            CommonUtil.BackPage();
        });
        // Each toggle forwards only its switch-on event, so the matching switch-off event in a
        // toggle group does nothing.
        ChooseDengYou_type1.onValueChanged.AddListener(ValueChange1);
        ChooseDengYou_type2.onValueChanged.AddListener(ValueChange2);
        ChooseDengYou_type3.onValueChanged.AddListener(ValueChange3);
        ChooseDengYou_type4.onValueChanged.AddListener(ValueChange4);
    }

    public override void FirstLoadData()
    {
        // When the flag is set, it is cleared and a fresh qft/GetLamps request is sent instead of
        // rendering now; otherwise the page is drawn from the cached lists.
        if (BlessTowerHelper.IsBuyLamp)
        {
            BlessTowerHelper.IsBuyLamp = false;
            HttpHelper.instance.RequestPost("qft/GetLamps", string.Format("UId={0}", UserData.instance.UserId));
        }
        else
        {
            LoadPageThis();
        }
        btn_DianDeng.AddClickEvent(() =>
        {
            // Lampid is 1..4 from the type toggles: the row LoadPageThis labels after sorting by
            // Duration, so the price is read in that order.
            var lampData = BlessTowerHelper.blessTowerLampPrices.OrderBy(n => n.Duration).ElementAt(Lampid - 1);
            // Reset each time the dialog opens, so an option chosen in an earlier dialog does not
            // carry over.
            Equipment = Application.platform == RuntimePlatform.IPhonePlayer ? 2 : 1;
            GameObject DianDengDialog = GameObject.Instantiate(ResourceMgr.BResources.Load<GameObject>("PrefabCommon", "PayDialog"));
            // Durations under 365 are shown in days, otherwise in whole years by integer division,
            // e.g. 30 gives "30天", 730 gives "2年", and 400 gives "1年".
            DianDengDialog.transform.GetChild(0).GetChild(1).GetComponent<Text>().text = string.Format("{0} {1} {2}元", txt_name.text, lampData.Duration < 365 ? string.Format("{0}天", lampData.Duration.ToString()) : string.Format("{0}年", (lampData.Duration / 365).ToString()), lampData.Price);
            DianDengDialog.transform.GetChild(0).GetChild(2).GetChild(0).GetComponent<Toggle>().onValueChanged.AddListener((bool arg) =>
            {
                if (arg) Equipment = 0;
            });
            DianDengDialog.transform.GetChild(0).GetChild(2).GetChild(1).GetComponent<Toggle>().onValueChanged.AddListener((bool arg) =>
            {
                if (arg) Equipment = Application.platform == RuntimePlatform.IPhonePlayer ? 2 : 1;
            });
            // Confirm sends the Id of the row chosen when the dialog opened, together with the
            // Equipment value at the moment of confirming, then closes the dialog.
            DianDengDialog.transform.GetChild(0).GetChild(3).GetChild(0).GetComponent<UIMessageButton>().AddClickEvent(() =>
            {
                HttpHelper.instance.RequestPost("qft/BuyLamp", string.Format("LampId={0}&Equipment={1}&UId={2}", lampData.Id, Equipment, UserData.instance.UserId));
                GameObject.Destroy(DianDengDialog);
            });
            DianDengDialog.transform.GetChild(0).GetChild(3).GetChild(1).GetComponent<UIMessageButton>().AddClickEvent(() =>
            {
                GameObject.Destroy(DianDengDialog);
            });
            DianDengDialog.transform.gameObject.SetActive(true);
            // Parented with worldPositionStays false, so the dialog keeps its prefab layout
            // relative to this window.
            DianDengDialog.transform.SetParent(this.Transform, false);
        }); 
        base.FirstLoadData();
    }

    public void LoadPageThis()
    {
        // i is 1-based and selects child i of ChooseDengYou, so child 0 is skipped and the
        // container needs one more child than there are price rows.
        int i = 0;
        foreach (var item in BlessTowerHelper.blessTowerLampPrices.OrderBy(n => n.Duration))
        {
            i += 1;
            // Only the cheapest-duration row sets the header; it expects a god in blessTowerMyGods
            // with the same Code.
            if (i == 1)
            {
                var god = BlessTowerHelper.blessTowerMyGods.Find(n => n.Code == item.Code);
                txt_name.text = god.Name;
                txt_title.text = god.Name;
                img_Deng.sprite = ResourceMgr.BResources.LoadSprite("PicDeng", item.Code.ToString());
                img_Deng_guang.sprite = ResourceMgr.BResources.LoadSprite("PicQiFUTai", "qft_deng_intr_dg_1");
                // With no purchased lamp of this code, only the buy button shows; with one, the
                // buy button is relabelled and the show/hide button appears.
                var xiaozhan = BlessTowerHelper.blessTowerLampBuys.Find(n => n.LampCode == item.Code);
                if (xiaozhan == null)
                {
                    btn_xianshi.gameObject.SetActive(false);
                    btn_DianDeng.gameObject.SetActive(true);
                }
                else
                {
                    btn_DianDeng.transform.GetChild(0).GetComponent<Text>().text = "添加灯油";
                    btn_xianshi.gameObject.SetActive(true);
                    // The hide label is used only when the purchase matches both the current
                    // PleaseGodId and the current left/right side.
                    if (xiaozhan.PleaseGodId == BlessTowerHelper.PleaseGodId && BlessTowerHelper.IsLeftLamp == xiaozhan.LampLeftOrRight)
                    {
                        btn_xianshi.transform.GetChild(0).GetComponent<Text>().text = "隐藏贡灯";
                    }
                    btn_xianshi.AddClickEvent(() =>
                    {
                        HttpHelper.instance.RequestPost("qft/TributeLamp", string.Format("UId={0}&LeftOrRight={1}&TributeCode={2}&PleaseGodId={3}", UserData.instance.UserId, BlessTowerHelper.IsLeftLamp, item.Code, BlessTowerHelper.PleaseGodId));
                    });
                }
            }
            transform_ChooseDengYou.GetChild(i).GetChild(1).GetComponent<Image>().sprite = ResourceMgr.BResources.LoadSprite("PicDeng", item.Code.ToString());
            // The highlight sprite suffix equals the slot number, the same name ValieChange loads
            // for that type.
            transform_ChooseDengYou.GetChild(i).GetChild(1).GetChild(0).GetComponent<Image>().sprite = ResourceMgr.BResources.LoadSprite("PicQiFUTai", string.Format("qft_deng_intr_dg_{0}", i));
            transform_ChooseDengYou.GetChild(i).GetChild(2).GetComponent<Text>().text = item.Duration < 365 ? string.Format("{0}天", item.Duration) : string.Format("{0}年", item.Duration / 365);
            transform_ChooseDengYou.GetChild(i).GetChild(3).GetComponent<Text>().text = string.Format("{0}元", item.Price);

        }
        // The lamp and the chooser become visible only after every slot has been filled.
        img_Deng.gameObject.SetActive(true);
        transform_ChooseDengYou.gameObject.SetActive(true);
    }

    void ValueChange1(bool value)
    {
        if (value)
        {
            ValieChange(1);
        }
    }

    void ValueChange2(bool value)
    {
        if (value)
        {
            ValieChange(2);
        }
    }

    void ValueChange3(bool value)
    {
        if (value)
        {
            ValieChange(3);
        }
    }

    void ValueChange4(bool value)
    {
        if (value)
        {
            ValieChange(4);
        }
    }

    private void ValieChange(int type)
    {
        Lampid = type;
        img_Deng_guang.sprite = ResourceMgr.BResources.LoadSprite("PicQiFUTai", "qft_deng_intr_dg_" + type);
        // The glow grows from 0.3 to full scale over 2 seconds while ShanGuang fades in over 1.5
        // seconds and back out over 1.5 seconds, a 3 second flash in total.
        img_Deng_guang.transform.localScale = new Vector3(0.3f, 0.3f, 0.3f);
        img_Deng_guang.transform.DOScale(new Vector3(1, 1, 1), 2);
        ShanGuang.DOColor(new Color32(255, 255, 255, 255), 1.5f).OnComplete(() =>
        {
            ShanGuang.DOColor(new Color32(255, 255, 255, 0), 1.5f);
        });
        if (type == 4)
        {
            if (yingHuoChong == null)
            {
                yingHuoChong = GameObject.Instantiate(ResourceMgr.BResources.Load<GameObject>("PrefabCommon", "YingHuoChong"));
                yingHuoChong.transform.SetParent(img_Deng.transform, false);
            }
        }
        else
        {
            if (yingHuoChong != null)
                GameObject.Destroy(yingHuoChong);
        }
    }

    /// <summary>
    /// These overrides only forward to AWindow.
    /// </summary>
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
