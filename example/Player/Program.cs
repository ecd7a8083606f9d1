using System;

namespace Player
{
    /// <summary>The start: plays Unity's part for the game's scripts.</summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            Console.WriteLine("Player: no engine loop yet");
            return 0;
        }
    }
}
