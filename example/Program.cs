// The start: Unity's part. It lays out the menu scene and plays the game from typed commands (README).
using System;
using UnityEngine;

Scenes.Register();
Host.LoadScene(Const.MENUSCENE);
string line;
while (!Host.QuitRequested && (line = Console.ReadLine()) != null)
{
    Commands.Run(line);
}
