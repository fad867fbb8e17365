using System;

/// <summary>
/// Helpers for spoken search queries.
/// </summary>
public static class VoiceUtils
{
    /// <summary>
    /// Address of the search page; the URL-encoded query is appended to it.
    /// </summary>
    public static string mSearchAddress = "https://www.baidu.com/s?wd=";

    /// <summary>
    /// Punctuation trimmed from both ends of a spoken query, ASCII and Chinese (full-width).
    /// </summary>
    private const string QueryTrimPunctuation = ",.!?;:'\"`~，。！？；：、“”‘’…～·";

    /// <summary>
    /// The search page's URL for query, e.g. "天气" gives
    /// "https://www.baidu.com/s?wd=%E5%A4%A9%E6%B0%94".
    /// </summary>
    public static string ConcatenateSearchQuery(string query)
    {
        return mSearchAddress + Uri.EscapeDataString(query ?? string.Empty);
    }

    /// <summary>
    /// Trims whitespace and punctuation from both ends of a spoken query; the inside is kept, e.g.
    /// " 刘德华，电影。" gives "刘德华，电影". hasContent says whether anything is left.
    /// </summary>
    public static string FilterQueryString(string text, out bool hasContent)
    {
        if (text == null)
        {
            hasContent = false;
            return string.Empty;
        }

        int start = 0;
        int end = text.Length;
        while (start < end && IsTrimmed(text[start]))
        {
            start++;
        }
        while (end > start && IsTrimmed(text[end - 1]))
        {
            end--;
        }

        string result = text.Substring(start, end - start);
        hasContent = result.Length > 0;
        return result;
    }

    private static bool IsTrimmed(char c)
    {
        return char.IsWhiteSpace(c) || QueryTrimPunctuation.IndexOf(c) >= 0;
    }
}
