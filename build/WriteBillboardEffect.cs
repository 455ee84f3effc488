// Build step: writes Effects/BillboardEffect as the XNB that MonoGame DesktopGL loads (an MGFX
// effect holding GLSL source), since MonoGame's effect compiler cannot run here. The GLSL is
// read from Content/Effects; the parameters and the technique are laid out below.
using System.IO;
using System.Text;
using Microsoft.Build.Framework;
using Microsoft.Build.Utilities;

public class WriteBillboardEffect : Task
{
    [Required] public string VertexShader { get; set; }
    [Required] public string PixelShader { get; set; }
    [Required] public string Output { get; set; }

    // Parameter classes and types as MonoGame numbers them.
    const byte Vector = 1, Matrix = 2, Object = 3, Single = 3, Texture2D = 7;
    const int TempUp = 0, XWorld = 1, XView = 2, XProjection = 3, XCamPos = 4, XBillboardTexture = 5;

    public override bool Execute()
    {
        MemoryStream mgfx = new MemoryStream();
        BinaryWriter w = new BinaryWriter(mgfx);
        w.Write(Encoding.ASCII.GetBytes("MGFX"));
        w.Write((byte)10);
        w.Write((byte)0);
        w.Write((File.ReadAllText(VertexShader) + File.ReadAllText(PixelShader)).GetHashCode());

        // One constant buffer feeds the vertex shader: three matrices, then tempUp.
        w.Write(1);
        w.Write("vs_uniforms_vec4");
        w.Write((short)208);
        w.Write(4);
        w.Write(XWorld); w.Write((ushort)0);
        w.Write(XView); w.Write((ushort)64);
        w.Write(XProjection); w.Write((ushort)128);
        w.Write(TempUp); w.Write((ushort)192);

        w.Write(2);
        w.Write(true);
        WriteGlsl(w, VertexShader);
        w.Write((byte)0);
        w.Write((byte)1); w.Write((byte)0);
        w.Write((byte)2);
        w.Write("vs_v0"); w.Write((byte)0); w.Write((byte)0); w.Write((short)0);
        w.Write("vs_v1"); w.Write((byte)2); w.Write((byte)0); w.Write((short)1);

        w.Write(false);
        WriteGlsl(w, PixelShader);
        w.Write((byte)1);
        w.Write((byte)0); w.Write((byte)0); w.Write((byte)0); w.Write(false); w.Write("ps_s0"); w.Write((byte)XBillboardTexture);
        w.Write((byte)0);
        w.Write((byte)0);

        // Parameters, in the order of the indices above. xCamPos is set by Billboard but the
        // view-space shader has no need of it.
        w.Write(6);
        WriteParameter(w, Vector, Single, "tempUp", 1, 3);
        WriteParameter(w, Matrix, Single, "xWorld", 4, 4);
        WriteParameter(w, Matrix, Single, "xView", 4, 4);
        WriteParameter(w, Matrix, Single, "xProjection", 4, 4);
        WriteParameter(w, Vector, Single, "xCamPos", 1, 3);
        WriteParameter(w, Object, Texture2D, "xBillboardTexture", 0, 0);

        w.Write(1);
        w.Write("CylBillboard");
        w.Write(0);
        w.Write(1);
        w.Write("Pass0");
        w.Write(0);
        w.Write(0);
        w.Write(1);
        w.Write(false); w.Write(false); w.Write(false);
        w.Write(Encoding.ASCII.GetBytes("MGFX"));
        w.Flush();

        MemoryStream xnb = new MemoryStream();
        BinaryWriter x = new BinaryWriter(xnb);
        x.Write(Encoding.ASCII.GetBytes("XNBd"));
        x.Write((byte)5);
        x.Write((byte)0);
        x.Write(0);
        x.Write((byte)1);
        x.Write("Microsoft.Xna.Framework.Content.EffectReader, MonoGame.Framework");
        x.Write(0);
        x.Write((byte)0);
        x.Write((byte)1);
        x.Write((int)mgfx.Length);
        x.Write(mgfx.ToArray());
        x.Seek(6, SeekOrigin.Begin);
        x.Write((int)xnb.Length);
        x.Flush();

        Directory.CreateDirectory(Path.GetDirectoryName(Output));
        File.WriteAllBytes(Output, xnb.ToArray());
        return true;
    }

    static void WriteGlsl(BinaryWriter w, string path)
    {
        byte[] glsl = Encoding.ASCII.GetBytes(File.ReadAllText(path));
        w.Write(glsl.Length);
        w.Write(glsl);
    }

    static void WriteParameter(BinaryWriter w, byte parameterClass, byte type, string name, byte rows, byte columns)
    {
        w.Write(parameterClass);
        w.Write(type);
        w.Write(name);
        w.Write("");
        w.Write(0);
        w.Write(rows);
        w.Write(columns);
        w.Write(0);
        w.Write(0);
        for (int i = 0; type == Single && i < rows * columns; i++)
            w.Write(0f);
    }
}
