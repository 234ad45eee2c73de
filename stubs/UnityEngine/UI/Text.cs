// Stand-in for the Unity engine: UnityEngine.UI.Text, measured with a fixed size per character.
using System.Linq;

namespace UnityEngine.UI
{
    public class Text : Graphic
    {
        public string text { get; set; } = "";
        const int FontSize = 14;

        /// <summary>Half the font size per character of the longest line.</summary>
        public float preferredWidth
        {
            get { return text.Split('\n').Max(line => line.Length) * FontSize * 0.5f; }
        }

        /// <summary>1.2 times the font size per line.</summary>
        public float preferredHeight
        {
            get { return text.Split('\n').Length * FontSize * 1.2f; }
        }
    }
}
