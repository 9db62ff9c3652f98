/*
 * Reads '|'-split text rows one at a time and converts field strings without throwing. RowHelper
 * keeps a cursor into a row array: Read returns the current row and advances, while ReadCount and
 * ReadValueByArray inspect the current row without moving. The CSVUtility converters catch any
 * parse exception, hand it to LogError and return zero or false instead.
 */
using System;
using UnityEngine;

public class RowHelper
{
    string[] rows;
    int idx;

    public RowHelper(string[] rs)
    {
        rows = rs;
        idx = 0;
    }

    public string Read()
    {
        return rows[idx++];
    }
    /// <summary>
    /// Counts fields in the current row, e.g. "a|b|c" gives 3 and "|a" gives 0 because a leading
    /// '|' is rejected; a row with no '|' gives 1.
    /// </summary>
    public int ReadCount()
    {
        int count = 0;
        if (rows[idx].IndexOf('|') != 0)
        {
            string[] array = rows[idx].Split('|');
            count = array.Length;
        }

        return count;
    }
    /// <summary>
    /// An index at or past the current row's field count throws IndexOutOfRangeException.
    /// </summary>
    public string ReadValueByArray(int index)
    {
        string[] array = rows[idx].Split('|');

        return array[index];
    }
}


public class CSVUtility
{
    public static int ToInt(string str)
    {
        try
        {
            return int.Parse(str);
        }
        catch (Exception e)
        {
            LogError(e);
            return 0;
        }
    }
    public static long ToLong(string str)
    {
        try
        {
            return long.Parse(str);
        }
        catch (Exception e)
        {
            LogError(e);
            return 0;
        }
    }
    public static bool ToBool(string str)
    {
        try
        {
            return bool.Parse(str);
        }
        catch (Exception e)
        {
            LogError(e);
            return false;
        }
    }

    public static uint ToUInt(string str)
    {
        try
        {
            return uint.Parse(str);
        }
        catch (Exception e)
        {
            LogError(e);
            return 0;
        }
    }

    public static float ToFloat(string str)
    {
        try
        {
            return (float)double.Parse(str);
        }
        catch (Exception e)
        {
            LogError(e);
            return 0;
        }
    }

    /// <summary>
    /// Receives every conversion failure; its body is empty, so the default return value is the
    /// only trace of a bad field.
    /// </summary>
    public static void LogError(System.Object obj)
    {
    }
}
