using BDFramework.ScreenView;
using BDFramework.UI;

namespace BDFramework.ScreenView
{
    /// <summary>
    /// 风水排盘界面
    /// </summary>
	[ScreenView("FengShuiPaiPan", false)]
    public class ScreenView_FengShuiPaiPan : IScreenView
    {
        #region IScreenView接口

        public string Name { get; private set; }
        public bool IsLoad { get; private set; }

        /// <summary>
        /// Marks the screen unloaded and unloads window 48.
        /// </summary>
        public void BeginExit()
        {
            IsLoad = false;

            UIManager.instance.UnLoadWindows(48);
        }

        /// <summary>
        /// Window 48 is always loaded, but only shown when IsLoadPage is true.
        /// </summary>
        public void BeginInit(bool IsLoadPage = true)
        {
            IsLoad = IsLoadPage;

            UIManager.instance.LoadWindows(48);
            if (IsLoadPage)
            {
                UIManager.instance.ShowWindow(48);
            }
        }

        public void ScreenViewCodeBinding()
        {
        }

        #endregion
    }
}
