/*
 * Extension methods turn any object into an XML string and back, and two static methods encrypt
 * and decrypt strings with TripleDES keyed from the MD5 hash of the hash field. Serialize then
 * Encrypt produces the stored Base64 text, and Decrypt then Deserialize reverses it with the same
 * key string.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using UnityEngine;

public static class Helper
{
    /// <summary>
    /// Key material for Encrypt and Decrypt; changing it makes any text encrypted earlier fail to
    /// decrypt.
    /// </summary>
    private static string hash = "YOUR_SECRET_KEY";

    public static string Serialize<T>(this T toSerialize)
    {
        XmlSerializer xml = new XmlSerializer(typeof(T));
        StringWriter writer = new StringWriter();
        xml.Serialize(writer, toSerialize);
        return writer.ToString();
    }

    public static T Deserialize<T>(this string toDeserialize)
    {
        XmlSerializer xml = new XmlSerializer(typeof(T));
        StringReader reader = new StringReader(toDeserialize);
        // DTDs are prohibited and no resolver is set, so input containing a DOCTYPE throws an
        // XmlException instead of expanding entities or fetching external files.
        XmlReaderSettings settings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null };
        using (XmlReader xmlReader = XmlReader.Create(reader, settings))
        {
            return (T)xml.Deserialize(xmlReader);
        }
    }

    public static string Encrypt(string input)
    {
        byte[] data = UTF8Encoding.UTF8.GetBytes(input);
        using (MD5CryptoServiceProvider md5Hash = new MD5CryptoServiceProvider())
        {
            // MD5 yields 16 bytes, a valid two-key TripleDES key length.
            byte[] key = md5Hash.ComputeHash(UTF8Encoding.UTF8.GetBytes(hash));
            TripleDESCryptoServiceProvider tripleDesCryptoService = new TripleDESCryptoServiceProvider { Key = key, Mode = CipherMode.ECB, Padding = PaddingMode.PKCS7 };
            using (tripleDesCryptoService)
            {
                ICryptoTransform transform = tripleDesCryptoService.CreateEncryptor();
                // With PKCS7 and 8-byte blocks, 10 input bytes pad to 16, which Base64 encodes to
                // 24 characters.
                byte[] result = transform.TransformFinalBlock(data, 0, data.Length);
                return Convert.ToBase64String(result, 0, result.Length);
            }
        }
    }

    public static string Decrypt(string input)
    {
        // Throws FormatException if the input is not valid Base64.
        byte[] data = Convert.FromBase64String(input);
        using (MD5CryptoServiceProvider md5Hash = new MD5CryptoServiceProvider())
        {
            byte[] key = md5Hash.ComputeHash(UTF8Encoding.UTF8.GetBytes(hash));
            TripleDESCryptoServiceProvider tripleDesCryptoService = new TripleDESCryptoServiceProvider { Key = key, Mode = CipherMode.ECB, Padding = PaddingMode.PKCS7 };
            using (tripleDesCryptoService)
            {
                ICryptoTransform transform = tripleDesCryptoService.CreateDecryptor();
                byte[] result = transform.TransformFinalBlock(data, 0, data.Length);
                return Encoding.UTF8.GetString(result);
            }
        }
    }

}
