/*
 * Generic singleton base for components. The Instance getter caches the first T it finds on
 * objects carrying one of the listed tags, and Awake keeps the first instance and destroys any
 * later duplicate component.
 */
using UnityEngine;

public abstract class SingletonMonoBehaviourFast<T> : MonoBehaviour
  where T : SingletonMonoBehaviourFast<T>
{
    protected static T instance;

    /// <summary>
    /// FindGameObjectWithTag throws if a tag here is not defined in the project's tag list, so
    /// every entry must exist.
    /// </summary>
    protected readonly static string[] findTags = {
        "DrawPhysicsCubeLine",
        "ScreenState",
        "GUIController",
        "AudioManager",
        "ItemData",
        "LifeData",
        "StageCoinData",
        "UserCoinData",
        "PackDataCollection",
        "LoginBonusData",
        "BonusManager",
        "StageStateData",
        "VideoAdData",
        "LoginManager",
        "InvitationCodeRequest",
        "BundleDownloadRequest",
        "UserRequest",
        "InvitationsCountRequest",
        "BallManager",
        "AssetBundleLoader",
    };

    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                var type = typeof(T);

                foreach (string tag in findTags)
                {
                    var obj = GameObject.FindGameObjectWithTag(tag);
                    if (obj != null)
                    {
                        instance = (T)obj.GetComponent(type);
                        if (instance != null) return instance;
                    }
                }

                // No tagged object carried a T; the null result is not cached, so the next access
                // searches again.
                Debug.LogWarning(string.Format("{0} is not found", type.Name));
            }

            return instance;
        }
    }

    protected virtual void Awake()
    {
        CheckInstance();
    }

    protected bool CheckInstance()
    {
        if (instance == null)
        {
            instance = (T)this;
            return true;
        }
        else if (Instance == this)
        {
            return true;
        }

        // Removes only this component, not its GameObject.
        Destroy(this);
        return false;
    }
}
