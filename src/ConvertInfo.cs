/*
 * Turns percent-encoded JSON back into text by decoding only braces and quotes; any other input is
 * returned unchanged.
 */
using UnityEngine;

public class ConvertInfo {
    public static string Result(string json) {
        string result = string.Empty;
        string closed = string.Empty;
        string decoded = string.Empty;
        if (json.Contains("%7B") || json.Contains("%22") || json.Contains("%7D"))
        {
            decoded = json.Replace("%7B", "{").Replace("%22", "\"").Replace("%7D", "}");
            // Replaces the final character with a closing brace, so %7B%22a%22:1%7D decodes to
            // {"a":1} and stays that way.
            closed = decoded.Substring(0, decoded.Length - 1) + "}";
            result = closed;
        }
        else
        {
            result = json;
        }
        return result;
    }
}
