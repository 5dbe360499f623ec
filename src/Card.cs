using System.Collections.Generic;

/// <summary>
/// Question card data; the answer lists start empty so callers can add to them without a null
/// check.
/// </summary>
public class Card
{
    /// <summary>
    /// Различные типы карт для разных выпавших конфетных цветов
    /// </summary>
    public enum CardType
    {
        SuperEasy,
        Easy,
        Medium,
        Hard,
        Bonus,
    }

    //идентификатор карты в базе данных
    public int card_id;
    //индентификатор вопроса
    public int idQuestion;
    //текст изображения к вопросу (если таковое имется)
    public string cardImageUrl;
    //ответ
    public int correctAnswer;
    //Текст вопроса
    public string cardText;
    //тип карты
    public CardType cardtype;
    //массив ответов
    public List<string> answerTextList = new List<string>();
    //массив картинок к ответам
    public List<string> answerImageUrlList = new List<string>();




    public Card(CardType _cardtype, string _cardimageUrl, int _correctanswer, string _cardtext, List<string> answerList)
    {
        cardtype = _cardtype;
        cardImageUrl = _cardimageUrl;
        correctAnswer = _correctanswer;
        cardText = _cardtext;
        answerTextList = answerList;
    }

    /// <summary>
    /// Sets only the type; ids stay 0 and the text fields stay null.
    /// </summary>
    public Card(CardType _cardtype)
    {
        cardtype = _cardtype;
    }



}
