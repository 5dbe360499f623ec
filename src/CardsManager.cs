/*
 * Loads every question from SqliteManager.instance on Awake, turns each column of the returned
 * table into a Card, and files it into one of four lists by difficulty. NextCard then serves cards
 * of a requested difficulty in random order without repeats. Each difficulty keeps a shuffled
 * array of ids plus a cursor, and when the cursor reaches the end the array is rebuilt and
 * reshuffled. Ids are generated as 1 to the list count, so a card is found only when its card_id
 * falls in that range.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;

public class CardsManager : MonoBehaviour
{
    /// <summary>
    /// Shuffled card ids per difficulty; null means the order is built on the next request.
    /// </summary>
    private int[] indexSuperEasy;
    private int[] indexEasy;
    private int[] indexMedium;
    private int[] indexHard;
    string[,] easyCardsInfo;
    string[,] mediumCardsInfo;
    string[,] hardCardsInfo;
    string[,] totalCardsInfo;

    /// <summary>
    /// Cursors into the matching shuffled arrays, counting cards served since the last shuffle.
    /// </summary>
    int superEasyCardNumber=0;
    int easyCardNumber=0;
    int mediumCardNumber=0;
    int hardCardNumber=0;
    public List<Card> superEasyCards=new List<Card>();
    public List<Card> easyCards = new List<Card>();
    public List<Card> mediumCards = new List<Card>();
    public List<Card> hardCards = new List<Card>();

    /// <summary>
    /// Reads column cardNumber of the table. Row 0 is the type, 1 the id, 2 the text and 3 the
    /// image url. Rows 4, 6 and 8 are the three answer texts, rows 5, 7 and 9 their images, and row
    /// 10 is idQuestion. int.Parse throws if rows 0, 1 or 10 do not hold integers.
    /// </summary>
    public Card GenerateCard(int cardNumber)
    {
        // The SuperEasy type given here is replaced by the value read from row 0.
        Card card = new Card(Card.CardType.SuperEasy);
        card.idQuestion = int.Parse(totalCardsInfo[10, cardNumber]);
        card.cardtype = (Card.CardType)int.Parse(totalCardsInfo[0, cardNumber]);
        card.card_id = int.Parse(totalCardsInfo[1, cardNumber]);
        card.cardText = totalCardsInfo[2,cardNumber];
        card.cardImageUrl = totalCardsInfo[3, cardNumber];
        card.answerTextList = new List<string> { totalCardsInfo[4, cardNumber], totalCardsInfo[6, cardNumber], totalCardsInfo[8, cardNumber] };
        card.answerImageUrlList=new List<string> { totalCardsInfo[5, cardNumber], totalCardsInfo[7, cardNumber], totalCardsInfo[9, cardNumber] };
        return card;
    }
    public Card NextCard(Player.Difficulty _difficulty)
    {
        int index = 0;
        switch (_difficulty)
        {
            case Player.Difficulty.SuperEasy:
                Debug.Log("Indexex Super Easy::" + superEasyCardNumber);
                //if the max value is used, we need to set a new array
                if (indexSuperEasy!=null && indexSuperEasy.Length == superEasyCardNumber)
                {
                    // Every id has been served, so the cursor and array are reset and a fresh
                    // shuffle follows. Example with 3 cards in order [2, 3, 1]: calls serve ids 2,
                    // 3, 1, and the fourth call lands here.
                    superEasyCardNumber = 0;//resetting index value
                    indexSuperEasy = null;
                }
                //if this is the very first time
                if (indexSuperEasy==null)
                {
                    // Ids 1 to Count, e.g. [1, 2, 3] for three cards, then shuffled in place.
                    indexSuperEasy = new int[superEasyCards.Count];
                    for (int i = 0; i < superEasyCards.Count; i++)
                    {
                        indexSuperEasy[i] = i + 1;
                    }
                    indexSuperEasy.Shuffle<int>();
                }
                Debug.Log("Indexex Super Easy::" + superEasyCardNumber);
                index = superEasyCardNumber;
                superEasyCardNumber++;
                // Find runs the lambda immediately, so it reads this call's index. It returns null
                // if no card has that id, and with an empty list every call returns null.
                return superEasyCards.Find(x => x.card_id == indexSuperEasy[index]);
            // Medium and Hard repeat the same pattern with their own array and cursor.
            case Player.Difficulty.Medium:
                //if the max value is used
                if (indexMedium != null && indexMedium.Length == mediumCardNumber)
                {
                    mediumCardNumber = 0;//resetting index value
                    indexMedium = null;
                }
                if (indexMedium == null)
                {
                    indexMedium = new int[mediumCards.Count];
                    for (int i = 0; i < mediumCards.Count; i++)
                    {
                        indexMedium[i] = i+1;
                    }
                    indexMedium.Shuffle<int>();
                }
                index = mediumCardNumber;
                mediumCardNumber++;
                return mediumCards.Find(x => x.card_id == indexMedium[index]);
            case Player.Difficulty.Hard:
                //if the max value is used
                if (indexHard != null&&indexHard.Length == hardCardNumber)
                {
                    hardCardNumber = 0;//resetting index value
                    indexHard = null;
                }
                //if this is the very first time
                if (indexHard == null)
                {
                    indexHard = new int[hardCards.Count];
                    for (int i = 0; i < hardCards.Count; i++)
                    {
                        indexHard[i] = i+1;
                    }
                    indexHard.Shuffle<int>();
                }
                index = hardCardNumber;
                hardCardNumber++;
                return hardCards.Find(x => x.card_id == indexHard[index]);
            // Easy and any difficulty not listed above share the Easy deck.
            default:
                Debug.Log("Indexex Easy::" + easyCardNumber);
                //if the max value is used
                if (indexEasy != null&&indexEasy.Length == easyCardNumber)
                {
                    easyCardNumber = 0;//resetting index value
                    indexEasy = null;
                }
                //if this is the very first time
                if (indexEasy == null)
                {
                    indexEasy = new int[easyCards.Count];
                    for (int i = 0; i < easyCards.Count; i++)
                    {
                        indexEasy[i] = i+1;
                    }
                    indexEasy.Shuffle<int>();//shuffling 
                }
                Debug.Log("Indexex Easy::" + easyCardNumber);
                index = easyCardNumber;
                easyCardNumber++;
                return easyCards.Find(x => x.card_id == indexEasy[index]);
        }
    }

    void Awake()
    {
        
        // Columns of the returned table are cards, so GetLength(1) is the card count.
        totalCardsInfo = SqliteManager.instance.GetAllQuestion();
        if (totalCardsInfo != null && totalCardsInfo.GetLength(1) > 0)
        {

            for (int i = 0; i < totalCardsInfo.GetLength(1); i++)
            {
                Card card = GenerateCard(i);
                // Rows whose idQuestion is 0 or below are skipped, and a card whose type matches
                // none of the four cases is dropped.
                if (card.idQuestion > 0)
                {
                    switch (card.cardtype)
                    {
                        case Card.CardType.SuperEasy:
                            superEasyCards.Add(card);
                            break;
                        case Card.CardType.Easy:
                            easyCards.Add(card);
                            break;
                        case Card.CardType.Medium:
                            mediumCards.Add(card);
                            break;
                        case Card.CardType.Hard:
                            hardCards.Add(card);
                            break;
                    }

                }
            }
        } 
        else
        {
            Debug.Log("Cards NULL");
        }
        
    }
}
