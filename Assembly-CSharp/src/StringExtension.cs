/*
 * Copies a string's raw UTF-16 code units into bytes, two per char, so "ab" yields four bytes.
 */
using System;

public static class StringExtension
{
    public static byte[] GetBytes(this string str)
    {
        byte[] bytes = new byte[str.Length * sizeof(char)];
        System.Buffer.BlockCopy(str.ToCharArray(), 0, bytes, 0, bytes.Length);
        return bytes;
    }
}
