/*
 * Loads one XML localization file for the language chosen in SettingsScript and answers string
 * lookups from it by id. Lookups query groups under Localization. They return an empty string when
 * nothing was loaded or no node matches, which callers can treat as keeping their default.
 */
using UnityEngine;
using System.IO;
using System.Xml;

public class LanguageManager : MonoBehaviour
{

    private string language;
    private XmlDocument xmlDocument = new XmlDocument();

	// Use this for initialization
	void Start () {
        // Without a resolver, external DTDs and entities referenced by the file are not fetched.
        xmlDocument.XmlResolver = null;
        language = GetComponent<SettingsScript>().GetLanguage();

        // A built player reads the language file through Resources, where it is packed; the
        // Windows editor reads it as a file from the Resources folder under the data path.
        if (Application.platform != RuntimePlatform.WindowsEditor)
        {
            TextAsset xmlText = (TextAsset)Resources.Load(language, typeof(TextAsset));
            if (xmlText != null && xmlText.text != string.Empty)
            {
                xmlDocument.LoadXml(xmlText.text);
            }
        }
        else
        {
            string path = Application.dataPath + "/Resources/" + language + ".xml";
            if (File.Exists(path))
            {
                xmlDocument.LoadXml(File.ReadAllText(path));
            }
        }
    }

    public string getCharacterName (string _characterTag)
    {
        // InnerText is empty when no file was loaded, so the lookup returns before querying.
        if (xmlDocument.InnerText == string.Empty)
        {
            return string.Empty;
        }

        // The tag is placed between single quotes in the XPath, so it should not contain one
        // itself.
        string path = "Localization/group[@id='Characters']/string[@id='" + _characterTag + "']";
        XmlNode xmlNode = xmlDocument.SelectSingleNode(path);
        if (xmlNode != null)
        {
            return xmlNode.InnerText;
        }
        return string.Empty;
    }

    public string getElementText (string _elementName)
    {
        if (xmlDocument.InnerText == string.Empty)
        {
            return string.Empty;
        }

        string path = "Localization/group[@id='Text']/string[@id='" + _elementName + "']";
        XmlNode xmlNode = xmlDocument.SelectSingleNode(path);
        if (xmlNode != null)
        {
            return xmlNode.InnerText;
        }
        return string.Empty;
    }
}
