// Stand-in for the engine: assets (textures, sprites, materials, meshes, clips) and the built-in
// components the scripts use. Nothing is drawn and nothing sounds; there is no physics, so a body
// moves only where a script puts it.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TextureWrapMode
    {
        Repeat = 0,
        Clamp = 1
    }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
        public TextureWrapMode wrapMode { get; set; }
    }

    // Placeholder texture: keeps only its size.
    public class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        // Reads the size from a PNG header; the pixels are not kept.
        public bool LoadImage(byte[] data)
        {
            // JPG data gives false here, unlike Unity, which loads JPG as well as PNG.
            if (data == null || data.Length < 24 || data[1] != 'P' || data[2] != 'N' || data[3] != 'G') return false;
            width = data[16] << 24 | data[17] << 16 | data[18] << 8 | data[19];
            height = data[20] << 24 | data[21] << 16 | data[22] << 8 | data[23];
            return true;
        }
    }

    public class Sprite : Object
    {
        public Rect rect { get; private set; }

        /// <summary>
        /// The texture and pivot are dropped in this stub, unlike Unity, whose sprite keeps both.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite { rect = rect };
        }
    }

    public class Material : Object
    {
        readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();

        public Texture mainTexture
        {
            get { return GetTexture("_MainTex"); }
            set { SetTexture("_MainTex", value); }
        }

        public void SetTexture(string propertyName, Texture value)
        {
            textures[propertyName] = value;
        }

        public Texture GetTexture(string propertyName)
        {
            Texture t;
            return textures.TryGetValue(propertyName, out t) ? t : null;
        }
    }

    public class Mesh : Object
    {
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = clip != null;
        }

        public void Stop()
        {
            isPlaying = false;
        }

        /// <summary>
        /// Does nothing in this stub, unlike Unity, which plays the given clip once without
        /// replacing clip.
        /// </summary>
        public void PlayOneShot(AudioClip oneShot)
        {
        }
    }

    public class Renderer : Component
    {
        public bool enabled { get; set; }
        public Material material { get; set; }

        public Renderer()
        {
            enabled = true;
            material = new Material();
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class Rigidbody : Component
    {
        public bool isKinematic { get; set; }

        public Vector3 position
        {
            get { return transform.position; }
            set { transform.position = value; }
        }

        public Quaternion rotation
        {
            get { return transform.rotation; }
            set { transform.rotation = value; }
        }

        /// <summary>
        /// The body moves at once in this stub; in Unity the move takes effect at the next physics
        /// step.
        /// </summary>
        public void MovePosition(Vector3 position)
        {
            transform.position = position;
        }

        public void MoveRotation(Quaternion rot)
        {
            transform.rotation = rot;
        }
    }

    public class Collision
    {
        public GameObject gameObject { get; internal set; }
    }

    public class Camera : Behaviour
    {
        // The object tagged MainCamera.
        public static Camera main
        {
            get
            {
                foreach (GameObject go in HostLoop.Objects)
                    if (go.tag == "MainCamera" && go.activeInHierarchy) return go.GetComponent<Camera>();
                return null;
            }
        }

        /// <summary>
        /// A plain linear mapping: screen x across the width spans lane x -0.5 to 0.5; screen y
        /// over the height gives 0 to 1; z is kept.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return new Vector3(position.x / Screen.width - 0.5f, position.y / Screen.height, position.z);
        }
    }

    public class AnimationEvent
    {
        public float time { get; set; }
        public string functionName { get; set; }
    }

    public class AnimationClip : Object
    {
        internal readonly List<AnimationEvent> events = new List<AnimationEvent>();
        public float length { get; set; }

        public void AddEvent(AnimationEvent evt)
        {
            events.Add(evt);
        }
    }

    // Plays its clip over its length; each event is sent with SendMessage when its time passes.
    public class Animation : Behaviour
    {
        public AnimationClip clip { get; set; }
        float playTime = -1;

        public bool isPlaying
        {
            get { return playTime >= 0; }
        }

        public bool Play()
        {
            if (clip == null) return false;
            playTime = 0;
            return true;
        }

        void Update()
        {
            if (playTime < 0) return;
            float before = playTime;
            playTime += Time.deltaTime;
            foreach (AnimationEvent e in clip.events.ToArray())
                if (e.time >= before && e.time < playTime) SendMessage(e.functionName);
            if (playTime >= clip.length) playTime = -1;
        }
    }
}
