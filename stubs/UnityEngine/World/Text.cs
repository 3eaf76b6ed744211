// Stand-in for UnityEngine.UI's Text (see README): a UI component that keeps its text; nothing is drawn.
namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text;
    }
}
