using UnityEngine;

namespace Jigsaw
{
    /// <summary>
    /// An object that the input system hands the presses, moves and releases of a finger to.
    /// </summary>
    public interface InputSystemHandler
    {
        void HandlePress(Vector3 screenPos);
        void HandleRelease();
        void HandleMove(Vector3 screenPos);
        void HandleEnter();
        void HandleExit();
    }
}
