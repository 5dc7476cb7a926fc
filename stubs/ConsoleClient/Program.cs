// Stand-in for the DALLENOR console client program, which is not part of these files: it prints the command
// line it was started with and writes it to ConsoleClient.CommandLine.txt beside itself.
using System;
using System.IO;
using System.Linq;

namespace Talrelor.DALLENOR.ConsoleClient
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            string commandLine = string.Join(" ", args.Select(arg => arg.Contains(" ") ? "\"" + arg + "\"" : arg));
            Console.WriteLine("Console client started with: " + commandLine);
            File.WriteAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ConsoleClient.CommandLine.txt"), commandLine);
        }
    }
}
