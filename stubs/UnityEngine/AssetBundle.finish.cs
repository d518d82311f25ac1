// Stand-in for UnityEngine.AssetBundle.Contains (Unity engine stand-in): it holds the names GetAllAssetNames reports, those of the placeholder file.
using System;

namespace UnityEngine
{
    public partial class AssetBundle
    {
        public bool Contains(string name) { return name != null && Array.IndexOf(GetAllAssetNames(), name.ToLowerInvariant()) >= 0; }
    }
}
