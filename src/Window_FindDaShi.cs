/*
 * Builds a grouped grid of question types from which the user picks one to find a master for. Init
 * first tints the status and title bars from the stored skin colour. It then clones the hidden
 * item template once per QBigId group and clones one entry per question type of that group.
 * Tapping an entry fills and opens TypeDialog with that type's name and intro, and points its Find
 * button at the master list for that type. Tapping the dialog itself hides it again. Destroy,
 * Close and Update only defer to the base window.
 */
using System.Linq;
using BDFramework.UI;
using UnityEngine;
using UnityEngine.UI;
using ResourceMgr = BDFramework.ResourceMgr;

[UI(9, "Windows/FindDaShi")]
public class Window_FindDaShi : AWindow
{
    #region
    [TransformPath("StatusBar")]
    public RawImage StatusBar;
    [TransformPath("TitleBar")]
    public RawImage TitleBar;
    [TransformPath("TitleBar/back")]
    public UIMessageButton btn_back;
    [TransformPath("ScrollView/Viewport/item")]
    public Transform transform_item;
    [TransformPath("ScrollView/Viewport/Content")]
    public Transform transform_Content;
    [TransformPath("TypeDialog")]
    public UIMessageButton btn_TypeDialog;
    [TransformPath("TypeDialog/bg/title/Text")]
    public Text txt_title;
    [TransformPath("TypeDialog/bg/desc")]
    public Text txt_desc;
    [TransformPath("TypeDialog/bg/Find")]
    public UIMessageButton btn_find;
    #endregion

    public Window_FindDaShi(string path) : base(path)
    {

    }

    public override void Init()
    {
        base.Init();
        // The stored value is a hex colour string; "e81123" is used when no SkinColor has been
        // saved yet.
        StatusBar.color = CommonUtil.HexToColor(PlayerPrefs.GetString("SkinColor", "e81123"));
        TitleBar.color = CommonUtil.HexToColor(PlayerPrefs.GetString("SkinColor", "e81123"));
        btn_back.AddClickEvent(() =>
        {
            CommonUtil.BackPage();
        });
        btn_TypeDialog.AddClickEvent(btn_TypeDialog_ClickButton);

        // GroupBy keeps the order in which each QBigId first appears, so the groups follow the
        // order of Master_QuestionTypes.
        foreach (var item in MasterHelper.Master_QuestionTypes.GroupBy(n => n.QBigId))
        {
            // The template layout is: child 0 is the group icon, child 1 is the container for
            // entries, and child 2 is the entry template that gets cloned. For QBigId 3 the icon
            // is the sprite "type3" from PicZiXun.
            var item1 = Object.Instantiate(transform_item);
            item1.GetChild(0).GetComponent<Image>().sprite = BDFramework.ResourceMgr.BResources.LoadSprite("PicZiXun", $"type{item.Key}");
            foreach (var item2 in MasterHelper.Master_QuestionTypes.FindAll(n => n.QBigId == item.Key))
            {
                var item3 = Object.Instantiate(item1.GetChild(2));
                item3.GetChild(0).GetComponent<Image>().sprite = BDFramework.ResourceMgr.BResources.LoadSprite("PicZiXun", item2.Icon);
                // The type with Id 9 shows a fixed label in the grid, but the dialog still shows
                // its Name.
                item3.GetChild(1).GetComponent<Text>().text = item2.Id == 9 ? "健康孕育" : item2.Name;
                item3.GetComponent<UIMessageButton>().AddClickEvent(() =>
                {
                    btn_TypeDialog.gameObject.SetActive(true);
                    this.txt_title.text = item2.Name;
                    this.txt_desc.text = item2.Intro;
                    // Rebuilding the layout makes the dialog panel resize to the new description
                    // text at once, instead of waiting for the next layout pass.
                    LayoutRebuilder.ForceRebuildLayoutImmediate(txt_desc.transform.parent.GetComponent<RectTransform>());
                    // The Find button searches for the type shown last: its handler is replaced.
                    btn_find.RemoveClickEvents();
                    btn_find.AddClickEvent(() =>
                    {
                        MasterHelper.ToMasterlist(item2.Id, item2.Name);
                    });
                    LayoutRebuilder.ForceRebuildLayoutImmediate(txt_desc.transform.parent.GetComponent<RectTransform>());
                });
                item3.gameObject.SetActive(true);
                // Passing false keeps the clone's local layout values instead of its world
                // position, so it fits the container's layout.
                item3.SetParent(item1.GetChild(1), false);
            }
            item1.gameObject.SetActive(true);
            item1.SetParent(transform_Content, false);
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

    private void btn_TypeDialog_ClickButton()
    {
        btn_TypeDialog.gameObject.SetActive(false);
    }
}
