using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

/*
 * The form of a config table, DataTable/<name>.lua: a Lua file returning one table, written one
 * entry a line (lines are trimmed; blank lines and lines starting with "--" are skipped):
 *
 *   return {
 *   fields={"id","address","type",},
 *   {1,"Music/login.mp3",1,},
 *   {2,"Music/city.mp3",2,},
 *   index={[1]=1,[2]=2,},
 *   }
 *
 * - fields: the column names, each the name of a settable property of the row class (a name
 *   with no such property makes its column ignored). It comes before the rows.
 * - a row: "{v1,v2,...,}," with one value per column in the order of fields, every value
 *   (the last too) followed by a comma, and no spaces around values. Values: 12, -3, 1.5,
 *   true/false, "text" or text (no escapes are decoded), {1,2} for a list or a vector,
 *   {a=1,b=2} for a dictionary, nil for "not given" (the property keeps its default; an empty
 *   string or list for those types). A row with more values than fields is read as null.
 * - index: after the rows, "[key]=row," for each entry of the dictionary (row: the 1-based
 *   number of the row among the rows above; key: an int, or a string for string-keyed
 *   dictionaries), or a plain sequence "{1,2,3,}," of row numbers keyed 1, 2, 3... in order.
 *   Without an index line the table reads as null.
 *
 * A table with a second key (LazyLoad(..., key1, key2)) holds its child rows after the index:
 *
 *   childFields={"level","id","cost_morale",},
 *   child={
 *   {1,10101,5,},
 *   {2,10102,6,},
 *   {1,10201,4,},
 *   },
 *   childIndex={
 *   {1,2,},
 *   {3,},
 *   },
 *
 * - childFields: the columns of the child class (the value type of the row class's childDic).
 * - child: the child rows, in the row form above.
 * - childIndex: one line per row, in row order: the 1-based numbers of its child rows among
 *   the child rows. They fill that row's childDic, keyed by the child's key2 property (by
 *   position, 1, 2..., when the child class has no such property).
 */
public static partial class LuaConfigParser
{
    private enum Section
    {
        Rows,
        ChildRows,
        ChildIndex
    }

    /// <summary>
    /// Reads DataTable/&lt;file&gt;.lua into a dictionary of dictType (Dictionary&lt;key, row
    /// class&gt;) in the form described at the top of this file; null when the file can't be read.
    /// key1 names the column the index was made from; key2, for two-key tables, the key of the
    /// child dictionaries.
    /// </summary>
    public unsafe static object Parse(Type dictType, string file, string key1, string key2)
    {
        string text = GetTextString(file);
        if (text == null)
        {
            return null;
        }

        Type[] args = dictType.GetGenericArguments();
        Type keyType = args[0];
        Type rowType = args[1];
        object prototype = Activator.CreateInstance(rowType, true);

        FieldInfo childDicField = null;
        Type childDicType = null;
        Type childType = null;
        object childPrototype = null;
        PropertyInfo childKeyProp = null;
        if (key2 != null)
        {
            childDicField = rowType.GetField("childDic", BindingFlags.Instance | BindingFlags.NonPublic);
            childDicType = childDicField.FieldType;
            childType = childDicType.GetGenericArguments()[1];
            childPrototype = Activator.CreateInstance(childType, true);
            childKeyProp = childType.GetProperty(key2);
        }

        _fields.Clear();
        _delegates.Clear();
        _objects.Clear();
        object result = null;
        int rowCount = 0;
        int childFieldsStart = 0;
        int childIndexRow = 0;
        Section section = Section.Rows;

        foreach (string rawLine in text.Split('\n'))
        {
            string line = rawLine.Trim();
            if (line.Length == 0 || line.StartsWith("--"))
            {
                continue;
            }

            if (line.StartsWith("fields="))
            {
                AddFields(rowType, line.Substring(7));
            }
            else if (line.StartsWith("childFields="))
            {
                childFieldsStart = _fields.Count;
                AddFields(childType, line.Substring(12));
            }
            else if (line == "child={")
            {
                section = Section.ChildRows;
            }
            else if (line == "childIndex={")
            {
                section = Section.ChildIndex;
            }
            else if (line == "}," || line == "}")
            {
                section = Section.Rows;
            }
            else if (line.StartsWith("index="))
            {
                string hash = line.Substring(6);
                fixed (char* p = hash)
                {
                    result = hash == "{}," ? Activator.CreateInstance(dictType) : ParseHash(p, hash.Length, dictType, keyType, _objects, rowCount, 0);
                }
            }
            else if (line[0] == '{')
            {
                fixed (char* p = line)
                {
                    if (section == Section.Rows)
                    {
                        _objects.Add(ParseLine(p, line.Length, rowType, _fields, _delegates, prototype, 0));
                        rowCount++;
                    }
                    else if (section == Section.ChildRows)
                    {
                        _objects.Add(ParseLine(p, line.Length, childType, _fields, _delegates, childPrototype, childFieldsStart));
                    }
                    else
                    {
                        object childDic = line == "{}," ? Activator.CreateInstance(childDicType) : ParseHash(p, line.Length, childDicType, typeof(int), _objects, 8, rowCount, childKeyProp != null, childKeyProp);
                        childDicField.SetValue(_objects[childIndexRow++], childDic);
                    }
                }
            }
        }

        _delegates.Clear();
        _objects.Clear();
        return result;
    }

    /// <summary>
    /// Appends to _fields the settable property of t for each name of the list "{"a","b",},".
    /// </summary>
    private unsafe static void AddFields(Type t, string list)
    {
        List<string> names;
        fixed (char* p = list)
        {
            TryParseListString(p, list.TrimEnd(',').Length, out names);
        }
        foreach (string name in names)
        {
            PropertyInfo pinfo = t.GetProperty(name);
            _fields.Add(pinfo != null && pinfo.GetSetMethod(true) != null ? pinfo : null);
        }
    }

    private unsafe static bool TryParseVector2Int(char* p, long l, out Vector2_Int val)
    {
        val = new Vector2_Int();

        if (isNil(p, l))
        {
            return true;
        }
        if (*(p) != '{' || *(p + (l - 1)) != '}')
        {
            return false;
        }

        int iVal;
        char c = '\0';
        // As TryParseVector2Float: the values between the braces, split at commas.
        char* bak = p += 1;
        int commaCount = 0;
        for (int i = 0; i < l - 2; i++)
        {
            c = *p++;
            if (c == ',')
            {
                if (!TryParseInt(bak, (p - bak) - 1, out iVal))
                {
                    return false;
                }
                if (commaCount == 0)
                    val.x = iVal;
                else
                    val.y = iVal;
                commaCount++;
                bak = p;
            }
        }
        if (c != ',') // last char
        {
            if (!TryParseInt(bak, (p - bak), out iVal))
            {
                return false;
            }
            if (commaCount == 0)
                val.x = iVal;
            else
                val.y = iVal;
        }

        return true;
    }

    private unsafe static bool TryParseVector3Int(char* p, long l, out Vector3_Int val)
    {
        val = new Vector3_Int();

        if (isNil(p, l))
        {
            return true;
        }
        if (*(p) != '{' || *(p + (l - 1)) != '}')
        {
            return false;
        }

        int iVal;
        char c = '\0';
        char* bak = p += 1;
        int commaCount = 0;
        for (int i = 0; i < l - 2; i++)
        {
            c = *p++;
            if (c == ',')
            {
                if (!TryParseInt(bak, (p - bak) - 1, out iVal))
                {
                    return false;
                }
                if (commaCount == 0)
                    val.x = iVal;
                else if (commaCount == 1)
                    val.y = iVal;
                else
                    val.z = iVal;
                commaCount++;
                bak = p;
            }
        }
        if (c != ',') // last char
        {
            if (!TryParseInt(bak, (p - bak), out iVal))
            {
                return false;
            }
            if (commaCount == 0)
                val.x = iVal;
            else if (commaCount == 1)
                val.y = iVal;
            else
                val.z = iVal;
        }

        return true;
    }
}
