using System;
using System.IO;
using System.Threading;

namespace FootballRegister.Tests
{
    /// <summary>What the xdg-open stand-in in stubs/ was handed, from the log this test run gives it.</summary>
    public static class Handed
    {
        public static readonly string Log = Path.Combine(Path.GetTempPath(), "teamreg-handed-" + Guid.NewGuid().ToString("N") + ".log");

        public static string Read() => File.Exists(Log) ? File.ReadAllText(Log) : "";

        /// <summary>The log once it holds the text, or as it is after five seconds.</summary>
        public static string WaitFor(string text)
        {
            for (int i = 0; i < 100 && !Read().Contains(text); i++) Thread.Sleep(50);
            return Read();
        }
    }
}
