using System.Collections;
using UnityEngine;

/// <summary>
/// A short pulse of the object's scale, played on the album and backpack buttons when their count
/// changes.
/// </summary>
public class ScaleAnimation : MonoBehaviour
{
    private const float duration = 0.4f;
    private const float growth = 0.3f;

    private Vector3 initScale;

    void Awake()
    {
        initScale = transform.localScale;
    }

    public void Play()
    {
        // A hidden button has nothing to show, and a coroutine cannot start on it.
        if (!gameObject.activeInHierarchy)
        {
            return;
        }
        // A pulse still running is cut short; the next one starts from the resting scale.
        StopAllCoroutines();
        StartCoroutine(Pulse());
    }

    IEnumerator Pulse()
    {
        float t = 0f;
        while (t < 1f)
        {
            t += Time.deltaTime / duration;
            // Grows to (1 + growth) times its size at the middle of the pulse and back to 1.
            transform.localScale = initScale * (1f + growth * Mathf.Sin(Mathf.Clamp01(t) * Mathf.PI));
            yield return null;
        }
        transform.localScale = initScale;
    }
}
