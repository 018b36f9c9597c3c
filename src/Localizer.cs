/*
 * Replaces a UI Text's content with the localized string whose id is this GameObject's name,
 * keeping the existing text when the lookup is empty.
 */
using UnityEngine;
using UnityEngine.UI;

public class Localizer : MonoBehaviour
{
    public LanguageManager languageManager;

    void Start ()
    {
        Text thisText = GetComponent<Text>();
        if (thisText != null)
        {
            string desiredText = languageManager.getElementText(name);
            if(desiredText != string.Empty)
            {
                thisText.text = desiredText;
            }
        }
    }
}
