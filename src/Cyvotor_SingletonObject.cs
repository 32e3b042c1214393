/*
 * Generic holder of one static T for each type argument, set through SetInstance and read through
 * instance.
 */
using UnityEngine;

public class Cyvotor_SingletonObject<T> : MonoBehaviour where T : MonoBehaviour
{

    private static T _instance;
    private static bool applicationIsQuitting = false;

    public static T instance
    {
        get
        {
            return _instance;
        }
    }

    public void SetInstance(T setI)
    {
        _instance = setI;
    }
}
