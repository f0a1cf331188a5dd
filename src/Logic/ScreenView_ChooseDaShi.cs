/*
 * Ties the ChooseDaShi window to the screen-view system. BeginInit always loads the window but
 * shows it on the bottom layer only when IsLoadPage is true. BeginExit clears IsLoad before
 * unloading. ScreenViewCodeBinding hands the ds/SelectMaster and ds/BuyInteract replies to their
 * MasterHelper handlers.
 */
using System;
using BDFramework;
using BDFramework.Core.Tools;
using BDFramework.ResourceMgr;
using BDFramework.ScreenView;
using BDFramework.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Logic
{
    /// <summary>
    /// 八字断实战教学
    /// </summary>
    [ScreenView("ChooseDaShi", false)]
    public class ScreenView_ChooseDaShi : IScreenView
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
            UIManager.instance.UnLoadWindows((int)WindowsID.ChooseDaShi);
        }

        /// <summary>
        /// 进入view
        /// </summary>
        public void BeginInit(bool IsLoadPage = true)
        {
            // IsLoad mirrors IsLoadPage, so it stays false when the window is only loaded and not
            // shown.
            this.IsLoad = IsLoadPage;
            
            UIManager.instance.LoadWindows((int)WindowsID.ChooseDaShi, true);
            
            if (IsLoadPage)
            {
                UIManager.instance.ShowWindow((int)WindowsID.ChooseDaShi, true, UILayer.Bottom);
            }
        }

        /// <summary>
        /// 绑定code
        /// </summary>
        public void ScreenViewCodeBinding()
        {
            // 绑定协议字
            NetMessage.BlindCode("ds/SelectMaster", 
                new Action<object>(MasterHelper.ReceiveDsSelectMaster), false);
            // Each protocol string gets its own handler, and both bindings pass false as the third
            // argument.
            NetMessage.BlindCode("ds/BuyInteract", 
                new Action<object>(MasterHelper.ReceiveDsBuyInteract), false);
        }
    }
}
