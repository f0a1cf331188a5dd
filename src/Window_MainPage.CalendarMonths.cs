/*
 * Fills month items in a looping scroll view from server replies, and sends the NongLi and JieQiLi
 * data requests. Each Handle method reads a JSON reply, trims its day list to whole rows of seven,
 * and rebuilds the item's Days grid from the hidden "day" template. It marks days found by
 * DbData.GetGuoJiaFaDingJIaRi with a sprite and recolours today's cell. Each cell's click handler
 * requests that day's info through GetMeiRiInfoData and moves a single border sprite across every
 * shown item. When the reply is for the month picked in text_ChooseYear and text_ChooseMonth, a
 * short tween delays resizing the scroll view and preselecting a day.
 */
using UnityEngine;
using UnityEngine.UI;
using BDFramework.UI;
using BDFramework.ResourceMgr;
using System.Collections.Generic;
using LitJson;
using System.Linq;
using System;
using SuperScrollView;
using DG.Tweening;

public partial class Window_MainPage:AWindow
{
    /// <summary>
    /// The pair's Key is the month item to fill and its Value is the server reply; only ReturnCode
    /// 0 touches the item, and the other codes navigate, reset or toast.
    /// </summary>
    public void HandleGongLi(KeyValuePair<Transform, ApiResult> keyValuePair)
    {
        Transform item = keyValuePair.Key;
        ApiResult apiResult = keyValuePair.Value;
        switch (apiResult.ReturnCode)
        {
            case 0:
                GlData data = JsonMapper.ToObject<GlData>(apiResult.ReturnData);
                // Cuts the list down to a multiple of seven so the grid has only full rows; for
                // example 45 entries keep the first 42, which makes six rows.
                var gongLi = data.Data.Take(data.Data.Count - (data.Data.Count % 7)).ToList();
                item.Find("year").GetComponent<Text>().text = data.ThisY.ToString();
                item.Find("month").GetComponent<Text>().text = data.ThisM.ToString();
                // Header columns 0 and 6 take skinColor, the same colour that XQ values 0 and 6
                // get on the day numbers below.
                item.Find("Week/0").GetComponent<Text>().color = skinColor;
                item.Find("Week/6").GetComponent<Text>().color = skinColor;
                var days = item.Find("Days");
                // Walking forward while destroying works because Unity defers Destroy to the end
                // of the frame, so child indices do not shift during the loop and the old cells
                // still count in childCount until then.
                for (int i = 0; i < days.childCount; i++)
                {
                    UnityEngine.Object.Destroy(days.GetChild(i).gameObject);
                }
                // The year and month lists come from the first cell, the reply's own month and the
                // last cell, so a grid that spills into neighbouring months queries all three; for
                // example months 5, 6 and 7 give b = "5,6,7".
                var a = string.Join(",", new int[] { gongLi[0].GLRQ.Year, data.ThisY, gongLi[gongLi.Count - 1].GLRQ.Year });
                var b = string.Join(",", new int[] { gongLi[0].GLRQ.Month, data.ThisM, gongLi[gongLi.Count - 1].GLRQ.Month });
                List<GuoJiaFaDingJIaRi> guoJiaFaDingJIaRiLi = DbData.GetGuoJiaFaDingJIaRi(a, b);
                for (int i = 0; i < gongLi.Count; i++)
                {
                    // Each cell is a clone of the inactive "day" template, which stays in the item
                    // for the next rebuild; SetParent with false keeps the clone's local layout
                    // values under Days.
                    var day = UnityEngine.Object.Instantiate(item.Find("day"));
                    day.gameObject.SetActive(true);
                    day.SetParent(days, false);
                    var zhu = day.Find("zhu").GetComponent<Text>();
                    var ci = day.Find("ci").GetComponent<Text>();
                    // List.Find returns the first entry whose JRN, JRY and JRR equal the cell's
                    // GLRQ date, or null, in which case the "xiu" image is left as the template
                    // has it.
                    var GuoJiaFaDingJia = guoJiaFaDingJIaRiLi.Find(delegate (GuoJiaFaDingJIaRi F) { return F.JRN == gongLi[i].GLRQ.Year && F.JRY == gongLi[i].GLRQ.Month && F.JRR == gongLi[i].GLRQ.Day; });
                    if (GuoJiaFaDingJia != null)
                    {
                        day.Find("xiu").gameObject.SetActive(true);
                        // JRZT picks the sprite pair (1 gives the ban sprites, anything else the
                        // xiu sprites), and SFBY then picks the "_this" or "_no" variant.
                        if (GuoJiaFaDingJia.JRZT == 1)//班
                        {
                            if (gongLi[i].SFBY)
                            {
                                day.Find("xiu").GetComponent<Image>().sprite = BResources.LoadSprite("PicCommon", "wnl_ban_this");
                            }
                            else
                            {
                                day.Find("xiu").GetComponent<Image>().sprite = BResources.LoadSprite("PicCommon", "wnl_ban_no");
                            }
                        }
                        else
                        {
                            if (gongLi[i].SFBY)
                            {
                                day.Find("xiu").GetComponent<Image>().sprite = BResources.LoadSprite("PicCommon", "wnl_xiu_this");
                            }
                            else
                            {
                                day.Find("xiu").GetComponent<Image>().sprite = BResources.LoadSprite("PicCommon", "wnl_xiu_no");
                            }
                        }
                    }
                    // The big text shows the GLRQ day number, while the small text shows JR when
                    // it is non-empty and NLRQ.NLR otherwise.
                    zhu.text = gongLi[i].GLRQ.Day.ToString();
                    //假日
                    if (gongLi[i].SFBY)
                    {
                        // The XQ colouring and the JR skinColor apply only when SFBY is true.
                        if (gongLi[i].XQ == 0 || gongLi[i].XQ == 6)
                        {
                            zhu.color = skinColor;
                        }
                        if (gongLi[i].JR == null || gongLi[i].JR.Length == 0)
                        {
                            ci.text = gongLi[i].NLRQ.NLR;
                        }
                        else
                        {
                            ci.text = gongLi[i].JR;
                            ci.color = skinColor;
                        }
                    }
                    else
                    {
                        // When SFBY is false, both texts take one fixed colour and JR keeps that
                        // colour instead of skinColor.
                        zhu.color = CommonUtil.HexToColor("bcbcbc");
                        ci.color = CommonUtil.HexToColor("bcbcbc");
                        if (gongLi[i].JR == null || gongLi[i].JR.Length == 0)
                        {
                            ci.text = gongLi[i].NLRQ.NLR;
                        }
                        else
                        {
                            ci.text = gongLi[i].JR;
                        }
                    }
                    //今天日期
                    if (gongLi[i].GLRQ.Year == System.DateTime.Now.Year)
                    {
                        if (gongLi[i].GLRQ.Month == System.DateTime.Now.Month)
                        {
                            if (gongLi[i].GLRQ.Day == System.DateTime.Now.Day)
                            {
                                // This runs after the colour rules above, so today's background
                                // and text colours replace them, and GetMeiRiInfoData is requested
                                // as soon as today's cell is built.
                                day.GetComponent<Image>().color = CommonUtil.HexToColor("ffbc00");
                                ci.color = CommonUtil.HexToColor("ffffff");
                                zhu.color = CommonUtil.HexToColor("ffffff");
                                GetMeiRiInfoData(gongLi[i].GLRQ.Year, gongLi[i].GLRQ.Month, gongLi[i].GLRQ.Day);
                            }
                        }
                    }
                    // The cell's position is passed as the event argument and read back as o, so
                    // each handler gets its own index instead of the shared for-loop variable,
                    // which would hold gongLi.Count by click time.
                    day.GetComponent<UIMessageButton>().AddClickEvent(delegate (object o)
                    {
                        int index = (int)o;
                        GetMeiRiInfoData(gongLi[index].GLRQ.Year, gongLi[index].GLRQ.Month, gongLi[index].GLRQ.Day);
                        // Finds where this month item sits among the currently shown items, so the
                        // loop below can tell it apart from the other visible months.
                        int idx = mScrollViewRiLi.GetIndexInShownItemList(item.GetComponent<LoopListViewItem2>());
                        for (int k = 0; k < mScrollViewRiLi.ShownItemCount; k++)
                        {
                            LoopListViewItem2 temp = mScrollViewRiLi.GetShownItemByIndex(k);
                            if (k == idx)
                            {
                                // Uses the children present at click time; the clicked cell gets
                                // the border sprite and every other cell in this item has its
                                // sprite cleared.
                                for (int j = 0; j < days.childCount; j++)
                                {
                                    if (index == j)
                                    {
                                        if (gongLi[j].GLRQ.Year == System.DateTime.Now.Year)
                                        {
                                            if (gongLi[j].GLRQ.Month == System.DateTime.Now.Month)
                                            {
                                                if (gongLi[j].GLRQ.Day == System.DateTime.Now.Day)
                                                {
                                                    // Skipping today's cell leaves its sprite untouched,
                                                    // so a click on today keeps its colour highlight
                                                    // without adding a border.
                                                    continue;
                                                }
                                            }
                                        }
                                        days.GetChild(j).GetComponent<Image>().sprite = BResources.LoadSprite("PicCommon", "biankuang");
                                    }
                                    else
                                    {
                                        days.GetChild(j).GetComponent<Image>().sprite = null;
                                    }
                                }
                            }
                            else
                            {
                                // Every other visible month has all its cell sprites cleared, so
                                // at most one border shows across the shown items.
                                var Days = temp.transform.Find("Days");
                                for (int j = 0; j < Days.childCount; j++)
                                {
                                    Days.GetChild(j).GetComponent<Image>().sprite = null;
                                }
                            }
                        }
                    }, i);
                }

                // The selection setup runs only for the reply whose ThisY and ThisM equal the
                // numbers in the chosen year and month labels; replies for neighbouring items just
                // fill their grids.
                if (data.ThisY == int.Parse(text_ChooseYear.text) && data.ThisM == int.Parse(text_ChooseMonth.text))
                {
                    // The 0.1 second rotation to zero acts as a delay; by its completion the cells
                    // destroyed earlier are gone, so days.childCount counts only the new cells.
                    Transform.DORotate(new Vector3(0f, 0f, 0f), 0.1f).OnComplete(delegate ()
                    {
                        // The height is 100 per row plus 60; for example, 42 cells give 6 rows and
                        // a height of 6 * 100 + 60 = 660.
                        mScrollViewRiLi.GetComponent<RectTransform>().sizeDelta = new Vector2(720, (days.childCount / 7) * 100 + 60);

                        if (int.Parse(text_ChooseYear.text) == System.DateTime.Now.Year)
                        {
                            if (int.Parse(text_ChooseMonth.text) == System.DateTime.Now.Month)
                            {
                                GetMeiRiInfoData(int.Parse(text_ChooseYear.text), int.Parse(text_ChooseMonth.text), System.DateTime.Now.Day);
                                // For the current month the info request is for today, and
                                // returning here skips the border loop, so today's highlight is
                                // the only marker.
                                return;
                            }
                            else
                            {
                                GetMeiRiInfoData(int.Parse(text_ChooseYear.text), int.Parse(text_ChooseMonth.text), 1);
                            }
                        }
                        else
                        {
                            GetMeiRiInfoData(int.Parse(text_ChooseYear.text), int.Parse(text_ChooseMonth.text), 1);
                        }
                        // Only the first seven cells are checked for the text "1", so a "1" from
                        // the following month in the last row is never bordered; every other cell
                        // has its sprite cleared.
                        for (int i = 0; i < days.childCount; i++)
                        {
                            if (i < 7)
                            {
                                if (days.GetChild(i).GetChild(0).GetComponent<Text>().text == "1")
                                {
                                    days.GetChild(i).GetComponent<Image>().sprite = BResources.LoadSprite("PicCommon", "biankuang");
                                }
                                else
                                {
                                    days.GetChild(i).GetComponent<Image>().sprite = null;
                                }
                            }
                            else
                            {
                                days.GetChild(i).GetComponent<Image>().sprite = null;
                            }
                        }
                    });
                }
                break;
            case 1://没有登录
                // Code 1 leaves this window for LoginRegisterPage without changing the item.
                CommonUtil.NextPage("LoginRegisterPage");
                break;
            case 3://非会员
                // Code 3 resets through GongLiToToday before showing the dialog with the reply's
                // message; the last argument is 0 here and 1 in HandleNongLi.
                GongLiToToday();
                ShowVipDialog(Transform, apiResult.ReturnMessage, 0);
                break;
            default:
                // Any other code only shows ReturnMessage as a toast.
                CommonUtil.Toast(apiResult.ReturnMessage);
                break;
        }
    }
    /// <summary>
    /// The bool IsRun is formatted by string.Format as "True" or "False" in the form body, and the
    /// list item's transform is passed with the request, the same kind of Transform that the Handle
    /// methods take as the item to fill.
    /// </summary>
    private void GetNongLi(int year, int month, int day, bool IsRun, LoopListViewItem2 item)
    {
        //从HTTP请求获取数据
        HttpHelper.instance.RequestPost("rl/GetNongRiLiData", string.Format("uid={0}&year={1}&month={2}&IsRun={3}", PlayerPrefs.GetInt("UserId"), year, month, IsRun), item.transform);
    }
    /// <summary>
    /// Follows HandleGongLi's flow, but the texts are swapped: the big text shows NLRQ.NLR and the
    /// small text shows the GLRQ day, and the selected day comes from hidden glyear, glmonth and
    /// glday labels.
    /// </summary>
    public void HandleNongLi(KeyValuePair<Transform, ApiResult> keyValuePair)
    {
        Transform item = keyValuePair.Key;
        ApiResult apiResult = keyValuePair.Value;
        switch (apiResult.ReturnCode)
        {
            case 0:
                NlData data = JsonMapper.ToObject<NlData>(apiResult.ReturnData);
                var nongLi = data.Data.Take(data.Data.Count - (data.Data.Count % 7)).ToList();
                item.Find("year").GetComponent<Text>().text = data.ThisY.ToString();
                item.Find("month").GetComponent<Text>().text = data.ThisM.ToString();
                // Shows the reply's IsRun flag as text on the item, next to its year and month.
                item.Find("isrun").GetComponent<Text>().text = data.IsRun.ToString();
                item.Find("Week/0").GetComponent<Text>().color = skinColor;
                item.Find("Week/6").GetComponent<Text>().color = skinColor;
                var days = item.Find("Days");
                for (int i = 0; i < days.childCount; i++)
                {
                    UnityEngine.Object.Destroy(days.GetChild(i).gameObject);
                }
                var a = string.Join(",", new int[] { nongLi[0].GLRQ.Year, data.ThisY, nongLi[nongLi.Count - 1].GLRQ.Year });
                var b = string.Join(",", new int[] { nongLi[0].GLRQ.Month, data.ThisM, nongLi[nongLi.Count - 1].GLRQ.Month });
                List<GuoJiaFaDingJIaRi> guoJiaFaDingJIaRiLi = DbData.GetGuoJiaFaDingJIaRi(a, b);
                for (int i = 0; i < nongLi.Count; i++)
                {
                    var day = UnityEngine.Object.Instantiate(item.Find("day"));
                    day.gameObject.SetActive(true);
                    day.SetParent(days, false);
                    var zhu = day.Find("zhu").GetComponent<Text>();
                    var ci = day.Find("ci").GetComponent<Text>();
                    var GuoJiaFaDingJia = guoJiaFaDingJIaRiLi.Find(delegate (GuoJiaFaDingJIaRi F) { return F.JRN == nongLi[i].GLRQ.Year && F.JRY == nongLi[i].GLRQ.Month && F.JRR == nongLi[i].GLRQ.Day; });
                    if (GuoJiaFaDingJia != null)
                    {
                        day.Find("xiu").gameObject.SetActive(true);
                        if (GuoJiaFaDingJia.JRZT == 1)//班
                        {
                            if (nongLi[i].SFBY)
                            {
                                day.Find("xiu").GetComponent<Image>().sprite = BResources.LoadSprite("PicCommon", "wnl_ban_this");
                            }
                            else
                            {
                                day.Find("xiu").GetComponent<Image>().sprite = BResources.LoadSprite("PicCommon", "wnl_ban_no");
                            }
                        }
                        else
                        {
                            if (nongLi[i].SFBY)
                            {
                                day.Find("xiu").GetComponent<Image>().sprite = BResources.LoadSprite("PicCommon", "wnl_xiu_this");
                            }
                            else
                            {
                                day.Find("xiu").GetComponent<Image>().sprite = BResources.LoadSprite("PicCommon", "wnl_xiu_no");
                            }
                        }
                    }
                    // Font sizes are set on each clone here rather than taken from the template,
                    // so the template keeps its own sizes for HandleGongLi.
                    zhu.fontSize = 40;
                    ci.fontSize = 30;
                    //农历
                    zhu.text = nongLi[i].NLRQ.NLR;
                    //假日
                    if (nongLi[i].SFBY)
                    {
                        if (nongLi[i].XQ == 0 || nongLi[i].XQ == 6)
                        {
                            zhu.color = skinColor;
                        }
                        if (nongLi[i].JR == null || nongLi[i].JR.Length == 0)
                        {
                            // Without JR the small text shows the GLRQ day number; with JR it
                            // shows JR, coloured with skinColor when SFBY is true.
                            ci.text = nongLi[i].GLRQ.Day.ToString();
                        }
                        else
                        {
                            ci.text = nongLi[i].JR;
                            ci.color = skinColor;
                        }
                    }
                    else
                    {
                        zhu.color = CommonUtil.HexToColor("bcbcbc");
                        ci.color = CommonUtil.HexToColor("bcbcbc");
                        if (nongLi[i].JR == null || nongLi[i].JR.Length == 0)
                        {
                            ci.text = nongLi[i].GLRQ.Day.ToString();
                        }
                        else
                        {
                            ci.text = nongLi[i].JR;
                        }
                    }
                    //今天日期
                    if (nongLi[i].GLRQ.Year == System.DateTime.Now.Year)
                    {
                        if (nongLi[i].GLRQ.Month == System.DateTime.Now.Month)
                        {
                            if (nongLi[i].GLRQ.Day == System.DateTime.Now.Day)
                            {
                                day.GetComponent<Image>().color = CommonUtil.HexToColor("ffbc00");
                                ci.color = CommonUtil.HexToColor("ffffff");
                                zhu.color = CommonUtil.HexToColor("ffffff");
                                GetMeiRiInfoData(nongLi[i].GLRQ.Year, nongLi[i].GLRQ.Month, nongLi[i].GLRQ.Day);
                            }
                        }
                    }
                    day.GetComponent<UIMessageButton>().AddClickEvent(delegate (object o)
                    {
                        int index = (int)o;
                        // The GLRQ date of the clicked cell is what goes to GetMeiRiInfoData, even
                        // though the grid shows the NLRQ text.
                        var glyear = nongLi[index].GLRQ.Year;
                        var glmonth = nongLi[index].GLRQ.Month;
                        var glday = nongLi[index].GLRQ.Day;
                        GetMeiRiInfoData(glyear, glmonth, glday);
                        int idx = mScrollViewRiLi.GetIndexInShownItemList(item.GetComponent<LoopListViewItem2>());
                        for (int k = 0; k < mScrollViewRiLi.ShownItemCount; k++)
                        {
                            LoopListViewItem2 temp = mScrollViewRiLi.GetShownItemByIndex(k);
                            if (k == idx)
                            {
                                for (int j = 0; j < days.childCount; j++)
                                {
                                    if (index == j)
                                    {
                                        if (nongLi[j].GLRQ.Year == System.DateTime.Now.Year)
                                        {
                                            if (nongLi[j].GLRQ.Month == System.DateTime.Now.Month)
                                            {
                                                if (nongLi[j].GLRQ.Day == System.DateTime.Now.Day)
                                                {
                                                    continue;
                                                }
                                            }
                                        }
                                        days.GetChild(j).GetComponent<Image>().sprite = BResources.LoadSprite("PicCommon", "biankuang");
                                    }
                                    else
                                    {
                                        days.GetChild(j).GetComponent<Image>().sprite = null;
                                    }
                                }
                            }
                            else
                            {
                                var Days = temp.transform.Find("Days");
                                for (int j = 0; j < Days.childCount; j++)
                                {
                                    Days.GetChild(j).GetComponent<Image>().sprite = null;
                                }
                            }
                        }
                    }, i);
                    // A "初一" cell within the first row stores its GLRQ date in the hidden labels,
                    // which the completion callback below reads back as the default day to
                    // request.
                    if (i < 7 && zhu.text == "初一")
                    {
                        item.Find("glyear").GetComponent<Text>().text = nongLi[i].GLRQ.Year.ToString();
                        item.Find("glmonth").GetComponent<Text>().text = nongLi[i].GLRQ.Month.ToString();
                        item.Find("glday").GetComponent<Text>().text = nongLi[i].GLRQ.Day.ToString();
                    }
                }
                // Each character of the chosen year label is replaced by its index in NIAN_NAME
                // and the indices are joined as digits; for example, characters at indices 3, 0
                // and 1 give "301", which int.Parse turns into 301.
                string strtemp = text_ChooseYear.text;
                string idxStr = "";
                for (int i = 0; i < strtemp.Length; i++)
                {
                    idxStr += NIAN_NAME.IndexOf(strtemp[i]);
                }
                // The chosen lunar month is turned into a number from its position in YUE_NAME,
                // plus 1, so the first name is month 1; a "闰" label is the leap month.
                if (data.ThisY == int.Parse(idxStr) && data.ThisM == (YUE_NAME.IndexOf(text_ChooseMonth.text.TrimStart('闰')) + 1) && data.IsRun == text_ChooseMonth.text.StartsWith("闰"))
                {
                    // Runs only when the year, the month and the IsRun flag all match the chosen
                    // labels, so a leap and a non-leap month with the same number are kept apart.
                    Transform.DORotate(new Vector3(0f, 0f, 0f), 0.1f).OnComplete(delegate ()
                    {
                        mScrollViewRiLi.GetComponent<RectTransform>().sizeDelta = new Vector2(720, (days.childCount / 7) * 100 + 60);

                        // Reads back the date stored at build time, so the request depends on the
                        // grid having a "初一" cell in its first row.
                        var glyear = int.Parse(item.transform.Find("glyear").GetComponent<Text>().text);
                        var glmonth = int.Parse(item.transform.Find("glmonth").GetComponent<Text>().text);
                        var glday = int.Parse(item.transform.Find("glday").GetComponent<Text>().text);
                        GetMeiRiInfoData(glyear, glmonth, glday);
                        for (int i = 0; i < days.childCount; i++)
                        {
                            if (i < 7)
                            {
                                // The border goes on the first-row cell whose first child's text
                                // is "初一", and every other cell has its sprite cleared.
                                if (days.GetChild(i).GetChild(0).GetComponent<Text>().text == "初一")
                                {
                                    days.GetChild(i).GetComponent<Image>().sprite = BResources.LoadSprite("PicCommon", "biankuang");
                                }
                                else
                                {
                                    days.GetChild(i).GetComponent<Image>().sprite = null;
                                }
                            }
                            else
                            {
                                days.GetChild(i).GetComponent<Image>().sprite = null;
                            }
                        }
                    });
                }
                break;
            case 1://没有登录
                CommonUtil.NextPage("LoginRegisterPage");
                break;
            case 3://非会员
                // Code 3 resets through NongLiToToday and passes 1 to ShowVipDialog.
                NongLiToToday();
                ShowVipDialog(Transform, apiResult.ReturnMessage, 1);
                break;
            default:
                CommonUtil.Toast(apiResult.ReturnMessage);
                break;
        }
    }
    /// <summary>
    /// Same request shape as GetNongLi without the IsRun field: the user id from PlayerPrefs, the
    /// year and the month, with item.transform passed along.
    /// </summary>
    private void GetJieQiLi(int year, int month, int day, LoopListViewItem2 item)
    {
        //从HTTP请求获取数据
        HttpHelper.instance.RequestPost("rl/GetJieQiLiData", string.Format("uid={0}&year={1}&month={2}", PlayerPrefs.GetInt("UserId"), year, month), item.transform);
    }
}
