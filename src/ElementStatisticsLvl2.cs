/*
 * Fills one row of a per-game statistics list. Init turns numeric language and difficulty ids into
 * localization keys and shows the text Locale returns for each. It writes the remaining
 * preformatted values as they are, stores the game id and line object, and connects the details
 * button to the caller's action.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class ElementStatisticsLvl2 : MonoBehaviour
{
    [HideInInspector]
    public int idGame;

    public Text numberElement;
    public Text sets;
    public Text language;
    public Text difficult;
    public Text numberOfQuestion;
    public Text correctAnswer;
    public Button btnDetails;

    public GameObject lineObj;


    public void Init(
        int idGameVal,
        int numberVal,
        int idLang,
        int idDiff,
        string setsVal, 
        string numberOfQuestionVal, 
        string correctAnswerVal, 
        GameObject localLineObject, 
        UnityAction callButtonDetails)
    {
        string langValue;

        // Same mapping as the sets list: ids 1 to 4 select a language key, and every other value,
        // such as 0, falls back to lang_ru.
        switch (idLang) {
            case 1:
                langValue = "lang_en";
                break;
            case 2:
                langValue = "lang_de";
                break;
            case 3:
                langValue = "lang_se";
                break;
            case 4:
                langValue = "lang_by";
                break;
            default:
                langValue = "lang_ru";
                break;
        }

        string diffValue;
        // Difficulty ids 1, 2 and 3 give easy, medium and hard. Anything else, for example 0 or 7,
        // becomes supereasy.
        switch (idDiff) {
            case 1:
                diffValue = "easy";
                break;
            case 2:
                diffValue = "medium";
                break;
            case 3:
                diffValue = "hard";
                break;
            default:
                diffValue = "supereasy";
                break;
        }


        idGame = idGameVal;
        numberElement.text = numberVal.ToString();
        sets.text = setsVal;
        // The switches only choose keys; the text shown on both labels comes from
        // Locale.GetLocalized.
        language.text = Locale.GetLocalized(langValue);
        difficult.text = Locale.GetLocalized(diffValue);
        numberOfQuestion.text = numberOfQuestionVal;
        correctAnswer.text = correctAnswerVal;

        btnDetails.onClick.AddListener(callButtonDetails);
        lineObj = localLineObject;
    }
}
