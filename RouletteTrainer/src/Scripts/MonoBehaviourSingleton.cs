using UnityEngine;

/// <summary>
/// MonoBehaviour singleton
/// <para> Description: Gives the live instance of T: the cached one, else the one found in the scene, else a new one kept between scenes </para>
/// </summary>
public class MonoBehaviourSingleton<T> : MonoBehaviour where T : MonoBehaviour
{
    #region Instance

    private static T _instance;

    public static T Instance
    {
        get
        {
            // A destroyed instance compares equal to null, so it is found or created again
            if (_instance == null)
            {
                // FindObjectOfType skips inactive objects, so an inactive instance is not found
                // and a second one is created.
                _instance = FindObjectOfType<T>();

                if (_instance == null)
                {
                    GameObject singletonGO = new GameObject(typeof(T).Name);
                    _instance = singletonGO.AddComponent<T>();
                    // Only a created instance is kept between scenes. One found in the scene goes
                    // with that scene and is then looked up or created again.
                    DontDestroyOnLoad(singletonGO);
                }
            }

            return _instance;
        }
    }

    #endregion
}
