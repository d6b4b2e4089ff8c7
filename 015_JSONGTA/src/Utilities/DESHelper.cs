/*
 * Encrypts strings with Rijndael at its default settings and returns Base64 text, and decrypts
 * such text back. The one-argument overloads use the class's key and IV, and the others take them
 * from the caller. Text is written and read as UTF-8 by the stream writer and reader, so Decrypt
 * recovers text only when the key and IV match those used by Encrypt.
 */
using System;
using System.IO;
using System.Security.Cryptography;


namespace JSON.GTA.Utilities
{
    /// <summary>
    /// Rijndael加密
    /// </summary>
    public static class DESHelper
    {
        //密钥占位符，需替换为实际值
        private static readonly byte[] KEY = new byte[32];
        //向量占位符，需替换为实际值
        private static readonly byte[] IV = new byte[16];
        /// <summary>
        /// Uses the class's 32-byte KEY and 16-byte IV, which fix a 256-bit key and the 128-bit
        /// block that Rijndael.Create uses by default.
        /// </summary>
        public static string Encrypt(string plaintext)
        {
            return Encrypt(plaintext, KEY, IV);
        }
        public static string Encrypt(string plainText, byte[] key, byte[] iv)
        {
            // Null or empty text is rejected, so an empty string cannot be encrypted. Rijndael
            // throws when the key or IV is assigned a length it does not support.
            if (plainText == null || plainText.Length <= 0)
            {//如果机密信息为null或者长度为0抛出异常
                throw new ArgumentNullException("plainText");
            }
            if (key == null || key.Length == 0)
            {//如果key密钥为null或者长度为0抛出异常
                throw new ArgumentNullException("Key");
            }
            if (iv == null || iv.Length == 0)
            {//如果iv向量为null或者长度为0抛出异常
                throw new ArgumentNullException("Key");
            }
            byte[] encrypted;
            // Rijndael.Create defaults to CBC mode with PKCS7 padding. The ciphertext is the UTF-8
            // byte count rounded up to the next multiple of 16, so 5 bytes give 16 and 16 bytes
            // give 32.
            using (Rijndael rijAlg = Rijndael.Create())
            {
                //将key密钥赋值给加密算法的密钥
                rijAlg.Key = key;
                //将iv向量赋值给加密算法的初始化向量
                rijAlg.IV = iv;
                //通过设置好的加密算法对象初始化一个加密解密转换接口对象
                ICryptoTransform cryptoTransform = rijAlg.CreateEncryptor(rijAlg.Key, rijAlg.IV);
                //创建内存流对象作用是将加密后的密文放在内存流中
                using (MemoryStream memoryStream = new MemoryStream())
                {
                    //创建加密流对象,并使用加密解密对象进行初始化,然后设置流的加密模式
                    using (CryptoStream encryptingStream = new CryptoStream(memoryStream, cryptoTransform, CryptoStreamMode.Write))
                    {
                        //创建流写入器对象可以将字符串转换为字符数组然后调用write方法写入到加密流中从而实现将明文转换成了密文
                        using (StreamWriter plaintextMessage = new StreamWriter(encryptingStream))
                        {
                            // Disposing the writer flushes it and closes the CryptoStream, which
                            // writes the final padded block. ToArray is read only after that, and
                            // it still works on the closed MemoryStream.
                            plaintextMessage.Write(plainText);
                        }
                        //将内存流对象转换为字节数组
                        encrypted = memoryStream.ToArray();
                    }
                }
            }
            // 16 bytes of ciphertext become 24 Base64 characters.
            return Convert.ToBase64String(encrypted);
        }

        public static string Decrypt(string cipher)
        {
            return Decrypt(cipher, KEY, IV);
        }

        public static string Decrypt(string cipherText, byte[] key, byte[] iv)
        {

            // Decoding runs before any check, so null or non-Base64 input throws from Convert. An
            // empty string decodes to no bytes and is then rejected below.
            byte[] cipher=System.Convert.FromBase64String(cipherText);
            if (cipher == null || cipher.Length == 0)
            {
                //如果密文为null或长度为0抛出异常
                throw new ArgumentNullException("cipherText");
            }
            if (key == null || key.Length == 0)
            {
                //如果key密钥为null或长度为0抛出异常
                throw new ArgumentNullException("Key");
            }
            if (iv == null || iv.Length == 0)
            {
                //如果iv向量为null或长度为0抛出异常
                throw new ArgumentNullException("Key");
            }
            string plaintext = null;
            using (Rijndael rijAlg = Rijndael.Create())
            {
                //将key密钥赋值给加密算法的密钥属性
                rijAlg.Key = key;
                //将iv向量赋值给加密算法的初始化向量属性
                rijAlg.IV = iv;
                //通过设置好的加密算法对象初始化一个加密解密转换接口对象
                ICryptoTransform decryptor = rijAlg.CreateDecryptor(rijAlg.Key, rijAlg.IV);
                //创建内存流对象作用是将加密后的密文放在内存流中
                using (MemoryStream memoryStream = new MemoryStream(cipher))
                {
                    //创建加密流对象,并使用默认加密解密转换接口对象进行初始化,然后设置流的解密模式
                    using (CryptoStream decryptingStream = new CryptoStream(memoryStream, decryptor, CryptoStreamMode.Read))
                    {
                        //创建流阅读器对象可以调用read方法从加密流中将密文组合成明文字符串从而实现将密文转换成为了明文
                        using (StreamReader plaintextMessage = new StreamReader(decryptingStream))
                        {
                            // Padding is removed while reading. A wrong key or IV usually fails
                            // here with a CryptographicException, or yields garbled text.
                            plaintext = plaintextMessage.ReadToEnd();
                        }
                    }
                }
            }
            return plaintext;
        }
    }
}
