// Stand-in for UnityEngine.Sprite (Unity 2D): a placeholder image with only its pixel rect (32 x 32 unless set).
namespace UnityEngine
{
    public class Sprite : Object
    {
        public Rect rect = new Rect(0f, 0f, 32f, 32f);
    }
}
