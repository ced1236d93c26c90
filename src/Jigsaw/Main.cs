using UnityEngine;

namespace Jigsaw
{
    /// <summary>
    /// This class handles initializing a new-scene game.
    /// </summary>
    public class Main
    {
        /// <summary>
        /// This function creates a new GameManager object and initializes instanced game devices.
        /// </summary>
        [RuntimeInitializeOnLoadMethod()]
        private static void Init()
        {
			// Runs after the first scene loads. The prefab must exist at JIGSAW_PATH under
			// Resources and carry an AppMain component, otherwise the calls below throw.
			GameObject jigsawObj = GameObject.Instantiate(Resources.Load<GameObject>(JIGSAW_PATH));
            jigsawObj.name = "Jigsaw";
            GameObject.DontDestroyOnLoad(jigsawObj);

			AppMain appMain = jigsawObj.GetComponent<AppMain>();
			appMain.InitGame();
        }
        private static string JIGSAW_PATH = "Jigsaw/Prefabs/Jigsaw";
    }
}
