using System;
using System.Diagnostics;
using System.IO;
using System.Linq;

namespace Casino.Tests
{
    /// <summary>Runs the host (the program's start) in its own process, as the player would start
    /// the game, on a data folder, typing the script's lines; gives back what it printed.</summary>
    public static class HostRun
    {
        /// <summary>A first start's lines from scene 0 to the lobby: the tutorial's three spins are
        /// spins of the first theme's machine (the third brings level 2 and its theme popup).</summary>
        public static readonly string[] ToLobby = { "call AgeRangeOverlay.Close", "frames 300",
            "call TutorialOverlay.OnClickNext", "call TutorialOverlay.OnClickNext", "call SlotsHUD.OnClickSpin", "frames 900",
            "call TutorialOverlay.OnClickNext", "call TutorialOverlay.OnClickNext", "call SlotsHUD.OnClickSpin", "frames 900",
            "call TutorialOverlay.OnClickNext", "call TutorialOverlay.OnClickNext", "call SlotsHUD.OnClickSpin", "frames 900",
            "call LevelUpOverlay.OnClickClose", "call ThemePopupOverlay.Close", "frames 300",
            "call TutorialOverlay.OnClickNext", "frames 300", "show", "call PlayerDataManager.get_GetUserId" };

        /// <summary>The server URL that lets the host start its own server on the data folder.</summary>
        public const string OwnServer = "";

        public static string Run(string p_dataDir, string p_serverUrl, params string[] p_script)
        {
            return Run(p_dataDir, p_serverUrl, null, p_script);
        }

        /// <summary>The same, with these settings (environment variables) given to the host.</summary>
        public static string Run(string p_dataDir, string p_serverUrl, System.Collections.Generic.IDictionary<string, string> p_settings, params string[] p_script)
        {
            string dir = AppContext.BaseDirectory;
            var info = new ProcessStartInfo("dotnet")
            {
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                UseShellExecute = false,
            };
            info.ArgumentList.Add(Path.Combine(dir, "Host.dll"));
            if (p_serverUrl == null) info.ArgumentList.Add("--offline");
            info.Environment["CASINO_DATA_DIR"] = p_dataDir;
            info.Environment["CASINO_SERVER_URL"] = p_serverUrl ?? "";
            info.Environment["CASINO_SERVER_TIMEOUT"] = "3";
            info.Environment["CASINO_RANDOM_SEED"] = "7";
            foreach (var setting in p_settings ?? new System.Collections.Generic.Dictionary<string, string>()) info.Environment[setting.Key] = setting.Value;
            using (Process process = Process.Start(info))
            {
                process.StandardInput.Write(string.Join("\n", p_script.Append("quit")) + "\n");
                process.StandardInput.Close();
                process.ErrorDataReceived += (s, e) => { };
                process.BeginErrorReadLine();
                string output = process.StandardOutput.ReadToEnd();
                if (!process.WaitForExit(120000)) process.Kill();
                return output;
            }
        }

        /// <summary>The value a `call` line printed (the first such line).</summary>
        public static string Value(string p_output, string p_call)
        {
            return Values(p_output, p_call).FirstOrDefault();
        }

        /// <summary>The values each `call` line of that text printed, in order.</summary>
        public static string[] Values(string p_output, string p_call)
        {
            string[] lines = p_output.Split('\n');
            return Enumerable.Range(0, lines.Length - 1).Where(i => lines[i].TrimEnd() == "> call " + p_call)
                .Select(i => lines[i + 1].Trim().TrimStart('=', ' ')).ToArray();
        }
    }

    /// <summary>A test of jobs run through the host: its own data folder and server stand-in.</summary>
    public abstract class HostTest : IDisposable
    {
        protected readonly string m_dataDir = Path.Combine(Path.GetTempPath(), "casino-tests", Guid.NewGuid().ToString("N"));
        protected readonly GameServer.GameServer m_server = GameServer.GameServer.Start(0);

        public void Dispose()
        {
            m_server.Dispose();
            if (Directory.Exists(m_dataDir)) Directory.Delete(m_dataDir, true);
        }
    }

    /// <summary>A test that runs the host's own Main in this process on seed 7, against its own server
    /// stand-in, so what the game holds afterwards can be read or set (as a landed reel).</summary>
    public abstract class InProcessHostTest : EngineTest, IDisposable
    {
        protected readonly GameServer.GameServer m_server = GameServer.GameServer.Start(0);

        void IDisposable.Dispose()
        {
            Dispose();
            Environment.SetEnvironmentVariable("CASINO_SERVER_URL", null);
            m_server.Dispose();
        }

        /// <summary>The start's lines to the lobby, then these; what the host printed. No `call` line
        /// may report an error.</summary>
        protected string RunHost(params string[] p_lines)
        {
            Environment.SetEnvironmentVariable("CASINO_SERVER_URL", m_server.BaseUrl);
            UnityEngine.Random.InitState(7);
            TextReader input = Console.In;
            TextWriter output = Console.Out;
            var printed = new StringWriter();
            Console.SetIn(new StringReader(string.Join("\n", HostRun.ToLobby.Concat(p_lines)) + "\n"));
            Console.SetOut(printed);
            try
            {
                Host.Program.Main(new string[0]);
            }
            finally
            {
                Console.SetIn(input);
                Console.SetOut(output);
            }
            string[] lines = printed.ToString().Split('\n');
            Xunit.Assert.Empty(lines.Where((l, i) => i > 0 && lines[i - 1].StartsWith("> call") && l.StartsWith("  ") && !l.StartsWith("  = ")));
            return printed.ToString();
        }
    }
}
