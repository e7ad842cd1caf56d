/*
 * Strings are encrypted from their UTF-8 bytes (or a given encoding) and returned as Base64;
 * decryption always reads the result as UTF-8. Saved files sit under the documents path from
 * ResourcesLoadFromLocal and hold the encrypted text, so readFile and writeFile are meant to be
 * used as a pair.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

// The game's cipher (network form fields and replies, saved files): AES-256-CBC with a fixed key and IV, as Base64 text.
public static class csFileManager
{
    private static readonly byte[] kKEY = Encoding.ASCII.GetBytes("Zt8kQ2rW5nLx9VbE4mHc7JpA3sFd6GyU");
    private static readonly byte[] kIV = Encoding.ASCII.GetBytes("r4Ne8Wq1Ks7Lm2Xb");

    /// <summary>
    /// The IV is passed on each EncryptCbc and DecryptCbc call rather than set here; both calls use
    /// PKCS7 padding by default.
    /// </summary>
    private static Aes CreateAes()
    {
        Aes aes = Aes.Create();
        aes.Key = kKEY;
        return aes;
    }

    public static string EncriptString(string str)
    {
        return EncriptString(str, Encoding.UTF8);
    }

    public static string EncriptString(string str, Encoding encoding)
    {
        using (Aes aes = CreateAes())
        {
            // A null string is encrypted as an empty one.
            return Convert.ToBase64String(aes.EncryptCbc(encoding.GetBytes(str ?? string.Empty), kIV));
        }
    }

    public static string DecriptString(string str)
    {
        // Null or empty input gives "" without decrypting.
        if (string.IsNullOrEmpty(str)) return string.Empty;
        using (Aes aes = CreateAes())
        {
            return Encoding.UTF8.GetString(aes.DecryptCbc(Convert.FromBase64String(str), kIV));
        }
    }

    private static string FilePath(string name)
    {
        return ResourcesLoadFromLocal.pathForDocumentsFile(name);
    }

    public static string readFile(string name)
    {
        string path = FilePath(name);
        // A missing file reads as "".
        return File.Exists(path) ? DecriptString(File.ReadAllText(path)) : string.Empty;
    }

    public static void writeFile(string name, string str)
    {
        File.WriteAllText(FilePath(name), EncriptString(str));
    }

    public static void deleteFile(string name)
    {
        File.Delete(FilePath(name));
    }
}
