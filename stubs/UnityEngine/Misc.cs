// Stand-in for small UnityEngine types (see README): SendMessageOptions, and UnityEngine.Events' UnityAction.
namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();
}
