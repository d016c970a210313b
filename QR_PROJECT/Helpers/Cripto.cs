using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace QR_PROJECT.Helpers
{
    //Clase Criptografia
    public class Cripto
    {
        //Aes encryptacion
        public byte[] AES_Encrypt(byte[] bytesToBeEncrypted, byte[] passwordBytes)
        {
            byte[] encryptedBytes = null;

            // Salt
            byte[] saltBytes = new byte[] { 0, 0, 0, 0, 0, 0, 0, 0 };

            // memory.
            using (MemoryStream ms = new MemoryStream())
            {
                using (Aes AES = Aes.Create())
                {
                    AES.KeySize = 256;
                    AES.BlockSize = 128;

                    // Password, salt and the 1000 iterations must match AES_Decrypt exactly, or
                    // the derived key and IV differ and decryption fails.
                    var key = new Rfc2898DeriveBytes(passwordBytes, saltBytes, 1000);
                    // The key and IV come from one derived byte stream, so the key must be read
                    // first (32 bytes) and the IV second (16 bytes); AES_Decrypt reads them in the
                    // same order.
                    AES.Key = key.GetBytes(AES.KeySize / 8);
                    AES.IV = key.GetBytes(AES.BlockSize / 8);

                    AES.Mode = CipherMode.CBC;

                    using (var cs = new CryptoStream(ms, AES.CreateEncryptor(), CryptoStreamMode.Write))
                    {
                        cs.Write(bytesToBeEncrypted, 0, bytesToBeEncrypted.Length);
                        // Closing flushes the final padded block into ms; reading ms before this
                        // would lose the last block.
                        cs.Close();
                    }

                    encryptedBytes = ms.ToArray();

                }
            }

            return encryptedBytes;
        }

        //Aes desencryptacion
        public byte[] AES_Decrypt(byte[] bytesToBeDecrypted, byte[] passwordBytes)
        {
            byte[] decryptedBytes = null;

            // Salt
            byte[] saltBytes = new byte[] { 0, 0, 0, 0, 0, 0, 0, 0 };

            // memory.
            using (MemoryStream ms = new MemoryStream())
            {
                using (Aes AES = Aes.Create())
                {
                    AES.KeySize = 256;
                    AES.BlockSize = 128;

                    var key = new Rfc2898DeriveBytes(passwordBytes, saltBytes, 1000);
                    AES.Key = key.GetBytes(AES.KeySize / 8);
                    AES.IV = key.GetBytes(AES.BlockSize / 8);

                    AES.Mode = CipherMode.CBC;

                    using (var cs = new CryptoStream(ms, AES.CreateDecryptor(), CryptoStreamMode.Write))
                    {
                        cs.Write(bytesToBeDecrypted, 0, bytesToBeDecrypted.Length);
                        // A wrong password or altered ciphertext normally fails here with a
                        // CryptographicException on the final padding check.
                        cs.Close();
                    }

                    decryptedBytes = ms.ToArray();
                }
            }

            return decryptedBytes;
        }

        //Encryptar string
        public string EncryptString(string text, string password)
        {
            //Convertir password en bytes
            var bytesPassword = Encoding.UTF8.GetBytes(password);

            //Hash del password con sha256
            var key = SHA256.Create().ComputeHash(bytesPassword);

            //Convertir el texto en bytes
            var textBytes = Encoding.UTF8.GetBytes(text);

            //Generar Random Bytes
            var randomBytes = GetRandomBytes();

            //Crear un byte[] mas grande para guardar byteRandom y byteText
            byte[] bytesToBeEncrypted = new byte[randomBytes.Length + textBytes.Length];

            //Salt-bytes
            for (int i = 0; i < randomBytes.Length; i++)
            {
                bytesToBeEncrypted[i] = randomBytes[i];
            }

            //Datos actuales
            for (int i = 0; i < textBytes.Length; i++)
            {
                // The layout is [8 random bytes][UTF-8 text], so equal text encrypts differently
                // each call.
                bytesToBeEncrypted[i + randomBytes.Length] = textBytes[i];
            }

            //Encryptar datos
            bytesToBeEncrypted = AES_Encrypt(bytesToBeEncrypted, key);

            // Example: 8 random bytes plus "hello" (5 bytes) is 13 bytes, padded to 16, which
            // gives 24 Base64 characters.
            return Convert.ToBase64String(bytesToBeEncrypted);
        }

        //Desencryptar string
        public string DecryptString(string text, string password)
        {
            //Convertir password
            var bytesPassword = Encoding.UTF8.GetBytes(password);

            //Hash del password con sha256
            var key = SHA256.Create().ComputeHash(bytesPassword);

            //Convertir el texto encryptado a bytes
            var textBytes = Convert.FromBase64String(text);

            //Desencryptar
            var bytesDecrypted = AES_Decrypt(textBytes, key);

            //Hacer un byte[] mas pequeño sin salt
            var outputbytes = new byte[bytesDecrypted.Length - GetSaltLength()];

            //Empezar por el punto de salt
            for (int i = 0; i < outputbytes.Length; i++)
            {
                // This skips the leading random bytes. Decrypted data shorter than GetSaltLength()
                // makes the array size above negative and throws.
                outputbytes[i] = bytesDecrypted[i + GetSaltLength()];
            }

            // Decodificar a string
            return Encoding.UTF8.GetString(outputbytes);
        }

        //Genere ramdom bytes
        public byte[] GetRandomBytes()
        {
            var bytes = new byte[GetSaltLength()];

            //Llenar cada byte con numeros ramdom
            RandomNumberGenerator.Create().GetBytes(bytes);

            //Return bytes ramdom.
            return bytes;
        }

        //Longitud del salt en bytes
        public int GetSaltLength()
        {
            // GetRandomBytes and DecryptString both use this length. Changing it makes earlier
            // ciphertext decode wrongly.
            return 8;
        }
    }
}
