/*
 * Keeps the chosen language as a SystemLanguage integer in PlayerPrefs. On first read it fills
 * that value from the device language when it is in lstSupportLanguage, and stores -1 otherwise.
 */
using System.Collections.Generic;
using UnityEngine;

public class LanguageTool
{
    public const string theLanguageKey = "theLanguageKey";
    /// <summary>
    /// Marks a key that was never written; a stored -1 marks an unsupported device language and is
    /// not detected again.
    /// </summary>
    public const int notInitLanguageValue = -999;
    public static List<SystemLanguage> lstSupportLanguage = new List<SystemLanguage>
    {
        SystemLanguage.Chinese,
        SystemLanguage.English,
        SystemLanguage.Japanese
    };

    static void InitLanguage()
    {
        var theSysLanguages = Application.systemLanguage;
        Debugger.Log(">>>>>>>>>>>>>>>>>>>>>> " + theSysLanguages);
        if (lstSupportLanguage.Contains(theSysLanguages))
        {
            theSysLanguage = (int)theSysLanguages;
        }
        else
        {
            theSysLanguage = -1;
        }
    }

    static int theSysLanguage
    {
        get
        {
            return PlayerPrefs.GetInt(theLanguageKey, notInitLanguageValue);
        }
        set
        {
            PlayerPrefs.SetInt(theLanguageKey, value);
        }
    }

    public static int theLanguage
    {
        get
        {
            var lan= theSysLanguage;
            if (lan == notInitLanguageValue)
            {
                // InitLanguage writes the key, so the second read returns the stored value.
                InitLanguage();
            }
            return theSysLanguage;
        }
        set
        {
            var newLanguage = (SystemLanguage)value;
            // Unsupported values are ignored and the stored language is left as it was.
            if (lstSupportLanguage.Contains(newLanguage))
            {
                theSysLanguage = value;
            }
        }
    }
}
