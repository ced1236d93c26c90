using System.Collections.Generic;

namespace Jigsaw
{
    /// <summary>
    /// This class holds the game data values in memory by data ID.
    /// </summary>
    public class GameDataManager
    {
        #region Data Objects
        /// <summary>
        /// A value held for one data ID.
        /// </summary>
        public abstract class DataObject
        {
        }

        /// <summary>
        /// An integer value.
        /// </summary>
        public class IntObject : DataObject
        {
            public int mValue;

            public IntObject(int value)
            {
                mValue = value;
            }
        }

        /// <summary>
        /// A string value.
        /// </summary>
        public class StringObject : DataObject
        {
            public string mValue;

            public StringObject(string value)
            {
                mValue = value;
            }
        }

        /// <summary>
        /// A float value.
        /// </summary>
        public class FloatObject : DataObject
        {
            public float mValue;

            public FloatObject(float value)
            {
                mValue = value;
            }
        }

        /// <summary>
        /// A boolean value.
        /// </summary>
        public class BoolObject : DataObject
        {
            public bool mValue;

            public BoolObject(bool value)
            {
                mValue = value;
            }
        }
        #endregion

        #region Members
        /// <summary>
        /// The values by data ID.
        /// </summary>
        private Dictionary<string, DataObject> mDataObjects = new Dictionary<string, DataObject>();
        #endregion

        #region Instance Functions
        /// <summary>
        /// Initializes the manager for the game data system's data; the values are registered afterwards.
        /// </summary>
        public void Init(GameDataSystemData data)
        {
            Reset();
        }

        /// <summary>
        /// Clears every value.
        /// </summary>
        public void Reset()
        {
            mDataObjects.Clear();
        }

        /// <summary>
        /// Registers the value of a data ID.
        /// </summary>
        public void RegisterObject(string dataID, DataObject dataObject)
        {
            mDataObjects[dataID] = dataObject;
        }

        public int GetIntValue(string dataID)
        {
            IntObject dataObject = Find<IntObject>(dataID);
            return (null != dataObject) ? dataObject.mValue : 0;
        }

        public void SetIntValue(string dataID, int value)
        {
            IntObject dataObject = Find<IntObject>(dataID);
            if (null != dataObject)
            {
                dataObject.mValue = value;
            }
        }

        public string GetStringValue(string dataID)
        {
            StringObject dataObject = Find<StringObject>(dataID);
            return (null != dataObject) ? dataObject.mValue : string.Empty;
        }

        public void SetStringValue(string dataID, string value)
        {
            StringObject dataObject = Find<StringObject>(dataID);
            if (null != dataObject)
            {
                dataObject.mValue = value;
            }
        }

        public float GetFloatValue(string dataID)
        {
            FloatObject dataObject = Find<FloatObject>(dataID);
            return (null != dataObject) ? dataObject.mValue : 0.0f;
        }

        public void SetFloatValue(string dataID, float value)
        {
            FloatObject dataObject = Find<FloatObject>(dataID);
            if (null != dataObject)
            {
                dataObject.mValue = value;
            }
        }

        public bool GetBoolValue(string dataID)
        {
            BoolObject dataObject = Find<BoolObject>(dataID);
            return (null != dataObject) && dataObject.mValue;
        }

        public void SetBoolValue(string dataID, bool value)
        {
            BoolObject dataObject = Find<BoolObject>(dataID);
            if (null != dataObject)
            {
                dataObject.mValue = value;
            }
        }

        /// <summary>
        /// Returns the value object of a data ID, asserting when it is unknown or of another type.
        /// </summary>
        private T Find<T>(string dataID) where T : DataObject
        {
            DataObject dataObject;
            mDataObjects.TryGetValue(dataID, out dataObject);
            T result = dataObject as T;
            DEBUG.ASSERT(null != result, "No {0} data registered for ID {1}", typeof(T).Name, dataID);
            return result;
        }
        #endregion
    }
}
