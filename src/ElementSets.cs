/*
 * Fills one row of a sets list. Init turns a numeric language id into a localization key and shows
 * its text, copies the title and question count into their labels, and picks the checkbox sprite
 * from the checked flag. It also connects the set and delete buttons to the caller's actions,
 * keeps the id and line object on the component, and colours the delete button according to the
 * id.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
public class ElementSets : MonoBehaviour
{
    [HideInInspector]
    public int idSets;
    public Sprite[] sprChecked;
    public Text titleSets;
    public Text questionSets;
    public Text language;
    public Button btnSet;
    public Button btnDelete;
    public GameObject lineObj;
    public Color[] colorDelete = new Color[2];

    /// <summary>
    /// Language ids 1 to 4 each select their own key. Any other id, including 0 or a negative
    /// value, falls to lang_ru, so the lang_en starting value is always overwritten by the switch.
    /// </summary>
    public void Init(int id, string title, string numberQuestion, int idLang, bool isChecked, GameObject localLineObject, UnityAction callButtonSet, UnityAction callButtonDel)
    {
        string _lang = "lang_en";
        switch (idLang) {
            case 1:
                _lang = "lang_en";
                break;
            case 2:
                _lang = "lang_de";
                break;
            case 3:
                _lang = "lang_se";
                break;
            case 4:
                _lang = "lang_by";
                break;
            default:
                _lang = "lang_ru";
                break;
        }
            
        language.text = Locale.GetLocalized(_lang);

        // Convert.ToInt32 gives 0 for false and 1 for true, so sprChecked needs at least two
        // entries: index 0 for an unchecked set and index 1 for a checked one.
        btnSet.image.sprite = sprChecked[ Convert.ToInt32(isChecked) ];
        idSets = id;
        titleSets.text = title;
        questionSets.text = numberQuestion;
        btnSet.onClick.AddListener(callButtonSet);
        btnDelete.onClick.AddListener(callButtonDel);
        lineObj = localLineObject;

        // ColorBlock is a struct, so this is a copy. The changes below only reach the button when
        // the copy is assigned back to btnDelete.colors at the end.
        ColorBlock cb = btnDelete.colors;
        // Example: id 2147480000 or above disables the delete button and paints it with
        // colorDelete[1], while id 5 keeps it enabled with colorDelete[0]. Normal and highlighted
        // colours are both set so hovering shows the same colour.
        if (id >= 2147480000) {
            btnDelete.enabled = false;
            cb.normalColor = colorDelete[1];
            cb.highlightedColor = colorDelete[1];
        } else {
            btnDelete.enabled = true;
            cb.highlightedColor = colorDelete[0];
            cb.normalColor = colorDelete[0];
        }

        btnDelete.colors = cb;
    }
}
