using UnityEngine;

namespace Jigsaw
{
    /// <summary>
    /// One item of the game data: its ID, its type and its default value as raw text.
    /// </summary>
    [System.Serializable]
    public class GameDataItem
    {
        [SerializeField]
        private string mID = string.Empty;
        [SerializeField]
        private GameDataItemType mItemType = GameDataItemType.Type_None;
        [SerializeField]
        private string mDefaultValue = string.Empty;

        /// <summary>
        /// Returns the data ID
        /// </summary>
        public string GetID()
        {
            return mID;
        }

        /// <summary>
        /// Returns the value type
        /// </summary>
        public GameDataItemType GetItemType()
        {
            return mItemType;
        }

        /// <summary>
        /// Sets the value type
        /// </summary>
        public void SetItemType(GameDataItemType itemType)
        {
            mItemType = itemType;
        }

        /// <summary>
        /// Returns the default value as raw text
        /// </summary>
        public string GetRawDefaultValue()
        {
            return mDefaultValue;
        }

        /// <summary>
        /// Sets the default value as raw text
        /// </summary>
        public void SetDefaultValue(string value)
        {
            mDefaultValue = value;
        }
    }
}
