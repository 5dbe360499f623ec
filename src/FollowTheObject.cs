/*
 * Keeps a UI element over a world object by copying the object's screen position onto the
 * element's anchoredPosition after each frame's movement.
 */
using UnityEngine;

public class FollowTheObject : MonoBehaviour
{
    public Transform objectToFollow;
    RectTransform rectTransform;

    void Awake()
    {
        rectTransform = GetComponent<RectTransform>();
    }

    void LateUpdate()
    {
        Vector3 worldPos = Camera.main.WorldToScreenPoint(objectToFollow.position);
        rectTransform.anchoredPosition = worldPos;
    }
}
