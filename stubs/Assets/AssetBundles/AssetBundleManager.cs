// Stand-in for Unity's AssetBundleManager (outside code).
// SKELETON: the skill-tree issue works out and writes its behaviour.
using UnityEngine;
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
        public static void SetMyAssetBundleURL(string url) { throw new System.NotImplementedException(); }
        public static AssetBundleLoadOperation Initialize() { throw new System.NotImplementedException(); }
        public static AssetBundleLoadOperation LoadLevelAsync(string assetBundleName, string levelName, bool isAdditive) { throw new System.NotImplementedException(); }
    }
}
