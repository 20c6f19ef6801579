/*
 * Runs the level editor from scripted input and checks what it prints or uploads. Each test hands
 * Editor a semicolon-separated script of clicks, touches, drags, waits and screen dumps, which run
 * in order. It then matches the returned text, taking the last dump with LastScreen or splitting
 * on "screen:" to compare several dumps. Saved levels are read back through Levels(), and a second
 * Editor call on the same server shows what a later start sees.
 */
using System.Collections.Generic;
using System.Linq;
using Xunit;
using static Game.Tests.ExampleRun;

namespace Game.Tests
{
    /// <summary>The level editor's jobs, each started with the level-server stand-in as a user does.</summary>
    public class EditorJobTests
    {
        /// <summary>Screen points of the palette elements, in LevelEditorElementTypes order.</summary>
        private static string Palette(params int[] types) => string.Concat(types.Select(t => "touch " + (74 + t * 67) + " 1133;"));

        /// <summary>
        /// Types 0 to 9; Palette turns type t into a touch at x = 74 + 67t, y 1133, so type 0 is
        /// touched at x 74 and type 9 at x 677.
        /// </summary>
        private static readonly int[] AllTypes = Enumerable.Range(0, 10).ToArray();

        [Fact]
        public void StartDownloadsTheLevelsOrLogsTheError()
        {
            using LevelServerRun server = new LevelServerRun();
            string output = server.Editor("screen");
            // The proxy at local port 9 refuses every connection and the empty no_proxy exempts no
            // host, so the level download fails and its error text must reach the output.
            string down = ExampleRun.Run("screen", args: "editor", env: new Dictionary<string, string> { ["http_proxy"] = "http://127.0.0.1:9", ["no_proxy"] = "" });

            Assert.Contains("buttons: Create, Save, Level 0, Level 1, Level 2\n", output);
            Assert.Contains("Label (375, 800) \"Level 2\"", output);
            Assert.Matches("background: quad 1[0-9.]+ x 2[0-9.]+", output);
            Assert.Contains("Connection refused", down);
        }

        [Fact]
        public void ALevelButtonOpensTheLevelForEditing()
        {
            using LevelServerRun server = new LevelServerRun();
            string output = server.Editor("click Level 1;wait 0.5;screen");

            string screen = LastScreen(output);
            Assert.Contains("Counter (375, 1267) \"1\"", screen);
            Assert.Contains("Trashcan Panel (375, 100) {Trashcan} [Show]", screen);
            Assert.Contains("SmallBall (675, 1133) [Pressed]", screen);
            Assert.Contains("Top (174, 306) {Ball Top}", screen);
            Assert.Contains("Top (475, 340) {Antagonist Ball Top}", screen);
            Assert.Contains("Hex Hole(Clone) (274, 600) {Hex Medium} [Show]", screen);
            Assert.Contains("Peg Up (441, 433) [Show]", screen);
            Assert.Contains("Hole (541, 733) {Home Hole} [Show]", screen);
            Assert.Contains("buttons: ButtonMenu\n", screen);
        }

        [Fact]
        public void PaletteElementsAppearAtTheOrigin()
        {
            using LevelServerRun server = new LevelServerRun();
            string output = server.Editor("click Level 0;wait 0.5;" + Palette(AllTypes) + "screen");

            string screen = LastScreen(output);
            foreach (string sprite in new[] { "Hex Large", "Hex Medium", "Hex Simple", "Home Hole", "Ball Top", "Antagonist Ball Top", "Small Ball Top" })
            {
                // The y range 660 to 679 lets each sprite sit slightly off the origin point (375,
                // 667) and still match.
                Assert.Matches(@"\(375, 6[67][0-9]\) \{" + sprite + @"\}", screen);
            }
            // Seven sprite kinds plus three pegs make up the ten touches; splitting on the peg
            // text gives one more piece than there are matches, hence the minus one.
            Assert.Equal(3, screen.Split("Peg Up (375, 667)").Length - 1);
        }

        [Fact]
        public void DraggedElementsFollowTheFingerAndTheTrashcanTakesThem()
        {
            using LevelServerRun server = new LevelServerRun();
            string output = server.Editor("click Level 0;wait 0.5;" + Palette(9, 6) + "wait 0.1;drag 375 667 500 900;screen;drag 375 667 375 100;screen");

            // The text before the first dump is screens[0], so screens[1] and screens[2] are the
            // dumps after each drag; the second drag ends on the Trashcan Panel at (375, 100).
            string[] screens = output.Split("screen:");
            Assert.Contains("Hole (500, 900) {Home Hole}", screens[1]);
            Assert.Contains("{Small Ball Top}", screens[1]);
            Assert.DoesNotContain("{Small Ball Top}", screens[2]);
            Assert.Contains("Hole (500, 900) {Home Hole}", screens[2]);
        }

        [Fact]
        public void MenuRecordsTheLevelAndShowsTheMenu()
        {
            using LevelServerRun server = new LevelServerRun();
            string output = server.Editor("click Level 0;wait 0.5;" + Palette(2) + "click ButtonMenu;wait 0.5;screen;click Save");

            string screen = LastScreen(output);
            Assert.Contains("buttons: Create, Save, Level 0, Level 1, Level 2\n", screen);
            // Only the object listing above the background line is checked, so text after that
            // line cannot fail this assertion.
            Assert.DoesNotContain("Trashcan", screen.Substring(0, screen.IndexOf("background:")));
            Assert.DoesNotContain("{Hex", screen);
            Assert.Equal(2, server.Levels().levels[0].hexHoles.Count);
        }

        [Fact]
        public void CreateAddsAnEmptyLevelBelowTheLast()
        {
            using LevelServerRun server = new LevelServerRun();
            string output = server.Editor("click Create;click Create;screen;click Level 4;wait 0.5;screen");

            string[] screens = output.Split("screen:");
            // Labels step down 167 points per level: Level 2 is at 800, Level 3 at 633 (800 - 167)
            // and Level 4 at 466 (633 - 167).
            Assert.Contains("Label (375, 633) \"Level 3\"", screens[1]);
            Assert.Contains("Label (375, 466) \"Level 4\"", screens[1]);
            Assert.Contains("Counter (375, 1267) \"4\"", screens[2]);
            Assert.DoesNotContain("{Ball Top}", screens[2]);
        }

        [Fact]
        public void SaveUploadsEveryLevelForTheNextStart()
        {
            using LevelServerRun server = new LevelServerRun();
            string output = server.Editor("click Create;click Save");
            string next = server.Editor("screen");

            Assert.Contains("Finished Uploading Levels", output);
            // Three levels plus the created one make four; the second Editor run then lists Level
            // 3 among its buttons.
            Assert.Equal(4, server.Levels().levels.Count);
            Assert.Contains("buttons: Create, Save, Level 0, Level 1, Level 2, Level 3\n", next);
        }

        [Fact]
        public void MenuRecordsEveryElementTypeButWhatWasThrownAway()
        {
            using LevelServerRun server = new LevelServerRun();
            // The drag from the origin to the Trashcan throws away one of the ten elements stacked
            // there; the assertions below show it is the small ball.
            server.Editor("click Create;click Level 3;wait 0.5;" + Palette(AllTypes) + "wait 0.1;drag 375 667 375 100;click ButtonMenu;click Save");

            LevelEditorLevelInfo level = server.Levels().levels[3];
            Assert.Equal(new[] { 0, 1, 2 }, level.hexHoles.Select(h => (int)h.size).OrderBy(s => s));
            Assert.Equal(new[] { (2f, 1.5f), (3f, 3f), (4f, 2f) }, level.pegs.Select(p => (p.upFor, p.downFor)).OrderBy(p => p.upFor));
            Assert.Single(level.homeHoles);
            Assert.Single(level.balls);
            Assert.Single(level.antogonistBalls);
            Assert.Empty(level.smallBalls);
            // Screen x 375 is the middle of the 750-wide screen, so a hex left at the origin
            // records x 0.
            Assert.Equal(0f, level.hexHoles[0].position.x);
        }
    }
}
