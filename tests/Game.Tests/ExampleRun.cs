/*
 * Launches the example program as a child dotnet process, feeds it a script on standard input and
 * returns everything it printed, and builds the data folders it reads. Every folder comes from
 * FreshDir, a new empty temporary directory. DirWithPrefs writes a PlayerPrefs.json into one and
 * LevelsDir writes a levels.bytes. Run passes these to the child through PERSISTENT_DATA_PATH and,
 * via its env dictionary, RESOURCES_PATH. Level and WithPeg build level objects that Levels
 * serializes with the game's own JsonUtility. BarAngle, LastScreen and Prefs read results back out
 * of the printed text or the saved prefs file.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Text.Json;

namespace Game.Tests
{
    /// <summary>Starts the example as a user does: its own process, scripted input, what it prints.</summary>
    public static class ExampleRun
    {
        /// <summary>
        /// The name uses a GUID in "N" format, 32 hex digits with no dashes, so tests running side
        /// by side get separate folders; nothing here deletes the folder afterwards.
        /// </summary>
        public static string FreshDir()
        {
            string dir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        /// <summary>A fresh persistentDataPath holding these saved prefs.</summary>
        public static string DirWithPrefs(object prefs)
        {
            string dir = FreshDir();
            // The prefs object is serialized as it stands, so an anonymous object such as new {
            // SavedLevel = 1 } becomes {"SavedLevel":1}, the same key-value text that tests later
            // search with Prefs.
            File.WriteAllText(Path.Combine(dir, "PlayerPrefs.json"), JsonSerializer.Serialize(prefs));
            return dir;
        }

        /// <summary>A folder whose "levels" resource holds these levels, UTF-16 as the game reads them.</summary>
        public static string LevelsDir(string json)
        {
            string dir = FreshDir();
            // Encoding.Unicode writes UTF-16 little-endian, and GetBytes adds no byte order mark.
            File.WriteAllBytes(Path.Combine(dir, "levels.bytes"), Encoding.Unicode.GetBytes(json));
            return dir;
        }

        /// <summary>
        /// Commands in the script are separated by ';'. args defaults to "game", and callers can
        /// pass "editor" or add flags such as --force-touch after the dll path. The result is
        /// standard output followed by standard error, so an assertion can find text from either
        /// stream but cannot see how the two were interleaved.
        /// </summary>
        public static string Run(string input, string dataDir = null, string args = "game", IDictionary<string, string> env = null)
        {
            ProcessStartInfo start = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "Example.dll") + " " + args)
            {
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                UseShellExecute = false,
                StandardOutputEncoding = Encoding.UTF8,
                StandardInputEncoding = new UTF8Encoding(false),
            };
            // Without a dataDir every run starts from an empty folder, so prefs saved by other
            // tests cannot carry over.
            start.Environment["PERSISTENT_DATA_PATH"] = dataDir ?? FreshDir();
            start.Environment["LANG"] = "en_US.UTF-8";
            // RESOURCES_PATH is removed before the env overrides are applied, so the child reads
            // the bundled levels unless a test passes its own folder. LANG can be overridden the
            // same way, as the French test does.
            start.Environment.Remove("RESOURCES_PATH");
            foreach (KeyValuePair<string, string> pair in env ?? new Dictionary<string, string>())
            {
                start.Environment[pair.Key] = pair.Value;
            }
            using Process process = Process.Start(start);
            // The whole script is written and the stream closed before any reading, so the program
            // sees end of input after its last command; for example, "wait 3;screen" becomes "wait
            // 3\nscreen\n".
            process.StandardInput.Write(input.Replace(";", "\n") + "\n");
            process.StandardInput.Close();
            // Both streams start draining before the wait, so a full pipe on either one cannot
            // hold the child back from exiting.
            System.Threading.Tasks.Task<string> error = process.StandardError.ReadToEndAsync();
            System.Threading.Tasks.Task<string> output = process.StandardOutput.ReadToEndAsync();
            // After 120 seconds the process is killed, and whatever it printed up to then is still
            // returned.
            if (!process.WaitForExit(120000))
            {
                process.Kill();
            }
            return output.Result + error.Result;
        }

        /// <summary>Levels of the test's own, as the level editor would save them.</summary>
        public static string Levels(params LevelEditorLevelInfo[] levels)
        {
            // The levels are wrapped in a LevelEditorLevels, serialized by UnityEngine.JsonUtility
            // and then written as UTF-16 by LevelsDir; tests pass the returned folder as
            // RESOURCES_PATH.
            LevelEditorLevels all = new LevelEditorLevels { levels = new List<LevelEditorLevelInfo>(levels) };
            return LevelsDir(UnityEngine.JsonUtility.ToJson(all));
        }

        /// <summary>
        /// Builds one ball at (ballX, -5.5) and one home hole at (holeX, holeY). A hex hole at
        /// (hexX, hexY) is added only when hex has a value. Putting either hole on the ball's
        /// start, as Win and Lose do, ends the level as soon as it begins.
        /// </summary>
        public static LevelEditorLevelInfo Level(float ballX, float holeX, float holeY, HexHoleSerializableSettings.HexHoleSize? hex = null, float hexX = 0f, float hexY = 0f)
        {
            LevelEditorLevelInfo level = new LevelEditorLevelInfo();
            level.balls.Add(new BallSerializableSettings { position = new UnityEngine.Vector3(ballX, -5.5f, 0f) });
            level.homeHoles.Add(new HomeHoleSerializableSettings { position = new UnityEngine.Vector3(holeX, holeY, 0f) });
            if (hex.HasValue)
            {
                level.hexHoles.Add(new HexHoleSerializableSettings { position = new UnityEngine.Vector3(hexX, hexY, 0f), size = hex.Value });
            }
            return level;
        }

        /// <summary>
        /// Being an extension method lets calls chain after Level; it adds to the same level object
        /// and returns it.
        /// </summary>
        public static LevelEditorLevelInfo WithPeg(this LevelEditorLevelInfo level, float x, float y, float upFor, float downFor)
        {
            level.pegs.Add(new PegSerializableSettings { position = new UnityEngine.Vector3(x, y, 0f), upFor = upFor, downFor = downFor });
            return level;
        }

        /// <summary>The angle of the bar in the last screen listing.</summary>
        public static float BarAngle(string output)
        {
            // Matches every platform line in the output. The optional group captures the possibly
            // negative number after "turned". If no platform line was printed, indexing at Count -
            // 1 throws.
            System.Text.RegularExpressions.MatchCollection turns = System.Text.RegularExpressions.Regex.Matches(output, @"Platform \(.*\) \{Bar\} \[Show\](?: turned (-?[0-9.]+))?");
            string angle = turns[turns.Count - 1].Groups[1].Value;
            // An empty group means the line had no "turned" part and counts as 0; for example,
            // "[Show] turned -3.5" gives -3.5. The invariant culture keeps '.' as the decimal
            // separator whatever LANG is set to.
            return angle.Length == 0 ? 0f : float.Parse(angle, System.Globalization.CultureInfo.InvariantCulture);
        }

        /// <summary>The last screen listing, and what was printed after it.</summary>
        public static string LastScreen(string output) => output.Substring(output.LastIndexOf("screen:"));

        /// <summary>
        /// Returns the saved prefs as raw JSON text, so tests check substrings such as
        /// "SavedLevel":1.
        /// </summary>
        public static string Prefs(string dataDir) => File.ReadAllText(Path.Combine(dataDir, "PlayerPrefs.json"));
    }
}
