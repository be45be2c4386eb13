using System;
using System.IO;
using UnityHost;

/// <summary>Starts the game: builds its scene and runs it in the host, with the player's input from a file or standard input.</summary>
public static class Program
{
    public static void Main(string[] args)
    {
        Host.NewScene();
        GameScene.Build();
        using (TextReader input = args.Length > 0 ? File.OpenText(args[0]) : Console.In)
            Host.Run(input);
    }
}
