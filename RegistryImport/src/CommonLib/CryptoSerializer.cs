/*
 * Writes objects of type T to XML files and reads them back, either as plain XML or passed through
 * a DES CryptoStream. Each method builds its own XmlSerializer for T and opens the file itself, so
 * the methods share no state and may be called in any order. A file written by
 * SerializeToCryptoXML can be read only by DeserializeFromCryptoXML with the same key and IV. The
 * plain pair reads and writes unencrypted files.
 */
using System.IO;
using System.Security.Cryptography;

using System.Xml.Serialization;

namespace RegistryImport.CommonLib
{
    /// <summary>
    /// Wrapper for XML serialization.
    /// </summary>
    /// <typeparam name="T">Data structure for serialization.</typeparam>
    public class CryptoSerializer<T> {
        public static void SerializeToXML(T serializedObject, string fileName) 
        {
            XmlSerializer serializer = new XmlSerializer(typeof(T));
            // FileMode.Create truncates an existing file, so a failed Serialize call can leave a
            // partial file behind.
            using (Stream fileStream = new FileStream(fileName, FileMode.Create, FileAccess.Write))
            {
                serializer.Serialize(fileStream, serializedObject);
            }
        }
        
        public static void SerializeToCryptoXML(T serializedObject, string fileName, byte[] cryptoKey, byte[] cryptoIV)
        {
            // Key and IV are set on the provider before CreateEncryptor is called, so the
            // encryptor uses them.
            DESCryptoServiceProvider des = new DESCryptoServiceProvider();
            des.Key = cryptoKey;
            des.IV = cryptoIV;
            
            XmlSerializer serializer = new XmlSerializer(typeof(T));
            using (Stream fileStream = new FileStream(fileName, FileMode.Create, FileAccess.Write))
            {
                // This stream is disposed before the file stream, which writes the final padded
                // block; without it the file would lack its last block and could not be decrypted.
                using (CryptoStream cStream = new CryptoStream(fileStream, des.CreateEncryptor(), CryptoStreamMode.Write))
                {
                    serializer.Serialize(cStream, serializedObject);
                }
            }
        }

        public static T DeserializeFromXML(string fileName)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(T));
            T deserializedObject;
            using (Stream fileStream = new FileStream(fileName, FileMode.Open, FileAccess.Read))
            {
                // The XML root must match T, otherwise Deserialize throws
                // InvalidOperationException.
                deserializedObject = (T)serializer.Deserialize(fileStream);
            }
            return deserializedObject;
        }

        public static T DeserializeFromCryptoXML(string fileName, byte[] cryptoKey, byte[] cryptoIV)
        {
            DESCryptoServiceProvider des = new DESCryptoServiceProvider();
            des.Key = cryptoKey;
            des.IV = cryptoIV;

            XmlSerializer serializer = new XmlSerializer(typeof(T));
            T deserializedObject;
            using (Stream fileStream = new FileStream(fileName, FileMode.Open, FileAccess.Read))
            {
                // With a key or IV that differs from the one used to write the file, this stream
                // does not return the written XML, and reading fails.
                using (CryptoStream cStream = new CryptoStream(fileStream, des.CreateDecryptor(), CryptoStreamMode.Read))
                {
                    deserializedObject = (T)serializer.Deserialize(cStream);
                }
            }
            return deserializedObject;
        }
    }
}
