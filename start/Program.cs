using System;

namespace Start
{
    /// <summary>
    /// The start program: does the engine's part (scenes, player loop) and reads typed commands.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            Host.Run("Boot", Console.In, Console.Out);
            return 0;
        }
    }
}
