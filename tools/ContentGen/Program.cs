using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace ContentGen
{
    /// <summary>
    /// Placeholder-content generator (build tooling, not game code). Writes every asset the game's
    /// loaders name, as MonoGame .xnb files, into a Content folder:
    ///   ContentGen &lt;Content dir&gt; &lt;game src dir&gt;
    /// Texture names are every Load&lt;...&gt;("name") in src/TextureManage.cs, model names every one in
    /// src/ModelManage.cs; then the skin effect and the XACT sound files.
    /// </summary>
    static class Program
    {
        static int Main(string[] args)
        {
            if (args.Length != 2)
            {
                Console.Error.WriteLine("usage: ContentGen <Content dir> <game src dir>");
                return 1;
            }
            string contentDir = args[0];

            foreach (string name in AssetNames(Path.Combine(args[1], "TextureManage.cs")))
                Xnb.WriteTexture(contentDir, name);
            foreach (string name in AssetNames(Path.Combine(args[1], "ModelManage.cs")))
                Xnb.WriteModel(contentDir, name);
            SkinEffect.Write(contentDir);
            Xact.Write(contentDir);
            return 0;
        }

        /// <summary>The asset names in every Load&lt;T&gt;("name") call of a loader source, each once.</summary>
        static string[] AssetNames(string file)
        {
            return Regex.Matches(File.ReadAllText(file), @"Load<[^>]+>\(\s*""([^""]+)""\s*\)")
                .Select(m => m.Groups[1].Value).Distinct().ToArray();
        }
    }
}
