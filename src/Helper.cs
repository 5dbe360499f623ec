/*
 * Static helpers that convert UTF-8 text to and from Base64 and give the current UTC time as whole
 * seconds since the Unix epoch.
 */
using UnityEngine;
using System;
using System.Text;

/// <summary>
/// Обертка раличных полезных дополнительных методов
/// </summary>
public class Helper : MonoBehaviour
{

    public static string Base64Encode(string data)
    {
        var plainTextBytes = System.Text.Encoding.UTF8.GetBytes(data);
        return System.Convert.ToBase64String(plainTextBytes);
    }

    public static string Base64Decode(string data)
    {
        var base64EncodedBytes = System.Convert.FromBase64String(data);
        return System.Text.Encoding.UTF8.GetString(base64EncodedBytes);
    }

    public static ulong UnixTimeNow()
    {
        // Subtraction ignores DateTimeKind, so this is the span since the Unix epoch in UTC; the
        // ulong cast drops fractional seconds.
        TimeSpan timeSpan = DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0);
        return (ulong)timeSpan.TotalSeconds;
    }

}
