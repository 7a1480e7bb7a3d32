// Stand-in for UnityEngine.ParticleSystemRenderer (Unity particles): a Renderer that holds its sorting values.
namespace UnityEngine
{
    public class ParticleSystemRenderer : Renderer { }
}
