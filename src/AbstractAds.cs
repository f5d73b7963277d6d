/*
 * Defines the ad-provider contract and a generic base whose Instance lazily builds one new
 * GameObject holding component T, then reuses it afterwards.
 */
using UnityEngine;

public abstract class AbstractAds<T> : AbstractAds where T : MonoBehaviour
{
    /// 单例对象
    private static T instance;

    /// 公开获取单例接口
    public static T Instance
    {
        get
        {
            // Unity's null check also matches a destroyed component, so a replacement object is
            // then created.
            if (instance == null)
            {
                GameObject gameObject = new GameObject();
                instance = gameObject.AddComponent<T>();
            }
            return instance;
        }
    }
}

public abstract class AbstractAds : MonoBehaviour
{
    public abstract void ShowSplash();

    public abstract void ShowBanner();

    public abstract void ShowFullScreenAds();

    public abstract void ShowRewardVideo();

    public abstract void HideBanner();

    public abstract void Initialize();

    public abstract bool Finished { get; }
}
