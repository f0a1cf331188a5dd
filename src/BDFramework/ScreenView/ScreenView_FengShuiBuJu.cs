/*
 * Screen tagged "FengShuiBuJu" that drives window 49, which Window_FengShuiBuJu is declared as:
 * BeginInit loads it and shows it when IsLoadPage is true, and BeginExit unloads it.
 */
using BDFramework.ScreenView;
using BDFramework.UI;

namespace BDFramework.ScreenView
{
    /// <summary>
    /// 风水流派布局界面
    /// </summary>
	[ScreenView("FengShuiBuJu", false)]
    public class ScreenView_FengShuiBuJu : IScreenView
    {
        #region IScreenView接口

        public string Name { get; private set; }
        public bool IsLoad { get; private set; }

        public void BeginExit()
        {
            IsLoad = false;

            UIManager.instance.UnLoadWindows(49);
        }

        public void BeginInit(bool IsLoadPage = true)
        {
            IsLoad = IsLoadPage;

            // The window is loaded whatever IsLoadPage is, so IsLoad false can still mean the
            // window is loaded until BeginExit runs.
            UIManager.instance.LoadWindows(49);
            if (IsLoadPage)
            {
                UIManager.instance.ShowWindow(49);
            }
        }

        public void ScreenViewCodeBinding()
        {
        }

        #endregion
    }
}
