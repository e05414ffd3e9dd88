using UnityEngine;

/// <summary>
/// Singleton.
/// In this file you will find a version of the Singleton design pattern
/// that can be used to create a single instance of your MonoBehaviours.
/// The implementation that the singleton is not done. You have to make it from another place.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : Singleton<T>
{
    private static T instance;
    /// <summary>
    /// Instance is null until the first Awake runs, and again after that instance is destroyed.
    /// </summary>
    public static T Instance { get { return instance; } }

    public static bool IsInitialized { get { return instance != null; } }

    /// <summary>
    /// The code in Awake () is executed just one time. If this instance already
    /// exists, an error is logged and the existing instance is kept.
    /// </summary>
    protected virtual void Awake()
    {
        // A duplicate is only logged, not destroyed. It stays in the scene while Instance keeps
        // the first one.
        if (instance != null)
        {
            Debug.LogError("[Singleton] Trying to instantiate a second instance of a singleton class");
        }
        else
        {
            instance = (T)this;
        }
    }

    /// <summary>
    /// Called to make sure the Singleton is destroyed appropriately and there
    /// are no dangling instances.
    /// </summary>
    protected virtual void OnDestroy()
    {
        // Only the registered instance clears the reference, so destroying a duplicate leaves
        // Instance intact.
        if (instance == this)
        {
            instance = null;
        }
    }
}
