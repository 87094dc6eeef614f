/*
 * Starts the device host as a separate dotnet process on a per-instance data folder with a script
 * of commands, then splits what it prints by the "> " lines that echo each command. Runs on one
 * instance share the folder, so a later run continues from the state an earlier one saved.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using SQLite;

namespace Tests.App
{
    /// <summary>A phone with its own data folder: each Run starts the device host on it with a user's commands.</summary>
    public class DeviceRun
    {
        /// <summary>
        /// Goes four folders up from the test output folder into the device host's build output,
        /// taking the configuration folder name from the parent of the test output folder, so both
        /// must be built in the same configuration.
        /// </summary>
        private static readonly string DeviceDll = Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "..", "..", "..", "..",
            "stubs", "Device", "bin", new DirectoryInfo(AppContext.BaseDirectory).Parent.Name, "net10.0", "Device.dll"));

        public string DataDir { get; } = Path.Combine(Path.GetTempPath(), "pos-test-" + Guid.NewGuid().ToString("N"));

        public Transcript Run(params string[] commands)
        {
            string script = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".txt");
            File.WriteAllLines(script, commands);
            var start = new ProcessStartInfo("dotnet", $"\"{DeviceDll}\" --data \"{DataDir}\" --script \"{script}\"")
            {
                RedirectStandardOutput = true,
                RedirectStandardError = true
            };
            using Process process = Process.Start(start);
            // Reading all output before waiting keeps the child from blocking on a full pipe; the
            // 180000 ms wait then bounds only its exit.
            string output = process.StandardOutput.ReadToEndAsync().Result;
            if (!process.WaitForExit(180000))
                process.Kill(true);
            return new Transcript(output);
        }

        public SQLiteConnection Database() => new SQLiteConnection(Path.Combine(DataDir, "databases", "MobilePos.db3"));

        public string SharedFile(string name) => Path.Combine(DataDir + "-shared", name);
    }

    /// <summary>What the device printed: the first screen, then each command with what changed after it.</summary>
    public class Transcript
    {
        private readonly string[] lines;

        public Transcript(string text)
        {
            Text = text;
            lines = text.Split('\n').Select(l => l.TrimEnd('\r')).ToArray();
        }

        public string Text { get; }

        public string Start => string.Join("\n", lines.TakeWhile(l => !l.StartsWith("> ")));

        /// <summary>The output of the n-th (0-based) occurrence of a command.</summary>
        public string After(string command, int occurrence = 0)
        {
            // ElementAt throws when the command was echoed fewer than occurrence + 1 times, and a
            // match must equal the whole line.
            int index = lines.Select((l, i) => (l, i)).Where(x => x.l == "> " + command).Select(x => x.i).ElementAt(occurrence);
            return string.Join("\n", lines.Skip(index + 1).TakeWhile(l => !l.StartsWith("> ")));
        }

        public override string ToString() => Text;
    }
}
