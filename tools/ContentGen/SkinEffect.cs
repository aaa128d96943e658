using System.IO;
using System.Text;

/// <summary>
/// Builds the skin effect (Effect/skinFX) by hand as MonoGame 3.8.3 reads it on OpenGL:
/// an MGFX (version 10, OpenGL profile) container holding GLSL written in the form
/// MonoGame's own compiled effects use, wrapped in an XNB for EffectReader.
/// It draws the texture times DiffuseColor. Parameters, in order:
/// World, View, Projection (float4x4), DiffuseColor, AmbientColor, Direction (float4),
/// BasicTexture (Texture2D). AmbientColor and Direction are accepted but unused.
/// </summary>
static class SkinEffect
{
    // EffectParameterClass / EffectParameterType / VertexElementUsage values.
    const byte ClassVector = 1, ClassMatrix = 2, ClassObject = 3;
    const byte TypeSingle = 3, TypeTexture2D = 7;
    const byte UsagePosition = 0, UsageTextureCoordinate = 2, UsageNormal = 3;

    // Parameter indices.
    const int World = 0, View = 1, Projection = 2, DiffuseColor = 3, BasicTexture = 6;

    // vs_c0..3 = World, vs_c4..7 = View, vs_c8..11 = Projection. Each register holds one
    // column of the matrix (EffectParameter stores matrices transposed), so
    // dot(v, c) gives one component of v * M. The posFixup lines are the ones MonoGame's
    // compiled shaders end with (y flip for render targets, half pixel, depth range).
    const string VertexShader =
        "#ifdef GL_ES\n" +
        "precision highp float;\n" +
        "precision mediump int;\n" +
        "#endif\n" +
        "\n" +
        "uniform vec4 vs_uniforms_vec4[12];\n" +
        "uniform vec4 posFixup;\n" +
        "attribute vec4 vs_v0;\n" +
        "attribute vec4 vs_v1;\n" +
        "attribute vec4 vs_v2;\n" +
        "varying vec4 vTexCoord0;\n" +
        "\n" +
        "vec4 mulM(vec4 v, int c)\n" +
        "{\n" +
        "\treturn vec4(dot(v, vs_uniforms_vec4[c]), dot(v, vs_uniforms_vec4[c + 1]), dot(v, vs_uniforms_vec4[c + 2]), dot(v, vs_uniforms_vec4[c + 3]));\n" +
        "}\n" +
        "\n" +
        "void main()\n" +
        "{\n" +
        "\tgl_Position = mulM(mulM(mulM(vs_v0, 0), 4), 8);\n" +
        "\tvTexCoord0 = vec4(vs_v2.xy, 0.0, 0.0);\n" +
        "\tgl_Position.y = gl_Position.y * posFixup.y;\n" +
        "\tgl_Position.xy += posFixup.zw * gl_Position.ww;\n" +
        "\tgl_Position.z = gl_Position.z * 2.0 - gl_Position.w;\n" +
        "}\n";

    // ps_c0 = DiffuseColor, ps_s0 = BasicTexture.
    const string PixelShader =
        "#ifdef GL_ES\n" +
        "precision mediump float;\n" +
        "precision mediump int;\n" +
        "#endif\n" +
        "\n" +
        "uniform vec4 ps_uniforms_vec4[1];\n" +
        "uniform sampler2D ps_s0;\n" +
        "varying vec4 vTexCoord0;\n" +
        "\n" +
        "void main()\n" +
        "{\n" +
        "\tgl_FragColor = texture2D(ps_s0, vTexCoord0.xy) * ps_uniforms_vec4[0];\n" +
        "}\n";

    /// <summary>The compiled effect (MGFX, OpenGL profile) as Effect's constructor reads it.</summary>
    public static byte[] MgfxBytes()
    {
        var body = new MemoryStream();
        var w = new BinaryWriter(body);

        // Constant buffers: name, size in bytes, (parameter index, byte offset) pairs.
        w.Write(2);
        w.Write("vs_uniforms_vec4");
        w.Write((short)192);
        w.Write(3);
        w.Write(World); w.Write((ushort)0);
        w.Write(View); w.Write((ushort)64);
        w.Write(Projection); w.Write((ushort)128);
        w.Write("ps_uniforms_vec4");
        w.Write((short)16);
        w.Write(1);
        w.Write(DiffuseColor); w.Write((ushort)0);

        // Shaders: 0 = vertex, 1 = pixel.
        w.Write(2);
        WriteShaderCode(w, true, VertexShader);
        w.Write((byte)0);                   // samplers
        w.Write((byte)1); w.Write((byte)0); // constant buffers
        w.Write((byte)3);                   // attributes: name, usage, usage index, location
        w.Write("vs_v0"); w.Write(UsagePosition); w.Write((byte)0); w.Write((short)0);
        w.Write("vs_v1"); w.Write(UsageNormal); w.Write((byte)0); w.Write((short)0);
        w.Write("vs_v2"); w.Write(UsageTextureCoordinate); w.Write((byte)0); w.Write((short)0);

        WriteShaderCode(w, false, PixelShader);
        w.Write((byte)1);                   // samplers: type 2D, texture slot, sampler slot, no state
        w.Write((byte)0); w.Write((byte)0); w.Write((byte)0); w.Write(false);
        w.Write("ps_s0"); w.Write((byte)BasicTexture);
        w.Write((byte)1); w.Write((byte)1); // constant buffers
        w.Write((byte)0);                   // attributes

        // Parameters.
        float[] identity = { 1, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1 };
        w.Write(7);
        WriteParameter(w, ClassMatrix, TypeSingle, "World", 4, 4, identity);
        WriteParameter(w, ClassMatrix, TypeSingle, "View", 4, 4, identity);
        WriteParameter(w, ClassMatrix, TypeSingle, "Projection", 4, 4, identity);
        WriteParameter(w, ClassVector, TypeSingle, "DiffuseColor", 1, 4, new float[] { 1, 1, 1, 1 });
        WriteParameter(w, ClassVector, TypeSingle, "AmbientColor", 1, 4, new float[] { 0, 0, 0, 1 });
        WriteParameter(w, ClassVector, TypeSingle, "Direction", 1, 4, new float[] { 0, 0, -1, 0 });
        WriteParameter(w, ClassObject, TypeTexture2D, "BasicTexture", 0, 0, new float[0]);

        // One technique with one pass and no render states.
        w.Write(1);
        w.Write("Skin");
        w.Write(0);                         // annotations
        w.Write(1);
        w.Write("P0");
        w.Write(0);                         // annotations
        w.Write(0);                         // vertex shader index
        w.Write(1);                         // pixel shader index
        w.Write(false); w.Write(false); w.Write(false);

        w.Write(Encoding.ASCII.GetBytes("MGFX"));
        w.Flush();
        byte[] bodyBytes = body.ToArray();

        // Header: signature, version 10, profile 0 (OpenGL), effect key (cache key per device).
        var file = new MemoryStream();
        var h = new BinaryWriter(file);
        h.Write(Encoding.ASCII.GetBytes("MGFX"));
        h.Write((byte)10);
        h.Write((byte)0);
        h.Write(Fnv1a(bodyBytes));
        h.Write(bodyBytes);
        h.Flush();
        return file.ToArray();
    }

    /// <summary>Writes contentDir/Effect/skinFX.xnb (XNB for DesktopGL, EffectReader).</summary>
    public static void Write(string contentDir)
    {
        byte[] mgfx = MgfxBytes();
        var content = new MemoryStream();
        var w = new BinaryWriter(content);
        w.Write((byte)1);                   // type reader count (7-bit encoded)
        w.Write("Microsoft.Xna.Framework.Content.EffectReader, MonoGame.Framework");
        w.Write(0);                         // reader version
        w.Write((byte)0);                   // shared resource count
        w.Write((byte)1);                   // object's type reader id (1-based)
        w.Write(mgfx.Length);
        w.Write(mgfx);
        w.Flush();
        byte[] contentBytes = content.ToArray();

        string dir = Path.Combine(contentDir, "Effect");
        Directory.CreateDirectory(dir);
        using (var file = new BinaryWriter(File.Create(Path.Combine(dir, "skinFX.xnb"))))
        {
            file.Write(Encoding.ASCII.GetBytes("XNBd"));
            file.Write((byte)5);            // format version
            file.Write((byte)0);            // flags: not compressed
            file.Write(10 + contentBytes.Length);
            file.Write(contentBytes);
        }
    }

    static void WriteShaderCode(BinaryWriter w, bool isVertex, string glsl)
    {
        byte[] code = Encoding.ASCII.GetBytes(glsl);
        w.Write(isVertex);
        w.Write(code.Length);
        w.Write(code);
    }

    static void WriteParameter(BinaryWriter w, byte parameterClass, byte type, string name, int rows, int columns, float[] data)
    {
        w.Write(parameterClass);
        w.Write(type);
        w.Write(name);
        w.Write("");                        // semantic
        w.Write(0);                         // annotations
        w.Write((byte)rows);
        w.Write((byte)columns);
        w.Write(0);                         // elements
        w.Write(0);                         // struct members
        foreach (float f in data)
        {
            w.Write(f);
        }
    }

    static int Fnv1a(byte[] data)
    {
        uint hash = 2166136261;
        foreach (byte b in data)
        {
            hash = (hash ^ b) * 16777619;
        }
        return (int)hash;
    }
}
