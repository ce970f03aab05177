// Stand-in for the Unity engine: UI and video components that keep their values.
namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
        public Color color = Color.white;
    }

    public class Image : Behaviour
    {
        public Color color = Color.white;
    }

    public class Shadow : Behaviour
    {
        public Color effectColor = new Color(0, 0, 0, 0.5f);
    }
}

namespace UnityEngine.Video
{
    public class VideoPlayer : Behaviour
    {
        public ulong frameCount;
        public float playbackSpeed = 1f;
    }
}
