// Stands in for UnityStandardAssets.ImageEffects.Blur (Unity's Standard Assets image effect): the
// camera's blur, which nothing draws here; the scripts switch it and set its spread.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
    public class Blur : MonoBehaviour
    {
        public float blurSpread = 0.6f;
    }
}
