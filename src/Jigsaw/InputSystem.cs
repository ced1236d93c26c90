using UnityEngine;
using System.Collections.Generic;

namespace Jigsaw
{
    /// <summary>
    /// This class handles all input in the game.
    /// </summary>
    public class InputSystem : MonoBehaviour 
    {
        /// <summary>
        /// This is the singleton instance of the Input System class.
        /// </summary>
        private static InputSystem mInstance = null;

        /// <summary>
        /// This member holds the input handlers using this system.
        /// </summary>
        private Dictionary<int, InputSystemHandler> mInputHandlers;

        /// <summary>
        /// This member holds whether or not input is enabled.
        /// </summary>
        private bool mEnabled;

        /// <summary>
        /// This function initializes the input system object.
        /// </summary>
        private void Awake()
        {
            // Maps each finger ID to the handler that finger pressed.
            mInputHandlers = new Dictionary<int, InputSystemHandler>();
            // Input starts disabled, and no touches are handled until Enable is called.
            mEnabled = false;

            // The most recent Awake replaces the instance. GetInstance returns null before any
            // Awake has run.
            mInstance = this;
        }

        /// <summary>
        /// This function returns the instance of the input system.
        /// </summary>
        /// <returns>The instance of the input system.</returns>
        public static InputSystem GetInstance()
        {
            return mInstance;
        }

        /// <summary>
        /// This function enables the input system.
        /// </summary>
        public void Enable()
        {
            DEBUG.LOG("*** INPUT IS ENABLED ***");
            // Clearing drops tracked fingers without calling HandleRelease on their handlers.
            ClearInputs();
            mEnabled = true;
        }

        /// <summary>
        /// This function disables the input system.
        /// </summary>
        public void Disable()
        {
            DEBUG.LOG("*** INPUT IS DISABLED ***");
            ClearInputs();
            mEnabled = false;
        }

        /// <summary>
        /// This function returns whether or not input is enabled.
        /// </summary>
        /// <returns>True for input enabled, and false otherwise.</returns>
        public bool IsEnabled()
        {
            return mEnabled;
        }

        /// <summary>
        /// This function clears any current input.
        /// </summary>
        public void ClearInputs()
        {
            mInputHandlers.Clear();
        }

        /// <summary>
        /// This function handles updating the input system.
        /// </summary>
        private void Update()
        {
            if (mEnabled)
            {
                // Stationary touches fall through every branch and are ignored.
                for (int i = 0; i < Input.touchCount; ++i)
                {
                    Touch touch = Input.GetTouch(i);

                    // Handle new touches
                    if (TouchPhase.Began == touch.phase)
                    {
                        CheckPress(touch.fingerId, touch.position);
                    }
                    // Handle touch-ends, and touches the system cancels
                    else if (TouchPhase.Ended == touch.phase || TouchPhase.Canceled == touch.phase)
                    {
                        // A cancelled touch is treated like a lift, so its handler still gets
                        // HandleRelease.
                        CheckRelease(touch.fingerId);
                    }
                    // Handle what this finger is on
                    else if (TouchPhase.Moved == touch.phase)
                    {
                        CheckMove(touch.fingerId, touch.position);
                    }
                }
            }
        }

        /// <summary>
        /// This function checks if there is an input handler at the specified position to respond to
        /// the input.
        /// </summary>
        /// <param name="pos">The input position to check.</param>
        private void CheckPress(int inputID, Vector3 pos)
        {
            RaycastHit hit = new RaycastHit();
            // Needs a main camera, and only 3D colliders are hit by Physics.Raycast.
            Ray ray = Camera.main.ScreenPointToRay(pos);
            if (Physics.Raycast(ray, out hit))
            {
                InputSystemHandler inputHandler = hit.transform.GetComponent<InputSystemHandler>();
                if (null != inputHandler)
                {
                    // Only add the handler if its not already there
                    if (!mInputHandlers.ContainsKey(inputID) && !mInputHandlers.ContainsValue(inputHandler))
                    {
                        mInputHandlers.Add(inputID, inputHandler);
                        inputHandler.HandlePress(pos);
                    }
                }
            }
        }

        /// <summary>
        /// This function checks if there is an input handler registered for release at the
        /// specified position.
        /// </summary>
        /// <param name="inputID">The ID of the input.</param>
        private void CheckRelease(int inputID)
        {
            if (mInputHandlers.ContainsKey(inputID))
            {
                InputSystemHandler inputHandler = mInputHandlers[inputID];
                inputHandler.HandleRelease();
                // Removed after release so that the finger ID can be bound again by a later touch.
                mInputHandlers.Remove(inputID);
            }
        }

        /// <summary>
        /// This function checks if there is an input handler to notify for movement at the
        /// specified position.
        /// </summary>
        /// <param name="inputID">The ID of the input.</param>
        private void CheckMove(int inputID, Vector3 pos)
        {
            if (mInputHandlers.ContainsKey(inputID))
            {
                // Notify the interested object about the move
                InputSystemHandler inputHandler = mInputHandlers[inputID];

                // On move
                inputHandler.HandleMove(pos);

                // Check if we are still on the handler
                InputSystemHandler foundTransformHandler = null;

                RaycastHit hit = new RaycastHit();
                Ray ray = Camera.main.ScreenPointToRay(pos);
                if (Physics.Raycast(ray, out hit))
                {
                    foundTransformHandler = hit.transform.GetComponent<InputSystemHandler>();
                }

                // If the handler isn't the same as last time, notify we are not there anymore
                if (inputHandler != foundTransformHandler)
                {
                    // Exit or Enter fires on every move, not only when the finger crosses the
                    // edge. The finger stays bound to the handler even while it is off it.
                    inputHandler.HandleExit();
                }
                else
                {
                    inputHandler.HandleEnter();
                }
            }
        }
    }
}
