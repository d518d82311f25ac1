// Stand-in for UnityEngine.Font (Unity engine stand-in): a font asset; nothing is rendered.
namespace UnityEngine
{
    public partial class Font : Object
    {
        public void RequestCharactersInTexture(string characters, int size) { }
    }
}
