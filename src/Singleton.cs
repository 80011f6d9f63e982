using UnityEngine;

public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
    protected static T instance;

    public static T Instance
    {
        get
        {
            // If the instance was not set, attempt to assign it by looking for it.
            if (instance == null)
            {
                // The scene is searched only while the cached instance is null, so later calls
                // skip the search.
                instance = FindObjectOfType(typeof(T)) as T;
                if (instance == null)
                {
                    // The error is only logged, and null is still returned to the caller.
                    Debug.LogError("An instance of " + typeof(T) + " is needed in the scene, but there is none.");
                }
            }
            return instance;
        }
    }
}
