using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;

namespace TorqueFinder.Tests
{
    /// <summary>
    /// Runs the app on the stand-in device, in a process of its own, through the Launcher.
    /// </summary>
    static class Device
    {
        public static string NewStorage()
        {
            return Path.Combine(Path.GetTempPath(), "torquefinder-test-" + Guid.NewGuid().ToString("N"));
        }

        /// <summary>
        /// Feeds the commands to a new app process and returns all that it printed. The sync goes
        /// to apiUrl, by default a loopback port where nothing answers.
        /// </summary>
        public static string RunIn(string storage, string apiUrl, params string[] commands)
        {
            var start = new ProcessStartInfo("dotnet")
            {
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                UseShellExecute = false
            };
            start.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "Launcher.dll"));
            start.ArgumentList.Add(storage);
            start.Environment["TORQUE_API_URL"] = apiUrl ?? "http://127.0.0.1:9/api/";
            using (var process = Process.Start(start))
            {
                var error = process.StandardError.ReadToEndAsync();
                foreach (var command in commands)
                    process.StandardInput.WriteLine(command);
                process.StandardInput.Close();
                var output = process.StandardOutput.ReadToEndAsync();
                if (!process.WaitForExit(120000))
                    process.Kill();
                return output.Result + error.Result;
            }
        }

        public static string Run(params string[] commands)
        {
            var storage = NewStorage();
            try
            {
                return RunIn(storage, null, commands);
            }
            finally
            {
                Directory.Delete(storage, true);
            }
        }

        /// <summary>
        /// The commands that accept the disclaimer and answer the "Need Help?" alert with OK.
        /// </summary>
        public static readonly string[] Finder = { "tap I Accept", "wait 2000", "tap OK" };

        /// <summary>
        /// What each "screen" command printed, with the output of the commands before it at [0].
        /// </summary>
        public static string[] Screens(string output)
        {
            var screens = output.Split("> screen\n");
            for (int i = 1; i < screens.Length; i++)
                screens[i] = screens[i].Split("> ")[0];
            return screens;
        }

        public static string[] After(string[] first, params string[] then)
        {
            var all = new List<string>(first);
            all.AddRange(then);
            return all.ToArray();
        }
    }
}
