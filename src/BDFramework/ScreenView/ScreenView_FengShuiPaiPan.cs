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
        /// Marks the screen unloaded and unloads window 49, the layout window.
        /// </summary>
        public void BeginExit()
        {
            IsLoad = false;

            UIManager.instance.UnLoadWindows(49);
        }

        /// <summary>
        /// Turns the facing found on the compass into the type of the door's position, then
        /// loads the layout window 49, shown only when IsLoadPage is true.
        /// </summary>
        public void BeginInit(bool IsLoadPage = true)
        {
            IsLoad = IsLoadPage;

            UserData.instance.FengShuiType = MenWeiType(UserData.instance.FengShuiZuoXiang);
            UIManager.instance.LoadWindows(49);
            if (IsLoadPage)
            {
                UIManager.instance.ShowWindow(49);
            }
        }

        /// <summary>
        /// 八宅: the door faces the house's facing "坐X向Y", so the facing mountain and the house's
        /// sitting are opposite trigrams, and each opposite pair puts the door on one star: 坎离
        /// 延年, 艮坤 生气, 震兑 绝命, 乾巽 祸害. Returned under the layout's type names.
        /// </summary>
        public static string MenWeiType(string zuoXiang)
        {
            string xiang = zuoXiang.Substring(zuoXiang.Length - 1);
            if ("壬子癸丙午丁".Contains(xiang)) return "桃花";
            if ("丑艮寅未坤申".Contains(xiang)) return "文昌";
            if ("甲卯乙庚酉辛".Contains(xiang)) return "破财";
            return "祸害";
        }

        public void ScreenViewCodeBinding()
        {
        }

        #endregion
    }
}
