/*
 * Switches every label of a menu button between bold and normal text together.
 */
using UnityEngine;
using UnityEngine.UI;

public class TopPanelParentMenu : MonoBehaviour {

	public Text[] uiTextButton;

	public void SetTextBold(bool isBold) {
		foreach (Text text in uiTextButton) {
			text.fontStyle = isBold ? FontStyle.Bold : FontStyle.Normal;
		}
	}

}
