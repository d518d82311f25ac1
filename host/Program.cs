// The start: does Unity's part and no more. It starts the game server stand-in, creates the first
// scene's object (Initialize) and runs frames until the game quits or the frame limit runs out.
using System;
using UnityEngine;

public static class Program
{
    public static int Main(string[] args)
    {
        int frames = args.Length > 0 && int.TryParse(args[0], out var n) ? n : 600;
        using (var server = new GameServer.Server().Start())
        {
            Console.WriteLine("Game server stand-in on " + server.Address);
            new GameObject("Initialize").AddComponent<Initialize>();
            for (int i = 0; i < frames && !Engine.QuitRequested; i++)
            {
                Engine.Tick(1f / 60f);
                System.Threading.Thread.Sleep(2);
            }
            Console.WriteLine("Scenes loaded: " + string.Join(" -> ", UnityEngine.SceneManagement.SceneManager.LoadedHistory));
            Console.WriteLine("Frames run: " + Time.frameCount);
        }
        return 0;
    }
}
