// Stand-in for the Unity engine: rendering (Camera, Renderer, SpriteRenderer, Material, Sprite, Texture2D, TextMesh, ParticleSystem); nothing is drawn.
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using UnityEngine.Hosting;

namespace UnityEngine
{
    /// <summary>Orthographic; the world view is centred on the camera, half-height orthographicSize, Screen's aspect.</summary>
    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;

        public static Camera main => Engine.ActiveObjects().Where(g => g.CompareTag("MainCamera")).Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null);

        float HalfWidth => orthographicSize * Screen.width / Screen.height;

        public Ray ScreenPointToRay(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Ray(new Vector3(c.x + (p.x / Screen.width * 2 - 1) * HalfWidth, c.y + (p.y / Screen.height * 2 - 1) * orthographicSize, c.z), Vector3.forward);
        }

        public Vector3 WorldToScreenPoint(Vector3 w)
        {
            Vector3 c = transform.position;
            return new Vector3(((w.x - c.x) / HalfWidth + 1) / 2 * Screen.width, ((w.y - c.y) / orthographicSize + 1) / 2 * Screen.height, w.z - c.z);
        }
    }

    public class Material : Object
    {
        public Color color = Color.white;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        Material mat;
        [NonSerialized] bool ownMaterial;
        /// <summary>This renderer's own material, copied from the one it shares on first use (as in Unity).</summary>
        public Material material
        {
            get
            {
                if (!ownMaterial) { mat = new Material { name = mat?.name ?? "Default", color = mat?.color ?? Color.white }; ownMaterial = true; }
                return mat;
            }
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class MeshRenderer : Renderer { }

    /// <summary>A named placeholder: the host creates them with new Sprite { name = "..." }.</summary>
    public class Sprite : Object { }

    public class Texture : Object
    {
        public virtual int width { get; }
        public virtual int height { get; }
    }

    public enum TextureFormat { RGB24 = 3, RGBA32 = 4 }

    public class Texture2D : Texture
    {
        readonly int w, h;
        public Texture2D(int width, int height) { w = width; h = height; }
        public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { }
        public override int width => w;
        public override int height => h;

        // The stand-in draws nothing, so what is read from the screen is blank and the pixels stay as they are.
        // As in Unity, a rectangle outside the screen, or one that does not fit the texture at destX, destY, is an error.
        public void ReadPixels(Rect source, int destX, int destY)
        {
            if (source.x < 0 || source.y < 0 || source.x + source.width > Screen.width || source.y + source.height > Screen.height
                || destX < 0 || destY < 0 || destX + source.width > w || destY + source.height > h)
                Debug.LogError("Trying to read pixels out of bounds");
        }
        public void Apply() { }

        /// <summary>A valid PNG of this size, all black.</summary>
        public byte[] EncodeToPNG()
        {
            var ms = new MemoryStream();
            ms.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
            var ihdr = new byte[13];
            Big(ihdr, 0, (uint)w); Big(ihdr, 4, (uint)h); ihdr[8] = 8; ihdr[9] = 2;
            Chunk(ms, "IHDR", ihdr);
            var raw = new MemoryStream();
            using (var z = new ZLibStream(raw, CompressionLevel.Optimal, true))
            {
                var row = new byte[1 + 3 * w];
                for (int y = 0; y < h; y++) z.Write(row);
            }
            Chunk(ms, "IDAT", raw.ToArray());
            Chunk(ms, "IEND", new byte[0]);
            return ms.ToArray();
        }

        static void Big(byte[] b, int at, uint v) { b[at] = (byte)(v >> 24); b[at + 1] = (byte)(v >> 16); b[at + 2] = (byte)(v >> 8); b[at + 3] = (byte)v; }

        static void Chunk(Stream s, string type, byte[] data)
        {
            var head = new byte[8];
            Big(head, 0, (uint)data.Length);
            for (int i = 0; i < 4; i++) head[4 + i] = (byte)type[i];
            uint crc = 0xFFFFFFFF;
            foreach (byte b in head.Skip(4).Concat(data))
            {
                crc ^= b;
                for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
            }
            var tail = new byte[4];
            Big(tail, 0, ~crc);
            s.Write(head); s.Write(data); s.Write(tail);
        }
    }

    [RequireComponent(typeof(MeshRenderer))]
    public class TextMesh : Component
    {
        public string text = "";
        public Color color = Color.white;
    }

    public class ParticleSystem : Component
    {
        public void Play() => Engine.Log("[fx] " + name);
    }
}
