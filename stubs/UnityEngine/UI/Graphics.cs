// Part of the stand-in for Unity's engine: UnityEngine.UI graphics (Graphic, Text, Image, RawImage); values are kept, nothing is drawn.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        public virtual Color color { get; set; } = Color.white;
    }

    public abstract class MaskableGraphic : Graphic { }

    public class Text : MaskableGraphic
    {
        readonly TextGenerator generator = new TextGenerator();
        string m_Text = "";
        public virtual string text { get { return m_Text; } set { m_Text = value ?? ""; } }
        public FontStyle fontStyle { get; set; }
        public int resizeTextMaxSize { get; set; } = 40;
        public TextGenerator cachedTextGenerator { get { generator.bestFit = resizeTextMaxSize; return generator; } }
    }

    public class Image : MaskableGraphic
    {
        public Sprite sprite { get; set; }
    }

    public class RawImage : MaskableGraphic
    {
        public Texture texture { get; set; }
    }
}
