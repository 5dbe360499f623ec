// Part of the stand-in for Unity's engine: UnityEngine.UI layout components (values are kept; no layout is done).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class LayoutElement : UIBehaviour
    {
        public virtual float preferredHeight { get; set; } = -1f;
    }

    public class HorizontalLayoutGroup : UIBehaviour
    {
        public float spacing { get; set; }
    }
}
