using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The encyclopedia's info panel for one animal. Size and weight follow the chosen units.
/// </summary>
public class InsideInfoUI : MonoBehaviour
{
    public RawImage photo;
    public Text nameText;
    public Text ageText;
    public Text sizeText;
    public Text weightText;
    public Text habitatText;
    public Text foodText;
    public Text descriptionText;

    private Enciclopedia.InfoChapter chapter;

    public void Init(Enciclopedia.InfoChapter _chapter, Texture2D _texture, bool isMetric)
    {
        chapter = _chapter;
        photo.texture = _texture;
        nameText.text = chapter.name;
        ageText.text = chapter.age;
        habitatText.text = chapter.habitat;
        foodText.text = chapter.food;
        descriptionText.text = chapter.description;
        Reload(isMetric);
    }

    /// <summary>
    /// Rewrites size and weight of the chapter shown, in metric units or in inches and pounds.
    /// </summary>
    public void Reload(bool isMetric)
    {
        sizeText.text = isMetric ? chapter.size_metric : chapter.size_inch;
        weightText.text = isMetric ? chapter.weight_metric : chapter.weight_lb;
    }
}
