/*
 * Drives a drill-down place picker in which each level is a copy of the same prefab stacked on the
 * host transform. Init shows the places under code "0". Each row's click handler records that
 * place's name and coordinates, clears every deeper field, and asks DbData for children by the
 * place's bm code. If children exist, it stacks the next page and binds the next handler.
 * Otherwise the choice is final: the open pages are destroyed by their names and GainDataAction
 * fires. The handlers run in the order Country, Province, City, Counties, since each page binds
 * the next level's handler.
 */
using BDFramework.ResourceMgr;
using UnityEngine;
using UnityEngine.UI;

public class ChoosePlace
{
    /// <summary>
    /// This must be assigned before the user reaches a final place, since every final branch
    /// invokes it directly.
    /// </summary>
    public System.Action GainDataAction;
    public string chooseCountry;
    public string chooseProvince;
    public string chooseCity;
    public string chooseCounties;

    /// <summary>
    /// These are overwritten at every level from jd and wd, so after the final click they hold the
    /// deepest chosen place's values, not the country's.
    /// </summary>
    public string chooseLng;
    public string chooseLat;



    /// <summary>
    /// Every page is parented here, and the final branches look pages up here by the names set on
    /// them, so those names and the Find calls must stay in sync.
    /// </summary>
    Transform thisPage;
    Color skinColor;
    public void Init(Transform transform)
    {
        thisPage = transform;

        // The colour is read once here and reused by every later page; the given default hex
        // string applies when the preference is unset.
        skinColor = CommonUtil.HexToColor(PlayerPrefs.GetString("SkinColor", "e81123"));
        var list= DbData.GetPlace("0");
        var choosePlace = GameObject.Instantiate(BResources.Load<GameObject>("PrefabCommon", "ChoosePlace"));
        // Only the first page gets this semi-transparent black tint; later pages keep the prefab's
        // own colour.
        choosePlace.GetComponent<RawImage>().color = new Color32(0, 0, 0, 150);
        choosePlace.transform.SetParent(thisPage, false);
        choosePlace.name = "Country";
        // 标题栏
        RawImage title = choosePlace.transform.Find("Title").GetComponent<RawImage>();
        title.color = skinColor;
        //返回
        title.transform.Find("Back").GetComponent<UIMessageButton>().AddClickEvent(()=>
        {
            // Back closes only this page; the choose fields keep whatever earlier clicks set.
            GameObject.Destroy(choosePlace);
        });
        title.transform.Find("Text").GetComponent<Text>().text = "请选择国家";
        //数据列表容器
        Transform contentTransform = choosePlace.transform.Find("ScrollView/Viewport/Content").transform;
        //数据列表项
        Transform itemTransform= choosePlace.transform.Find("ScrollView/Viewport/Item").transform;

        for (int i = 0; i < list.Count; i++)
        {
            // 数据列表项
            Transform dataItem = GameObject.Instantiate(itemTransform);
            // A clone takes the template's active state, so each row is activated explicitly.
            dataItem.gameObject.SetActive(true);
            //应用层级
            dataItem.SetParent(contentTransform,false);
            // The row shows mc, and the whole bean is bound as the click argument, which the
            // handler casts back to AddressInfoBean.
            dataItem.GetComponent<Text>().text = list[i].mc;
            //绑定点击事件
            dataItem.GetComponent<UIMessageButton>().AddClickEvent(CountryClick, list[i]);
        }
    }

    void CountryClick(object obj)
    {
        AddressInfoBean addressInfoBean = (AddressInfoBean)obj;
        chooseCountry = addressInfoBean.mc;
        // Clearing the deeper levels matters when the user goes back and picks another country, so
        // that province, city and county names from an earlier path don't survive.
        chooseProvince = null;
        chooseCity = null;
        chooseCounties = null;
        chooseLng = addressInfoBean.jd;
        chooseLat = addressInfoBean.wd;
        // Children are looked up by bm. For example, a country with no rows under its bm goes
        // straight to the else branch, leaving only chooseCountry and its coordinates set.
        var list = DbData.GetPlace(addressInfoBean.bm);
        if (list.Count > 0)
        {
            // Each level is stacked on top of the previous page rather than replacing it, so Back
            // on this page reveals the country list again.
            var choosePlace = GameObject.Instantiate(BResources.Load<GameObject>("PrefabCommon", "ChoosePlace"));
            choosePlace.transform.SetParent(thisPage, false);
            choosePlace.name = "Province";
            // 标题栏
            RawImage title = choosePlace.transform.Find("Title").GetComponent<RawImage>();
            title.color = skinColor;
            //返回
            title.transform.Find("Back").GetComponent<UIMessageButton>().AddClickEvent(() =>
            {
                GameObject.Destroy(choosePlace);
            });
            title.transform.Find("Text").GetComponent<Text>().text = "请选择省份";
            //数据列表容器
            Transform contentTransform = choosePlace.transform.Find("ScrollView/Viewport/Content").transform;
            //数据列表项
            Transform itemTransform = choosePlace.transform.Find("ScrollView/Viewport/Item").transform;

            for (int i = 0; i < list.Count; i++)
            {
                // 数据列表项
                Transform dataItem = GameObject.Instantiate(itemTransform);
                dataItem.gameObject.SetActive(true);
                //应用层级
                dataItem.SetParent(contentTransform, false);
                dataItem.GetComponent<Text>().text = list[i].mc;
                //绑定点击事件
                dataItem.GetComponent<UIMessageButton>().AddClickEvent(ProvinceClick, list[i]);
            }
        } else
        {
            // With no provinces, the choice ends here, so the province, city and county fields
            // stay cleared.
            GameObject.Destroy(thisPage.Find("Country").gameObject);
            GainDataAction();
        }
    }
    void ProvinceClick(object obj)
    {
        // This is the same flow one level down. It is bound only from the Province page, so both
        // that page and the Country page exist when the else branch destroys them.
        AddressInfoBean addressInfoBean = (AddressInfoBean)obj;
        chooseProvince = addressInfoBean.mc;
        chooseCity = null;
        chooseCounties = null;
        chooseLng = addressInfoBean.jd;
        chooseLat = addressInfoBean.wd;
        var list = DbData.GetPlace(addressInfoBean.bm);
        if (list.Count > 0)
        {
            var choosePlace = GameObject.Instantiate(BResources.Load<GameObject>("PrefabCommon", "ChoosePlace"));
            choosePlace.transform.SetParent(thisPage, false);
            choosePlace.name = "City";
            // 标题栏
            RawImage title = choosePlace.transform.Find("Title").GetComponent<RawImage>();
            title.color = skinColor;
            //返回
            title.transform.Find("Back").GetComponent<UIMessageButton>().AddClickEvent(() =>
            {
                GameObject.Destroy(choosePlace);
            });
            title.transform.Find("Text").GetComponent<Text>().text = "请选择城市";
            //数据列表容器
            Transform contentTransform = choosePlace.transform.Find("ScrollView/Viewport/Content").transform;
            //数据列表项
            Transform itemTransform = choosePlace.transform.Find("ScrollView/Viewport/Item").transform;

            for (int i = 0; i < list.Count; i++)
            {
                // 数据列表项
                Transform dataItem = GameObject.Instantiate(itemTransform);
                dataItem.gameObject.SetActive(true);
                //应用层级
                dataItem.SetParent(contentTransform, false);
                dataItem.GetComponent<Text>().text = list[i].mc;
                //绑定点击事件
                dataItem.GetComponent<UIMessageButton>().AddClickEvent(CityClick, list[i]);
            }
        }
        else
        {
            GameObject.Destroy(thisPage.Find("Country").gameObject);
            GameObject.Destroy(thisPage.Find("Province").gameObject);
            GainDataAction();
        }
    }
    void CityClick(object obj)
    {
        // This is reached only from the City page, so the Country, Province and City pages all
        // exist for the destroys in the else branch.
        AddressInfoBean addressInfoBean = (AddressInfoBean)obj;
        chooseCity = addressInfoBean.mc;
        chooseCounties = null;
        chooseLng = addressInfoBean.jd;
        chooseLat = addressInfoBean.wd;
        var list = DbData.GetPlace(addressInfoBean.bm);
        if (list.Count > 0)
        {
            var choosePlace = GameObject.Instantiate(BResources.Load<GameObject>("PrefabCommon", "ChoosePlace"));
            choosePlace.transform.SetParent(thisPage, false);
            choosePlace.name = "Counties";
            // 标题栏
            RawImage title = choosePlace.transform.Find("Title").GetComponent<RawImage>();
            title.color = skinColor;
            //返回
            title.transform.Find("Back").GetComponent<UIMessageButton>().AddClickEvent(() =>
            {
                GameObject.Destroy(choosePlace);
            });
            title.transform.Find("Text").GetComponent<Text>().text = "请选择县区";
            //数据列表容器
            Transform contentTransform = choosePlace.transform.Find("ScrollView/Viewport/Content").transform;
            //数据列表项
            Transform itemTransform = choosePlace.transform.Find("ScrollView/Viewport/Item").transform;

            for (int i = 0; i < list.Count; i++)
            {
                // 数据列表项
                Transform dataItem = GameObject.Instantiate(itemTransform);
                dataItem.gameObject.SetActive(true);
                //应用层级
                dataItem.SetParent(contentTransform, false);
                dataItem.GetComponent<Text>().text = list[i].mc;
                //绑定点击事件
                dataItem.GetComponent<UIMessageButton>().AddClickEvent(CountiesClick, list[i]);
            }
        }
        else
        {
            GameObject.Destroy(thisPage.Find("Country").gameObject);
            GameObject.Destroy(thisPage.Find("Province").gameObject);
            GameObject.Destroy(thisPage.Find("City").gameObject);
            GainDataAction();
        }
    }
    void CountiesClick(object obj)
    {
        AddressInfoBean addressInfoBean = (AddressInfoBean)obj;
        // Counties is the last level: no child lookup is made, and all four stacked pages are
        // closed before the callback reads the fields.
        chooseCounties = addressInfoBean.mc;
        chooseLng = addressInfoBean.jd;
        chooseLat = addressInfoBean.wd;
        GameObject.Destroy(thisPage.Find("Country").gameObject);
        GameObject.Destroy(thisPage.Find("Province").gameObject);
        GameObject.Destroy(thisPage.Find("City").gameObject);
        GameObject.Destroy(thisPage.Find("Counties").gameObject);
        GainDataAction();
    }
}
