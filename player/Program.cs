using System;
using System.IO;

/// <summary>
/// The host: starts the game at scene 0 and plays the phone's commands, one a line, from standard
/// input or from the file named as the argument.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        TextReader input = args.Length > 0 ? new StreamReader(args[0]) : Console.In;
        Phone phone = new Phone();
        string line;
        while ((line = input.ReadLine()) != null)
        {
            if (!phone.Command(line))
            {
                return;
            }
        }
        phone.Command("quit");
    }
}
