// Stand-in for UnityEngine.Rigidbody.SetMaxAngularVelocity (Unity engine stand-in): sets maxAngularVelocity.
namespace UnityEngine
{
    public partial class Rigidbody
    {
        public void SetMaxAngularVelocity(float a) { maxAngularVelocity = a; }
    }
}
