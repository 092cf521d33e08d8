/*
 * Loads localized strings from XML. On Awake it reads the list of language Ids from languages.xml
 * into txtLines, then loads the saved language, ENG by default, into root, which GetText queries
 * by string id. Platform codes below 8 read files from the streaming assets folder; other
 * platforms load TextAssets through Resources. fcSelectLeft and fcSelectRight step languageIndex
 * within txtLines, reload that language and notify the two optional menu objects by message. ltl
 * holds the last awakened instance, so other scripts reach the strings without a reference.
 */
using UnityEngine;
using System.IO;
using System.Text;
using System.Xml;

public class ltLoad : MonoBehaviour
{
    public string languageIndexString;
    /// <summary>
    /// Assigned in Awake; callers such as playerHandInventory read ltLoad.ltl, and before any Awake
    /// it is null.
    /// </summary>
    public static ltLoad ltl;
    public string localizedStringsFile;
    private string language;
    private string grouping;
    private XmlDocument LanguagesRoot;
    private XmlDocument root;
    public string result;
    public string[] txtLines;
    public int languagesIndex;
    public int languageIndex;
    public GameObject callLoCalization;
    public GameObject setLocalizationMenu;
    void Awake()
    {
        ltl = this;
        // The saved code picks which AIS_ file is loaded at the end of Awake; with nothing saved,
        // ENG is used.
        languageIndexString = PlayerPrefs.GetString("languageIndexStringData", "ENG");
        if (runtimePlatform.fcGetPlatform() < 8)
        {
            string filePathA = System.IO.Path.Combine(Application.streamingAssetsPath, "languages/languages.xml");
            string readText = File.ReadAllText(filePathA);
            if (readText != null)
            {
                XmlTextReader reader = new XmlTextReader(new StringReader(readText));
                // With no resolver, the reader does not fetch external DTDs or entities named in
                // the file.
                reader.XmlResolver = null;
                while (reader.Read())
                {
                    // Each element named Language with an Id attribute grows txtLines by one, so
                    // the Ids keep document order; for example, three such elements give txtLines
                    // of length 3 and languagesIndex 3.
                    if (reader.Name == "Language" && reader.GetAttribute("Id") != null)
                    {
                        System.Array.Resize(ref txtLines, languagesIndex + 1);
                        txtLines[languagesIndex] = reader.GetAttribute("Id");
                        languagesIndex = languagesIndex + 1;
                    }
                }
            }
        }
        else
        {
            string filePath = "languages/languages";
            // Resources.Load takes a path relative to a Resources folder, without the file
            // extension.
            TextAsset myTextAsset = (TextAsset)Resources.Load(filePath, typeof(TextAsset));
            if (myTextAsset != null)
            {
                XmlTextReader reader = new XmlTextReader(new StringReader(myTextAsset.text));
                reader.XmlResolver = null;
                while (reader.Read())
                {
                    if (reader.Name == "Language" && reader.GetAttribute("Id") != null)
                    {
                        System.Array.Resize(ref txtLines, languagesIndex + 1);
                        txtLines[languagesIndex] = reader.GetAttribute("Id");
                        languagesIndex = languagesIndex + 1;
                    }
                }
            }
        }

        fcLoadLanguage(languageIndexString);
    }


    public void fcLoadLanguage(string _langString)
    {
        if (runtimePlatform.fcGetPlatform() < 8)
        {
            LoadFileFromStreamingAsset(_langString);
        }
        else
        {
            LoadFile(_langString);
        }

    }

    void Start()
    {
    }

    void LoadFileFromStreamingAsset(string language)
    {
        // For ENG this resolves to languages//AIS_ENG.xml under the streaming assets path.
        string filePathA = System.IO.Path.Combine(Application.streamingAssetsPath, "languages//" + "AIS_" + language + ".xml");
        // A fresh document replaces root on each load, so no string from the previous language
        // survives.
        root = new XmlDocument();
        root.XmlResolver = null;
        result = File.ReadAllText(filePathA);
        root.LoadXml(result);
    }

    void Update()
    {
    }

    public void LoadFile(string language)
    {
        string filePath = "languages/"+"AIS_" + language;
        TextAsset myTextAsset = (TextAsset)Resources.Load(filePath, typeof(TextAsset));
        root = new XmlDocument();
        root.XmlResolver = null;
        // If no TextAsset exists at that path, Resources.Load returns null and this line throws.
        root.LoadXml(myTextAsset.text);
    }

    public string fcGT(string line)
    {
        return GetText(line);
    }

    public string GetText(string id)
    {
        try
        {
            // Selects the first string element under localizableStrings/group whose id attribute
            // matches and returns the inner text of its text child; when nothing matches,
            // SelectSingleNode returns null and InnerText throws into the catch.
            return root.SelectSingleNode("localizableStrings/group/string[@id='" + id + "']/text").InnerText;
        }
        catch (System.NullReferenceException e)
        {
            // The whole exception text is returned as the string, so a missing id shows up in the
            // UI instead of stopping the caller.
            return "Missing string (" + System.Convert.ToString(e) + ")";
        }
    }

    public void fcSelectLeft()
    {
        // At index 0 the index stays put, but the language is still reloaded and the menus
        // notified.
        if (languageIndex > 0)
        {
            languageIndex = languageIndex - 1;
        }
        fcLoadLanguage(txtLines[languageIndex]);
        if (callLoCalization != null)
        {
            // SendMessage without options logs an error if the target has no matching method; the
            // texts are reloaded first, then the code and index are passed on.
            callLoCalization.SendMessage("fcLoadLocalizationsTexts");
            callLoCalization.SendMessage("fcLanguageIndexString", txtLines[languageIndex]);
            callLoCalization.SendMessage("fcSetIndex", languageIndex);
        }
        if (setLocalizationMenu != null)
        {
            setLocalizationMenu.SendMessage("fcChangeLanguagIndexInOptions", languageIndex);
            setLocalizationMenu.SendMessage("fcChangeLanguagIndexStringInOptions", txtLines[languageIndex]);
        }
    }

    public void fcSelectRight()
    {
        // The index is clamped to the last Id; with three languages it stops at 2.
        if (languageIndex < txtLines.Length - 1)
        {
            languageIndex = languageIndex + 1;
        }
        fcLoadLanguage(txtLines[languageIndex]);
        if (callLoCalization != null)
        {
            callLoCalization.SendMessage("fcLoadLocalizationsTexts");
            callLoCalization.SendMessage("fcLanguageIndexString", txtLines[languageIndex]);
            callLoCalization.SendMessage("fcSetIndex", languageIndex);
        }
        if (setLocalizationMenu != null)
        {
            setLocalizationMenu.SendMessage("fcChangeLanguagIndexInOptions", languageIndex);
            setLocalizationMenu.SendMessage("fcChangeLanguagIndexStringInOptions", txtLines[languageIndex]);
        }
    }
}
