/*
 * Base class for single-instance components. The first Awake stores the component in a static slot
 * kept separately for each T, and later Awakes for that T destroy their own GameObject.
 */
using UnityEngine;

public class Singleton<T> : MonoBehaviour where T : Singleton<T>
{
    static Singleton<T> _instance = null;

    public static T Instance {
        get { return ((T)_instance); }
    }

    protected virtual void Awake()
    {
        if (_instance != null)
        {
            // Destroys the whole GameObject, so any other components on it are lost as well.
            DestroyImmediate(gameObject);
        }
        else
        {
            _instance = this;
        }
    }
}
