/*
 * Shared extension helpers for a Unity game: walking up the transform hierarchy by tag, finding a
 * component with a parent fallback, showing and hiding CanvasGroups, shuffling arrays and queue
 * copies, summing counts in a dictionary, and turning numbers into display strings. The only
 * shared state is the suffix table for large numbers. getStringWithSymbol fills it once, on first
 * use, through SetSymbols. Every other method works only on its arguments.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DG.Tweening;

public static class Extension_Methods_CS
{
    /// <summary>
    /// Checks the starting transform itself first, then each parent in turn. Returns null when
    /// neither it nor any ancestor has the tag.
    /// </summary>
    public static Transform FindParentWithTag(this Transform fromTransform, string tag)
    {
        Transform transform = fromTransform;
        while (transform != null)
        {
            if (transform.CompareTag(tag))
                return transform;
            transform = transform.parent;
        }
        return null;
    }
    /// <summary>
    /// Looks on the component's own GameObject first and climbs to the parents only when that
    /// lookup gives null.
    /// </summary>
    public static T GetComponentInObjectOrParent<T>(this Component c)
    {
        T result = c.GetComponent<T>();
        if (result == null)
        {
            result = c.GetComponentInParent<T>();
        }
        return result;
    }
    /// <summary>
    /// Makes the group visible at the given alpha and lets it take clicks and input again.
    /// </summary>
    public static void ActivateCanvas(this CanvasGroup canvas, float alpha = 1)
    {
        canvas.alpha = alpha;
        canvas.blocksRaycasts = true;
        canvas.interactable = true;
    }
    /// <summary>
    /// Hides the group fully and stops it from blocking raycasts or taking input, which undoes
    /// ActivateCanvas.
    /// </summary>
    public static void DeactivateCanvas(this CanvasGroup canvas)
    {
        canvas.alpha = 0;
        canvas.blocksRaycasts = false;
        canvas.interactable = false;
    }
    /// <summary>
    /// Shuffles in place over the first length elements, or over the whole array when length is 0.
    /// Elements past length keep their places.
    /// </summary>
    public static void Shuffle<T>(this T[] array, int length = 0)
    {
        int n = 0;
        System.Random rand = new System.Random();
        if (length == 0)
            n = array.Length;
        else
            n = length;
        while (n > 1)
        {
            // Next(n--) draws k from 0 to n-1 using the old n, then lowers n, so the last
            // unshuffled slot is swapped with a slot at or before it. With length 3, k in 0..2
            // swaps into index 2, then k in 0..1 swaps into index 1, and the loop stops.
            int k = rand.Next(n--);
            T temp = array[n];
            array[n] = array[k];
            array[k] = temp;
        }
    }
    /// <summary>
    /// Copies the queue into an array and shuffles the copy, so the queue keeps its order and
    /// contents.
    /// </summary>
    public static T[] RandomizeQueque<T>(this Queue<T> queque)
    {
        var temparray = queque.ToArray();
        temparray.Shuffle();
        return temparray;
    }
    /// <summary>
    /// Adds value to the count already stored under key, or stores value as the first count, so
    /// repeated calls build up totals.
    /// </summary>
    public static void UpdateDictionaryNewKeyIfNotExist<K>(this Dictionary<K, int> dictionary, K key, int value)
    {
        if (dictionary.ContainsKey(key))
            dictionary[key] += value;
        else
            dictionary.Add(key, value);
    }
    public static string DoFormat(this float myNumber)
    {
        var s = string.Format("{0:0.00}", myNumber);

        // When both decimals are zero the whole part is returned. For example 3.001 formats as
        // "3.00" and returns "3", and 2.999 rounds to "3.00" and returns "3".
        if (s.EndsWith("00"))
        {
            // Drops the last three characters, the separator and both zeros, so "100.00" becomes
            // "100".
            return s.Remove(s.Length - 3);
        }
        else
        {
            return s;
        }
    }

    /// <summary>
    /// Holds one suffix per power of 1000: index 0 is empty, then K, M and B, then two-letter codes
    /// from AA upward. SetSymbols fills it.
    /// </summary>
    private static string[] coinsScaleSymbols = new string[104];
    /// <summary>
    /// Set once the table is filled, so later calls skip the assignments.
    /// </summary>
    private static bool symbolsSet = false;
    private static void SetSymbols()
    {
        if (!symbolsSet)
        {
            int i = 0;
            coinsScaleSymbols[i] = ""; i++;
            coinsScaleSymbols[i] = "K"; i++;
            coinsScaleSymbols[i] = "M"; i++;
            coinsScaleSymbols[i] = "B"; i++;
            coinsScaleSymbols[i] = "AA"; i++;
            coinsScaleSymbols[i] = "AB"; i++;
            coinsScaleSymbols[i] = "AC"; i++;
            coinsScaleSymbols[i] = "AD"; i++;
            coinsScaleSymbols[i] = "AE"; i++;
            coinsScaleSymbols[i] = "AF"; i++;
            coinsScaleSymbols[i] = "AG"; i++;
            coinsScaleSymbols[i] = "AH"; i++;
            coinsScaleSymbols[i] = "AI"; i++;
            coinsScaleSymbols[i] = "AJ"; i++;
            coinsScaleSymbols[i] = "AK"; i++;
            coinsScaleSymbols[i] = "AL"; i++;
            coinsScaleSymbols[i] = "AM"; i++;
            coinsScaleSymbols[i] = "AN"; i++;
            coinsScaleSymbols[i] = "AO"; i++;
            coinsScaleSymbols[i] = "AP"; i++;
            coinsScaleSymbols[i] = "AQ"; i++;
            coinsScaleSymbols[i] = "AR"; i++;
            coinsScaleSymbols[i] = "AS"; i++;
            coinsScaleSymbols[i] = "AT"; i++;
            coinsScaleSymbols[i] = "AU"; i++;
            coinsScaleSymbols[i] = "AV"; i++;
            coinsScaleSymbols[i] = "AW"; i++;
            coinsScaleSymbols[i] = "AX"; i++;
            coinsScaleSymbols[i] = "AY"; i++;
            coinsScaleSymbols[i] = "AZ"; i++;
            coinsScaleSymbols[i] = "BA"; i++;
            coinsScaleSymbols[i] = "BB"; i++;
            coinsScaleSymbols[i] = "BC"; i++;
            coinsScaleSymbols[i] = "BD"; i++;
            coinsScaleSymbols[i] = "BE"; i++;
            coinsScaleSymbols[i] = "BF"; i++;
            coinsScaleSymbols[i] = "BG"; i++;
            coinsScaleSymbols[i] = "BH"; i++;
            coinsScaleSymbols[i] = "BI"; i++;
            coinsScaleSymbols[i] = "BJ"; i++;
            coinsScaleSymbols[i] = "BK"; i++;
            coinsScaleSymbols[i] = "BL"; i++;
            coinsScaleSymbols[i] = "BM"; i++;
            coinsScaleSymbols[i] = "BN"; i++;
            coinsScaleSymbols[i] = "BO"; i++;
            coinsScaleSymbols[i] = "BP"; i++;
            coinsScaleSymbols[i] = "BQ"; i++;
            coinsScaleSymbols[i] = "BR"; i++;
            coinsScaleSymbols[i] = "BS"; i++;
            coinsScaleSymbols[i] = "BT"; i++;
            coinsScaleSymbols[i] = "BU"; i++;
            coinsScaleSymbols[i] = "BV"; i++;
            coinsScaleSymbols[i] = "BW"; i++;
            coinsScaleSymbols[i] = "BX"; i++;
            coinsScaleSymbols[i] = "BY"; i++;
            coinsScaleSymbols[i] = "BZ"; i++;
            coinsScaleSymbols[i] = "CA"; i++;
            coinsScaleSymbols[i] = "CB"; i++;
            coinsScaleSymbols[i] = "CC"; i++;
            coinsScaleSymbols[i] = "CD"; i++;
            coinsScaleSymbols[i] = "CE"; i++;
            coinsScaleSymbols[i] = "CF"; i++;
            coinsScaleSymbols[i] = "CG"; i++;
            coinsScaleSymbols[i] = "CH"; i++;
            coinsScaleSymbols[i] = "CI"; i++;
            coinsScaleSymbols[i] = "CJ"; i++;
            coinsScaleSymbols[i] = "CK"; i++;
            coinsScaleSymbols[i] = "CL"; i++;
            coinsScaleSymbols[i] = "CM"; i++;
            coinsScaleSymbols[i] = "CN"; i++;
            coinsScaleSymbols[i] = "CO"; i++;
            coinsScaleSymbols[i] = "CP"; i++;
            coinsScaleSymbols[i] = "CQ"; i++;
            coinsScaleSymbols[i] = "CR"; i++;
            coinsScaleSymbols[i] = "CS"; i++;
            coinsScaleSymbols[i] = "CT"; i++;
            coinsScaleSymbols[i] = "CU"; i++;
            coinsScaleSymbols[i] = "CV"; i++;
            coinsScaleSymbols[i] = "CW"; i++;
            coinsScaleSymbols[i] = "CX"; i++;
            coinsScaleSymbols[i] = "CY"; i++;
            coinsScaleSymbols[i] = "CZ"; i++;
            coinsScaleSymbols[i] = "DA"; i++;
            coinsScaleSymbols[i] = "DB"; i++;
            coinsScaleSymbols[i] = "DC"; i++;
            coinsScaleSymbols[i] = "DD"; i++;
            coinsScaleSymbols[i] = "DE"; i++;
            coinsScaleSymbols[i] = "DF"; i++;
            coinsScaleSymbols[i] = "DG"; i++;
            coinsScaleSymbols[i] = "DH"; i++;
            coinsScaleSymbols[i] = "DI"; i++;
            coinsScaleSymbols[i] = "DJ"; i++;
            coinsScaleSymbols[i] = "DK"; i++;
            coinsScaleSymbols[i] = "DL"; i++;
            coinsScaleSymbols[i] = "DM"; i++;
            coinsScaleSymbols[i] = "DN"; i++;
            coinsScaleSymbols[i] = "DO"; i++;
            coinsScaleSymbols[i] = "DP"; i++;
            coinsScaleSymbols[i] = "DQ"; i++;
            coinsScaleSymbols[i] = "DR"; i++;
            coinsScaleSymbols[i] = "DS"; i++;
            coinsScaleSymbols[i] = "DT"; i++;
            coinsScaleSymbols[i] = "DU"; i++;
            symbolsSet = true;
        }
    }
    /// <summary>
    /// Divides by 1000 until the value is below 1000 and counts the steps to pick the suffix. For
    /// 1234567 the loop runs twice, reaching 1.234567, and the result is "1.23M" in N2 format.
    /// </summary>
    public static string getStringWithSymbol(this double d)
    {
        if (!symbolsSet)
        {
            SetSymbols();
        }
        double num = d;
        int coinsScaleCounter = 0;
        while (num >= 1000.0)
        {
            num /= 1000.0;
            coinsScaleCounter++;
        }
        if (coinsScaleCounter > 0)
        {
            return String.Format("{0:N2}", num) + coinsScaleSymbols[coinsScaleCounter];
        }
        else
        {
            // Values below 1000 get no decimals: the cast to long truncates, so 999.9 gives "999"
            // followed by the empty suffix.
            return ((long)(num)).ToString() + coinsScaleSymbols[coinsScaleCounter];
        }
    }
    /// <summary>
    /// Formats seconds as mm:ss. For 125.7, minutes is floor(2.095) = 2 and seconds is 125 % 60 =
    /// 5, giving "02:05". Minutes past 99 print more digits.
    /// </summary>
    public static string ToTimeString(this float t)
    {
        int minutes = Mathf.FloorToInt(t / 60F);
        int seconds = (int)t % 60;
        return minutes.ToString("00") + ":" + seconds.ToString("00");
    }
}
