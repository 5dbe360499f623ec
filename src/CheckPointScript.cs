/*
 * Serializable data classes whose public string fields hold question sets, version checks and
 * counts. Sets and QuestionCustom describe a question with one correct and two incorrect answers,
 * each with a photo field. AllQuestion and AllQuestionCustom wrap those records in a single items
 * list, so a whole list can be carried as one object.
 */
using System;
using UnityEngine;

[Serializable]
public class CheckFileVersionAnswer
{
    public string file_hash;
    /// <summary>
    /// Defaults to "0", so an instance whose version is never assigned holds "0" rather than null.
    /// </summary>
    public string version = "0";
}

[Serializable]
public class SummaryCount
{
    public string COUNT_QUESTION;

    public string COUNT_SETS;
}

[Serializable]
public class CheckQuestionVersion
{
    public string title_sets;

    /// <summary>
    /// Like version, lang and active below, this starts as "0" until assigned.
    /// </summary>
    public string id_sets = "0";

    public string version = "0";

    public string lang = "0";

    public string active = "0";
}

[Serializable]
public class Sets
{
    public string N;

    public string Difficulty;

    public string Question;

    public string Photo;

    public string Correct_answer;

    public string Correct_photo;

    public string Incorrect_answer_1;

    public string Incorrect_photo_1;

    public string Incorrect_answer_2;

    public string Incorrect_photo_2;
}

[Serializable]
public class QuestionCustom
{
    public string idQuestion;

    public string idDifficulty;

    public string idSets;

    public string question;

    public string questionPhoto;

    public string answerCorrect;

    public string answerCorrectPhoto;

    public string answerIncorrect;

    public string answerIncorrectPhoto;

    public string answerIncorrectTwo;

    public string answerIncorrectTwoPhoto;

    public string active;
}

[Serializable]
public class AllQuestion
{
    /// <summary>
    /// Holds one entry per question row; it stays null until assigned.
    /// </summary>
    public System.Collections.Generic.List<Sets> items;
}

[Serializable]
public class AllQuestionCustom
{
    public System.Collections.Generic.List<QuestionCustom> items;
}
