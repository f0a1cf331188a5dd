using System;
using BDFramework.ScreenView;
using BDFramework.UI;
using UnityEngine;
/// <summary>
/// 模块名:ScreenView_MasterList
/// 描述:-  the masters who answer a question type, opened by MasterHelper.ToMasterlist  -
/// </summary>
[ScreenView("MasterList")]
public class ScreenView_MasterList : IScreenView
{
    #region private
    public string Name { get; private set; }
    public bool IsLoad { get; private set; }
    #endregion

    public void BeginExit()
    {
        this.IsLoad = false;
        UIManager.instance.UnLoadWindows((int)WindowsID.Window_MasterList);
    }

    public void BeginInit(bool IsLoadPage = true)
    {
        this.IsLoad = IsLoadPage;
        UIManager.instance.LoadWindows((int)WindowsID.Window_MasterList, true);
        if (IsLoadPage)
        {
            UIManager.instance.ShowWindow((int)WindowsID.Window_MasterList);
        }

        Debug.Log("进入  MasterList");
    }

    public void ScreenViewCodeBinding()
    {
        // The next pages: MasterHelper hands them to the open list, this one or ChooseDaShi's.
        NetMessage.BlindCode("ds/SelectMaster", new Action<object>(MasterHelper.ReceiveDsSelectMaster), false);
    }
}
