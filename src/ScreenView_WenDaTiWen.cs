/*
 * Wraps the question-and-answer window as a screen view. BeginInit loads the window and shows it
 * when IsLoadPage is true, then logs the entry, and BeginExit clears IsLoad and unloads the
 * window. The binding method is empty and no listener service is created, so this screen handles
 * no network replies itself.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.SceneManagement;
using BDFramework.UI;
using BDFramework;
using BDFramework.ResourceMgr;
using BDFramework.ScreenView;

[ScreenView("WenDaTiWen",false)]
    public class ScreenView_WenDaTiWen:IScreenView
    {
        public string Name { get; private set; }
        public bool IsLoad { get; private set; }

        public void BeginExit()
        {
            IsLoad = false;
            UIManager.instance.UnLoadWindows((int)WindowsID.WIN_PageWenDaTiWen);

        }
        public void BeginInit(bool IsLoadPage=true)
        {
            IsLoad = IsLoadPage;
            UIManager.instance.LoadWindows((int)WindowsID.WIN_PageWenDaTiWen);
            if (IsLoadPage)
            {
                // With IsLoadPage false, the window is loaded but left hidden.
                UIManager.instance.ShowWindow((int)WindowsID.WIN_PageWenDaTiWen, true);
            }

            Debug.Log("进入  WenDaTiWen");
        }
        #region 业务入口

        public void ScreenViewCodeBinding()
        {
        }

        #endregion


    }
