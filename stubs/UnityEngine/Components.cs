// Stand-in for the Unity engine's built-in components (UnityEngine, UnityEngine.UI,
// UnityEngine.EventSystems): they hold what the scripts set and read; nothing is drawn or heard.
namespace UnityEngine
{
    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public float volume = 1;
        public AudioClip clip;

        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = enabled;

        public void Stop() => isPlaying = false;
    }

    public static class AudioListener
    {
        public static bool pause;
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
    }

    public class SpriteRenderer : Component
    {
        public bool enabled = true;
        public Color color = new Color(1, 1, 1, 1);
    }

    public class Collider : Component
    {
        public bool enabled = true;
    }

    public class Canvas : Behaviour
    {
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Image : Behaviour
    {
        public Color color = new Color(1, 1, 1, 1);
    }

    public class Selectable : Behaviour
    {
        /// <summary>
        /// Unity's Transition also has SpriteSwap and Animation; this stub has only None and
        /// ColorTint.
        /// </summary>
        public enum Transition { None, ColorTint }

        public Transition transition = Transition.ColorTint;
    }

    public class Button : Selectable
    {
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : Behaviour
    {
        public int pixelDragThreshold = 10;
    }
}
