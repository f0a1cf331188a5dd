/*
 * Runs the screen for window 9. BeginInit loads the window and shows it on the bottom UI layer
 * only when IsLoadPage is true. BeginExit clears IsLoad and unloads the window. No network replies
 * are bound here.
 */
using BDFramework.ScreenView;
using BDFramework.UI;
using UnityEngine;

/// <summary>
/// 即时咨询: the question types, window 9. MasterHelper.ToMasterQTypes loads them and opens it.
/// </summary>
[ScreenView("FindDaShi", false)]
public class ScreenView_FindDaShi : IScreenView
{
    public string Name { get; private set; }
    public bool IsLoad { get; private set; }

    public void BeginExit()
    {
        IsLoad = false;
        UIManager.instance.UnLoadWindows(9);
    }

    public void BeginInit(bool IsLoadPage = true)
    {
        IsLoad = IsLoadPage;
        UIManager.instance.LoadWindows(9, true);
        if (IsLoadPage)
        {
            UIManager.instance.ShowWindow(9, true, UILayer.Bottom);
        }
        Debug.Log("进入  FindDaShi");
    }

    public void ScreenViewCodeBinding()
    {
    }
}
