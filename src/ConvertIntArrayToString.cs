/*
 * Joins integers in order into one string, putting Seperator only between elements: {1,2,3} with
 * "," gives "1,2,3", and an empty array gives "".
 */
using UnityEngine;

public class ConvertIntArrayToString
{
    public static string IntArrayToString(int[] Array, string Seperator = "")
    {
        string res = "";

        for (var i = 0; i < Array.Length; i++)
        {
            res += Array[i].ToString();
            if(Seperator != "")
            {
                if(i != Array.Length - 1)
                res += Seperator;
            }
        }
        return res;
    }
}
