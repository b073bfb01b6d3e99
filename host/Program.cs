using System;
using UnityEngine;

namespace Host
{
    /// <summary>
    /// The start: loads the garage, then runs one typed command a line, each followed by a frame,
    /// until `quit` or the end of input, then ends the scenes as Unity ends an app.
    /// </summary>
    public static class Program
    {
        public static void Main()
        {
            Game.Start();
            Console.WriteLine("Commands: show, click NAME, slide NAME VALUE, drag NAME DX DY, gas VALUE, goto NAME, key NAME, focus true|false, wait SECONDS, quit");
            string line;
            while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
            {
                try
                {
                    Console.Write(Game.Execute(line));
                }
                catch (Exception e) when (e is ArgumentException || e is FormatException || e is IndexOutOfRangeException || e is NullReferenceException)
                {
                    Console.WriteLine("? " + e.Message);
                }
            }
            EngineLoop.Quit();
        }
    }
}
