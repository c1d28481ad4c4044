// Stand-in for Unity UI's Text: holds the text it shows.
namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text { get; set; } = "";
    }
}
