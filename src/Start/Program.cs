using System;
using UnityEngine;

// The start: plays the Unity player's part. Registers the desktop scene, loads it, then runs frames on typed commands
public static class Program
{
    public static void Main(string[] args)
    {
        Player.RegisterScene(DesktopScene.sceneName, DesktopScene.Build);
        Player.LoadScene(DesktopScene.sceneName);
        CommandConsole.Run(Console.In);
    }
}
