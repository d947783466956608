using System;

namespace Start
{
    /// <summary>
    /// Boots the game to its first scene, then runs one typed command a line (see Shell) and prints the screens.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            Console.OutputEncoding = System.Text.Encoding.UTF8;
            Shell.Loads = Console.WriteLine;
            Console.WriteLine(Shell.Boot());
            Errors();
            string line;
            while (!UnityEngine.Engine.QuitRequested && (line = Console.ReadLine()) != null)
            {
                if (line.Trim() == "quit")
                    break;
                Console.WriteLine(Shell.Execute(line));
                Errors();
            }
            return 0;
        }

        static void Errors()
        {
            foreach (Exception e in UnityEngine.Engine.Exceptions)
                Console.Error.WriteLine(e);
            UnityEngine.Engine.Exceptions.Clear();
        }
    }
}
