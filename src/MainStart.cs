using System.Reflection;
using BDFramework;
using UnityEngine;

/// <summary>
/// 启动: the main scene's start. It launches the hot-update code, which opens the default screen.
/// </summary>
public class MainStart : MonoBehaviour
{
    void Start()
    {
        BDLauncher.Launch(Assembly.GetExecutingAssembly());
    }
}
