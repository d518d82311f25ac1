// Stand-in for UnityEngine.ParticleSystem.MinMaxGradient and MainModule.startColor (Unity engine stand-in): a single colour kept in ParticleSystem.startColor.
namespace UnityEngine
{
    public partial class ParticleSystem
    {
        public partial struct MinMaxGradient
        {
            public Color color { get; set; }
            public MinMaxGradient(Color color) { this.color = color; }
            public static implicit operator MinMaxGradient(Color color) { return new MinMaxGradient(color); }
        }
    }

    // MainModule is declared whole in Animation.cs, so its startColor comes as an extension property.
    public static class ParticleSystemMainModuleStartColor
    {
        extension(ref ParticleSystem.MainModule main)
        {
            public ParticleSystem.MinMaxGradient startColor { get { return main.startColorValue; } set { main.startColorValue = value.color; } }
        }
    }
}
