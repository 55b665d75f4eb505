// Stand-in for Unity's AssetBundleManager (outside code). Nothing is downloaded: a bundle's scene is
// the host's registered scene of that name, and LoadLevelAsync loads it through SceneManager, so the
// operation's progress is that AsyncOperation's.
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;

namespace AssetBundles
{
    public abstract class AssetBundleLoadOperation : IEnumerator
    {
        public object Current => null;
        public bool MoveNext() => !IsDone();
        public void Reset() { }
        public abstract bool IsDone();
    }

    public class AssetBundleLoadLevelOperation : AssetBundleLoadOperation
    {
        public AsyncOperation m_Request;
        public override bool IsDone() => m_Request != null && m_Request.isDone;
    }

    public class AssetBundleManager : MonoBehaviour
    {
        public static void SetMyAssetBundleURL(string url) { }

        // No manifest to download, so there is nothing to wait for.
        public static AssetBundleLoadOperation Initialize() => null;

        // Null when no scene of that name is registered (SceneManager logs the error).
        public static AssetBundleLoadOperation LoadLevelAsync(string assetBundleName, string levelName, bool isAdditive)
        {
            AsyncOperation request = SceneManager.LoadSceneAsync(levelName, isAdditive ? LoadSceneMode.Additive : LoadSceneMode.Single);
            return request == null ? null : new AssetBundleLoadLevelOperation { m_Request = request };
        }
    }
}
