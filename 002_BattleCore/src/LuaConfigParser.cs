/*
 * Loads Lua data-table text from a file in editor mode or from an asset bundle, then parses Lua
 * table literals in place through unsafe char pointers. ParseLine splits a row such as
 * {1,"a",{2,3},}, at top-level commas, clones a prototype object and hands each field's text to
 * parseProperty. parseProperty picks a TryParse routine by the property's type and calls a setter
 * delegate that has been pointed at the clone. ParseHash then builds a dictionary whose keys map
 * to already-parsed row objects, chosen by 1-based index. The small parsers return false, or -1
 * for counts, on bad input, while ParseLine, ParseKey, ParseHash and unknown property types throw.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using ElsaNo;
using System.IO;

public static partial class LuaConfigParser
{
    /// <summary>
    /// Prefix for table names, used both in the editor disk path and in the bundle-relative name
    /// built by GetTextString.
    /// </summary>
    public static readonly string DataPath = "DataTable/";
    public static readonly string ConfigExt = ".lua";
    /// <summary>
    /// Last bundle found through LuaLoaderMgr or loaded from file; GetLuaText and LoadFromBundle
    /// both write it.
    /// </summary>
    private static AssetBundle _zipFile = null;

    /// <summary>
    /// Builds a bundle path from the first path segment and reads the named asset's text. For
    /// example, "DataTable/Hero" becomes "datatable/hero.lua"; '/' is at index 9, so the segment is
    /// "datatable" and the bundle name is "lua/datatable". A name with no '/' maps to
    /// "lua/external". A bundle the manager already holds is reused, otherwise LoadFromBundle opens
    /// the file itself.
    /// </summary>
    private static string GetLuaText(string fileName)
    {
        // Lowercased because the name is matched by substring against GetAllAssetNames, which
        // Unity reports in lower case.
        fileName = fileName.ToLower();

        // Holds the name before ".lua" is appended; it stays that way only when the name is
        // rooted.
        var result = fileName;
        if (!fileName.EndsWith(".lua"))
        {
            fileName += ".lua";
        }

        string path = null;
        int index = fileName.IndexOf('/');
        if (index == -1)
        {
            path = "lua/external";
        }
        else
        {
            // Keeps only the text before the first '/', so deeper folders do not change the bundle
            // choice.
            var lastPath = fileName.Remove(index, fileName.Length - index).ToLower();
            lastPath = Path.GetFileNameWithoutExtension(lastPath);
            path = "lua/" + lastPath;
        }

        // Only relative names go through ResFunc.AssetBundleName2FilePath; a rooted name is used
        // as the bundle path directly.
        if(!Path.IsPathRooted(fileName))
            result = ResFunc.AssetBundleName2FilePath(path);

        // The out argument overwrites _zipFile, so the branch below depends on what the lookup
        // leaves there.
        Singleton<LuaLoaderMgr>.Instance.TryGetAssetBundle(result, out _zipFile);

        string text;

        // Passing the bundle in tells LoadFromBundle that it does not own it and must not unload
        // it.
        if (_zipFile != null )
        {
            text = LoadFromBundle(fileName, result, _zipFile);
        }
        else
        {
            text = LoadFromBundle(fileName, result);
        }
        return text;
    }

    /// <summary>
    /// Returns the text of the first asset whose name contains fileName, or null if the bundle
    /// can't be opened or nothing matches. The match is by substring, so the first listed asset
    /// containing the name wins. A bundle opened here is owned here and unloaded after the read. A
    /// bundle passed in is left loaded.
    /// </summary>
    private static string LoadFromBundle(string fileName, string path, AssetBundle bundle = null)
    {
        AssetBundle zipFile;

        string text = null;
        // No bundle was supplied, so the file at path is opened here and later unloaded here.
        if (bundle == null)
        {
            zipFile = AssetBundle.LoadFromFile(path);
            _zipFile = zipFile;
        }
        else
        {
            zipFile = bundle;
        }

        // If LoadFromFile returned null, nothing is read and null is returned.
        if (zipFile != null)
        {
            var names = zipFile.GetAllAssetNames();
            foreach (var item in names)
            {
                if (item.ToString().Contains(fileName))
                {
                    // Replaces the short name with the full asset path so LoadAsset can find it.
                    fileName = item.ToString();
                    break;
                }
            }
            // If no name matched, the short name is tried as is.
            TextAsset unit = zipFile.LoadAsset<TextAsset>(fileName);
            if (unit != null)
            {
                text = unit.text;
                // Unload(true) also unloads loaded assets, so the text is copied out first. When the
                // bundle was loaded here, _zipFile then refers to an unloaded bundle.
                if (bundle == null)
                    zipFile.Unload(true);
                // The string was already copied into text, so releasing the TextAsset does not
                // affect the result.
                Resources.UnloadAsset(unit);
            }
            else
            {
                // Null is returned in this case and the owned bundle is still released.
                Debug.Log("bundle loaded but file not found" + fileName);
                if (bundle == null)
                    zipFile.Unload(true);
            }
        }

        return text;
    }

    /// <summary>
    /// Reads a table's source by name. In editor mode the path is Application.dataPath +
    /// "/_LuaScripts/DataTable/" + name + ".lua"; in bundle mode it is resolved through GetLuaText.
    /// File.ReadAllText throws if the file is missing, while the bundle path yields null.
    /// </summary>
    private static string GetTextString(string name)
    {
        string textString;

        if (!ResMgr.IS_AB_MODE)
        {
            var path = string.Format("{0}{1}{2}{3}{4}", Application.dataPath, "/_LuaScripts", "/"+DataPath, name, ConfigExt);

            textString = File.ReadAllText(path);
        }
        else
        {
            var path = string.Format("{0}{1}", DataPath, name);
            textString = GetLuaText(path);
        }

        return textString;
    }

    /*
     * (P)ointer, (L)ength, (V)alue  
     */
    private unsafe static bool TryParseUint(char* p, long l, out uint val)
    {
        // Reads decimal digits until l characters or the first '.', so "12.7" yields 12 and the
        // fraction is dropped. A sign, space or any other character returns false, and l <= 0
        // gives true with 0.
        val = 0;
        char ch;
        for (int i = 0; i < l; i++)
        {
            ch = *p++;
            // Runs before the next digit is read. For "3000000000", val is 300000000 after nine
            // digits, so the tenth pass returns false. The nine-digit "300000000" is accepted,
            // because no further pass runs the check.
            if (val > 214748364UL)
                return false;
            if (ch == '.')
                break;

            if (ch < '0' || ch > '9')
                return false;


            val *= 10;
            val += (uint)(ch - '0');
        }

        return true;
    }

    private unsafe static bool TryParseInt(char* p, long l, out int val)
    {
        // Strips one leading sign, parses the magnitude with TryParseUint and negates it for '-'.
        // For "-42", p0 starts at '4' with l0 = 2, giving 42 and then -42. At least one character
        // is required, because *p is read before l is checked.
        val = 0;

        char* p0 = p; long l0 = l;
        if (*p == '-' || *p == '+')
        {
            p0++;
            l0--;
        }

        uint uVal;
        bool sucess = TryParseUint(p0, l0, out uVal);

        if (sucess)
        {
            // The uint is cast to int, which relies on the bound checked in TryParseUint.
            val = (int)uVal;
            if (*p == '-')
                val = -val;
        }

        return sucess;
    }

    private unsafe static bool TryParseFloat(char* p, long l, out float val)
    {
        // The sign is recorded before p moves past it, because the final negation needs it after
        // the loop.
        bool isNegative = (*p == '-');
        val = 0.0f;

        if (*p == '+' || *p == '-')
        {
            p++;
            l--;
        }

        char ch;
        // Digits before the dot build the integer part. After the dot each digit is scaled by
        // dotFix (0.1, 0.01, ...). For "-1.25", val goes 1, 1.2, 1.25, and then -1.25. Exponents
        // and spaces return false.
        bool isDot = false;
        float dotFix = 1.0f;
        for (int i = 0; i < l; i++)
        {
            ch = *p++;
            if (ch == '.')
            {
                isDot = true;
                continue;
            }

            if (ch < '0' || ch > '9')
                return false;


            if (isDot)
            {
                dotFix /= 10f;
                val += (ch - '0') * dotFix;
            }
            else
            {
                val *= 10;
                val += (ch - '0');
            }
        }

        if (isNegative) val = -val;
        return true;

    }

    private unsafe static bool TryParseBool(char* p, long l, out bool val)
    {
        // Accepts only exact lowercase "true" or "false". The length test comes first, so when l
        // rules out "true" the pointer has not moved before the "false" test.
        if (l == 4 && *p++ == 't' && *p++ == 'r' && *p++ == 'u' && *p++ == 'e')
        {
            val = true;
            return true;
        }
        else
        {
            val = false;
        }

        if (l == 5 && *p++ == 'f' && *p++ == 'a' && *p++ == 'l' && *p++ == 's' && *p++ == 'e')
            return true;

        return false;
    }
    private unsafe static bool isNil(char* p, long l)
    {
        // Exact three-character "nil"; used by the string, vector, list and dictionary parsers to
        // mean an empty value.
        if (l == 3 && *(p) == 'n' && *(p + 1) == 'i' && *(p + 2) == 'l')
            return true;
        else
            return false;
    }
    private unsafe static bool TryParseString(char* p, long l, out string val)
    {
        // Never fails. "nil" gives the empty string, text wrapped in double quotes loses them
        // ("\"abc\"" gives abc, with escapes left as written), and anything else is taken raw.
        if (isNil(p, l))
        {
            val = string.Empty;
        }
        else if (*(p) != '\"' || *(p + (l - 1)) != '\"')
        {
            val = new string(p, 0, (int)l);
        }
        else // trim " "
        {
            val = new string(p, 1, (int)(l - 2));
        }

        return true;
    }

    private unsafe static bool TryParseListUint(char* p, long l, out List<uint> val)
    {
        // First pass checks the braces and counts elements to size the list. The second pass
        // parses each element, and on failure val holds the elements parsed so far.
        int cnt = CountList(p, l);
        if (cnt < 0)
        {
            val = null;
            return false;
        }

        val = new List<uint>(cnt);
        if (CountList<uint>(p, l, val, TryParseUint) < 0)
        {
            return false;
        }
        return true;
    }
    private unsafe static bool TryParseListInt(char* p, long l, out List<int> val)
    {
        int cnt = CountList(p, l);
        if (cnt < 0)
        {
            val = null;
            return false;
        }

        val = new List<int>(cnt);
        if (CountList<int>(p, l, val, TryParseInt) < 0)
        {
            return false;
        }
        return true;
    }

    private unsafe static bool TryParseListFloat(char* p, long l, out List<float> val)
    {
        int cnt = CountList(p, l);
        if (cnt < 0)
        {
            val = null;
            return false;
        }

        val = new List<float>(cnt);
        if (CountList<float>(p, l, val, TryParseFloat) < 0)
        {
            return false;
        }
        return true;
    }

    private unsafe static bool TryParseListString(char* p, long l, out List<string> val)
    {
        int cnt = CountList(p, l);
        if (cnt < 0)
        {
            val = null;
            return false;
        }

        val = new List<string>(cnt);
        if (CountList<string>(p, l, val, TryParseString) < 0)
        {
            return false;
        }
        return true;
    }

    private unsafe static bool TryParseVector2Float(char* p, long l, out Vector2_Float val)
    {
        // "nil" gives (0,0). "{1.5,2}" is split at commas inside the braces: 1.5 goes to x and the
        // trailing 2 goes to y. Missing components stay 0, and components past the second keep
        // overwriting y.
        val = new Vector2_Float();
        val.x = 0.0f; val.y = 0.0f;

        if (isNil(p, l))
        {
            return true;
        }
        if (*(p) != '{' || *(p + (l - 1)) != '}')
        {
            return false;
        }


        float fVal;
        char c = '\0';
        char* bak = p += 1;
        int commaCount = 0;
        // Runs l - 2 times, so p stops just before the closing '}'.
        for (int i = 0; i < l - 2; i++)
        {
            c = *p++;
            if (c == ',')
            {
                // The element length excludes the comma just consumed.
                if (true == TryParseFloat(bak, (p - bak) - 1, out fVal))
                {
                    if (commaCount == 0)
                        val.x = fVal;
                    else
                        val.y = fVal;
                }
                else
                {
                    return false;
                }
                commaCount++;
                bak = p;
            }
        }
        // With a trailing comma such as "{1,2,}", there is no final element to parse.
        if (c != ',') // last char
        {

            if (true == TryParseFloat(bak, (p - bak), out fVal))
            {
                if (commaCount == 0)
                    val.x = fVal;
                else
                    val.y = fVal;
            }
            else
            {
                return false;
            }
        }

        return true;
    }

    private unsafe static bool TryParseVector3Float(char* p, long l, out Vector3_Float val)
    {
        // Same scan as the two-component version: the first value goes to x, the second to y, and
        // the third and later values to z.
        val = new Vector3_Float();
        val.x = 0.0f; val.y = 0.0f; val.z = 0.0f;

        if (isNil(p, l))
        {
            return true;
        }
        if (*(p) != '{' || *(p + (l - 1)) != '}')
        {
            return false;
        }


        float fVal;
        char c = '\0';
        char* bak = p += 1;
        int commaCount = 0;
        for (int i = 0; i < l - 2; i++)
        {
            c = *p++;
            if (c == ',')
            {
                if (true == TryParseFloat(bak, (p - bak) - 1, out fVal))
                {
                    if (commaCount == 0)
                        val.x = fVal;
                    else if (commaCount == 1)
                        val.y = fVal;
                    else
                        val.z = fVal;
                }
                else
                {
                    return false;
                }
                commaCount++;
                bak = p;
            }
        }
        // The text after the last comma is the final component, unless the content ended with a
        // comma.
        if (c != ',') // last char
        {

            if (true == TryParseFloat(bak, (p - bak), out fVal))
            {
                if (commaCount == 0)
                    val.x = fVal;
                else if (commaCount == 1)
                    val.y = fVal;
                else
                    val.z = fVal;
            }
            else
            {
                return false;
            }
        }

        return true;
    }
    private unsafe static bool TryParseListVector2Int(char* p, long l, out List<Vector2_Int> val)
    {
        // Same two-pass shape as TryParseListUint, with each element parsed as a braced or nil
        // vector.
        int cnt = CountList(p, l);
        if (cnt < 0)
        {
            val = null;
            return false;
        }

        val = new List<Vector2_Int>(cnt);
        if (CountList<Vector2_Int>(p, l, val, TryParseVector2Int) < 0)
        {
            return false;
        }
        return true;
    }

    private unsafe static bool TryParseListVector3Int(char* p, long l, out List<Vector3_Int> val)
    {
        int cnt = CountList(p, l);
        if (cnt < 0)
        {
            val = null;
            return false;
        }

        val = new List<Vector3_Int>(cnt);
        if (CountList<Vector3_Int>(p, l, val, TryParseVector3Int) < 0)
        {
            return false;
        }
        return true;
    }

    private unsafe static bool TryParseListVector2Float(char* p, long l, out List<Vector2_Float> val)
    {
        int cnt = CountList(p, l);
        if (cnt < 0)
        {
            val = null;
            return false;
        }

        val = new List<Vector2_Float>(cnt);
        if (CountList<Vector2_Float>(p, l, val, TryParseVector2Float) < 0)
        {
            return false;
        }
        return true;
    }

    private unsafe static bool TryParseListVector3Float(char* p, long l, out List<Vector3_Float> val)
    {
        int cnt = CountList(p, l);
        if (cnt < 0)
        {
            val = null;
            return false;
        }

        val = new List<Vector3_Float>(cnt);
        if (CountList<Vector3_Float>(p, l, val, TryParseVector3Float) < 0)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Count-only pass; the object type argument is unused because no handler is given.
    /// </summary>
    private unsafe static int CountList(char* p, long l)
    {
        return CountList<object>(p, l);
    }

    /// <summary>
    /// Counts the top-level elements of "{...}" by tracking brace depth. "{1,{2,3},4}" gives 3,
    /// "{1,2,}" gives 2, and "nil" or "{}" gives 0. Missing outer braces return -1. When a handler
    /// is given, each element is parsed and added to list, and a failed element returns -1. Quotes
    /// are not tracked here, so a comma inside a quoted string separates elements.
    /// </summary>
    private unsafe static int CountList<T>(char* p, long l, List<T> list = null, OnNewElement<T> handler = null)
    {
        if (isNil(p, l))
        {
            return 0;
        }
        if (*(p) != '{' || *(p + (l - 1)) != '}')
        {
            return -1;
        }

        int count = 0;
        p += 1;
        l -= 2;
        // After the braces are removed, a length of zero means "{}".
        if (l == 0) return 0;


        char c = '\0';
        char* bak = p;
        int mark = 0;

        for (int i = 0; i < l; i++)
        {
            c = *p++;
            if (c == '{')
            {
                mark++;
            }
            else if (c == '}')
            {
                mark--;
            }
            else if (c == ',' && mark == 0)
            {
                count++;

                if (handler != null)
                {
                    T val;

                    // The element runs from bak to just before the comma.
                    if (!handler(bak, (p - bak) - 1, out val))
                        return -1;

                    list.Add(val);
                }

                bak = p;
            }
        }

        if (c != ',') // last char
        {
            count++;

            if (handler != null)
            {
                T val;
                if (!handler(bak, (p - bak), out val))
                    return -1;

                list.Add(val);
            }
        }

        return count;
    }

    private unsafe static bool TryParseDictionaryValue(char* p, long l, out object val)
    {
        // Tries each type in a fixed order and the first success wins. Braced numbers become
        // List<float>, so "{1,2}" is a float list. Other braced text falls to List<string>.
        // Integer text such as "5" is accepted by TryParseFloat and comes back as 5f.
        // TryParseString accepts anything that reaches it.
        if (TryParseListFloat(p, l, out var valFloatList))
        {
            val = valFloatList;
        }
        else if (TryParseListInt(p, l, out var valIntList))
        {
            val = valIntList;
        }
        else if (TryParseListString(p, l, out var valStringList))
        {
            val = valStringList;
        }
        else if (TryParseFloat(p, l, out var valFloat))
        {
            val = valFloat;
        }
        else if (TryParseInt(p, l, out var valInt))
        {
            val = valInt;
        }
        else if (TryParseBool(p, l, out var valBool))
        {
            val = valBool;
        }
        else if (TryParseString(p, l, out var valString))
        {
            val = valString;
        }
        else
        {
            val = null;
            return false;
        }
        return true;
    }

    /// <summary>
    /// Parses "{hp=10,name=\"a\"}" into "hp" mapped to 10f and "name" mapped to "a". The key text
    /// runs from the last separator to '=' and goes through TryParseString, so quotes are trimmed
    /// and spaces kept. The value runs up to the next top-level comma or the end, and its type
    /// comes from TryParseDictionaryValue.
    /// </summary>
    private unsafe static bool TryParseDictionary(char* p, long l, out Dictionary<string, object> val)
    {
        val = null;
        var cnt = CountList(p, l);
        if (cnt < 0)
        {
            return false;
        }
        val = new Dictionary<string, object>(cnt);

        p += 1;
        l -= 2;

        char c = '\0';
        char* bak = p;
        var key = "";
        object theVal;
        var place = 0;
        for (int i = 0; i < l; i++)
        {
            c = *p++;
            if (c == '{')
            {
                ++place;
            }
            else if (c == '}')
            {
                --place;
            }
            else if (c == '=')
            {
                // The text between the last separator and '=' becomes the key; it is reused for
                // the value that follows.
                if (!TryParseString(bak, (p - bak) - 1, out key))
                {
                    return false;
                }
                bak = p;
            }
            else if (c == ',' && 0 == place)
            {
                if (TryParseDictionaryValue(bak, (p - bak) - 1, out theVal))
                {
                    // Dictionary.Add throws on a repeated key.
                    val.Add(key, theVal);
                }
                else
                {
                    return false;
                }

                bak = p;
            }
        }

        if (c != ',') // last char
        {
            if (TryParseDictionaryValue(bak, (p - bak), out theVal))
            {
                val.Add(key, theVal);
            }
            else
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Same key=value scan as the untyped version, but each value is parsed by handler. "nil" or
    /// "{}" returns an empty dictionary before handler is used; otherwise handler must be non-null.
    /// </summary>
    private unsafe static bool TryParseDictionary<T>(char* p, long l, out Dictionary<string, T> val, OnNewElement<T> handler = null)
    {
        val = null;
        var cnt = CountList(p, l);
        if (cnt < 0)
        {
            return false;
        }
        val = new Dictionary<string, T>(cnt);

        if (cnt == 0)
        {
            return true;
        }

        p += 1;
        l -= 2;

        char c = '\0';
        char* bak = p;
        var key = "";
        T theVal;
        var place = 0;
        for (int i = 0; i < l; i++)
        {
            c = *p++;
            if (c == '{')
            {
                ++place;
            }
            else if (c == '}')
            {
                --place;
            }
            else if (c == '=')
            {
                if (!TryParseString(bak, (p - bak) - 1, out key))
                {
                    return false;
                }
                bak = p;
            }
            else if (c == ',' && 0 == place)
            {
                if (handler(bak, (p - bak) - 1, out theVal))
                {
                    val.Add(key, theVal);
                }
                else
                {
                    return false;
                }

                bak = p;
            }
        }

        if (c != ',') // last char
        {
            if (handler(bak, (p - bak), out theVal))
            {
                val.Add(key, theVal);
            }
            else
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Fixed-type form of the generic dictionary scan: values go through TryParseInt, so
    /// "{a=1,b=-2}" gives a mapped to 1 and b mapped to -2.
    /// </summary>
    private unsafe static bool TryParseDictionaryStringInt(char* p, long l, out Dictionary<string, int> val)
    {
        val = null;
        var cnt = CountList(p, l);
        if (cnt < 0)
        {
            return false;
        }
        val = new Dictionary<string, int>(cnt);

        if (cnt == 0)
        {
            return true;
        }

        p += 1;
        l -= 2;

        char c = '\0';
        char* bak = p;
        var key = "";
        int theVal;
        var place = 0;
        for (int i = 0; i < l; i++)
        {
            c = *p++;
            if (c == '{')
            {
                ++place;
            }
            else if (c == '}')
            {
                --place;
            }
            else if (c == '=')
            {
                if (!TryParseString(bak, (p - bak) - 1, out key))
                {
                    return false;
                }
                bak = p;
            }
            else if (c == ',' && 0 == place)
            {
                if (TryParseInt(bak, (p - bak) - 1, out theVal))
                {
                    val.Add(key, theVal);
                }
                else
                {
                    return false;
                }

                bak = p;
            }
        }

        if (c != ',') // last char
        {
            if (TryParseInt(bak, (p - bak), out theVal))
            {
                val.Add(key, theVal);
            }
            else
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Fixed-type form of the generic dictionary scan with string values; quoted values lose their
    /// quotes and nil becomes empty.
    /// </summary>
    private unsafe static bool TryParseDictionaryStringString(char* p, long l, out Dictionary<string, string> val)
    {
        val = null;
        var cnt = CountList(p, l);
        if (cnt < 0)
        {
            return false;
        }
        val = new Dictionary<string, string>(cnt);

        if (cnt == 0)
        {
            return true;
        }

        p += 1;
        l -= 2;

        char c = '\0';
        char* bak = p;
        var key = "";
        string theVal;
        var place = 0;
        for (int i = 0; i < l; i++)
        {
            c = *p++;
            if (c == '{')
            {
                ++place;
            }
            else if (c == '}')
            {
                --place;
            }
            else if (c == '=')
            {
                if (!TryParseString(bak, (p - bak) - 1, out key))
                {
                    return false;
                }
                bak = p;
            }
            else if (c == ',' && 0 == place)
            {
                if (TryParseString(bak, (p - bak) - 1, out theVal))
                {
                    val.Add(key, theVal);
                }
                else
                {
                    return false;
                }

                bak = p;
            }
        }

        if (c != ',') // last char
        {
            if (TryParseString(bak, (p - bak), out theVal))
            {
                val.Add(key, theVal);
            }
            else
            {
                return false;
            }
        }

        return true;
    }
    /// <summary>
    /// Shared signature of the element parsers, so CountList and TryParseDictionary&lt;T&gt; can
    /// take any of them as a method group.
    /// </summary>
    private unsafe delegate bool OnNewElement<T>(char* p, long l, out T v);

    /// <summary>
    /// Cached Type objects let parseProperty dispatch by reference comparison on the property type.
    /// </summary>
    private static readonly Type _uintType = typeof(uint);
    private static readonly Type _intType = typeof(int);
    private static readonly Type _floatType = typeof(float);
    private static readonly Type _boolType = typeof(bool);
    private static readonly Type _stringType = typeof(string);
    private static readonly Type _array_uintType = typeof(List<uint>);
    private static readonly Type _array_intType = typeof(List<int>);
    private static readonly Type _array_floatType = typeof(List<float>);
    private static readonly Type _array_stringType = typeof(List<string>);

    private static readonly Type _vector2_intType = typeof(Vector2_Int);
    private static readonly Type _vector2_floatType = typeof(Vector2_Float);
    private static readonly Type _vector3_intType = typeof(Vector3_Int);
    private static readonly Type _vector3_floatType = typeof(Vector3_Float);

    private static readonly Type _vector2_array_intType = typeof(List<Vector2_Int>);
    private static readonly Type _vector2_array_floatType = typeof(List<Vector2_Float>);
    private static readonly Type _vector3_array_intType = typeof(List<Vector3_Int>);
    private static readonly Type _vector3_array_floatType = typeof(List<Vector3_Float>);
    private static readonly Type _dictionaryType = typeof(Dictionary<string, int>);
    private static readonly Type _dictionaryStringStringType = typeof(Dictionary<string, string>);

    /// <summary>
    /// Reflects Delegate's non-public _target field. ParseLine writes it through _setTargetAction
    /// to point a cached setter at each new row object instead of creating a delegate per row. This
    /// depends on the runtime's Delegate having such a field.
    /// </summary>
    private static FieldInfo _setTarget = typeof(Delegate).GetField("_target", BindingFlags.Instance | BindingFlags.NonPublic);
    private static Action<Delegate, object> _setTargetAction = _setTarget.SetValue;

    private static readonly Type _actionuintType = typeof(Action<uint>);
    private static readonly Type _actionintType = typeof(Action<Int32>);
    private static readonly Type _actionfloatType = typeof(Action<float>);
    private static readonly Type _actionboolType = typeof(Action<bool>);
    private static readonly Type _actionstringType = typeof(Action<string>);
    private static readonly Type _actionarray_uintType = typeof(Action<List<uint>>);
    private static readonly Type _actionarray_intType = typeof(Action<List<int>>);
    private static readonly Type _actionarray_floatType = typeof(Action<List<float>>);
    private static readonly Type _actionarray_stringType = typeof(Action<List<string>>);

    private static readonly Type _actionvector2_intType = typeof(Action<Vector2_Int>);
    private static readonly Type _actionvector2_floatType = typeof(Action<Vector2_Float>);
    private static readonly Type _actionvector3_intType = typeof(Action<Vector3_Int>);
    private static readonly Type _actionvector3_floatType = typeof(Action<Vector3_Float>);

    private static readonly Type _actionvector2_array_intType = typeof(Action<List<Vector2_Int>>);
    private static readonly Type _actionvector2_array_floatType = typeof(Action<List<Vector2_Float>>);
    private static readonly Type _actionvector3_array_intType = typeof(Action<List<Vector3_Int>>);
    private static readonly Type _actionvector3_array_floatType = typeof(Action<List<Vector3_Float>>);

    private static readonly Type _actiondictionaryType = typeof(Action<Dictionary<string, int>>);
    private static readonly Type _actiondictionaryStringStringType = typeof(Action<Dictionary<string, string>>);

    /// <summary>
    /// Maps each supported property type to the Action&lt;T&gt; type used to bind its setter. A
    /// property type missing here makes the lookup in ParseLine throw KeyNotFoundException.
    /// </summary>
    private static readonly Dictionary<Type, Type> _actionHash = new Dictionary<Type, Type>(32){
		{_uintType, _actionuintType},
		{_intType, _actionintType},
		{_floatType, _actionfloatType},
		{_boolType, _actionboolType},
		{_stringType, _actionstringType},
		{_array_uintType, _actionarray_uintType},
		{_array_intType, _actionarray_intType},
		{_array_floatType, _actionarray_floatType},
		{_array_stringType, _actionarray_stringType},
		{_vector2_intType, _actionvector2_intType},
		{_vector2_floatType, _actionvector2_floatType},
		{_vector3_intType, _actionvector3_intType},
		{_vector3_floatType, _actionvector3_floatType},
		{_vector2_array_intType, _actionvector2_array_intType},
		{_vector2_array_floatType, _actionvector2_array_floatType},
		{_vector3_array_intType, _actionvector3_array_intType},
		{_vector3_array_floatType, _actionvector3_array_floatType},
		{_dictionaryType, _actiondictionaryType},
		{_dictionaryStringStringType, _actiondictionaryStringStringType},
	};
    /// <summary>
    /// MemberwiseClone bound as an open-instance delegate, so the argument becomes the instance
    /// being cloned. The copy is shallow: reference-typed values in the prototype are shared by
    /// every row until a field overwrites them.
    /// </summary>
    private static readonly MethodInfo _memberwiseClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);
    private static readonly Func<object, object> _memberwiseCloneAction = Delegate.CreateDelegate(typeof(Func<object, object>), _memberwiseClone) as Func<object, object>;

    private static readonly List<PropertyInfo> _fields = new List<PropertyInfo>();
    private static readonly List<Delegate> _delegates = new List<Delegate>();
    private static readonly List<object> _objects = new List<object>();

    private unsafe static void parseProperty(char* p, long l, Delegate pset, Type pType)
    {
        // Dispatches on the exact property type. If a scalar, list or vector fails to parse, the
        // setter is not called and the clone keeps the prototype's value. Dictionary types throw
        // instead, and any type not listed throws NotImplementedException.
        if (pType == _uintType)
        {
            uint val;
            if (TryParseUint(p, l, out val))
                (pset as Action<uint>)(val);
        }
        else if (pType == _intType)
        {
            int val;
            if (TryParseInt(p, l, out val))
                (pset as Action<int>)(val);
        }
        else if (pType == _floatType)
        {
            float val;
            if (TryParseFloat(p, l, out val))
                (pset as Action<float>)(val);
        }
        else if (pType == _boolType)
        {
            bool val;
            if (TryParseBool(p, l, out val))
                (pset as Action<bool>)(val);
        }
        else if (pType == _stringType)
        {
            string val;
            if (TryParseString(p, l, out val))
                (pset as Action<string>)(val);
        }
        else if (pType == _array_uintType)
        {
            List<uint> val;
            if (TryParseListUint(p, l, out val))
                (pset as Action<List<uint>>)(val);
        }
        else if (pType == _array_intType)
        {
            List<int> val;
            if (TryParseListInt(p, l, out val))
                (pset as Action<List<int>>)(val);
        }
        else if (pType == _array_floatType)
        {
            List<float> val;
            if (TryParseListFloat(p, l, out val))
                (pset as Action<List<float>>)(val);
        }
        else if (pType == _array_stringType)
        {
            List<string> val;
            if (TryParseListString(p, l, out val))
                (pset as Action<List<string>>)(val);
        }
        else if (pType == _vector2_intType)
        {
            Vector2_Int val;
            if (TryParseVector2Int(p, l, out val))
                (pset as Action<Vector2_Int>)(val);
        }
        else if (pType == _vector2_floatType)
        {
            Vector2_Float val;
            if (TryParseVector2Float(p, l, out val))
                (pset as Action<Vector2_Float>)(val);
        }
        else if (pType == _vector3_intType)
        {
            Vector3_Int val;
            if (TryParseVector3Int(p, l, out val))
                (pset as Action<Vector3_Int>)(val);
        }
        else if (pType == _vector3_floatType)
        {
            Vector3_Float val;
            if (TryParseVector3Float(p, l, out val))
                (pset as Action<Vector3_Float>)(val);
        }
        else if (pType == _vector2_array_intType)
        {
            List<Vector2_Int> val;
            if (TryParseListVector2Int(p, l, out val))
                (pset as Action<List<Vector2_Int>>)(val);
        }
        else if (pType == _vector2_array_floatType)
        {
            List<Vector2_Float> val;
            if (TryParseListVector2Float(p, l, out val))
                (pset as Action<List<Vector2_Float>>)(val);
        }
        else if (pType == _vector3_array_intType)
        {
            List<Vector3_Int> val;
            if (TryParseListVector3Int(p, l, out val))
                (pset as Action<List<Vector3_Int>>)(val);
        }
        else if (pType == _vector3_array_floatType)
        {
            List<Vector3_Float> val;
            if (TryParseListVector3Float(p, l, out val))
                (pset as Action<List<Vector3_Float>>)(val);
        }
        else if (pType == _dictionaryType)
        {
            Dictionary<string, int> val;
            // "nil" or "{}" still succeeds with an empty dictionary, so the throw is reached only
            // on malformed content.
            if (TryParseDictionary<int>(p, l, out val, TryParseInt))
                (pset as Action<Dictionary<string, int>>)(val);
            else
                throw new NotImplementedException("TryParseDictionary: Dictonary value type");
        }
        else if (pType == _dictionaryStringStringType)
        {
            Dictionary<string, string> val;
            if (TryParseDictionary<string>(p, l, out val, TryParseString))
                (pset as Action<Dictionary<string, string>>)(val);
            else
                throw new NotImplementedException("TryParseDictionary: Dictonary value type");
        }
        else
        {
            throw new NotImplementedException("parseProperty");
        }
    }

    private unsafe static object ParseLine(char* p, long l, Type t, List<PropertyInfo> fields, List<Delegate> delegates, object prototype, int sidx)
    {
        // Each row starts as a shallow copy of the prototype, so columns that are not set keep the
        // prototype's values.
        object ret = _memberwiseCloneAction(prototype);

        // A row must start with '{' and end with "},", as in "{1,\"a\",{2,3},},".
        if (*(p) != '{' || *(p + (l - 1)) != ',' || *(p + (l - 2)) != '}')
        {
            throw new Exception("line error:" + new string(p, 0, (int)l));
        }

        // This drops the leading '{' and the trailing ','. The content keeps the final '}', which
        // only lowers place after the last field.
        p += 1;
        l -= 2;

        char c;
        char* bak = p;
        int place = 0;
        // Field n of the row maps to fields[n + sidx]. A field is assigned only when a top-level
        // comma follows it, so text after the last comma is not parsed. For the row above, the
        // fields are "1", "\"a\"" and "{2,3}".
        int nField = 0;
        bool isString = false;
        for (int i = 0; i < l; i++)
        {
            c = *p++;
            if (c == '{')
            {
                ++place;
            }
            else if (c == '}')
            {
                --place;
            }
            else if (c == '\"')
            {
                // Quotes toggle isString, so commas inside a string do not end a field.
                isString = !isString;
            }
            else if (c == '\\' && *(p) == '\"')
            {
                // Steps over an escaped quote so it does not toggle isString.
                ++p;
            }
            else if (c == ',')
            {
                if (0 == place && !isString)
                {
                    var io = nField + sidx;
                    // A row with more fields than property slots yields null and discards the
                    // whole row, even fields already set.
                    if (io >= fields.Count)
                        return null;
                    PropertyInfo pinfo = fields[io];
                    if (null != pinfo)
                    {
                        var proType = pinfo.PropertyType;
                        Delegate pp;
                        if (delegates.Count <= io)
                        {
                            // The first row to reach this slot binds the setter with ret as
                            // target. GetSetMethod(true) includes non-public setters.
                            pp = Delegate.CreateDelegate(_actionHash[proType], ret, pinfo.GetSetMethod(true));
                            delegates.Add(pp);
                        }
                        else
                        {
                            pp = delegates[io];
                            // Later rows reuse the delegate and repoint it at the current clone.
                            // Because of this, a row's setters must run before the next row is
                            // parsed.
                            _setTargetAction(pp, ret);
                        }

                        parseProperty(bak, (p - bak) - 1, pp, proType);
                    }
                    else
                    {
                        // A null placeholder keeps delegates[io] aligned with fields[io] for
                        // skipped columns.
                        if (delegates.Count <= io)
                            delegates.Add(null);
                    }
                    // The next field starts right after this comma.
                    bak = p;

                    nField++;
                }
            }
        }

        return ret;
    }

    /// <summary>
    /// Reads a key up to '=' or ','. "[3]=" has its brackets stripped and gives int 3, or a string
    /// for a string key type. newp is moved past '=' only when '=' is found and stays at p
    /// otherwise. An unbalanced bracket throws, and if no key parses, null is returned.
    /// </summary>
    private unsafe static object ParseKey(char* p, int l, Type t, out char* newp)
    {
        newp = p;

        char* bak = p;
        char c;
        int placeSquare = 0;
        bool hasSquare = false;
        for (int i = 0; i < l; i++)
        {
            c = *p++;
            if (c == '[')
            {
                placeSquare++;
                hasSquare = true;
            }
            else if (c == ']')
            {
                placeSquare--;
            }

            if (c == '=' || c == ',')
            {
                if (0 != placeSquare)
                {
                    throw new Exception("Lua parse : hash error");
                }

                // Excludes the delimiter. With brackets, one character is dropped at each end, so
                // "[12]=" gives a length of 2 starting at '1'. The brackets must sit directly at
                // the ends with no spaces.
                var length = (p - bak) - 1;
                if (hasSquare)
                {
                    bak += 1;
                    length -= 2;
                }

                if (c == '=')
                {
                    newp = p;
                }

                if (t == _stringType)
                {
                    string val;

                    if (TryParseString(bak, length, out val))
                    {
                        return val;
                    }
                }
                else
                {
                    int val;
                    if (TryParseInt(bak, length, out val))
                    {
                        return val;
                    }
                }


            }
        }

        return null;
    }

    /// <summary>
    /// Builds a dictionary of type dicType whose values are already-parsed rows. Each entry is
    /// "[key]=n" or a bare "n", where n is a 1-based row number into objects shifted by sidx. For
    /// example, "{[10]=1,[20]=2}," maps 10 to objects[sidx] and 20 to objects[sidx+1]. With
    /// useSubKey and a property given, the key is that property's value on the row instead.
    /// </summary>
    private unsafe static object ParseHash(char* p, int l, Type dicType, Type keyType, List<object> objects, int capacity, int sidx, bool useSubKey = false, PropertyInfo subKeyProp = null)
    {
        var dic = Activator.CreateInstance(dicType, capacity) as System.Collections.IDictionary;

        // {...},\n : ignore last "{ }," char
        if (*(p) == '{' && *(p + (l - 1)) == ',' && *(p + (l - 2)) == '}')
        {
            p += 1;
            // Three characters go: the leading '{' and the trailing "},".
            l -= 3;
        }

        // Decided once from the first character. Without a leading '[', keys are generated as 1,
        // 2, 3 in order.
        bool isArray = (*(p) == '[');

        int keyHashIndex = 0;
        object key = null;

        char c = '\0';
        char* pStart = p;
        int oldL = l;
        char* bak = pStart;
        int index = -1;
        while (pStart < (p + l))
        {

            if (isArray)
            {
                // ParseKey leaves pStart just after '=', where the row number begins.
                key = ParseKey(pStart, oldL, keyType, out pStart);
            }
            else
            {
                key = ++keyHashIndex;
            }

            // Remaining characters from pStart to the end of the content, used as the scan limit.
            oldL = l - (int)((long)(pStart - p));
            bak = pStart; // left space
            int commaIndex = 0;
            for (; commaIndex < oldL; commaIndex++)
            {
                c = *pStart++;
                if (c == ',')
                {
                    // The value must be an integer row number; anything else throws.
                    if (TryParseInt(bak, (pStart - bak) - 1, out index))
                    {
                        // Lua row numbers start at 1, so index 1 plus sidx selects objects[sidx].
                        var val = objects[index - 1 + sidx];
                        if (useSubKey && subKeyProp != null)
                        {
                            // IDictionary.Add throws if two rows give the same key.
                            dic.Add(subKeyProp.GetValue(val, null), val);
                        }
                        else
                        {
                            dic.Add(key, val);
                        }
                        break;
                    }
                    else
                    {
                        throw new Exception("Lua parse: hash error");
                    }
                }
            }
            oldL -= commaIndex;
        }

        // The final entry has no trailing comma, so its number is read from bak to the end.
        if (c != ',') // last char : parse Val
        {
            if (TryParseInt(bak, (pStart - bak), out index))
            {
                var val = objects[index - 1 + sidx];
                if (useSubKey && subKeyProp != null)
                {
                    dic.Add(subKeyProp.GetValue(val, null), val);
                }
                else
                {
                    dic.Add(key, val);
                }
            }
            else
            {
                throw new Exception("Lua parse: hash error");
            }
        }

        return dic;
    }

    public static object ParseValue(string tableName,  string keyName, string colName)
    {
        object val = null;
        return val;
    }

    public static object ParseValue(string tableName, string keyName, string doubleKeyName, string colName)
    {
        object val = null;
        return val;
    }
}
