using UnityEngine;
using System.Collections.Generic;

namespace Jigsaw
{
    /// <summary>
    /// This class defines the data available to the game data system.
    /// </summary>
    public class GameDataSystemData : ScriptableObject
    {
        /// <summary>
        /// These are serialized into the asset, so values set there override these initializers.
        /// </summary>
        public string mPrivateKey = "PRIVATE_KEY_PLACEHOLDER";    
        public string mSecret1GenKey = "SECRET1_GEN_KEY_PLACEHOLDER";
        public string mSecret2GenKey = "SECRET2_GEN_KEY_PLACEHOLDER";
        public string mAntiCheatKey = "ANTI_CHEAT_KEY_PLACEHOLDER";

        /// <summary>
        /// The list order is the index order used by GetItemByIndex.
        /// </summary>
        public List<GameDataItem> mItems = new List<GameDataItem>();
    }
}
