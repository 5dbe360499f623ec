using UnityEngine;

/// <summary>
/// On the main camera: orders the board's standing sprites (objects tagged "FieldObject") so that
/// nearer ones are drawn over farther ones.
/// </summary>
public class ZSortSprites : MonoBehaviour
{
    /// <summary>
    /// Board view from above: a sprite lower on the board (smaller z) is nearer and drawn on top.
    /// </summary>
    public void ZSort()
    {
        foreach (SpriteRenderer sprite in FieldSprites())
        {
            sprite.sortingOrder = -Mathf.RoundToInt(sprite.transform.position.z * 10f);
        }
    }

    /// <summary>
    /// View from inside the board (binoculars, photo): the nearer a sprite is to the camera, the
    /// later it is drawn.
    /// </summary>
    public void CamSort()
    {
        foreach (SpriteRenderer sprite in FieldSprites())
        {
            sprite.sortingOrder = -Mathf.RoundToInt((sprite.transform.position - transform.position).magnitude * 10f);
        }
    }

    private SpriteRenderer[] FieldSprites()
    {
        GameObject[] fieldObjects = GameObject.FindGameObjectsWithTag("FieldObject");
        SpriteRenderer[] sprites = new SpriteRenderer[fieldObjects.Length];
        for (int i = 0; i < fieldObjects.Length; i++)
        {
            sprites[i] = fieldObjects[i].GetComponent<SpriteRenderer>();
        }
        return sprites;
    }
}
