// Stand-in for the Welririx desktop shell (the start): reads one command a line from standard
// input and runs it on the stand-in desktop, printing what the browser would show.
using System;
using Welririx.Shell;

namespace Welririx.ShellHost
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            Database.EnsureSchema();
            Desktop desktop = new Desktop { Out = Console.Out };
            Console.WriteLine("Welririx shell: open, close, set, select, unselect, fire, delete, page, action, show, quit");
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                Console.WriteLine("> " + line);
                if (!desktop.Execute(line)) break;
            }
            return 0;
        }
    }
}
