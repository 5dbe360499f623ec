/*
 * Builds and refreshes the grid of sticker cells shown for a player's backpack. Awake clones the
 * SingleBonusUI template into bonusesPanel once and then hides the panel. PrepareBackSack redraws
 * the cells for a given player and takes a BackSackState that decides which cell gets a highlight.
 * Cells are looked up by position in innerStickers, so the build order in InitBackSack fixes which
 * cell stands for which BonusType.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class BackPackUI : MonoBehaviour {

    public SingleBonusUI singleBonus;
    public UIManager uiManager;

    public Transform bonusesPanel;

    public List<SingleBonusUI> innerStickers = new List<SingleBonusUI>();

    void Awake() {
        uiManager = FindObjectOfType<UIManager>();
        InitBackSack();
    }

    public void InitBackSack() {
        if (StateManager.instance.isSecondLine) {
            // Second-line mode builds 30 identical Nut cells; how many are visible is decided
            // later by the sticker count, not by type.
            for (int i = 0; i < 30; i++) {
                GameObject go = Instantiate(singleBonus.gameObject);
                SingleBonusUI sbu = go.GetComponent<SingleBonusUI>();
                innerStickers.Add(sbu);
                sbu.transform.SetParent(bonusesPanel, false);
                sbu.backPack = this;
                sbu.Init(WayPoint.BonusType.Nut);
                sbu.HideDescription();
            }
        } else {
            // One cell per BonusType value 0 to 12, so the cell index equals (int)type; cells 10
            // to 12 exist but start hidden.
            for (int i = 0; i < 13; i++) {
                GameObject go = Instantiate(singleBonus.gameObject);
                SingleBonusUI sbu = go.GetComponent<SingleBonusUI>();
                innerStickers.Add(sbu);
                sbu.transform.SetParent(bonusesPanel, false);
                sbu.backPack = this;
                sbu.Init((WayPoint.BonusType)i);
                sbu.HideDescription();
                if (i >= 10) sbu.gameObject.SetActive(false);
            }
        }
        gameObject.SetActive(false);
    }

    public void PrepareBackSack(Player _player, BackSackState _state) {
        foreach (SingleBonusUI sbu in innerStickers) {
            // Every cell starts dimmed to 20% alpha with no description or circles; only owned
            // stickers are brightened below.
            sbu.bonusImage.color = new Color(1f, 1f, 1f, 0.2f);
            sbu.HideDescription();
            sbu.circleGreen.gameObject.SetActive(false);
            sbu.circleRed.gameObject.SetActive(false);
        }

        int[] numbers = new int[13];
        if (StateManager.instance.isSecondLine) {
            foreach (SingleBonusUI sbu in innerStickers) {
                sbu.bonusImage.color = Color.white;
                sbu.HideDescription();
                sbu.circleGreen.gameObject.SetActive(false);
                sbu.circleRed.gameObject.SetActive(false);
                sbu.indexImage.SetActive(false);
                sbu.gameObject.SetActive(false);
            }

            // Shows the first N cells for N nuts; the others stay hidden by the loop above.
            for (int i = 0; i < _player.backpack.stickers.Count; i++) {
                innerStickers[i].gameObject.SetActive(true);
            }
            // A negative spacing makes the shown nut cells overlap; with no nuts the spacing is
            // left as it was.
            if (_player.backpack.stickers.Count != 0)
                bonusesPanel.GetComponent<HorizontalLayoutGroup>().spacing = -36f;
            
        } else {
            // Counts duplicates per type: stickers [2, 2, 5] brighten cells 2 and 5 and leave
            // numbers[2] = 2 and numbers[5] = 1, which the last loop shows as count badges.
            foreach (WayPoint.BonusType _sticker in _player.backpack.stickers) {
                int curId = (int)_sticker;
                innerStickers[curId].bonusImage.sprite = uiManager.bonusSprites[curId];
                innerStickers[curId].bonusImage.color = Color.white;
                numbers[curId]++;
            }

            switch (_state) {
                case BackSackState.New:
                    // New describes the sticker at the end of the list, the most recently added
                    // one, so the list must not be empty here.
                    innerStickers[(int)_player.backpack.stickers[_player.backpack.stickers.Count - 1]].ShowDescription();
                break;
                case BackSackState.HaveBonus:
                    // The highlighted cell is the one GameManager's current player needs at their
                    // waypoint, not one read from _player; green or red follows the state passed
                    // in.
                    innerStickers[(int)GameManager.instance.currentPlayer.waypoint.bonusNeeded].circleGreen.gameObject.SetActive(true);
                break;
                case BackSackState.HaveNoBonus:
                    innerStickers[(int)GameManager.instance.currentPlayer.waypoint.bonusNeeded].circleRed.gameObject.SetActive(true);
                break;
                case BackSackState.Loose:
                break;
            }

            for (int i = 0; i < numbers.Length; i++) {
                if (numbers[i] > 0)
                { 
                    innerStickers[i].indexImage.SetActive(true);
                    innerStickers[i].indexNumber.text = numbers[i].ToString(); 
                }
                else
                    innerStickers[i].indexImage.SetActive(false);
            }
        }
    }


    void Update() {
    
    }

    /// <summary>
    /// New shows a description, HaveBonus and HaveNoBonus mark the required sticker green or red,
    /// and the other states add nothing. Completed and UpdateInProgress (UIManager.ShowUseBonus)
    /// are HaveBonus and HaveNoBonus under the names the bonus cell uses.
    /// </summary>
    public enum BackSackState { None, New, Loose, HaveBonus, HaveNoBonus, Completed = HaveBonus, UpdateInProgress = HaveNoBonus, ThreeCard, FourCard }

}
