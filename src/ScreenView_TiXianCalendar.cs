/*
 * Connects the TiXianCalendar screen to its window and to network replies. BeginInit loads the
 * window and shows it only when IsLoadPage is true, and BeginExit unloads it.
 * ScreenViewCodeBinding registers a listener on the shared "NetData" service, so the
 * commission-take-record reply is handed to the live window instance.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.SceneManagement;
using BDFramework.UI;
using BDFramework;
using System.Net.NetworkInformation;
using BDFramework.Resource;
using BDFramework.ScreenView;
using Assets.ScreenViews.Network;
using System;

[ScreenView("TiXianCalendar",false)]
    public class ScreenView_TiXianCalendar:IScreenView
    {
        public string Name { get; private set; }
        public bool IsLoad { get; private set; }

        public void BeginExit()
        {
            IsLoad = false;
            UIManager.instance.UnLoadWindows((int)WindowsID.WIN_TIXIANCALENDAR);

        }
        public void BeginInit(bool IsLoadPage=true)
        {
            // IsLoad records whether the page was shown, not merely loaded.
            IsLoad = IsLoadPage;
            UIManager.instance.LoadWindows((int)WindowsID.WIN_TIXIANCALENDAR);
            if (IsLoadPage)
            {
                UIManager.instance.ShowWindow((int)WindowsID.WIN_TIXIANCALENDAR, true);
            }

            Debug.Log("进入  TiXianCalendar");
        }
        #region 业务入口

        public void ScreenViewCodeBinding()
        {
			BlindCode("tg/GetCommissionTakeRecord",(obj=> {

                // Relies on Window_TiXianCalendar.Init having stored _thisPage before the reply
                // arrives; the listener's raw object is cast to ApiResult.
                Window_TiXianCalendar._thisPage.HandleTiXianJiLu((ApiResult)obj);

            }));
        }

        #endregion



        #region 绑定代码
        protected DataListenerService ddd = DataListenerServer.Create("NetData");
        /// <summary>
        /// The operation name is added to the service before its listener is attached; IsMany is
        /// passed through unchanged.
        /// </summary>
        protected void BlindCode(string optname, Action<object> action, bool IsMany = false)
        {
            ddd.AddData(optname);
            ddd.AddListenerMany(optname, action,IsMany);
        }
        #endregion

    }
