/*
 * Lazy singleton. On first access it finds or creates a persistent root object named
 * "AutoGenManagers", then adds T to a new child object named after T.
 */
using UnityEngine;
public class AutoGenManagers<T> : MonoBehaviour where T : MonoBehaviour
{
    static T ins;
    public static T Ins { 

        get { 
            if (ins == null)
            {
                GameObject rootManager = GameObject.Find("AutoGenManagers");
                if (rootManager == null)
                {
                    rootManager = new GameObject("AutoGenManagers");
                    DontDestroyOnLoad(rootManager);
                }

                var go = new GameObject(typeof(T).Name);
                go.transform.SetParent(rootManager.transform);
                ins = go.AddComponent<T>(); 
            } 
            return ins; 
        } 
    }
}
