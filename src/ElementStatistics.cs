/*
 * Fills one row of the player statistics list. Init writes the row number and the preformatted
 * name, game, question and answer texts into their labels, stores the player id and line object,
 * and hooks the details button to the caller's action.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class ElementStatistics : MonoBehaviour
{
    [HideInInspector]
    public int idPlayer;

    public Text numberElement;
    public Text namePlayer;
    public Text numberOfGame;
    public Text numberOfQuestion;
    public Text correctAnswer;
    public Button btnDetails;

    public GameObject lineObj;


    public void Init(
        int idPlayerVal, 
        int numberVal, 
        string namePlayerVal, 
        string numberOfGameVal, 
        string numberOfQuestionVal, 
        string correctAnswerVal, 
        GameObject localLineObject, 
        UnityAction callButtonDetails
    )
    {
        // Only the row number arrives as an int; every other count is shown exactly as the caller
        // formatted it.
        numberElement.text = numberVal.ToString();
        namePlayer.text = namePlayerVal;
        numberOfGame.text = numberOfGameVal;
        numberOfQuestion.text = numberOfQuestionVal;
        correctAnswer.text = correctAnswerVal;

        btnDetails.onClick.AddListener(callButtonDetails);
        idPlayer = idPlayerVal;
        lineObj = localLineObject;
    }
}
