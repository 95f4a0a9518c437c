using System;

namespace Example
{
    /// <summary>
    /// Loads build index 0 and runs the commands typed on standard input, one a line.
    /// </summary>
    public static class Program
    {
        public static void Main()
        {
            var player = new Player();
            string line;
            while ((line = Console.ReadLine()) != null && player.Run(line))
            {
            }
        }
    }
}
