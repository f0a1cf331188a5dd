/*
 * Ties the ChengGuFenXi window to the screen-view system: BeginInit loads it and shows it on the
 * bottom layer when asked, BeginExit clears IsLoad and unloads it, and ScreenViewCodeBinding sends
 * replies for jc/UserBuyChengGu to the window.
 */
using System;
using BDFramework;
using BDFramework.Asset;
using BDFramework.Core.Tools;
using BDFramework.ScreenView;
using BDFramework.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Logic
{
    /// <summary>
    ///  成固分析      
    /// </summary>
    [ScreenView("ChengGuFenXi", false)]
    public class ScreenView_ChengGuFenXi : IScreenView
    {
        /// <summary>
        /// Screen名字
        /// </summary>
        public string Name { get; private set; }
        
        /// <summary>
        /// 是否加载
        /// </summary>
        public bool IsLoad { get; private set; }

        /// <summary>
        /// 退出view
        /// </summary>
        public void BeginExit()
        {
            this.IsLoad = false;
            UIManager.instance.UnLoadWindows((int)WindowsID.ChengGuFenXi);
        }

        /// <summary>
        /// 进入view
        /// </summary>
        public void BeginInit(bool IsLoadPage = true)
        {
            // IsLoad follows the argument, so a call with false loads the window without showing
            // it and leaves IsLoad false.
            this.IsLoad=IsLoadPage;
            
            UIManager.instance.LoadWindows((int)WindowsID.ChengGuFenXi, true);
            if (IsLoadPage)
            {
                UIManager.instance.ShowWindow((int) WindowsID.ChengGuFenXi, true, UILayer.Bottom);
            }
        }

        /// <summary>
        /// 绑定code
        /// </summary>
        public void ScreenViewCodeBinding()
        {
            // 绑定协议字
            NetMessage.BlindCode("jc/UserBuyChengGu",
                new Action<object>((obj) =>
                {
                    // Goes through the static _thisPage, which Window_ChengGuFenXi.Init sets, so
                    // the reply reaches the most recently initialised window; the payload must be
                    // an ApiResult or the cast throws.
                    Window_ChengGuFenXi._thisPage.HandleUserBuyChengGu((ApiResult)obj);
                }), false);
        }
    }
}
