// Stand-in for UnityEngine.Collision.impactForceSum (Unity engine stand-in): the obsolete member, which Unity answers with relativeVelocity.
namespace UnityEngine
{
    public partial class Collision
    {
        public Vector3 impactForceSum { get { return relativeVelocity; } }
    }
}
