/*
 * Registers the FaTieTiWen screen with the UI layer and routes its server replies to the open
 * window. BeginInit loads the window and shows it on the bottom layer only when asked, and
 * BeginExit unloads it. ScreenViewCodeBinding ties each request key to a handler on
 * Window_FaTieTiWen._thisPage, so that static must be set before any reply comes back.
 */
using BDFramework.Mgr;
using BDFramework.ScreenView;
using BDFramework.UI;
using UnityEngine;
using UnityEngine.UI;


namespace BDFramework.ScreenView
{
    [ScreenView("FaTieTiWen", false)]
    public class ScreenView_FaTieTiWen : IScreenView
    {
        public string Name { get; private set; }
        public bool IsLoad { get; private set; }

        public void BeginExit()
        {
            this.IsLoad = false;
            UIManager.instance.UnLoadWindows((int)WindowsID.Window_FaTieTiWen);
        }

        /// <summary>
        /// With IsLoadPage false the window is loaded but not shown, and IsLoad stays false.
        /// </summary>
        public void BeginInit(bool IsLoadPage = true)
        {
            this.IsLoad = IsLoadPage;
            UIManager.instance.LoadWindows((int)WindowsID.Window_FaTieTiWen, true);

            if (IsLoadPage)
            {
                UIManager.instance.ShowWindow((int)WindowsID.Window_FaTieTiWen, true, UILayer.Bottom);
            }
        }

        /// <summary>
        /// Each key must match the path the window posts to; for example "xs/AddTieZiWenTi" here
        /// pairs with the request sent in GetAddTieZiWenTi.
        /// </summary>
        public void ScreenViewCodeBinding()
        {
            NetMessage.BlindCode("xs/GetZiXunLeiBieList", t =>
            {
                Window_FaTieTiWen._thisPage.HandleZiXunLeiBieList((ApiResult)t);
            }, false);

            NetMessage.BlindCode("xs/GetJinBiJiBieList", t =>
            {
                Window_FaTieTiWen._thisPage.HandleJinBiJiBieList((ApiResult)t);
            }, false);

            NetMessage.BlindCode(NetMessage.CeShiDuiXiangList, t =>
            {
                Window_FaTieTiWen._thisPage.HandleCeShiDuiXiangList((ApiResult)t);
            }, false);

            NetMessage.BlindCode(NetMessage.AddCeShiDuiXiang, t =>
            {
                Window_FaTieTiWen._thisPage.HandleAddCeShiDuiXiang((ApiResult)t);
            }, false);

            NetMessage.BlindCode(NetMessage.DeleteCeShiDuiXiang, t =>
            {
                Window_FaTieTiWen._thisPage.HandleDeleteCeShiDuiXiang((ApiResult)t);
            }, false);

            NetMessage.BlindCode("xs/AddTieZiWenTi", t =>
            {
                Window_FaTieTiWen._thisPage.HandleAddTieZiWenTi((ApiResult)t);
            }, false);
        }
    }
}
