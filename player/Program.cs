// The start: runs the game in real time, about 60 frames a second, and takes one command a line from the
// standard input between frames, until the game quits or the input ends (the window is closed).
using System;
using System.Threading.Tasks;

public static class Program
{
	public static void Main()
	{
		var aPlayer = new Player(true);
		Console.WriteLine("BeanStack522 v" + Scene.itsVersion + ": show, click NAME, slide NAME VALUE, resize W H, wait SECONDS, quit");
		Task<string> aLine = Task.Run(Console.ReadLine);
		while (!aPlayer.hasEnded)
		{
			if (!aLine.IsCompleted)
			{
				aPlayer.Frame();
			}
			else if (aLine.Result == null)
			{
				break;
			}
			else
			{
				Console.Write(aPlayer.Command(aLine.Result));
				aLine = Task.Run(Console.ReadLine);
			}
		}
	}
}
