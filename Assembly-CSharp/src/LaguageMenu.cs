/*
 * Builds a language picker at startup by cloning a child named "_tmp" once per supported language
 * and stacking the clones downward by the template's height. Each clone's click sets the global
 * localizer language.
 */
using UnityEngine;
using UnityEngine.UI;

public class LaguageMenu : MonoBehaviour {

    private LocalizeSource source;

    void Start () {
        source = LocalizeSource.Instance;
        BuildMenu();
    }

    void BuildMenu()
    {
        var supportedLanguages = source.supportedLanguages();
        GameObject template = null;

        foreach (Transform t in transform)
        {
            if (t.gameObject.name == "_tmp")
            {
                template = t.gameObject;
                break;
            }
        }
        // Throws if no child is named "_tmp", since template stays null.
        var rect = template.GetComponent<RectTransform>().rect;
        float h = rect.height;
        var pos = template.GetComponent<RectTransform>().anchoredPosition;

        foreach (var l in supportedLanguages)
        {
            var it = Instantiate(template);
            it.name = l.ToString();
            // Position and scale are set after parenting, so the clone ends at the template's
            // anchored spot with unit scale.
            it.transform.SetParent(transform);
            it.GetComponent<Text>().text = l.ToString();
            it.GetComponent<RectTransform>().anchoredPosition = pos;
            it.GetComponent<RectTransform>().localScale = Vector3.one;


            // Set on-click event
            var button = it.GetComponent<Button>();
            // A per-iteration copy, so each listener captures its own language.
            var lang = l;
            button.onClick.AddListener(delegate { OnSelectLanguage(lang); });


            // Example: with the template at y = 0 and a height of 40, the clones sit at 0, -40,
            // -80 and so on.
            pos.y = pos.y - h;
        }

        // The template is hidden only after cloning, so the clones, copied while it was active,
        // stay visible.
        template.SetActive(false);
    }

    public void OnSelectLanguage(SystemLanguage lang)
    {
        Debug.Log("Choose " + lang);
        Localizer.Language = lang;
    }
}
