using System;
using System.Collections.Generic;
using System.IO;
using System.Numerics;
using System.Text;

namespace ContentGen
{
    /// <summary>
    /// Writes placeholder textures and models as MonoGame .xnb files (DesktopGL, XNB version 5,
    /// uncompressed), in the layout MonoGame's ContentReaders read (Texture2DReader, ModelReader,
    /// VertexBufferReader, IndexBufferReader, BasicEffectReader, EffectReader, DictionaryReader,
    /// ArrayReader, BoundingSphereReader, TimeSpanReader).
    ///
    /// Model sizes, X x Y x Z in model units, looked up by the asset's file name (after
    /// "Model/Draw/" or "Model/Collision/", with "__collision" dropped, so a part's collision model
    /// is the same box as its draw model); the first prefix that matches wins. Boxes are centred on
    /// the origin unless noted. A stage part is drawn at scale (SX/100, SY/100, 0.1), so X and Y
    /// are world units at SX = SY = 100 and the world depth is Z/10.
    ///   box                 40 x  40 x  40   (the player's hidden transform model)
    ///   billboard           100 x 100 quad facing +Z, no depth (backgrounds at scale 20 tile 2000 apart)
    ///   deadline_*          square ring, opening 19200 x 19200, bars 1000 wide, Z 1000
    ///                       (the frame is drawn at scale 0.1: opening 1920 around the radius-940 edge)
    ///   ita_s_*             100 x  30 x 400
    ///   ita_*               200 x  40 x 400
    ///   togetoge_maru_*      80 x  80 x 800
    ///   togetoge_*          200 x  40 x 400  (togetoge_ita_*, togetoge_kaiten_*)
    ///   kaiten_*            200 x  40 x 400
    ///   u_*_harf            100 x 100 x 400
    ///   u_*                 200 x 100 x 400
    ///   tansu_*, katanuki_* 100 x 100 x 600
    ///   tatami              200 x 100 x 200
    ///   mari_*               60 x  60 x 600
    ///   marunuki_*          150 x 150 x 400
    ///   star                 80 x  80 x 400
    ///   chochin_*            60 x  80 x 600
    ///   dai_*               150 x  60 x 600
    ///   daruma               60 x  70 x 600
    ///   husuma_*, shoji_*   100 x 200 x 100
    ///   kabe_*               40 x 300 x 400
    ///   hyotan               50 x  80 x 500
    ///   ishitoro             80 x 150 x 800
    ///   komedawara          120 x  80 x 800
    ///   kumiawase_*         150 x 150 x 400
    ///   taiko               100 x 100 x 600
    ///   koban                30 x  30 x  50  (coin; spins about Y)
    ///   kakeziku             40 x  10 x 600  (CheckPoint stands it up by 90 degrees about X:
    ///                                         40 wide, 60 high, 10 deep in the world; textured
    ///                                         with Texture/Model/kakeziku so the on/off swap shows)
    ///   G-ninzya            200 x 450 x 200  (feet at y = 0; drawn at 0.1: 20 x 45 x 20, feet 25
    ///                                         under the player's centre; skin effect material)
    ///   G-ninya-rakkasan    400 x 500 x 200  (feet at y = 0; BasicEffect, as Rakkasan.cs casts)
    ///   anything else       100 x 100 x 400
    /// Every model has one bone, one mesh and one part (VertexPositionNormalTexture, triangle list,
    /// faces clockwise seen from outside) and Tag = Dictionary&lt;string, object&gt; with
    /// "BoundingSphere" (BoundingSphere) and "Vertices" (Vector3[], every triangle's three corners in
    /// model space, wound so that MyRay's normal points out). The two character models also hold
    /// "Clips" = Dictionary&lt;string, TimeSpan&gt; { "Take 001": 470,000,000 ticks }.
    /// </summary>
    static class Xnb
    {
        static readonly (string Prefix, float X, float Y, float Z)[] Sizes =
        {
            ("box", 40, 40, 40),
            ("ita_s_", 100, 30, 400),
            ("ita_", 200, 40, 400),
            ("togetoge_maru_", 80, 80, 800),
            ("togetoge_", 200, 40, 400),
            ("kaiten_", 200, 40, 400),
            ("u_1_harf", 100, 100, 400),
            ("u_2_harf", 100, 100, 400),
            ("u_3_harf", 100, 100, 400),
            ("u_", 200, 100, 400),
            ("tansu_", 100, 100, 600),
            ("katanuki_", 100, 100, 600),
            ("tatami", 200, 100, 200),
            ("mari_", 60, 60, 600),
            ("marunuki_", 150, 150, 400),
            ("star", 80, 80, 400),
            ("chochin_", 60, 80, 600),
            ("dai_", 150, 60, 600),
            ("daruma", 60, 70, 600),
            ("husuma_", 100, 200, 100),
            ("shoji_", 100, 200, 100),
            ("kabe_", 40, 300, 400),
            ("hyotan", 50, 80, 500),
            ("ishitoro", 80, 150, 800),
            ("komedawara", 120, 80, 800),
            ("kumiawase_", 150, 150, 400),
            ("taiko", 100, 100, 600),
            ("koban", 30, 30, 50),
            ("kakeziku", 40, 10, 600),
        };

        const string ModelReader = "Microsoft.Xna.Framework.Content.ModelReader";
        const string StringReader = "Microsoft.Xna.Framework.Content.StringReader";
        const string VertexBufferReader = "Microsoft.Xna.Framework.Content.VertexBufferReader";
        const string VertexDeclarationReader = "Microsoft.Xna.Framework.Content.VertexDeclarationReader";
        const string IndexBufferReader = "Microsoft.Xna.Framework.Content.IndexBufferReader";
        const string BasicEffectReader = "Microsoft.Xna.Framework.Content.BasicEffectReader";
        const string EffectReader = "Microsoft.Xna.Framework.Content.EffectReader";
        const string ObjectDictionaryReader = "Microsoft.Xna.Framework.Content.DictionaryReader`2[[System.String, mscorlib],[System.Object, mscorlib]]";
        const string BoundingSphereReader = "Microsoft.Xna.Framework.Content.BoundingSphereReader";
        const string Vector3ArrayReader = "Microsoft.Xna.Framework.Content.ArrayReader`1[[Microsoft.Xna.Framework.Vector3, Microsoft.Xna.Framework]]";
        const string Vector3Reader = "Microsoft.Xna.Framework.Content.Vector3Reader";
        const string TimeSpanDictionaryReader = "Microsoft.Xna.Framework.Content.DictionaryReader`2[[System.String, mscorlib],[System.TimeSpan, mscorlib]]";
        const string TimeSpanReader = "Microsoft.Xna.Framework.Content.TimeSpanReader";

        /// <summary>Length of the character's one clip, "Take 001", in 100 ns ticks.</summary>
        const long ClipTicks = 470000000;

        /// <summary>
        /// Writes contentDir/name.xnb: an 8x8 Texture2D (SurfaceFormat.Color, one level) of one
        /// half-transparent colour taken from the name. "Texture/white" stays opaque white, since
        /// the fades tint it.
        /// </summary>
        public static void WriteTexture(string contentDir, string name)
        {
            byte[] rgba = { 255, 255, 255, 255 };
            if (name != "Texture/white")
            {
                uint h = Hash(name);
                rgba = new byte[] { (byte)(64 + h % 192), (byte)(64 + (h >> 8) % 192), (byte)(64 + (h >> 16) % 192), 128 };
            }
            Save(Path.Combine(contentDir, name + ".xnb"), new[] { "Microsoft.Xna.Framework.Content.Texture2DReader" }, 0, w =>
            {
                w.Write7BitEncodedInt(1);
                w.Write(0);     // SurfaceFormat.Color
                w.Write(8);
                w.Write(8);
                w.Write(1);     // levels
                w.Write(8 * 8 * 4);
                for (int i = 0; i < 8 * 8; i++)
                    w.Write(rgba);
            });
        }

        /// <summary>Writes contentDir/name.xnb: the placeholder model for this asset name (see the table above).</summary>
        public static void WriteModel(string contentDir, string name)
        {
            string file = name.Substring(name.LastIndexOf('/') + 1).Replace("__collision", "");
            var mesh = new Mesh();
            bool isCharacter = file == "G-ninzya" || file == "G-ninya-rakkasan";
            if (file == "billboard")
            {
                mesh.AddFace(Vector3.Zero, new Vector3(50, 50, 0), Vector3.UnitZ, Vector3.UnitX, Vector3.UnitY);
            }
            else if (file.StartsWith("deadline_"))
            {
                // Four bars round the opening: top and bottom full width, left and right between them.
                mesh.AddBox(new Vector3(-10600, 9600, -500), new Vector3(10600, 10600, 500));
                mesh.AddBox(new Vector3(-10600, -10600, -500), new Vector3(10600, -9600, 500));
                mesh.AddBox(new Vector3(-10600, -9600, -500), new Vector3(-9600, 9600, 500));
                mesh.AddBox(new Vector3(9600, -9600, -500), new Vector3(10600, 9600, 500));
            }
            else if (file == "G-ninzya")
            {
                mesh.AddBox(new Vector3(-100, 0, -100), new Vector3(100, 450, 100));
            }
            else if (file == "G-ninya-rakkasan")
            {
                mesh.AddBox(new Vector3(-200, 0, -100), new Vector3(200, 500, 100));
            }
            else
            {
                Vector3 size = new Vector3(100, 100, 400);
                int i = Array.FindIndex(Sizes, s => file.StartsWith(s.Prefix));
                if (i >= 0)
                    size = new Vector3(Sizes[i].X, Sizes[i].Y, Sizes[i].Z);
                else
                    Console.Error.WriteLine("ContentGen: no size for " + name + ", using 100 x 100 x 400");
                mesh.AddBox(-size / 2, size / 2);
            }
            // The skin effect is the character's material; the rest use BasicEffect.
            byte[] mgfx = file == "G-ninzya" ? SkinEffect.MgfxBytes() : null;
            string texture = file == "kakeziku" ? "../../Texture/Model/kakeziku" : "";

            // Sphere round the mesh's bounding box.
            Vector3 min = new Vector3(float.MaxValue), max = new Vector3(float.MinValue);
            foreach (Vector3 p in mesh.Corners)
            {
                min = Vector3.Min(min, p);
                max = Vector3.Max(max, p);
            }
            Vector3 center = (min + max) / 2;
            float radius = (max - min).Length() / 2;

            // Reader indices below are 1-based positions in this list.
            var readers = new List<string> { ModelReader, StringReader, VertexBufferReader, VertexDeclarationReader,
                IndexBufferReader, mgfx != null ? EffectReader : BasicEffectReader, ObjectDictionaryReader,
                BoundingSphereReader, Vector3ArrayReader, Vector3Reader };
            if (isCharacter)
            {
                readers.Add(TimeSpanDictionaryReader);
                readers.Add(TimeSpanReader);
            }

            Save(Path.Combine(contentDir, name + ".xnb"), readers.ToArray(), 3, w =>
            {
                w.Write7BitEncodedInt(1);                   // ModelReader
                // One bone: name, identity transform, no parent, no children.
                w.Write(1u);
                w.Write7BitEncodedInt(2);
                w.Write("Root");
                foreach (float f in new float[] { 1, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1 })
                    w.Write(f);
                w.Write((byte)0);
                w.Write(0u);
                // One mesh on bone 0 with one part using shared resources 1 (vertices), 2 (indices), 3 (effect).
                w.Write(1);
                w.Write7BitEncodedInt(2);
                w.Write("Mesh");
                w.Write((byte)1);
                Write(w, center);
                w.Write(radius);
                w.Write7BitEncodedInt(0);                   // mesh Tag
                w.Write(1);
                w.Write(0);                                 // VertexOffset
                w.Write(mesh.Vertices.Count / 8);           // NumVertices
                w.Write(0);                                 // StartIndex
                w.Write(mesh.Indices.Count / 3);            // PrimitiveCount
                w.Write7BitEncodedInt(0);                   // part Tag
                w.Write7BitEncodedInt(1);
                w.Write7BitEncodedInt(2);
                w.Write7BitEncodedInt(3);
                w.Write((byte)1);                           // root bone

                // Model.Tag
                w.Write7BitEncodedInt(7);
                w.Write(isCharacter ? 3 : 2);
                w.Write7BitEncodedInt(2);
                w.Write("BoundingSphere");
                w.Write7BitEncodedInt(8);
                Write(w, center);
                w.Write(radius);
                w.Write7BitEncodedInt(2);
                w.Write("Vertices");
                w.Write7BitEncodedInt(9);
                w.Write((uint)mesh.Corners.Count);
                foreach (Vector3 p in mesh.Corners)
                    Write(w, p);
                if (isCharacter)
                {
                    w.Write7BitEncodedInt(2);
                    w.Write("Clips");
                    w.Write7BitEncodedInt(11);
                    w.Write(1);
                    w.Write7BitEncodedInt(2);
                    w.Write("Take 001");
                    w.Write(ClipTicks);
                }

                // Shared resource 1: vertex buffer (VertexPositionNormalTexture).
                w.Write7BitEncodedInt(3);
                w.Write(32);
                w.Write(3);
                foreach (int[] e in new[] { new[] { 0, 2, 0 }, new[] { 12, 2, 3 }, new[] { 24, 1, 2 } })
                {
                    w.Write(e[0]);      // offset
                    w.Write(e[1]);      // VertexElementFormat: Vector3 2, Vector2 1
                    w.Write(e[2]);      // VertexElementUsage: Position 0, Normal 3, TextureCoordinate 2
                    w.Write(0);
                }
                w.Write((uint)(mesh.Vertices.Count / 8));
                foreach (float f in mesh.Vertices)
                    w.Write(f);

                // Shared resource 2: 16-bit index buffer.
                w.Write7BitEncodedInt(5);
                w.Write(true);
                w.Write(mesh.Indices.Count * 2);
                foreach (ushort i in mesh.Indices)
                    w.Write(i);

                // Shared resource 3: the material.
                w.Write7BitEncodedInt(6);
                if (mgfx != null)
                {
                    w.Write(mgfx.Length);
                    w.Write(mgfx);
                }
                else
                {
                    w.Write(texture);                       // external texture reference ("" = none)
                    Write(w, Vector3.One);                  // DiffuseColor
                    Write(w, Vector3.Zero);                 // EmissiveColor
                    Write(w, Vector3.Zero);                 // SpecularColor
                    w.Write(16f);                           // SpecularPower
                    w.Write(1f);                            // Alpha
                    w.Write(false);                         // VertexColorEnabled
                }
            });
        }

        /// <summary>
        /// Writes an XNB file: header, the type reader names (version 0 each), the shared resource
        /// count, then what body writes (primary object and shared resources). The file is left
        /// alone when it already holds the same bytes.
        /// </summary>
        public static void Save(string path, string[] readers, int sharedCount, Action<BinaryWriter> body)
        {
            var stream = new MemoryStream();
            var w = new BinaryWriter(stream, Encoding.UTF8);
            w.Write(Encoding.ASCII.GetBytes("XNBd"));
            w.Write((byte)5);       // version
            w.Write((byte)0);       // flags: uncompressed
            w.Write(0);             // file size, set below
            w.Write7BitEncodedInt(readers.Length);
            foreach (string reader in readers)
            {
                w.Write(reader);
                w.Write(0);
            }
            w.Write7BitEncodedInt(sharedCount);
            body(w);
            w.Flush();
            byte[] bytes = stream.ToArray();
            BitConverter.GetBytes(bytes.Length).CopyTo(bytes, 6);

            if (File.Exists(path) && File.ReadAllBytes(path).AsSpan().SequenceEqual(bytes))
                return;
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllBytes(path, bytes);
        }

        static void Write(BinaryWriter w, Vector3 v)
        {
            w.Write(v.X);
            w.Write(v.Y);
            w.Write(v.Z);
        }

        /// <summary>FNV-1a of the name's UTF-8 bytes: the same colour on every run.</summary>
        static uint Hash(string s)
        {
            uint h = 2166136261;
            foreach (byte b in Encoding.UTF8.GetBytes(s))
                h = (h ^ b) * 16777619;
            return h;
        }

        /// <summary>Vertices (position, normal, texture coordinate: 8 floats each), 16-bit indices and the triangle corners.</summary>
        class Mesh
        {
            public readonly List<float> Vertices = new List<float>();
            public readonly List<ushort> Indices = new List<ushort>();
            public readonly List<Vector3> Corners = new List<Vector3>();

            /// <summary>Adds the six faces of the box from min to max.</summary>
            public void AddBox(Vector3 min, Vector3 max)
            {
                Vector3 c = (min + max) / 2, h = (max - min) / 2;
                AddFace(c, h, Vector3.UnitX, -Vector3.UnitZ, Vector3.UnitY);
                AddFace(c, h, -Vector3.UnitX, Vector3.UnitZ, Vector3.UnitY);
                AddFace(c, h, Vector3.UnitY, Vector3.UnitX, -Vector3.UnitZ);
                AddFace(c, h, -Vector3.UnitY, Vector3.UnitX, Vector3.UnitZ);
                AddFace(c, h, Vector3.UnitZ, Vector3.UnitX, Vector3.UnitY);
                AddFace(c, h, -Vector3.UnitZ, -Vector3.UnitX, Vector3.UnitY);
            }

            /// <summary>
            /// Adds the face of the box (centre c, half size h) whose outward normal is n; u and v
            /// are its right and up seen from outside (u x v = n), so the triangles run clockwise,
            /// XNA's front face, and MyRay's Cross(edge2, edge1) gives n.
            /// </summary>
            public void AddFace(Vector3 c, Vector3 h, Vector3 n, Vector3 u, Vector3 v)
            {
                int first = Vertices.Count / 8;
                var corners = new[] { c + (n - u - v) * h, c + (n - u + v) * h, c + (n + u + v) * h, c + (n + u - v) * h };
                var uvs = new[] { new Vector2(0, 1), new Vector2(0, 0), new Vector2(1, 0), new Vector2(1, 1) };
                for (int i = 0; i < 4; i++)
                    Vertices.AddRange(new[] { corners[i].X, corners[i].Y, corners[i].Z, n.X, n.Y, n.Z, uvs[i].X, uvs[i].Y });
                foreach (int i in new[] { 0, 1, 2, 0, 2, 3 })
                {
                    Indices.Add((ushort)(first + i));
                    Corners.Add(corners[i]);
                }
            }
        }
    }
}
