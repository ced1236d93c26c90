using System;
using System.IO;
using System.Security.Cryptography;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

namespace Jigsaw
{
    /// <summary>
    /// This class is responsible for handling the security for messages.
    /// </summary>
    public class NetworkMessageSecurity
    {
        /// <summary>
        /// This binder only lets message types and plain data types be deserialized.
        /// </summary>
        private sealed class NetworkMessageBinder : SerializationBinder
        {
            /// <summary>
            /// Every type named in the stream passes through here, so any type outside the allowed
            /// set aborts the whole deserialization.
            /// </summary>
            public override Type BindToType(string assemblyName, string typeName)
            {
                // Type.GetType returns null for a type that cannot be loaded, and that case is
                // rejected below.
                Type boundType = Type.GetType(string.Format("{0}, {1}", typeName, assemblyName));

                if (null == boundType || !IsAllowedType(boundType))
                {
                    throw new SerializationException(string.Format("Type not allowed in network message: {0}", typeName));
                }

                return boundType;
            }

            private static bool IsAllowedType(Type type)
            {
                if (type.IsArray)
                {
                    // Arrays are judged by their element type, e.g. int[][] reduces to int and is
                    // allowed.
                    return IsAllowedType(type.GetElementType());
                }

                if (type.IsPrimitive || type.IsEnum || typeof(string) == type || typeof(decimal) == type || typeof(DateTime) == type)
                {
                    return true;
                }

                if (type.IsGenericType)
                {
                    foreach (Type argumentType in type.GetGenericArguments())
                    {
                        if (!IsAllowedType(argumentType))
                        {
                            return false;
                        }
                    }

                    // Every generic argument must pass as well. For example, List<string> is
                    // allowed, while Dictionary<string, object> is rejected because object is not.
                    return "System.Collections.Generic" == type.Namespace ||
                           typeof(Nullable<>) == type.GetGenericTypeDefinition() ||
                           IsMessageAssemblyType(type);
                }

                return IsMessageAssemblyType(type);
            }

            private static bool IsMessageAssemblyType(Type type)
            {
                // Accepts any type from the assembly that defines NetworkMessageData, not only
                // message data classes.
                return type.Assembly == typeof(NetworkMessageData).Assembly;
            }
        }

        /// <summary>
        /// The object used to encrypt messages.
        /// </summary>
        private RijndaelManaged mCrypto;

        /// <summary>
        /// The object used to encrypt messages.
        /// </summary>
        private ICryptoTransform mEncryptor;

        /// <summary>
        /// The object used to decrypt messages.
        /// </summary>
        private ICryptoTransform mDecryptor;

        /// <summary>
        /// Whether or not encryption is enabled.
        /// </summary>
        private bool mEnableEncryption;

        /// <summary>
        /// Default constructor.
        /// </summary>
        /// <param name="networkSystem">The network system with security details.</param>
        public NetworkMessageSecurity(NetworkSystem networkSystem)
        {
            // Create the crypto and set the network security key and initialization vector
            mCrypto = new RijndaelManaged();
            // Key and IV are base64. The decoded key must be 16, 24 or 32 bytes, and the IV must
            // match the 128-bit default block size (16 bytes), or the setters throw.
            mCrypto.Key = Convert.FromBase64String(networkSystem.GetNetworkKey());
            mCrypto.IV = Convert.FromBase64String(networkSystem.GetNetworkIV());
            // The encryption flag, key and IV are read once here; later changes in the network
            // system are not seen.
            mEnableEncryption = networkSystem.IsSecurityEnabled();

            DEBUG.LOGC(DebugSystem.DefaultChannels.LOG_NET, "Initialized Crypto : Blocksize={0} Mode={1} Padding={2}", 
                mCrypto.BlockSize, mCrypto.Mode, mCrypto.Padding);
        }

        /// <summary>
        /// This function Serializes the provided network message data(converts from object 
        /// format to btye[] format).
        /// </summary>
        /// <param name="networkMessageData">The message to serialize.</param>
        /// <returns>An array of bytes that contains the serialized message data object.</returns>
        public byte[] SerializeData(NetworkMessageData networkMessageData)
        {
            byte[] outputData = null;

            if( networkMessageData != null )
            {
                MemoryStream dataStream = null;
                BinaryFormatter dataFormatter = new BinaryFormatter();

                try
                {
                    // We are using a MemoryStream, no need to dispose
                    dataStream = new MemoryStream();
                    // Only IOException is caught, so a SerializationException for a
                    // non-serializable field reaches the caller.
                    dataFormatter.Serialize( dataStream, networkMessageData );

                    // Encrypt the data if Encryption is on
                    if (mEnableEncryption)
                    {
                        outputData = EncryptData(dataStream.GetBuffer());
                    }
                    else
                    {
                        outputData = dataStream.GetBuffer();
                    }
                }
                catch( IOException e )
                {
                    DEBUG.LOGC(DebugSystem.DefaultChannels.LOG_NET, "SerializeData exception: {0}", e.Message);
                }
                finally
                {
                    if (null != dataStream)
                    {
                        dataStream.Close();
                    }
                }
            }

            return outputData;
        }

        /// <summary>
        /// This function deserializes the network message data (converts from btye[] format to object
        /// format).
        /// </summary>
        /// <param name="messageData">The binary data to deserialize.</param>
        /// <returns>The deserialized network message data.</returns>
        public NetworkMessageData DeserializeData(byte[] messageData)
        {
            NetworkMessageData outputDataInfo = null;

            MemoryStream dataStream = null;
            BinaryFormatter dataFormatter = new BinaryFormatter();
            // The binder applies only on the deserialization path, which restricts what a received
            // message can create.
            dataFormatter.Binder = new NetworkMessageBinder();

            try
            {
                // Both peers must agree on the encryption flag, key and IV, or the data cannot be
                // read.
                if (mEnableEncryption)
                {
                    dataStream = new MemoryStream(DecryptData(messageData));
                }
                else
                {
                    dataStream = new MemoryStream(messageData);
                }

                // Only IOException is caught. Cryptographic, format, serialization and cast
                // failures propagate to the caller, and null is returned only after an
                // IOException.
                outputDataInfo = (NetworkMessageData)dataFormatter.Deserialize(dataStream);
            }
            catch (IOException e)
            {
                DEBUG.LOGC(DebugSystem.DefaultChannels.LOG_NET, "DeserializeData exception: {0}", e.Message);
            }
            finally
            {
                if (null != dataStream)
                {
                    dataStream.Close();
                }
            }

            return outputDataInfo;
        }

        /// <summary>
        /// This function encrypts the provided message data using encryption.
        /// </summary>
        /// <param name="messageData">The message data to encrypt.</param>
        /// <returns>The resulting encrypted data.</returns>
        private byte[] EncryptData(byte[] messageData)
        {
            byte[] encryptedData = null;

            // A new transform is made for each call and disposed afterwards.
            mEncryptor = mCrypto.CreateEncryptor();
            using( MemoryStream encryptResultStream = new MemoryStream() )
            {
                using (CryptoStream encryptStream = new CryptoStream(encryptResultStream, mEncryptor, CryptoStreamMode.Write))
                {
                    using (StreamWriter dataStream = new StreamWriter(encryptStream))
                    {
                        // The bytes are base64 text before encryption, which adds about a third,
                        // e.g. 300 bytes become 400 characters.
                        dataStream.Write(System.Convert.ToBase64String(messageData));
                    }
                }

                // Read only after the inner streams close, because CryptoStream writes the final
                // padded block on close. ToArray still works on a closed MemoryStream.
                encryptedData = encryptResultStream.ToArray();
            }

            mEncryptor.Dispose();

            return encryptedData;
        }

        /// <summary>
        /// This function decrypts the provided encrypted data.
        /// </summary>
        /// <param name="encryptedData">The encrypted data to decrypt.</param>
        /// <returns>The resulting decrypted data.</returns>
        private byte[] DecryptData(byte[] encryptedData)
        {
            byte[] decryptedData = null;

            mDecryptor = mCrypto.CreateDecryptor();
            using (MemoryStream messageStream = new MemoryStream(encryptedData))
            {
                using (CryptoStream decryptStream = new CryptoStream(messageStream, mDecryptor, CryptoStreamMode.Read))
                {
                    using (StreamReader decryptReader = new StreamReader(decryptStream))
                    {
                        string decryptText = decryptReader.ReadToEnd();
                        // A wrong key or IV usually fails the padding check with a
                        // CryptographicException before this point.
                        decryptedData = System.Convert.FromBase64String(decryptText);
                    }
                }
            }

            mDecryptor.Dispose();

            return decryptedData;
        }
    }
}
