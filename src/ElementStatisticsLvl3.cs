/*
 * Shows the detail view of one answered question: the question, one correct option and two
 * incorrect options, each with text and an optional picture. Init writes the four texts and loads
 * each named picture from the PhotoQuestions resources folder when the name is not blank. It then
 * activates at most one marker image, picked by the three flags, to show which option was chosen.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class ElementStatisticsLvl3 : MonoBehaviour {
    public Text questionText;
    public Text correctText;
    public Text inCorrectOneText;
    public Text inCorrectTwoText;
    
    public RawImage questPhotoImg;
    public RawImage correctPhotoImg;
    public RawImage inCorrectOnePhotoImg;
    public RawImage inCorrectTwoPhotoImg;

    public Image correctAnswer;
    public Image inCorrectOneAnswer;
    public Image inCorrectTwoAnswer;

    public void Init(
        string quest,
        string correct,
        string inCorrectOne,
        string inCorrectTwo,

        string questPhoto,
        string correctPhoto,
        string inCorrectPhoto,
        string inCorrectPhotoTwo,

        bool isCorrect,
        bool isInCorrect,
        bool isInCorrectTwo
    )
    {
        questionText.text = quest;
        correctText.text = correct;
        inCorrectOneText.text = inCorrectOne;
        inCorrectTwoText.text = inCorrectTwo;

        // Trim is called on all four picture names here and again below, so none of them may be
        // null.
        Debug.Log("quest::" + 
            questPhoto.Trim() 
            + "::" 
            + correctPhoto.Trim()
            + "::" 
            + inCorrectPhoto.Trim()
            + "::" 
            + inCorrectPhotoTwo.Trim()
        );
        // A blank or whitespace-only name leaves that image's current texture untouched. The
        // untrimmed name goes into the path, so any surrounding spaces become part of the resource
        // name, and if no resource matches, Resources.Load returns null and the image loses its
        // texture.
        if (questPhoto.Trim().Length > 0) {
            
            questPhotoImg.texture = Resources.Load<Texture2D>(
                "PhotoQuestions/" + questPhoto
            );
        }
        if (correctPhoto.Trim().Length > 0) {
            correctPhotoImg.texture = Resources.Load<Texture2D>(
                "PhotoQuestions/" + correctPhoto
            );
        }
        if (inCorrectPhoto.Trim().Length > 0) {
            inCorrectOnePhotoImg.texture = Resources.Load<Texture2D>(
                "PhotoQuestions/" + inCorrectPhoto
            );
        }
        if (inCorrectPhotoTwo.Trim().Length > 0) {
            inCorrectTwoPhotoImg.texture = Resources.Load<Texture2D>(
                "PhotoQuestions/" + inCorrectPhotoTwo
            );
        }

        // The flags are tested in order and only the first true one shows its marker: with
        // isCorrect and isInCorrect both true, only correctAnswer appears. With all three false,
        // nothing is activated, and markers that are already active stay active.
        if (isCorrect) {
            correctAnswer.gameObject.SetActive(true);
        } else if (isInCorrect) {
            inCorrectOneAnswer.gameObject.SetActive(true);
        } else if (isInCorrectTwo) {
            inCorrectTwoAnswer.gameObject.SetActive(true);
        }
    }
}
