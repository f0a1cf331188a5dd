/*
 * Hotfix startup hook for the Master plate: Start caps the frame rate and logs a connection
 * message, while Update and LateUpdate do nothing.
 */
using BDFramework;
using BDFramework.GameStart;
using UnityEngine;

namespace Code.Game
{
    /// <summary>
    /// 热更新 启动器
    /// </summary>
    [GameStartAtrribute((int)PlateEnumCode.Master)]
    public class HotfixGameStart : IGameStart
    {
        public void Start()
        {

            // Caps rendering at 24 frames per second.
            Application.targetFrameRate = 24;
            BDebug.Log("hotfix代码 启动器连接成功!", "red");
        }

        public void Update()
        {

        }

        public void LateUpdate()
        {
        }


    }
}
