using UnityEngine;
using System.Collections.Generic;
using System;

namespace Jigsaw
{
    /// <summary>
    /// This class handles persisting data from the game.
    /// </summary>
    public class GameDataSystem
    {
        #region Members

        /// <summary>
        /// This is the singleton instance of the class.
        /// </summary>
        private static GameDataSystem mInstance = null;

        /// <summary>
        /// The interface used to load/save game data.
        /// </summary>
        private GameDataSystemInterface mGameDataSystemInterface;

        /// <summary>
        /// This is the data system data.
        /// </summary>
        private GameDataSystemData mGameDataSystemData;

        /// <summary>
        /// This object handles the encryption for saving/loading data.
        /// </summary>
        private GameDataEncryption mGameDataEncryption;

        /// <summary>
        /// This object handles the main game data.
        /// </summary>
        private GameDataManager mGameDataMain;

        /// <summary>
        /// This class handles storing and accessing details about Assets.
        /// </summary>
        private class AssetDetails
        {
            public AssetDetails()
            {

            }

            public static string RUNTIME_ASSET_NAME = "Jigsaw_Gen/GameDataSystem";
            /// <summary>
            /// Editor path for the same asset, e.g.
            /// "Assets/Resources/Jigsaw_Gen/GameDataSystem.asset". Creating it there lets
            /// Resources.Load find it through RUNTIME_ASSET_NAME.
            /// </summary>
            public static string ASSET_LOCATION = string.Format("Assets/Resources/{0}.asset", RUNTIME_ASSET_NAME);
        }

        #endregion


        #region Instance Functions

        /// <summary>
        /// Default constructor.
        /// </summary>
        protected GameDataSystem()
        {
            // Both modules must exist before Reset runs, because Reset initializes them with the
            // loaded data asset.
            mGameDataEncryption = new GameDataEncryption();
            mGameDataMain = new GameDataManager();

            // After construction every item in the asset is already registered, holding its stored
            // value or its parsed default.
            Reset();
        }

        /// <summary>
        /// Returns the singleton instance of this class.
        /// </summary>
        public static GameDataSystem GetInstance()
        {
            // Created on the first request. Later calls return this same object, and it is never
            // replaced.
            if (null == mInstance)
            {
                mInstance = new GameDataSystem();
            }

            return mInstance;
        }

        /// <summary>
        /// Resets the GameDataSystem.
        /// </summary>
        public void Reset()
        {
            // With no interface set, WriteDataObject stores values through the encryption module
            // directly.
            mGameDataSystemInterface = null;

            // Load/Create the game data system data asset
            mGameDataSystemData = Resources.Load<GameDataSystemData>(AssetDetails.RUNTIME_ASSET_NAME);

            // Resources.Load returns null when no asset exists at the runtime path, so a new asset
            // is created at the editor path instead.
            if (null == mGameDataSystemData)
            {
                mGameDataSystemData = AssetController.Create<GameDataSystemData>(AssetDetails.ASSET_LOCATION);
            }

            // Initialize the modules
            mGameDataEncryption.Init(mGameDataSystemData);
            // Both modules are initialized before registration, because RegisterMainData reads
            // values through the encryption module.
            mGameDataMain.Init(mGameDataSystemData);

            RegisterMainData();
        }

        /// <summary>
        /// Registers the game data.
        /// </summary>
        public void RegisterMainData()
        {
            // The manager is reset first so that each call rebuilds registrations from the current
            // item list.
            mGameDataMain.Reset();

            foreach (GameDataItem dataItem in mGameDataSystemData.mItems)
            {
                // Perform default loading
                GameDataManager.DataObject dataObject = null;

                string dataID = dataItem.GetID();

                // Each raw default is a string parsed to the item's type. The encryption module
                // receives the ID and the parsed default, and whatever it returns is what gets
                // registered.
                switch (dataItem.GetItemType())
                {
                    case GameDataItemType.Type_Integer:
                        {
                            // Parses with the current culture. A non-numeric default throws
                            // FormatException, which stops registration of all remaining items.
                            int intValue = Convert.ToInt32(dataItem.GetRawDefaultValue());
                            dataObject = new GameDataManager.IntObject(mGameDataEncryption.GetIntValue(dataID, intValue));
                        }
                        break;
                    case GameDataItemType.Type_String:
                        {
                            string strValue = dataItem.GetRawDefaultValue();
                            dataObject = new GameDataManager.StringObject(mGameDataEncryption.GetStringValue(dataID, strValue));
                        }
                        break;
                    case GameDataItemType.Type_Float:
                        {
                            // The invariant culture means "1.5" parses the same on every device.
                            // Convert.ToDecimal does not accept exponents, so "1e3" throws
                            // FormatException.
                            float floatVal = (float)Convert.ToDecimal(dataItem.GetRawDefaultValue(), System.Globalization.CultureInfo.InvariantCulture);
                            dataObject = new GameDataManager.FloatObject(mGameDataEncryption.GetFloatValue(dataID, floatVal));
                        }
                        break;
                    case GameDataItemType.Type_Boolean:
                        {
                            // Accepts "True" or "false" in any case but not "1". A null default
                            // gives false.
                            bool boolVal = Convert.ToBoolean(dataItem.GetRawDefaultValue());
                            dataObject = new GameDataManager.BoolObject(mGameDataEncryption.GetBoolValue(dataID, boolVal));
                        }
                        break;
                    default:
                        {
                            // Unknown types, including Type_None, register nothing, and the loop
                            // continues with the next item.
                            DEBUG.ASSERT(false, "Unhandled data item type {0}", dataItem.GetItemType());
                        }
                        break;
                }

                // Did we get a valid object
                if (null != dataObject)
                {
                    // Only items whose type was handled above reach the manager.
                    mGameDataMain.RegisterObject(dataID, dataObject);
                }
            }
        }

        /// <summary>
        /// Returns the game's gameplay data.
        /// </summary>
        /// <returns>The game's gameplay data.</returns>
        public GameDataManager GetMainGameData()
        {
            return mGameDataMain;
        }

        /// <summary>
        /// Returns the number of data items for this game data system.
        /// </summary>
        public int GetDataItemCount()
        {
            return mGameDataSystemData.mItems.Count;
        }

        /// <summary>
        /// Adds an item to the game data system.
        /// </summary>
        public void AddItem(GameDataItem dataItem)
        {
            // Only add if we don't already have this item
            if (!mGameDataSystemData.mItems.Contains(dataItem))
            {
                // The duplicate check is on the item object passed in, not on its ID. Two items
                // can share an ID, and GetItemByID then returns the first one.
                mGameDataSystemData.mItems.Add(dataItem);
            }
        }

        /// <summary>
        /// Removes an item from the game data system.
        /// </summary>
        public void RemoveItem(int itemIndex)
        {
            // Remove the item at the specified index
            GameDataItem dataItem = GetItemByIndex(itemIndex);
            // An out-of-range index gives null, so nothing is removed and no error is raised.
            if (null != dataItem)
            {
                mGameDataSystemData.mItems.Remove(dataItem);
            }
        }

        /// <summary>
        /// Returns the item ID for the item at the specified index.
        /// </summary>
        /// <param name="itemIndex">The index of the item.</param>
        /// <returns>The item ID for the item at the specified index.</returns>
        public string GetItemID(int itemIndex)
        {
            GameDataItem dataItem = GetItemByIndex(itemIndex);
            // Falls back to an empty string for an out-of-range index.
            string dataID = (null != dataItem) ? dataItem.GetID() : string.Empty;
            return dataID;
        }

        /// <summary>
        /// Returns the default item value for the item at the specified index.
        /// </summary>
        /// <param name="itemIndex">The index of the item.</param>
        /// <returns>The default item value for the item at the specified index.</returns>
        public string GetItemDefaultValue(int itemIndex)
        {
            GameDataItem dataItem = GetItemByIndex(itemIndex);
            // Falls back to "-" for an out-of-range index, so the result cannot be told apart from
            // an item whose default really is "-".
            string dataValue = (null != dataItem) ? dataItem.GetRawDefaultValue() : "-";
            return dataValue;
        }

        /// <summary>
        /// Sets the default item value for the item at the specified index.
        /// </summary>
        /// <param name="itemIndex">The index of the item.</param>
        /// <param name="itemValue">The new default value of the item.</param>
        public void SetItemDefaultValue(int itemIndex, string itemValue)
        {
            GameDataItem dataItem = GetItemByIndex(itemIndex);
            if (null != dataItem)
            {
                // This edits the item in the asset only. The manager keeps the old value until
                // RegisterMainData runs again.
                dataItem.SetDefaultValue(itemValue);
            }
        }

        /// <summary>
        /// Returns the item type for the item at the specified index.
        /// </summary>
        /// <param name="itemIndex">The index of the item.</param>
        /// <returns>The item type for the item at the specified index.</returns>
        public GameDataItemType GetItemType(int itemIndex)
        {
            GameDataItem dataItem = GetItemByIndex(itemIndex);
            // Falls back to Type_None for an out-of-range index.
            GameDataItemType itemType = (null != dataItem) ? dataItem.GetItemType() : GameDataItemType.Type_None;
            return itemType;
        }

        /// <summary>
        /// Sets the item type for the item at the specified index.
        /// </summary>
        /// <param name="itemIndex">The index of the item.</param>
        /// <param name="dataItemType">The new type of the item.</param>
        public void SetItemType(int itemIndex, GameDataItemType dataItemType)
        {
            GameDataItem dataItem = GetItemByIndex(itemIndex);
            if (null != dataItem)
            {
                // Changing the type changes how the default is parsed on the next registration and
                // how the value is written.
                dataItem.SetItemType(dataItemType);
            }
        }

        /// <summary>
        /// This function returns the item using the specified index.
        /// </summary>
        /// <param name="itemIndex">The index of the item to find and return.</param>
        /// <returns>The item found at the specified index.</returns>
        public GameDataItem GetItemByIndex(int itemIndex)
        {
            GameDataItem foundItem = null;

            // Negative or too-large indices return null rather than throwing.
            if (0 <= itemIndex && GetDataItemCount() > itemIndex)
            {
                foundItem = mGameDataSystemData.mItems[itemIndex];
            }

            return foundItem;
        }

        /// <summary>
        /// This function returns the item with the specified ID.
        /// </summary>
        /// <param name="itemID">The ID of the item to find and return.</param>
        /// <returns>The item with the specified ID.</returns>
        public GameDataItem GetItemByID(string itemID)
        {
            GameDataItem foundItem = null;

            foreach(GameDataItem dataItem in mGameDataSystemData.mItems)
            {
                // An ordinal, case-sensitive comparison; the first match wins.
                if (itemID == dataItem.GetID())
                {
                    foundItem = dataItem;
                    break;
                }
            }

            return foundItem;
        }

        /// <summary>
        /// Save the game data for the specified game data item.
        /// </summary>
        /// <param name="dataID">The ID of the data item to save.</param>
        public void WriteData(string dataID)
        {
            // An unknown ID passes null, which WriteDataObject asserts on and skips.
            WriteDataObject(GetItemByID(dataID));
        }

        /// <summary>
        /// Save the game data for all game data items.
        /// </summary>
        public void WriteAllData()
        {
            foreach (GameDataItem dataItem in mGameDataSystemData.mItems)
            {
                WriteDataObject(dataItem);
            }
        }

        /// <summary>
        /// This function writes the specified data item to data storage.
        /// </summary>
        /// <param name="dataItem">The data item to write to disk.</param>
        private void WriteDataObject(GameDataItem dataItem)
        {
            if (null != dataItem)
            {
                string dataID = dataItem.GetID();

                // Writes the current value held by the manager, not the item's default.
                switch (dataItem.GetItemType())
                {
                    case GameDataItemType.Type_Integer:
                        {
                            int intValue = mGameDataMain.GetIntValue(dataID);

                            // If no interface use direct access
                            if (null == mGameDataSystemInterface)
                            {
                                mGameDataEncryption.SetIntValue(dataID, intValue);
                            }
                            // Othwerwise use the interface
                            else
                            {
                                // Interface values carry a type tag, e.g. 42 becomes "INT:42".
                                mGameDataSystemInterface.WriteData(dataID, string.Format("INT:{0}", intValue));
                            }
                        }
                        break;
                    case GameDataItemType.Type_String:
                        {
                            string strValue = mGameDataMain.GetStringValue(dataID);

                            // If no interface use direct access
                            if (null == mGameDataSystemInterface)
                            {
                                mGameDataEncryption.SetStringValue(dataID, strValue);
                            }
                            // Othwerwise use the interface
                            else
                            {
                                mGameDataSystemInterface.WriteData(dataID, string.Format("STRING:{0}", strValue));
                            }
                        }
                        break;
                    case GameDataItemType.Type_Float:
                        {
                            float floatValue = mGameDataMain.GetFloatValue(dataID);

                            // If no interface use direct access
                            if (null == mGameDataSystemInterface)
                            {
                                mGameDataEncryption.SetFloatValue(dataID, floatValue);
                            }
                            // Othwerwise use the interface
                            else
                            {
                                // Uses the current culture, so 1.5 is written as "FLOAT:1.5" or
                                // "FLOAT:1,5" depending on the device's settings.
                                mGameDataSystemInterface.WriteData(dataID, string.Format("FLOAT:{0}", floatValue));
                            }
                        }
                        break;
                    case GameDataItemType.Type_Boolean:
                        {
                            bool boolValue = mGameDataMain.GetBoolValue(dataID);

                            // If no interface use direct access
                            if (null == mGameDataSystemInterface)
                            {
                                mGameDataEncryption.SetBoolValue(dataID, boolValue);
                            }
                            // Othwerwise use the interface
                            else
                            {
                                // bool formats as "True" or "False", e.g. "BOOL:True".
                                mGameDataSystemInterface.WriteData(dataID, string.Format("BOOL:{0}", boolValue));
                            }
                        }
                        break;
                    default:
                        {
                            DEBUG.ASSERT(false, "Unhandled data item type {0}", dataItem.GetItemType());
                        }
                        break;
                }
            }
            else
            {
                // Reached when WriteData is given an ID that matches no item.
                DEBUG.ASSERT(false, "The data item is null!");
            }
        }

        #endregion
    }
}
