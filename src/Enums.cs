using UnityEngine;

//=============================================
// Перечислители
//=============================================

public class Enums : MonoBehaviour {

	public enum IsInternet{
		/// <summary>
		/// Undecided: LaunchScreen uses this until a check or reachability sets a value.
		/// </summary>
		none,		// не определено есть ли у клиента интернет
		offline,	// интернет который не доступен
		online,		// доступный интернет
		disable
	}
	
	//---------------------
	public enum IsRequest{
		/// <summary>
		/// Request state values, in order: none, then progress, then finish.
		/// </summary>
		none,		// не определено есть ли запрос на обновление
		progress,	// идет обновление
		finish		// обновление закончено
	}

	//---------------------
	public enum IsTypeRequest{
		/// <summary>
		/// Kind of request sent to the server.
		/// </summary>
		checkFileVersion,	// запрос только на версию обновлений
		checkQuestionVersion,		// запрос на весь список вопросов		
		questionFile,		// запрос только на загрузку вопроса
		normalString,
	}

	//---------------------
	public enum TypeAnswer{
		Correct,
		IncorrectOne,
		IncorrectTwo
	}
}
