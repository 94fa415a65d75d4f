// Stand-in for Unity's asset and rendering types (Sprite, Texture, Texture2D, Material, AudioClip, Renderer,
// SpriteRenderer, Collider, BoxCollider, AudioSource): they hold their values; nothing is drawn or played.
namespace UnityEngine
{
    public class Sprite : Object
    {
    }

    public class Texture : Object
    {
        public virtual int width { get; protected set; }

        public virtual int height { get; protected set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }
    }

    public class Material : Object
    {
        public int renderQueue { get; set; } = 3000;
    }

    public class AudioClip : Object
    {
    }

    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;

        public int sortingOrder { get; set; }

        public Material material { get; set; } = new Material();
    }

    public sealed class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }

        public Color color { get; set; } = Color.white;
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class BoxCollider : Collider
    {
    }

    // Plays nothing; it keeps its clip, mute flag and whether it is playing.
    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }

        public bool mute { get; set; }

        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = clip != null;
        }

        public void Stop()
        {
            isPlaying = false;
        }

        public void PlayOneShot(AudioClip clip)
        {
        }
    }
}
