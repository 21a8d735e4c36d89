/*
 * Returns, in order, each substring found between a start marker and the next end marker.
 */
using System.Collections.Generic;

public static class StringExtends
{
    public static string[] SplitExtend(this string value,string startSign,string endSign)
    {
        List<string> temList = new List<string>();
        string startValue = value;
        int start = startValue.IndexOf(startSign);
        while (start!=-1)
        {
            int contentStart = start + startSign.Length;
            int contentEnd = startValue.IndexOf(endSign, contentStart);
            // For "a[x]b[y" with "[" and "]", this returns {"x"}, because the second "[" has no
            // closing "]".
            if (contentEnd==-1)
            {
                break;
            }
            temList.Add(startValue.Substring(contentStart, contentEnd - contentStart));
            // Cutting through the end marker makes the next search start after this pair.
            startValue = startValue.Remove(0, contentEnd + endSign.Length);
            start = startValue.IndexOf(startSign);
        }
        return temList.ToArray();
    }
}
