/*
 * Generic base that, on Awake, records the component as a shared static instance and lets callers
 * show or hide that instance's GameObject.
 */
using UnityEngine;

public class Cyvotor_ComponentSingletonObject<T> : MonoBehaviour where T : MonoBehaviour
{

    /// <summary>
    /// Static fields of a generic class are separate for each closed type, so each T keeps its own
    /// instance.
    /// </summary>
    private static MonoBehaviour _instance;
    private static bool applicationIsQuitting = false;

    public static T instance
    {
        get
        {
            return (T)_instance;
        }
    }

    private void Awake()
    {
        SetInstance(this);
    }

    public void SetInstance(MonoBehaviour setI)
    {
       _instance = setI;
    }

    public virtual void Show()
    {
        _instance.gameObject.SetActive(true);
    }

    public virtual void Hide()
    {
        _instance.gameObject.SetActive(false);
    }
}
