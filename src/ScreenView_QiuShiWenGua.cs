/*
 * Runs the screen for window 51. BeginInit stores IsLoadPage in IsLoad, loads the window, and
 * shows it on the bottom layer only when IsLoadPage is true. BeginExit clears IsLoad and unloads
 * the window. No replies are bound.
 */
using BDFramework.ScreenView;
using BDFramework.UI;

/// <summary>
/// 求事问卦: window 51, the question asked before each divination.
/// </summary>
[ScreenView("QiuShiWenGua", false)]
public class ScreenView_QiuShiWenGua : IScreenView
{
    public string Name { get; private set; }

    public bool IsLoad { get; private set; }

    public void BeginExit()
    {
        IsLoad = false;
        UIManager.instance.UnLoadWindows(51);
    }

    public void BeginInit(bool IsLoadPage = true)
    {
        IsLoad = IsLoadPage;
        UIManager.instance.LoadWindows(51, true);
        if (IsLoadPage)
        {
            UIManager.instance.ShowWindow(51, true, UILayer.Bottom);
        }
    }

    public void ScreenViewCodeBinding()
    {
    }
}
