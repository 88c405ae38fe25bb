// Stand-in for the Unity engine (UnityEngine.UI): Graphic, MaskableGraphic and the drawn UI parts Text,
// Image and RawImage. Nothing is drawn; they hold their text, colour, sprite or texture.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        public Color color { get; set; } = new Color(1f, 1f, 1f, 1f);
    }

    public abstract class MaskableGraphic : Graphic
    {
    }

    public class Text : MaskableGraphic
    {
        private string textValue = "";

        // Null reads back as the empty string, as in the engine.
        public virtual string text
        {
            get { return textValue; }
            set { textValue = value ?? ""; }
        }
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
