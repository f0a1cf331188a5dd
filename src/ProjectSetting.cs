using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 项目设置: the main scene's settings (asset server, version) and the page history, the back key
/// and the toast that the pages share.
/// </summary>
public class ProjectSetting : MonoSingleton<ProjectSetting>
{
    /// <summary>
    /// 资源服务器地址, ending in "/"
    /// </summary>
    public string assetLoadUrl;
    /// <summary>
    /// 版本号
    /// </summary>
    public int VersionCode;
    /// <summary>
    /// 渠道号, sent with a login
    /// </summary>
    public int QuDaoHao;
    /// <summary>
    /// 页面记录, the newest page at index 0
    /// </summary>
    public List<string> PageList = new List<string>();
    /// <summary>
    /// 返回键: what the back key does; true when it went back a page.
    /// </summary>
    public Func<bool> BackPageAction;

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape) && BackPageAction != null && BackPageAction() && PageList.Count > 0)
        {
            PageList.RemoveAt(0);
        }
    }

    /// <summary>
    /// 提示: shows the text in the "toast" child of the given object for two seconds.
    /// </summary>
    public void Toast(Transform parent, string content)
    {
        Transform toast = parent.Find("toast");
        toast.Find("Text").GetComponent<Text>().text = content;
        toast.gameObject.SetActive(true);
        StartCoroutine(HideToast(toast.gameObject));
    }

    IEnumerator HideToast(GameObject toast)
    {
        yield return new WaitForSeconds(2f);
        toast.SetActive(false);
    }
}
