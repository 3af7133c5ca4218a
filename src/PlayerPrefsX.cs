/*
 * Stores arrays and a Vector3 in PlayerPrefs as single strings. Numbers and bools are joined with
 * |, and strings with a chosen char or a newline by default; reading splits on the same char and
 * converts each piece. Setters refuse empty arrays, and they log and return false if SetString
 * throws. Getters return an empty array for a missing key, while the default overloads fill
 * defaultSize copies of defaultValue instead.
 */
using System;
using System.Text;
using UnityEngine;

public static class PlayerPrefsX
{
    private const string SEPARATOR = "|";
    private const char STRING_SEPARATOR = '\n';

    #region Vector3
    /// <summary>
    /// For example, (1, 2.5, 0) is stored as 1|2.5|0.
    /// </summary>
    public static bool SetVector3(string key, Vector3 vector)
    {
        float[] floatArray = { vector.x, vector.y, vector.z };

        return SetFloatArray(key, floatArray);
    }

    public static Vector3 GetVector3(string key)
    {
        float[] floatArray = GetFloatArray(key);

        // A missing key gives an empty array and so Vector3.zero; elements past the third are
        // ignored.
        if (floatArray.Length < 3) { return Vector3.zero; }

        return new Vector3(floatArray[0], floatArray[1], floatArray[2]);
    }
    #endregion

    #region bool[]

    public static bool SetBoolArray(string key, params bool[] boolArray)
    {
        // An empty array is not written, so any existing value under key stays; it also means a
        // stored value always splits into at least one piece.
        if (boolArray.Length == 0) { return false; }

        StringBuilder builder = new StringBuilder();

        // Every element but the last is followed by the separator, so n values produce n - 1
        // separators.
        for (int i = 0; i < boolArray.Length - 1; i++)
        {
            // Append(bool) writes True or False, which Convert.ToBoolean parses back.
            builder.Append(boolArray[i]).Append(SEPARATOR);
        }
        builder.Append(boolArray[boolArray.Length - 1]);

        try
        {
            PlayerPrefs.SetString(key, builder.ToString());
        }
        catch (Exception e)
        {
            Debug.Log(e);
            return false;
        }

        return true;
    }


    public static bool[] GetBoolArray(string key)
    {
        if (PlayerPrefs.HasKey(key))
        {
            string[] split = PlayerPrefs.GetString(key).Split(SEPARATOR[0]);
            bool[] values = new bool[split.Length];
            for (int i = 0; i < split.Length; i++)
            {
                // A piece that is not True or False text makes Convert throw, and nothing here
                // catches it.
                values[i] = Convert.ToBoolean(split[i]);
            }
            return values;
        }
        else
        {
            return new bool[0];
        }
    }

    /// <summary>
    /// An existing key wins even when its stored length differs from defaultSize.
    /// </summary>
    public static bool[] GetBoolArray(string key, bool defaultValue, int defaultSize)
    {
        if (PlayerPrefs.HasKey(key))
        {
            return GetBoolArray(key);
        }

        bool[] values = new bool[defaultSize];
        for (int i = 0; i < defaultSize; i++)
        {
            values[i] = defaultValue;
        }
        return values;
    }
    #endregion

    #region int[]
    public static bool SetIntArray(string key, params int[] intArray)
    {
        if (intArray.Length == 0) { return false; }

        StringBuilder builder = new StringBuilder();

        for (int i = 0; i < intArray.Length - 1; i++)
        {
            builder.Append(intArray[i]).Append(SEPARATOR);
        }
        builder.Append(intArray[intArray.Length - 1]);

        try
        {
            PlayerPrefs.SetString(key, builder.ToString());
        }
        catch (Exception e)
        {
            Debug.Log(e);
            return false;
        }

        return true;
    }

    public static int[] GetIntArray(string key)
    {
        if (PlayerPrefs.HasKey(key))
        {
            string[] split = PlayerPrefs.GetString(key).Split(SEPARATOR[0]);
            int[] values = new int[split.Length];
            for (int i = 0; i < split.Length; i++)
            {
                // A piece that is not an integer makes Convert.ToInt32 throw.
                values[i] = Convert.ToInt32(split[i]);
            }
            return values;
        }
        else
        {
            return new int[0];
        }
    }

    public static int[] GetIntArray(string key, int defaultValue, int defaultSize)
    {
        if (PlayerPrefs.HasKey(key))
        {
            return GetIntArray(key);
        }

        int[] values = new int[defaultSize];
        for (int i = 0; i < defaultSize; i++)
        {
            values[i] = defaultValue;
        }
        return values;
    }
    #endregion

    #region float[]
    public static bool SetFloatArray(string key, params float[] floatArray)
    {
        if (floatArray.Length == 0) { return false; }

        StringBuilder builder = new StringBuilder();

        for (int i = 0; i < floatArray.Length - 1; i++)
        {
            // Append(float) and Convert.ToSingle both use the current culture, so with a comma
            // decimal separator 2.5 is written as 2,5 and still splits cleanly on |.
            builder.Append(floatArray[i]).Append(SEPARATOR);
        }
        builder.Append(floatArray[floatArray.Length - 1]);

        try
        {
            PlayerPrefs.SetString(key, builder.ToString());
        }
        catch (Exception e)
        {
            Debug.Log(e);
            return false;
        }

        return true;
    }

    public static float[] GetFloatArray(string key)
    {
        if (PlayerPrefs.HasKey(key))
        {
            string[] split = PlayerPrefs.GetString(key).Split(SEPARATOR[0]);
            float[] values = new float[split.Length];
            for (int i = 0; i < split.Length; i++)
            {
                values[i] = Convert.ToSingle(split[i]);
            }
            return values;
        }
        else
        {
            return new float[0];
        }
    }

    public static float[] GetFloatArray(string key, float defaultValue, int defaultSize)
    {
        if (PlayerPrefs.HasKey(key))
        {
            return GetFloatArray(key);
        }

        float[] values = new float[defaultSize];
        for (int i = 0; i < defaultSize; i++)
        {
            values[i] = defaultValue;
        }
        return values;
    }
    #endregion

    #region string[]
    public static bool SetStringArray(string key, char separator, params string[] stringArray)
    {
        if (stringArray.Length == 0) { return false; }

        try
        {
            // An element containing separator comes back as several elements, and null elements
            // are written as empty text.
            PlayerPrefs.SetString(key, string.Join(separator.ToString(), stringArray));
        }
        catch (Exception e)
        {
            Debug.Log(e);
            return false;
        }

        return true;
    }

    /// <summary>
    /// Uses newline as the separator, matching the one-argument GetStringArray.
    /// </summary>
    public static bool SetStringArray(string key, params string[] stringArray)
    {
        if (!SetStringArray(key, STRING_SEPARATOR, stringArray)) { return false; }

        return true;
    }

    public static string[] GetStringArray(string key, char separator)
    {
        if (PlayerPrefs.HasKey(key))
        {
            return PlayerPrefs.GetString(key).Split(separator);
        }
        else
        {
            return new string[0];
        }
    }
    public static string[] GetStringArray(string key)
    {
        if (PlayerPrefs.HasKey(key))
        {
            return PlayerPrefs.GetString(key).Split(STRING_SEPARATOR);
        }
        else
        {
            return new string[0];
        }
    }



    /// <summary>
    /// Defaults apply only when the key is absent; otherwise the stored text is split as is.
    /// </summary>
    public static string[] GetStringArray(string key, char separator, string defaultValue, int defaultSize)
    {
        if (PlayerPrefs.HasKey(key))
        {
            return PlayerPrefs.GetString(key).Split(separator);
        }

        string[] values = new string[defaultSize];
        for (int i = 0; i < defaultSize; i++)
        {
            values[i] = defaultValue;
        }
        return values;
    }

    public static string[] GetStringArray(string key, string defaultValue, int defaultSize)
    {
        return GetStringArray(key, STRING_SEPARATOR, defaultValue, defaultSize);
    }
    #endregion
}
