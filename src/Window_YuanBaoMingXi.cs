/*
 * Lists the user's YuanBao history. Init colours the bars, wires the back button and posts
 * GetIntegralDetailed for the current UserId. The reply reaches HandleYuanBaoDetailed, which
 * clones the Item template once per entry into the scroll view's Content, filling in the remarks,
 * the time and a signed, coloured amount. Any non-zero code only shows a toast.
 */
using UnityEngine;
using UnityEngine.UI;
using BDFramework.UI;
using UnityEngine.Events;
using BDFramework.ResourceMgr;
using BDFramework.UI.Item;
using BDFramework.Core.Tools;
using LitJson;
using System.Collections.Generic;

/// <summary>
/// Window 模板类
/// </summary>
[UI((int)WindowsID.YuanBaoMingXi, "Windows/YuanBaoMingXi")]
public class Window_YuanBaoMingXi : AWindow
{
    [TransformPath("StatusBar")]
    public RawImage StatusBar;

    [TransformPath("TitleBar")]
    public RawImage TitleBar;

    [TransformPath("TitleBar/back")]
    public UIMessageButton btn_back;

    public Window_YuanBaoMingXi(string path) : base(path)
    {

    }

    /// <summary>
    /// Set in Init; the ScreenView's GetIntegralDetailed listener calls HandleYuanBaoDetailed
    /// through it.
    /// </summary>
    public static Window_YuanBaoMingXi _thisPage;

    /// <summary>
    /// 初始化
    /// </summary>
    public override void Init()
    {
        _thisPage = this;

        base.Init();
        // The SkinColor preference is read twice, once per bar, with the same fallback.
        StatusBar.color=CommonUtil.HexToColor(PlayerPrefs.GetString("SkinColor","e81123"));
        TitleBar.color=CommonUtil.HexToColor(PlayerPrefs.GetString("SkinColor","e81123"));

        //绑定事件
        btn_back.AddClickEvent(()=>
        {
            CommonUtil.BackPage();
        });

        //初始化
        GetYuanBaoDetailed();
    }

    /// <summary>
    /// 获取元宝详细
    /// </summary>
    void GetYuanBaoDetailed()
    {
        HttpHelper.instance.RequestPost("GetIntegralDetailed",string.Format("UId={0}",UserData.instance.UserId));
    }

    /// <summary>
    /// 处理元宝详细
    /// </summary>
    /// <param name="data"></param>
    public void HandleYuanBaoDetailed(ApiResult data)
    {
        switch(data.ReturnCode)
        {
            case 0: //成功
                // Rows are appended after any existing children, so another reply adds a second
                // copy of the list.
                List<YuanBaoMingXiBean> rows = JsonMapper.ToObject<List<YuanBaoMingXiBean>>(data.ReturnData);
                Transform parentTransform=Transform.Find("ScrollView/Viewport/Content");
                // Item is a template under Viewport; each clone is activated and moved into
                // Content.
                Transform item=Transform.Find("ScrollView/Viewport/Item");
                for (int i = 0; i < rows.Count; i++)
                {
                    Transform obj = GameObject.Instantiate(item);
                    obj.gameObject.SetActive (true);
                    
                    obj.SetParent(parentTransform,false);
                    obj.Find("detail").GetComponent<Text>().text=rows[i].Remarks;
                    obj.Find("date").GetComponent<Text>().text=rows[i].CreateTime;
                    // Additions and deductions get different colours and a + or - sign; for
                    // example, IsAdd false with Integral 30 shows -30 in the deduction colour.
                    obj.Find("num").GetComponent<Text>().text=string.Format("<color=#{0}>{1}{2}</color>",
                    rows[i].IsAdd? "3EE34A":"E3443E",
                    rows[i].IsAdd? "+":"-",
                    rows[i].Integral
                    );
                }
                break;
            default://失败
                CommonUtil.Toast(data.ReturnMessage);
                break;
        }
    }

    /// <summary>
    /// 销毁
    /// </summary>
    public override void Destroy()
    {
        base.Destroy();

    }

    /// <summary>
    /// 关闭按钮
    /// </summary>
    public override void Close()
    {
        base.Close();
    }

    /// <summary>
    /// 刷新界面
    /// </summary>
    public override void Update()
    {
        base.Update();
    }
}
