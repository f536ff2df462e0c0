// The host program: stands in for the Unity player. Starts the game's first scene and reads one
// command a line from standard input (see Host).
using System;
using System.Text;

public static class Program
{
    public static void Main()
    {
        Console.OutputEncoding = Encoding.UTF8;
        Host.Start();
        string line;
        while (!Host.Quit && (line = Console.ReadLine()) != null)
        {
            Console.WriteLine("> " + line);
            Host.Execute(line);
        }
    }
}
