using UnityEngine;
using tk2dRuntime;

namespace tk2dRuntime
{
    // For embedding tk2d components in scripts that might need to know about
    // sprite collection data.
    public interface ISpriteCollectionForceBuild
    {
        /// <summary>
        /// Returns true when this object depends on the given collection, so it can be rebuilt.
        /// </summary>
        bool UsesSpriteCollection(tk2dSpriteCollectionData spriteCollection);
        void ForceBuild();
    }
}
