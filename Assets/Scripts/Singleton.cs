using UnityEngine;

public class Singleton<T> : MonoBehaviour where T : Singleton<T> /*Singleton pattern*/ // <T> means generic, can be anything, but need to inherit from Singleton<T>
{
    public static T Instance
    {
        get
        {
            return instance;
        }
    }
    /// <summary>
    /// The first instance claims the static slot and any later copy destroys its GameObject.
    /// Subclasses that override this must call base.Awake, or Instance stays null.
    /// </summary>
    protected virtual void Awake()
    {
        if (instance != null && gameObject != null)
        {
            Destroy(gameObject);
        }
        else
        {
            instance = (T)this; // (T) just casty, compiler knows the types
        }

        // Unity only keeps root objects across loads, so child singletons rely on their root being
        // persistent.
        if (!gameObject.transform.parent) // if no parent, then don't destroy gameObject on load
            {
                DontDestroyOnLoad(gameObject);
            }
    }

    private static T instance;
}
