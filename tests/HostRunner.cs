using System;
using System.Diagnostics;
using System.IO;
using System.Text;

namespace Tests
{
    /// <summary>
    /// Runs the start (examples/HostRun, as ./hostrun does) in its own process on a drawing and an
    /// answers text, with a fresh settings folder, and gives back what it printed and wrote.
    /// </summary>
    public sealed class HostRunner
    {
        public string Output { get; private set; }
        public string Drawing { get; private set; }
        public string DataPath { get; }
        readonly string dir;
        int runs;
        bool crashed, retried;

        public HostRunner()
        {
            dir = Path.Combine(Path.GetTempPath(), "digger-tests", Guid.NewGuid().ToString("N"));
            DataPath = Path.Combine(dir, "data");
            Directory.CreateDirectory(DataPath);
        }

        public HostRunner Run(string drawing, string answers, params string[] args)
        {
            string dwg = Path.Combine(dir, "in.txt"), ans = Path.Combine(dir, "answers.txt"), outFile = Path.Combine(dir, "out.txt");
            File.WriteAllText(dwg, drawing);
            File.WriteAllText(ans, answers ?? "");
            var exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "HostRun.exe");
            var sb = new StringBuilder($"\"{exe}\" \"{dwg}\" --answers \"{ans}\" --out \"{outFile}\"");
            foreach (var a in args) sb.Append(" \"").Append(a).Append('"');
            var psi = new ProcessStartInfo("mono", sb.ToString())
            {
                UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true,
                StandardOutputEncoding = Encoding.UTF8, StandardErrorEncoding = Encoding.UTF8,
            };
            psi.EnvironmentVariables["SYLAREL_DATA_PATH"] = DataPath;
            psi.EnvironmentVariables["MONO_IOMAP"] = "all";
            using (var p = Process.Start(psi))
            {
                var err = p.StandardError.ReadToEndAsync();
                Output = p.StandardOutput.ReadToEnd() + err.Result;
                if (!p.WaitForExit(300000)) { p.Kill(); throw new TimeoutException(Output); }
                crashed = p.ExitCode >= 128;
            }
            File.WriteAllText(Path.Combine(dir, $"run{++runs}.log"), sb + "\n" + Output);
            // mono itself dying of a signal (seen rarely under X with many processes) is not the module's result: once more
            if (crashed && !retried) { retried = true; Console.Error.WriteLine("host run crashed, again: " + sb); return Run(drawing, answers, args); }
            Drawing = File.Exists(outFile) ? File.ReadAllText(outFile) : "";
            return this;
        }
        /// <summary>Runs again on the drawing the last run wrote.</summary>
        public HostRunner Then(string answers, params string[] args) => Run(Drawing, answers, args);
    }
}
