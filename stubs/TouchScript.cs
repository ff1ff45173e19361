// Stand-in for the TouchScript add-on's gestures. The touch screen is a device, so the host raises a
// recognised gesture with one call on the gesture; its events then fire as the add-on fires them.
using System;
using UnityEngine;

namespace TouchScript.Gestures
{
    public class Gesture : MonoBehaviour
    {
        public event EventHandler<EventArgs> StateChanged;
        public Vector2 ScreenPosition { get; private set; }

        protected void Recognize(EventHandler<EventArgs> handler, Vector2 screenPosition)
        {
            ScreenPosition = screenPosition;
            // StateChanged fires only once per recognition, with empty arguments, and this stub
            // keeps no State for a handler to read. The add-on reports each state the gesture
            // passes through and puts the old and new state in its arguments.
            StateChanged?.Invoke(this, EventArgs.Empty);
            handler?.Invoke(this, EventArgs.Empty);
        }
    }

    public class TapGesture : Gesture
    {
        public event EventHandler<EventArgs> Tapped;
        public void Tap(Vector2 screenPosition) => Recognize(Tapped, screenPosition);
    }

    public class FlickGesture : Gesture
    {
        public event EventHandler<EventArgs> Flicked;
        public Vector2 ScreenFlickVector { get; private set; }
        public void Flick(Vector2 screenPosition, Vector2 flickVector) { ScreenFlickVector = flickVector; Recognize(Flicked, screenPosition); }
    }

    public class LongPressGesture : Gesture
    {
        public event EventHandler<EventArgs> LongPressed;
        public void LongPress(Vector2 screenPosition) => Recognize(LongPressed, screenPosition);
    }

    public class ReleaseGesture : Gesture
    {
        public event EventHandler<EventArgs> Released;
        public void Release(Vector2 screenPosition) => Recognize(Released, screenPosition);
    }
}

namespace TouchScript.Gestures.TransformGestures
{
    public class TransformGesture : Gesture
    {
        public event EventHandler<EventArgs> TransformStarted, Transformed, TransformCompleted;
        public void BeginTransform(Vector2 screenPosition) => Recognize(TransformStarted, screenPosition);
        public void MoveTo(Vector2 screenPosition) => Recognize(Transformed, screenPosition);
        public void EndTransform(Vector2 screenPosition) => Recognize(TransformCompleted, screenPosition);
    }
}
