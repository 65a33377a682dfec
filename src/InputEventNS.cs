using System;
using System.Collections.Generic;
using UnityEngine;

namespace InputEventNS
{
    /// <summary>
    /// Registers pointer listeners; a runner object, made on first use and kept across scene loads,
    /// polls them every frame.
    /// </summary>
    public static class InputEvent
    {
        static InputEventRunner _runner;

        /// <summary>
        /// Calls down, drag (when the pointer moved) and up with the returned handler, which keeps
        /// the pointer positions of the last given seconds.
        /// </summary>
        public static InputHandler AddListenerTouchOrMouse(Action<InputHandler> _down, Action<InputHandler> _drag, Action<InputHandler> _up, float _seconds)
        {
            InputHandlerPointer handler = new InputHandlerPointer(_down, _drag, _up, _seconds);
            Runner.handlers.Add(handler);
            return handler;
        }

        public static void RemoveListener(InputHandler _handler)
        {
            // Without a runner there are no listeners to remove.
            if (_runner != null)
            {
                _runner.handlers.Remove(_handler);
            }
        }

        static InputEventRunner Runner
        {
            get
            {
                if (_runner == null)
                {
                    GameObject runnerObject = new GameObject("InputEvent");
                    UnityEngine.Object.DontDestroyOnLoad(runnerObject);
                    _runner = runnerObject.AddComponent<InputEventRunner>();
                }
                return _runner;
            }
        }
    }

    /// <summary>
    /// Owns the listeners and polls each of them once a frame.
    /// </summary>
    public class InputEventRunner : MonoBehaviour
    {
        public List<InputHandler> handlers = new List<InputHandler>();

        void Update()
        {
            // A copy, because a callback may add or remove listeners.
            foreach (InputHandler handler in handlers.ToArray())
            {
                handler.Poll();
            }
        }
    }

    public abstract class InputHandler
    {
        public abstract void Poll();
    }

    /// <summary>
    /// A pointer position in screen pixels and the time it was seen.
    /// </summary>
    public struct InputPosition
    {
        public Vector3 position;
        public float time;
    }

    /// <summary>
    /// Follows the touch or the left mouse button.
    /// </summary>
    public class InputHandlerPointer : InputHandler
    {
        public Vector3 currentPosition;
        // The positions of the last seconds of the gesture, oldest first, from the touch-down on.
        public List<InputPosition> positions = new List<InputPosition>();

        Action<InputHandler> _down;
        Action<InputHandler> _drag;
        Action<InputHandler> _up;
        float _seconds;
        bool _pressed;

        public InputHandlerPointer(Action<InputHandler> _down, Action<InputHandler> _drag, Action<InputHandler> _up, float _seconds)
        {
            this._down = _down;
            this._drag = _drag;
            this._up = _up;
            this._seconds = _seconds;
        }

        public override void Poll()
        {
            if (Input.GetMouseButtonDown(0))
            {
                _pressed = true;
                positions.Clear();
                Record();
                _down(this);
            }
            else if (_pressed && Input.mousePosition != currentPosition)
            {
                Record();
                _drag(this);
            }

            if (_pressed && Input.GetMouseButtonUp(0))
            {
                _pressed = false;
                Record();
                _up(this);
            }
        }

        void Record()
        {
            currentPosition = Input.mousePosition;
            positions.Add(new InputPosition { position = currentPosition, time = Time.time });
            // The newest position always stays.
            positions.RemoveAll(p => p.time < Time.time - _seconds);
        }
    }
}
