// The host: builds the scene, runs it in the engine stand-in and reads one command a line from
// standard input until quit, the end of input, or Application.Quit.
using System;
using UnityEngine;

public static class Program
{
    public static void Main()
    {
        var scene = new Scene();
        Console.WriteLine("Hexa puzzle host. Commands: " + Scene.Commands);
        string line;
        while ((line = Console.ReadLine()) != null && scene.Execute(line, Console.Out)) { }
        PlayerPrefs.Save();
    }
}
