// Stand-in for Unity's built-in components the scene uses (colliders, SpriteRenderer, AudioSource, Camera,
// Canvas, CanvasGroup) and RectTransformUtility, with world and screen points mapped one to one.
using System;

namespace UnityEngine
{
    public class Collider : Component { }

    public class BoxCollider : Collider
    {
        public Vector3 size { get; set; } = Vector3.one;
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite { get; set; }
        public int sortingOrder { get; set; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1;
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = clip != null;
        public void Pause() => isPlaying = false;
    }

    public class Camera : Behaviour
    {
        /// <summary>
        /// Returns the world point unchanged, unlike Unity, which projects it through the camera
        /// into screen pixels.
        /// </summary>
        public Vector3 WorldToScreenPoint(Vector3 position) => position;
    }

    public class Canvas : Behaviour
    {
        public Camera worldCamera { get; set; }
    }

    public interface ICanvasRaycastFilter
    {
        bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera);
    }

    public class CanvasGroup : Behaviour, ICanvasRaycastFilter
    {
        public float alpha { get; set; } = 1;
        public bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera) => true;
    }

    public static class RectTransformUtility
    {
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            // Gives the plain offset from the rect's world position and always returns true;
            // Unity's result also depends on the camera and the rect's rotation and scale.
            localPoint = screenPoint - (Vector2)rect.position;
            return true;
        }

        public static bool ScreenPointToWorldPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector3 worldPoint)
        {
            worldPoint = new Vector3(screenPoint.x, screenPoint.y, 0);
            return true;
        }

        public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint, Camera cam)
        {
            Vector3 p = rect.position;
            return Math.Abs(screenPoint.x - p.x) <= rect.sizeDelta.x / 2 && Math.Abs(screenPoint.y - p.y) <= rect.sizeDelta.y / 2;
        }
    }
}
