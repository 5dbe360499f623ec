// Part of the stand-in for Unity's engine: Canvas, CanvasGroup, RectTransformUtility, FontStyle, TextGenerator (no layout is done).
namespace UnityEngine
{
    public sealed class Canvas : Behaviour
    {
        public static void ForceUpdateCanvases() { }
    }

    public sealed class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;
        public bool interactable { get; set; } = true;
        public bool blocksRaycasts { get; set; } = true;
    }

    public sealed class RectTransformUtility
    {
        public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint)
        {
            return cam == null ? new Vector2(worldPoint.x, worldPoint.y) : (Vector2)cam.WorldToScreenPoint(worldPoint);
        }
    }

    public enum FontStyle { Normal = 0, Bold = 1, Italic = 2, BoldAndItalic = 3 }

    // There is no text layout: best fit always reaches the largest size allowed.
    public sealed class TextGenerator
    {
        internal int bestFit;
        public int fontSizeUsedForBestFit { get { return bestFit; } }
    }
}
