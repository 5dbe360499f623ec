/*
 * Shows the "cat in the sack" choice card, where each button hides a penalty or reward. PrepareCat
 * labels the buttons with localized outcome texts, covers them with cat images and starts
 * RevealQuestion. RevealQuestion blurs the camera, fades the card in and lets a bot choose.
 * ShowCat flips the chosen button to reveal its text and plays a sound based on GameManager's cats
 * entry for that index.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class CatUI : MonoBehaviour
{
    public Button[] catButton;
    public Text[] catButtonText;
    public Image[] catImage;

    public Text catTopText;

    public Button closeButton;



    void Start()
    {
        gameObject.SetActive(false);
    }


    /// <summary>
    /// cats must have at least as many entries as catButtonText. Each label key is built from the
    /// enum's numeric value plus one, e.g. a value of 0 gives the key "Cat in sack penalty 1".
    /// </summary>
    public void PrepareCat(WayPoint.CatInTheSackType[] cats)
    {
        for (int i = 0; i < catButtonText.Length; i++)
        {
            catButtonText[i].text = Locale.GetLocalizedDialog("Cat in sack penalty " + ((int)cats[i] + 1));
        }

        closeButton.gameObject.SetActive(false);
        GetComponent<CanvasGroup>().alpha = 0;
        gameObject.SetActive(true);

        // Texts are hidden and cat images shown, so every outcome stays covered until it is
        // chosen.
        foreach (var item in catButtonText)
        {
            item.gameObject.SetActive(false);
        }
        foreach (var item in catImage)
        {
            item.gameObject.SetActive(true);
        }

        StartCoroutine(PrepareFonts());
        StartCoroutine(RevealQuestion());

    }

    IEnumerator PrepareFonts()
    {
        yield return null;
    }

    public IEnumerator RevealQuestion()
    {
        yield return null;
        Camera.main.GetComponent<UnityStandardAssets.ImageEffects.Blur>().enabled = true;
        Camera.main.GetComponent<UnityStandardAssets.ImageEffects.Blur>().blurSpread = 1.0f;
        GameManager.instance.uiManager.cardIndicator.spriteIndicator.sprite = GameManager.instance.field.pl.placeCards.waypointSprite[(int)WayPoint.WayPointType.CatInTheSack];
        GameManager.instance.uiManager.cardIndicator.PlayForward(GameManager.instance.currentPlayer.waypoint.waypointtype);
        yield return new WaitForSeconds(0.5f);
        // After a 0.5 s delay, the fade-in takes about 0.2 s. The buttons are enabled only once it
        // is complete.
        float t = 0;
        while (t < 1)
        {
            t += Time.deltaTime * 5;
            GetComponent<CanvasGroup>().alpha = Mathf.Lerp(0, 1, t);
            yield return null;
        }
        var buttons = GetComponentsInChildren<Button>();
        foreach (var button in buttons)
        {
            button.enabled = true;
        }

        if (!GameManager.instance.currentPlayer.ishuman)
        {
            yield return new WaitForSeconds(1.5f);
            GameManager.instance.botManager.ChooseTheCat();
        }
    }

    public void ShowCatReaction(int _id)
    {
        StartCoroutine(ShowCat(_id));
    }

    /// <summary>
    /// Input is blocked for the whole flip. The image is hidden at once and the text appears after
    /// 0.1 s, midway through the first flip.
    /// </summary>
    public IEnumerator ShowCat(int _id)
    {
        EventSystem es = FindObjectOfType<EventSystem>();
        StaticMethods.BlockButtons(es, true);
        AudioManager.instance.PlayOnce(AudioManager.instance.bonus);
        yield return new WaitForSeconds(0.5f);
        AudioManager.instance.PlayOnce(AudioManager.instance.coupBoards);
        Vector3 initScale = catButton[_id].transform.localScale;
        float time = 0.0f;

        bool flipped = false;
        catImage[_id].gameObject.SetActive(false);

        while (time < 1.0f)
        {
            time += Time.deltaTime;

            if (time > 0.1f && !flipped)
            {
                flipped = true;
                catButtonText[_id].gameObject.SetActive(true);
            }

            // PingPong swings the x-scale between 0 and its original value. With an initial x of 1
            // and time scaled by 8, one full swing takes 0.25 s, so the button flips about four
            // times in the one-second loop.
            catButton[_id].transform.localScale = new Vector3(Mathf.PingPong(time * 8, initScale.x), initScale.y, initScale.z);

            yield return null;
        }
        // Restores the exact original scale, because the last PingPong frame rarely ends on it.
        catButton[_id].transform.localScale = initScale;

        // The rewarding outcomes play the gift sound; the penalty outcomes and None play the
        // wrong-answer sound.
        switch (GameManager.instance.cats[_id])
        {
            case WayPoint.CatInTheSackType.BonusMove:
            case WayPoint.CatInTheSackType.AddPhoto:
            case WayPoint.CatInTheSackType.GetBonus:
                AudioManager.instance.PlayOnce(AudioManager.instance.gift);
                break;
            case WayPoint.CatInTheSackType.SleepOneTurn:
            case WayPoint.CatInTheSackType.LooseBonus:
            case WayPoint.CatInTheSackType.None:
                AudioManager.instance.PlayOnce(AudioManager.instance.wrong_answer);
                break;
        }
        yield return new WaitForSeconds(0.5f);
        StaticMethods.BlockButtons(es, false);
        if (!GameManager.instance.currentPlayer.ishuman)
        {
            yield return new WaitForSeconds(1);
            GameManager.instance.botManager.HideTheCat();
        }
    }
}
