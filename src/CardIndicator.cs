/*
 * Grows a sprite in the middle of the screen, then flies it toward the UI spot for the card type
 * the player landed on, with a matching sound. Awake records screen positions for the chance,
 * bonus and cat targets and then deactivates the object. PlayForward picks the target and sound,
 * reactivates the object and starts PlayIndicatorForward, which animates it and deactivates it
 * again. Targets are kept as anchors in the 0 to 1 range.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CardIndicator : MonoBehaviour
{
    public Image spriteIndicator;
    /// <summary>
    /// Screen centre as an anchor. Every animation starts here, and it is the target for waypoint
    /// types with no case in PlayForward.
    /// </summary>
    Vector2 initPos;
    public GameObject questionTransform;
    public GameObject chanceTransform;
    public GameObject bonusTransform;
    public GameObject photoTransform;
    public GameObject catTransform;

    Vector2 questionPos;
    Vector2 chancePos;
    Vector2 bonusPos;
    Vector2 photoPos;
    Vector2 catPos;

    /// <summary>
    /// Target anchor chosen by the latest PlayForward call.
    /// </summary>
    Vector2 anchor;

    public Camera uiCamera;

    void Awake()
    {
        initPos = new Vector2(0.5f, 0.5f);
        spriteIndicator.color = Color.clear;

        // These three positions are read only once, here, so moving those objects later does not
        // change the target. Question and photo targets are instead read on each call through
        // uiCamera.
        chancePos = RectTransformUtility.WorldToScreenPoint(null, chanceTransform.transform.position);
        bonusPos = RectTransformUtility.WorldToScreenPoint(null, bonusTransform.transform.position);
        catPos = RectTransformUtility.WorldToScreenPoint(null, catTransform.transform.position);

        // Hidden until PlayForward shows it; this runs after the positions above are read.
        gameObject.SetActive(false);
    }

    public IEnumerator PlayIndicatorForward(Vector2 pos)
    {
        GameManager.instance.uiManager.ClosePanels();
        RectTransform rectT = GetComponent<RectTransform>();
        // First phase: _t grows at twice real speed, taking about 0.5 seconds. The scale goes from
        // 0 to 2, and because the colour step is doubled and Color.Lerp clamps, the sprite is
        // fully opaque by _t = 0.5.
        float _t = 0;
        while (_t < 1)
        {


            _t += Time.deltaTime * 2;
            transform.localScale = Vector3.Lerp(Vector3.zero, Vector3.one * 2, _t);
            spriteIndicator.color = Color.Lerp(Color.clear, Color.white, _t *2);

            yield return null;
        }

        yield return new WaitForSeconds(0.1f);

        _t = 0;

        while (_t < 1)
        {


            // Second phase runs at triple speed, about 0.33 seconds. It shrinks the sprite back to
            // 0 while sliding the anchor from the centre to pos. The 0.3 offset keeps the sprite
            // white until _t passes 0.3, because Color.Lerp clamps below 0.
            _t += Time.deltaTime * 3;
            transform.localScale = Vector3.Lerp(Vector3.one * 2, Vector3.zero, _t);
            spriteIndicator.color = Color.Lerp(Color.white, Color.clear, _t-0.3f);

            Vector2 a = Vector2.Lerp(initPos, pos, _t);
            rectT.anchorMin = rectT.anchorMax = a;
            // Zeroing anchoredPosition keeps the rect exactly on the moving anchor.
            rectT.anchoredPosition = Vector2.zero;
            yield return null;
        }

        // The next PlayForward reactivates the object.
        gameObject.SetActive(false);
    }

    public void PlayForward(WayPoint.WayPointType _wp)
    {
        // Falls back to the centre, so unmatched types only grow and shrink in place.
        anchor = initPos;
        switch (_wp)
        {

            case WayPoint.WayPointType.Chance:
                // Dividing a screen pixel position by the screen size gives a 0 to 1 anchor; for
                // example, x = 960 on a 1920 pixel wide screen gives 0.5.
                anchor = new Vector2(chancePos.x / Screen.width, chancePos.y / Screen.height);
                // The three present types and none play the present sound; every other chance type
                // plays circleUp.
                if (GameManager.instance.currentPlayer.waypoint.chance == WayPoint.ChanceType.Present1Nuts || GameManager.instance.currentPlayer.waypoint.chance == WayPoint.ChanceType.Present2Nuts || GameManager.instance.currentPlayer.waypoint.chance == WayPoint.ChanceType.Present3Nuts || GameManager.instance.currentPlayer.waypoint.chance == WayPoint.ChanceType.none)
                {
                    AudioManager.instance.PlayOnce(AudioManager.instance.present);
                }
                else
                {
                    AudioManager.instance.PlayOnce(AudioManager.instance.circleUp);
                }
                break;
            case WayPoint.WayPointType.Bonus:
                // No bonus plays arrowCard. The nut bonuses play choice or no_bonus depending on
                // stickers. Any other bonus type plays circleUp.
                if (GameManager.instance.currentPlayer.waypoint.bonusNeeded == WayPoint.BonusType.none)
                {
                    AudioManager.instance.PlayOnce(AudioManager.instance.arrowCard);
                }
                else if (GameManager.instance.currentPlayer.waypoint.bonusNeeded == WayPoint.BonusType.Nut || GameManager.instance.currentPlayer.waypoint.bonusNeeded == WayPoint.BonusType.Nuts2 || GameManager.instance.currentPlayer.waypoint.bonusNeeded == WayPoint.BonusType.Nuts3)
                {
                    // stickersNeeded is the number of stickers required: Nut 1, Nuts2 2, Nuts3 3. Enough
                    // stickers plays choice, fewer plays no_bonus.
                    int stickersNeeded = 0;
                    switch (GameManager.instance.currentPlayer.waypoint.bonusNeeded)
                    {
                        case WayPoint.BonusType.Nut:
                            stickersNeeded = 1;
                            break;
                        case WayPoint.BonusType.Nuts2:
                            stickersNeeded = 2;
                            break;
                        case WayPoint.BonusType.Nuts3:
                            stickersNeeded = 3;
                            break;
                    }
                    if (GameManager.instance.currentPlayer.backpack.stickers.Count >= stickersNeeded)
                    {
                        AudioManager.instance.PlayOnce(AudioManager.instance.choice);
                    }
                    else
                    {
                        AudioManager.instance.PlayOnce(AudioManager.instance.no_bonus);
                    }
                }
                else
                {
                    AudioManager.instance.PlayOnce(AudioManager.instance.circleUp);
                }

                anchor = new Vector2(bonusPos.x / Screen.width, bonusPos.y / Screen.height);
                break;
            case WayPoint.WayPointType.CatInTheSack:
                AudioManager.instance.PlayOnce(AudioManager.instance.catCard);
                anchor = new Vector2(catPos.x / Screen.width, catPos.y / Screen.height);
                break;
            case WayPoint.WayPointType.Photo:

                AudioManager.instance.PlayOnce(AudioManager.instance.zoom);

                // Viewport coordinates are already 0 to 1, so no division is needed; z is dropped
                // on assignment to the Vector2.
                anchor = uiCamera.WorldToViewportPoint(photoTransform.transform.position);
                break;
            case WayPoint.WayPointType.QuestionCard:
                AudioManager.instance.PlayOnce(AudioManager.instance.dialogues_2);

                anchor = uiCamera.WorldToViewportPoint(questionTransform.transform.position);
                break;

        }
        // Reset to the centre before reactivating, so the new animation does not start from the
        // previous target.
        RectTransform rectT = GetComponent<RectTransform>();
        rectT.anchorMin = rectT.anchorMax = initPos;
        rectT.anchoredPosition = Vector2.zero;
        // Must come before StartCoroutine, since Unity cannot start a coroutine on an inactive
        // object.
        gameObject.SetActive(true);
        spriteIndicator.color = Color.clear;
        StartCoroutine(PlayIndicatorForward(anchor));
    }
}
