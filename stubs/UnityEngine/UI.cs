// Stand-in for the Unity engine's UI text and its empty AI namespace.
namespace UnityEngine.AI { }

namespace UnityEngine.UI
{
    public class Text : MonoBehaviour { public string text; }
}
