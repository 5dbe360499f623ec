/*
 * Plays a computer-controlled turn by pressing the same UI buttons a human would, invoking each
 * button's onClick so the game reacts as it would to a real tap. The UIManager is looked up once
 * in Start, so none of the other methods can run before then. Panels a person would read are
 * closed after a short delay with Invoke, and the zoo choice is made in a coroutine after a pause.
 * BlockForBot switches two overlay objects together while the bot plays.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BotManager : MonoBehaviour
{
    private UIManager uiManager;
    public GameObject botUIBlocker;
    public GameObject botUIInGameBlocker;

    // Start is called before the first frame update
    void Start()
    {
        uiManager = FindObjectOfType<UIManager>();
    }
    public void PassTheTurn()
    {
        // Clicks the Button on the parent of the turn panel, not on the panel itself.
        uiManager.PlayerTurnPanel.transform.parent.GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
    }
    public void ThrowCube()
    {
        GameManager.instance.cubeGenerator.StopTheCubeForBot();
    }
    public void AnswerTheQuestion()
    {
        // Integer Random.Range excludes the upper bound, so it yields 1 to 99. Values 49 to 99 (51
        // of 99, about 52%) press OK, and the rest press the first cancel button.
        if (Random.Range(1,100)>48)
        {
            uiManager.card.okButton.onClick.Invoke();
        }
        else
        {
            uiManager.card.cancelButton[0].onClick.Invoke();
        }
        
    }
    public void BlockForBot(bool shouldBlock)
    {
        botUIBlocker.SetActive(shouldBlock);
        botUIInGameBlocker.SetActive(shouldBlock);
    }

    internal void HideTheQuestion()
    {
        uiManager.card.closeButton.onClick.Invoke();
    }

    internal void HideTheFact()
    {
        // Invoke finds the target method by its string name, so renaming HideFact would stop this
        // call from reaching it. The 2 second delay keeps the fact on screen before it closes. The
        // other delayed hides below work the same way.
        Invoke("HideFact", 2);
    }
    private void HideFact()
    {
        uiManager.HideFacts();
    }
    internal void HideTheChance()
    {
        Invoke("HideChance", 2);
    }
    private void HideChance()
    {
        uiManager.panelChance.GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
    }

    internal void HideTheBonus()
    {
        Invoke("HideBonus", 2);
    }
    private void HideBonus()
    {
        uiManager.bonusActionPanel.GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
    }

    internal void TakePhoto()
    {
        // Waits 1 second, then presses the shutter button of the CameraControl on the main camera.
        Invoke("DoTakePhoto", 1);
    }
    private void DoTakePhoto()
    {
        Camera.main.GetComponent<CameraControl>().clickButton.onClick.Invoke();
    }
    internal void PickZooMove()
    {
        print("leftId "+ uiManager.panelZoo.leftAnimalId+" rightid "+ uiManager.panelZoo.rightAnimalId);
        StartCoroutine(SelectZooMove());
    }
    /// <summary>
    /// Waits 1.5 seconds, then presses exactly one zoo button. If the left id is non-negative, it
    /// first picks an animal missing from the current player's album: left if absent, otherwise
    /// right if absent. After that, ids are tested in a fixed order (left -2, right -2, right -1,
    /// left -1), and left is the fallback. Example: left -1, right 5 skips the album check and
    /// presses left at the left -1 test.
    /// </summary>
    IEnumerator SelectZooMove()
    {
        yield return new WaitForSeconds(1.5f);
        bool doWeHaveThisCard=false;
        if (uiManager.panelZoo.leftAnimalId >= 0)
        {
            foreach (PhotoCard card in GameManager.instance.currentPlayer.album.photocards)
            {
                if ((int)card.imagecontent == uiManager.panelZoo.leftAnimalId)
                {
                    doWeHaveThisCard = true;
                    break;
                }
            }
            if (!doWeHaveThisCard)
            {
                uiManager.panelZoo.leftButton.onClick.Invoke();
                yield break;
            }
            
            // Reset so the search for the right-hand animal starts from false.
            doWeHaveThisCard = false;
            foreach (PhotoCard card in GameManager.instance.currentPlayer.album.photocards)
            {
                if ((int)card.imagecontent == uiManager.panelZoo.rightAnimalId)
                {
                    doWeHaveThisCard = true;
                    break;
                }
            }
            if (!doWeHaveThisCard)
            {
                uiManager.panelZoo.rightButton.onClick.Invoke();
                yield break;
            }
        }
        if (uiManager.panelZoo.leftAnimalId == -2)
        {
            uiManager.panelZoo.leftButton.onClick.Invoke();
            yield break;
        }
        if (uiManager.panelZoo.rightAnimalId == -2)
        {
            uiManager.panelZoo.rightButton.onClick.Invoke();
            yield break;
        }
        if (uiManager.panelZoo.rightAnimalId == -1)
        {
            uiManager.panelZoo.rightButton.onClick.Invoke();
            yield break;
        }
        if (uiManager.panelZoo.leftAnimalId==-1)
        {
            uiManager.panelZoo.leftButton.onClick.Invoke();
            yield break;
        }
        else
        {
            uiManager.panelZoo.leftButton.onClick.Invoke();
        }
        
    }
    internal void HidePhotoAlbum()
    {
        uiManager.ClosePanels();
    }
    internal void HideLoosePhotoAlbum()
    {
        uiManager.photoalbum.clickBlocker.gameObject.SetActive(false);
        uiManager.ActivateLoosePhoto();
        uiManager.ClosePanels();
    }
    internal void ChooseTheCat()
    {
        // Random.Range(0, 3) picks index 0, 1 or 2, so catButton needs at least three entries.
        uiManager.cat.catButton[Random.Range(0, 3)].onClick.Invoke();
    }
    internal void HideTheCat()
    {
        Invoke("HideCat", 2);
    }
    private void HideCat()
    {
        uiManager.cat.closeButton.onClick.Invoke();
    }
}
