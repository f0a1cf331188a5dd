/*
 * Screen tagged "FengShuiDingXiang" that drives window 47, which Window_FengShuiDingXiang is
 * declared as: BeginInit loads it and shows it when IsLoadPage is true, and BeginExit unloads it.
 */
using BDFramework.ScreenView;
using BDFramework.UI;

namespace BDFramework.ScreenView
{
    /// <summary>
    /// 风水定向界面
    /// </summary>
	[ScreenView("FengShuiDingXiang", false)]
    public class ScreenView_FengShuiDingXiang : IScreenView
    {
        #region IScreenView接口

        public string Name { get; private set; }
        public bool IsLoad { get; private set; }

        public void BeginExit()
        {
            IsLoad = false;

            UIManager.instance.UnLoadWindows(47);
        }

        public void BeginInit(bool IsLoadPage = true)
        {
            IsLoad = IsLoadPage;

            // The window is loaded whatever IsLoadPage is, so IsLoad false can still mean the
            // window is loaded until BeginExit runs.
            UIManager.instance.LoadWindows(47);
            if (IsLoadPage)
            {
                UIManager.instance.ShowWindow(47);
            }
        }

        public void ScreenViewCodeBinding()
        {
        }

        #endregion
    }
}
