using System;
using System.Globalization;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

namespace Jigsaw
{
    /// <summary>
    /// This class keeps each game data value in PlayerPrefs, encrypted, under a key derived from its
    /// data ID, with a check value so that an altered entry reads back as the default.
    /// </summary>
    public class GameDataEncryption
    {
        #region Members
        /// <summary>
        /// The keys of the game data system data.
        /// </summary>
        private GameDataSystemData mData;
        #endregion

        #region Instance Functions
        /// <summary>
        /// Takes the keys to encrypt with.
        /// </summary>
        public void Init(GameDataSystemData data)
        {
            mData = data;
        }

        public int GetIntValue(string dataID, int defaultValue)
        {
            int value;
            return int.TryParse(ReadValue(dataID, "INT"), NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : defaultValue;
        }

        public string GetStringValue(string dataID, string defaultValue)
        {
            return ReadValue(dataID, "STRING") ?? defaultValue;
        }

        public float GetFloatValue(string dataID, float defaultValue)
        {
            float value;
            return float.TryParse(ReadValue(dataID, "FLOAT"), NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : defaultValue;
        }

        public bool GetBoolValue(string dataID, bool defaultValue)
        {
            bool value;
            return bool.TryParse(ReadValue(dataID, "BOOL"), out value) ? value : defaultValue;
        }

        public void SetIntValue(string dataID, int value)
        {
            WriteValue(dataID, "INT", value.ToString(CultureInfo.InvariantCulture));
        }

        public void SetStringValue(string dataID, string value)
        {
            WriteValue(dataID, "STRING", value);
        }

        public void SetFloatValue(string dataID, float value)
        {
            WriteValue(dataID, "FLOAT", value.ToString("R", CultureInfo.InvariantCulture));
        }

        public void SetBoolValue(string dataID, bool value)
        {
            WriteValue(dataID, "BOOL", value.ToString());
        }

        /// <summary>
        /// Encrypts "TYPE:value" and its check value, stores them and saves at once.
        /// </summary>
        private void WriteValue(string dataID, string typeID, string value)
        {
            byte[] plain = Encoding.UTF8.GetBytes(typeID + ":" + value);
            using (Aes aes = CreateAes())
            {
                byte[] cipher = aes.EncryptCbc(plain, aes.IV);
                PlayerPrefs.SetString(GetStorageKey(dataID), Convert.ToBase64String(cipher) + ":" + Convert.ToBase64String(Sign(dataID, cipher)));
            }
            PlayerPrefs.Save();
        }

        /// <summary>
        /// Returns the stored value of the type, or null when nothing is stored, the entry was altered
        /// or it holds another type.
        /// </summary>
        private string ReadValue(string dataID, string typeID)
        {
            string key = GetStorageKey(dataID);
            if (!PlayerPrefs.HasKey(key))
            {
                return null;
            }
            string[] parts = PlayerPrefs.GetString(key).Split(':');
            try
            {
                byte[] cipher = Convert.FromBase64String(parts[0]);
                if (2 != parts.Length || !CryptographicOperations.FixedTimeEquals(Sign(dataID, cipher), Convert.FromBase64String(parts[1])))
                {
                    return null;
                }
                using (Aes aes = CreateAes())
                {
                    string plain = Encoding.UTF8.GetString(aes.DecryptCbc(cipher, aes.IV));
                    return plain.StartsWith(typeID + ":") ? plain.Substring(typeID.Length + 1) : null;
                }
            }
            catch (FormatException)
            {
                return null;
            }
            catch (CryptographicException)
            {
                return null;
            }
        }

        /// <summary>
        /// The PlayerPrefs key of a data ID, derived from the ID and the generation keys.
        /// </summary>
        private string GetStorageKey(string dataID)
        {
            return Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(mData.mSecret1GenKey + dataID + mData.mSecret2GenKey)));
        }

        private Aes CreateAes()
        {
            Aes aes = Aes.Create();
            aes.Key = SHA256.HashData(Encoding.UTF8.GetBytes(mData.mPrivateKey));
            aes.IV = MD5.HashData(Encoding.UTF8.GetBytes(mData.mSecret2GenKey));
            return aes;
        }

        /// <summary>
        /// The check value of an entry: it binds the encrypted value to its data ID.
        /// </summary>
        private byte[] Sign(string dataID, byte[] cipher)
        {
            using (HMACSHA256 hmac = new HMACSHA256(Encoding.UTF8.GetBytes(mData.mAntiCheatKey)))
            {
                return hmac.ComputeHash(Encoding.UTF8.GetBytes(dataID + ":" + Convert.ToBase64String(cipher)));
            }
        }
        #endregion
    }
}
