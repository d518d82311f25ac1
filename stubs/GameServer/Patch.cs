// Plain stand-in for the game server's resource patch: the files the client downloads into its data folder, served from
// the Patch folder beside the program as placeholders. Their contents (art, encrypted tables) are not in the project:
// a table is blank; an asset bundle is a placeholder file naming its assets (see the engine stand-in's PlaceholderAsset).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace GameServer
{
    static class Patch
    {
        /// <summary>The resource version the files make; a client below it downloads them all.</summary>
        public const int Version = 1;
        /// <summary>Where the files are fetched: set by the server that serves them.</summary>
        public static string Url { get; set; } = "";
        static readonly string Folder = Path.Combine(AppContext.BaseDirectory, "Patch");
        // CommonDefine.Game in order. A sport's equipment bundle is served under the sport's name (its default equipment)
        // and under its module id, the sport's index + 1 (equip<module>.ab, the starter the server hands out); the pieces
        // chests hand out have bundles of their own module (equip102.ab, equip103.ab). Each holds the piece's blank icon, image.
        static readonly string[] Sports = { "BasketBall", "Bowling", "ClayShooting", "Dart", "TableTennis", "Baseball", "Soccer", "Hurdle", "Figure", "Boxing", "Golf", "AFootball", "Tennis", "Archery", "SkiJump", "Curling" };

        public static IEnumerable<string> Files()
        {
            var files = Directory.GetFiles(Folder).Select(Path.GetFileName).OrderBy(f => f, StringComparer.Ordinal).ToList();
            return files.Concat(Enumerable.Range(0, Sports.Length).Where(i => files.Contains("equip" + Sports[i] + ".ab")).Select(i => "equip" + (i + 1) + ".ab"));
        }

        /// <summary>A file's bytes by its name, or null when the patch has no such file.</summary>
        public static byte[] Read(string name)
        {
            if (!Files().Contains(name)) return null;
            if (name.StartsWith("equip") && int.TryParse(Path.GetFileNameWithoutExtension(name).Substring(5), out int module) && module <= Sports.Length) name = "equip" + Sports[module - 1] + ".ab";
            return File.ReadAllBytes(Path.Combine(Folder, name));
        }
    }
}
