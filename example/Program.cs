// The start: builds the game's scene and plays it from commands typed on standard input, one a line (see
// Commands). `dotnet run --project example [-- Android]`: the platform, WindowsEditor (arrow keys) if none.
// The game's saves go to <local application data>/ball-balance-example (on Linux ~/.local/share/...; the
// system temp folder when there is none), outside the source tree.
using System;
using System.IO;
using UnityEngine;

public static class Program
{
	public static void Main(string[] args)
	{
		bool android = args.Length > 0 && args[0].Equals("Android", StringComparison.OrdinalIgnoreCase);
		Application.platform = android ? RuntimePlatform.Android : RuntimePlatform.WindowsEditor;
		string data = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
		Application.persistentDataPath = Path.Combine(data == "" ? Path.GetTempPath() : data, "ball-balance-example");
		Engine.sceneBuilder = Scene.Build;
		Engine.LoadScene();
		Engine.Run(1f);
		string line;
		while (!Commands.quit && !Engine.quitRequested && (line = Console.ReadLine()) != null)
		{
			Commands.Do(line);
		}
		Engine.Stop();
	}
}
