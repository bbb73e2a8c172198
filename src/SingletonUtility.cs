/*
 * Keeps one persistent instance of each MonoBehaviour type. The generic class holds per-type
 * state, and the static wrappers forward to it. A component's Awake is expected to call OnAwake,
 * which keeps the first object and destroys duplicates. GetInstance finds or creates the object
 * and relies on that Awake to set the instance.
 */
using UnityEngine;

public static class SingletonUtility{
    public static T GetInstance<T>() where T : MonoBehaviour{
         return SingletonUtility<T>.GetInstance();
    }

    public static bool OnAwake<T>(T obj) where T : MonoBehaviour{
        return SingletonUtility<T>.OnAwake(obj);
    }

    public static void OnApplicationQuit<T>(T obj) where T : MonoBehaviour{
        SingletonUtility<T>.OnApplicationQuit();
    }
}

public class SingletonUtility<T> where T : MonoBehaviour {
    private static T instance; private static bool awoken = false, quitting;

    public static T GetInstance()
    {
        if(awoken)
            return instance;

        T tmpInstance = (T)Object.FindObjectOfType(typeof(T));

        if (tmpInstance){
            // Runs Awake early so a scene object registers before its own Awake is called.
            typeof(T).GetMethod("Awake", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance).Invoke(tmpInstance, null);
        }else{
            // During shutdown, returns the stored instance, possibly null, rather than spawning a
            // new object.
            if(quitting)
                return instance;

            // Adding the component runs Awake, which fills the instance.
            new GameObject(typeof(T) + "(Singleton)", typeof(T));
        }
        return instance;
    }
    

    public static bool OnAwake(T obj){
        if (instance == null){
            instance = obj; awoken = true;
            Object.DontDestroyOnLoad(obj.gameObject);
            return true;
        } else if(instance != obj){
            Object.Destroy(obj.gameObject);
            return false;
        }
        return false;
    }

    public static void OnApplicationQuit(){
        quitting = true;
    }
}
