/*
 * Encrypts strings with AES (Rijndael with its default 128-bit block) in ECB mode with PKCS7
 * padding and a fixed 32-byte key, and outputs Base64. Decrypt reverses Encrypt because both build
 * the same key, mode and padding. Also provides plain text-file write and read helpers.
 */
using UnityEngine;
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

public class EncryptCenter
{
    /// <summary>
    /// 加密
    /// </summary>
    public static string Encrypt(string toEncrypt)
    {
        String key = "12345678901234567890123456789012";
        byte[] keyArray = UTF8Encoding.UTF8.GetBytes(key);
        byte[] toEncryptArray = UTF8Encoding.UTF8.GetBytes(toEncrypt);

        RijndaelManaged rDel = new RijndaelManaged();
        rDel.Key = keyArray;
        rDel.Mode = CipherMode.ECB;
        rDel.Padding = PaddingMode.PKCS7;

        ICryptoTransform cTransform = rDel.CreateEncryptor();
        // PKCS7 always pads to a whole 16-byte block. A 5-byte input becomes 16 bytes of
        // ciphertext and 24 Base64 characters, and an empty string still yields one full block.
        byte[] resultArray = cTransform.TransformFinalBlock(toEncryptArray, 0, toEncryptArray.Length);
        return System.Convert.ToBase64String(resultArray, 0, resultArray.Length);
    }
    /// <summary>
    /// 解密
    /// </summary>
    public static string Decrypt(string toDecrypt)
    {

        String key = "12345678901234567890123456789012";

        byte[] keyArray = UTF8Encoding.UTF8.GetBytes(key);

        byte[] toEncryptArray;
        try
        {
            toEncryptArray = System.Convert.FromBase64String(toDecrypt);
        }
        catch (Exception)
        {
            // Input that is not valid Base64 returns an empty string, but a wrong key or bad
            // padding throws from TransformFinalBlock instead.
            return String.Empty;
        }

        RijndaelManaged rDel = new RijndaelManaged();
        rDel.Key = keyArray;
        rDel.Mode = CipherMode.ECB;
        rDel.Padding = PaddingMode.PKCS7;
        ICryptoTransform cTransform = rDel.CreateDecryptor();
        byte[] resultArray = cTransform.TransformFinalBlock(toEncryptArray, 0, toEncryptArray.Length);
        return UTF8Encoding.UTF8.GetString(resultArray);

    }
    /// <summary>
    /// 创建文件
    /// </summary>
    public static void CreateFile(string fileName, string thisData)
    {

        // File.CreateText overwrites any existing file and writes UTF-8.
        StreamWriter sw = File.CreateText(fileName);

        sw.Write(thisData);

        sw.Close();

    }
    /// <summary>
    /// 读取
    /// </summary>  
    public static string LoadFile(string fileName)
    {

        StreamReader sr = File.OpenText(fileName);

        string output = sr.ReadToEnd();

        sr.Close();

        return output;

    }

}
