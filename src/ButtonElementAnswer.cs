/*
 * Sends this button's configured answer type to GameManager.PlayerAnswerQuestion on each click.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class ButtonElementAnswer : MonoBehaviour
{
	public Enums.TypeAnswer typeAnswer;

	private Button curButton;

	private ScaleAnimation scAnim;

	private UnityAction answerAction;

	private void Awake()
	{
		this.curButton = base.GetComponent<Button>();
		// Kept in a field so Destroy can remove the same delegate it added.
		this.answerAction = delegate()
		{
			GameManager.instance.PlayerAnswerQuestion(this.typeAnswer);
		};
		this.curButton.onClick.AddListener(this.answerAction);
	}

	private void Destroy()
	{
		this.curButton.onClick.RemoveListener(this.answerAction);
	}
}
