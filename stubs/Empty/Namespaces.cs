// Stand-ins for namespaces the project only imports (Vectrosity, MasterAudio, TrueShadow, UIModule and
// Unity's UIElements, PlayerLoop, Playables, Scripting, Assertions): one internal placeholder each, so `using` compiles.
namespace Vectrosity { internal static class Namespace { } }
namespace DarkTonic.MasterAudio { internal static class Namespace { } }
namespace LeTai.TrueShadow { internal static class Namespace { } }
namespace UIModule { internal static class Namespace { } }
namespace UnityEngine.UIElements { internal static class Namespace { } }
namespace UnityEngine.PlayerLoop { internal static class Namespace { } }
namespace UnityEngine.Playables { internal static class Namespace { } }
namespace UnityEngine.Scripting { internal static class Namespace { } }
namespace UnityEngine.Assertions { internal static class Namespace { } }
