/*
 * Collects user feedback, a phone number and a text whose length is shown against 140, and lists
 * earlier feedback entries from the server page by page. Init styles the bars, wires the buttons
 * and requests the first page; requests go out through HttpHelper.RequestPost, while
 * HandleYongHuFanKuiList and HandleAddYongHuFanKui turn an ApiResult into UI. The Page field is
 * the shared state: ClickLoadMore raises it, a successful submit resets it to 1, and a result for
 * page 1 replaces the list while later pages are appended.
 */
namespace BDFramework.UI
{
    using UnityEngine;
    using BDFramework.UI;
    using DG.Tweening;
    using UnityEngine.UI;
    using dormevo;
    using UnityEngine.Events;

    [UI((int)WindowsID.Window_FeedBackPage, "Windows/FeedBackPage")]
    public class Window_FeedBackPage : AWindow
    {
        [TransformPath("StatusBar")] public RawImage StatusBar;
        [TransformPath("TitleBar")] public RawImage TitleBar;

        [TransformPath("TitleBar/back")] public UIMessageButton button_back;

        [TransformPath("ScrollView/Viewport/Content/phone")] public InputField input_phone;

        [TransformPath("ScrollView/Viewport/Content/detail")] public InputField input_detail;

        [TransformPath("ScrollView/Viewport/Content/num")] public Text text_num;

        [TransformPath("ScrollView/Viewport/Content/commit")] public UIMessageButton button_commit;

        [TransformPath("ScrollView/Viewport/Content/LoadMore")]
        public UIMessageButton button_LoadMore;

        /// <summary>
        /// Set to the most recent instance in Init, giving static access to the open page.
        /// </summary>
        public static Window_FeedBackPage _thisPage;
        /// <summary>
        /// Sent with each list request; starting at 1 makes the first result clear and refill the
        /// list.
        /// </summary>
        public int Page = 1;

        public Window_FeedBackPage(string path) : base(path)
        {
        }

        public override void Init()
        {
            _thisPage = this;
            base.Init();
            //设置"返回"按钮颜色
            var skinColor = CommonUtil.HexToColor(PlayerPrefs.GetString("SkinColor", "e81123"));
            StatusBar.color = skinColor;
            TitleBar.color = skinColor;
            button_commit.GetComponent<Image>().color = skinColor;

            button_back.AddClickEvent(() => { CommonUtil.BackPage(); });
            button_LoadMore.AddClickEvent(ClickLoadMore);
            button_commit.AddClickEvent(ClickCommit);
            input_detail.onValueChanged.AddListener(DetailValueChange);

            YongHuFanKuiList(null);
        }

        private void ClickCommit(object obj)
        {
            // Both fields are required, and the phone format is checked only after that, so an
            // empty phone gets the "cannot be empty" toast, not the format one.
            if (string.IsNullOrEmpty(input_phone.text)||string.IsNullOrEmpty(input_detail.text))
            {
                CommonUtil.Toast("手机号或反馈内容不能为空");
                return;
            }

            if (!CommonUtil.IsTelephone(input_phone.text))
            {
                CommonUtil.Toast("请输入正确手机号");
                return;
            }

            AddYongHuFanKui(null);
        }


        private void ClickLoadMore(object obj)
        {
            // Page is raised before the request, so the next result counts as a later page and is
            // appended instead of replacing the list.
            Page++;
            YongHuFanKuiList(null);
        }

        private void DetailValueChange(string content)
        {
            // Shows the length against 140, e.g. 37 characters gives "37/140"; it only counts and
            // does not cut the text.
            text_num.text = content.Length+ "/140";
        }

        public void YongHuFanKuiList(object _Message)
        {
            string str = string.Format("Page={0}", Page);
            HttpHelper.instance.RequestPost("GetUserFanKuiList", str);
        }

        public void HandleYongHuFanKuiList(ApiResult data)
        {
            int retCode = data.ReturnCode;
            if (retCode == 0)
            {
                Transform Items = Transform.Find("ScrollView/Viewport/Content/Items");
                if (Page == 1)
                {
                    // Starts at 1 so the first child stays; the template found below as Items/Item
                    // has to survive this clearing. Destroy takes effect at the end of the frame,
                    // so childCount does not shrink during the loop.
                    for (int i = 1; i < Items.childCount; i++)
                    {
                        Object.Destroy(Items.GetChild(i).gameObject);
                    }
                }
                UserFanKuiListResult userFanKuiList=LitJson.JsonMapper.ToObject<UserFanKuiListResult>(data.ReturnData);
                // An empty or missing FKSJ list leaves the items and the load-more button as they
                // were.
                if (userFanKuiList != null && userFanKuiList.FKSJ != null && userFanKuiList.FKSJ.Count > 0)
                {
                    Transform item = Transform.Find("ScrollView/Viewport/Content/Items/Item");

                    foreach(UserFanKuiBean bean in userFanKuiList.FKSJ)
                    {
                        // Each entry clones the template, activates it and parents it without
                        // keeping world position; GSD, FKSJ and FKNR fill name, date and detail.
                        Transform items = Object.Instantiate(item);
                        items.gameObject.SetActive(true);
                        items.SetParent(Items, false);
                        items.Find("info/name").GetComponent<Text>().text = bean.GSD;
                        items.Find("info/date").GetComponent<Text>().text = bean.FKSJ;
                        items.Find("detail").GetComponent<Text>().text = bean.FKNR;
                        // The reply block is shown only when HFNR has non-blank text and is hidden
                        // otherwise, so a clone never keeps the template's state for it.
                        if(!string.IsNullOrWhiteSpace(bean.HFNR))
                        {
                            items.Find("xiaobian").gameObject.SetActive(true);
                            items.Find("xiaobian/info/date").GetComponent<Text>().text = bean.HFSJ;
                            items.Find("xiaobian/detail").GetComponent<Text>().text = bean.HFNR;
                        }
                        else
                        {
                            items.Find("xiaobian").gameObject.SetActive(false);
                        }
                        LayoutRebuilder.ForceRebuildLayoutImmediate(items.GetComponent<RectTransform>());
                    }
                    
                    // ZYS is the page count: with ZYS 3, pages 1 and 2 show "查看更多" with the button
                    // on, while page 3 or beyond shows "已经到底啦" and turns the button component off.
                    if (Page >= userFanKuiList.ZYS)
                    {
                        button_LoadMore.transform.Find("Text").GetComponent<Text>().text = "已经到底啦";
                        button_LoadMore.enabled = false;
                    }
                    else
                    {
                        button_LoadMore.transform.Find("Text").GetComponent<Text>().text ="查看更多";
                        button_LoadMore.enabled = true;
                    }
                        // The final layout rebuild runs in the OnComplete of a 0.05 s rotation to
                        // zero, so it happens after this frame, once the new clones and the
                        // Destroy calls above have settled.
                        Transform.DORotate(new Vector3(0, 0f, 0f), 0.05f).OnComplete(() =>
                    {
                        LayoutRebuilder.ForceRebuildLayoutImmediate(Items.GetComponent<RectTransform>());
                        LayoutRebuilder.ForceRebuildLayoutImmediate(Transform.Find("ScrollView/Viewport/Content").GetComponent<RectTransform>());
                    });
                }
            }

            else
            {
                CommonUtil.Toast(data.ReturnMessage);
            }

        }

        /// <summary>
        /// Builds a form-style body from the two inputs; e.g. a detail of "a&amp;b" goes out as
        /// "a%26b", so it cannot start a new field.
        /// </summary>
        public void AddYongHuFanKui(object _Message)
        {
            // Field values are escaped before going into the body.
            string str = "PhoneNum=" + System.Uri.EscapeDataString(input_phone.text) + "&Content=" + System.Uri.EscapeDataString(input_detail.text);
            HttpHelper.instance.RequestPost("AddUserFanKui", str);
        }

        public void HandleAddYongHuFanKui(ApiResult data)
        {
            int retCode = data.ReturnCode;
            if (retCode == 0)
            {
                CommonUtil.Toast(data.ReturnMessage);
                // Page goes back to 1 so the reload clears the old items; clearing the detail
                // input also fires its listener, which resets the counter to "0/140".
                Page = 1;
                YongHuFanKuiList(null);
                input_phone.text = string.Empty;
                input_detail.text = string.Empty;
            }

            else
            {
                CommonUtil.Toast(data.ReturnMessage);
            }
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
