// Stand-in for UnityEngine.Camera's old property names fov and near (Unity engine stand-in): they read and
// write fieldOfView and nearClipPlane.
namespace UnityEngine
{
    public partial class Camera
    {
        public float fov { get { return fieldOfView; } set { fieldOfView = value; } }
        public float near { get { return nearClipPlane; } set { nearClipPlane = value; } }
    }
}
