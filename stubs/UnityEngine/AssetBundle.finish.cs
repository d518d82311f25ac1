// Stand-in for UnityEngine.AssetBundle.Contains (Unity engine stand-in): bundle contents are not read, so it holds the names GetAllAssetNames reports.
using System;

namespace UnityEngine
{
    public partial class AssetBundle
    {
        public bool Contains(string name) { return name != null && Array.IndexOf(GetAllAssetNames(), name.ToLowerInvariant()) >= 0; }
    }
}
