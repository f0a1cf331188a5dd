/*
 * Gives each derived class one shared instance, created on first read of instance. Init runs once,
 * right after construction and before the instance is returned.
 */
using LitJson;
using UnityEngine;
using UnityEngine.SceneManagement;


/// <summary>
/// 普通类单例基类
/// </summary>
public class ClassSingleTon<t> where t : ClassSingleTon<t>, new()
{
    private static t assBundleLoader;

    public static t instance
    {
        get
        {
            if (assBundleLoader == null)
            {
                assBundleLoader = new t();
                assBundleLoader.Init();
            }

            return assBundleLoader;
        }
    }

    public virtual void Init()
    {
    }
}
