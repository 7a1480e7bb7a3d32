// Stand-in for Febucci Text Animator (TAnimCore, TextAnimator_TMP): the text shows at once, unanimated.
using UnityEngine;

namespace Febucci.UI.Core
{
    public abstract class TAnimCore : MonoBehaviour
    {
        public void Animate(float deltaTime) { }
    }
}

namespace Febucci.UI
{
    public class TextAnimator_TMP : Core.TAnimCore { }
}

namespace Febucci.TextAnimatorForUnity { internal static class Namespace { } }

namespace Febucci.UI.Core.Parsing { internal static class Namespace { } }
