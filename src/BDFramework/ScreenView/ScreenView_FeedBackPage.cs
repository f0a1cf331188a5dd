/*
 * Ties the FeedBackPage screen to Window_FeedBackPage. BeginInit loads the window and shows it on
 * the bottom layer when IsLoadPage is true, BeginExit marks the screen unloaded and unloads the
 * window, and ScreenViewCodeBinding sends the replies for the feedback list and for adding
 * feedback to the static Window_FeedBackPage._thisPage.
 */
using BDFramework;
using BDFramework.Mgr;
using BDFramework.ScreenView;
using BDFramework.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using ZXing;

namespace BDFramework.ScreenView
{
    [ScreenView("FeedBackPage", false)]
    public class ScreenView_FeedBackPage : IScreenView
    {
        public string Name { get; private set; }
        public bool IsLoad { get; private set; }

        protected DataListenerService ddd = DataListenerServer.Create("NetData");

        public void BeginExit()
        {
            this.IsLoad = false;
            UIManager.instance.UnLoadWindows((int)WindowsID.Window_FeedBackPage);
        }

        /// <summary>
        /// IsLoad mirrors IsLoadPage, so a screen loaded with false counts as not loaded even
        /// though its window exists.
        /// </summary>
        public void BeginInit(bool IsLoadPage = true)
        {
            this.IsLoad = IsLoadPage;
            UIManager.instance.LoadWindows((int)WindowsID.Window_FeedBackPage,true);

            if (IsLoadPage)
            {
                UIManager.instance.ShowWindow((int)WindowsID.Window_FeedBackPage, true, UILayer.Bottom);
            }
            Debug.Log("进入  FeedBackPage");
        }

        public void ScreenViewCodeBinding()
        {
            NetMessage.BlindCode("GetUserFanKuiList", t =>
            {
                Window_FeedBackPage._thisPage.HandleYongHuFanKuiList((ApiResult)t);
            }, false);

            NetMessage.BlindCode("AddUserFanKui", t =>
            {
                Window_FeedBackPage._thisPage.HandleAddYongHuFanKui((ApiResult)t);
            }, false);
        }
    }
}
