/*
 * Gives each derived component type one shared instance. The instance is found in the scene, or
 * created on a new GameObject, on first access, and it is cleared when the application quits.
 */
using UnityEngine;

/*
 * 创建新的单例，直接继承该类即可
 * public class XX ： MonoSingleton<XX>
 * XX 为新类名，尖括号里写父类类名
 */
public abstract class MonoSingleton<T> : MonoBehaviour where T : MonoSingleton<T> {
    static T m_Instance = null;

    public static T instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = FindObjectOfType(typeof(T)) as T;
                if (m_Instance == null)
                {

                    m_Instance = new GameObject("Singleton of " + typeof(T).ToString(), typeof(T)).GetComponent<T>();
                    // Init runs only for instances created here, not for ones found in the scene
                    // or registered by Awake.
                    m_Instance.Init();
                }
            }
            return m_Instance;
        }
    }

    void Awake()
    {
        if (m_Instance == null)
        {
            m_Instance = this as T;
        }
    }

    public void Create()
    { }

    public virtual void Init()
    {
    }

    void OnApplicationQuit()
    {
        m_Instance = null;
    }
}
