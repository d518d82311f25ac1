// Stand-in for UnityEngine.Texture2D.Apply(updateMipmaps, makeNoLongerReadable) (Unity engine stand-in): nothing is uploaded.
namespace UnityEngine
{
    public partial class Texture2D
    {
        public void Apply(bool updateMipmaps, bool makeNoLongerReadable) { }
    }
}
