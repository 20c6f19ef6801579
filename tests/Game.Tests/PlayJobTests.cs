/*
 * End-to-end tests of play inside a level, each launching the example with a script and checking
 * the printed screens, sounds and saved prefs. Data builds a RESOURCES_PATH folder from the given
 * levels. Win puts the ball on the home hole and Lose puts it on a skull hole, so a level ends the
 * moment it starts. Outputs are split on "screen:", so screens[0] holds everything printed before
 * the first dump and screens[n] holds the n-th dump plus whatever followed it.
 */
using System.Collections.Generic;
using Xunit;
using static Game.Tests.ExampleRun;

namespace Game.Tests
{
    /// <summary>Playing a level: each job started from the example as a user does.</summary>
    public class PlayJobTests
    {
        private static readonly HexHoleSerializableSettings.HexHoleSize Simple = HexHoleSerializableSettings.HexHoleSize.Simple;

        /// <summary>
        /// Each call writes a new levels folder.
        /// </summary>
        private static Dictionary<string, string> Data(params LevelEditorLevelInfo[] levels) =>
            new Dictionary<string, string> { ["RESOURCES_PATH"] = Levels(levels) };

        /// <summary>The ball starts on the home hole: the level is won as soon as it begins.</summary>
        private static LevelEditorLevelInfo Win() => Level(-3f, -3f, -5.5f);

        /// <summary>The ball starts on a skull hole: it dies as soon as the level begins.</summary>
        private static LevelEditorLevelInfo Lose() => Level(-3f, 3f, -1f, Simple, -3f, -5.5f);

        [Fact]
        public void HoldingASideRaisesThatEndUntilReleased()
        {
            string dir = FreshDir();
            // --force-touch is added to the arguments. A right-side touch must tilt the bar past 2
            // degrees, the angle must be unchanged 0.5 s later, and a left-side touch must tip it
            // below 0.
            string output = Run("wait 3;click ButtonPlay;wait 4;screen;touch 600 300 0.5;wait 0.2;screen;wait 0.5;screen;touch 100 300 1;screen", dir, "game --force-touch");

            // screens[1] is the dump taken before any touch, and it still shows the tutorial hands
            // and the notice.
            string[] screens = output.Split("screen:");
            Assert.Contains("Tutorial Hands Sprite", screens[1]);
            Assert.Contains("3D Touch Notice Line 1 (375, 1067) \"THIS GAME IS ENHANCED FOR 3D TOUCH.\" [Show]", screens[1]);
            Assert.DoesNotContain("Tutorial Hands Sprite", screens[2]);
            Assert.DoesNotContain("3D Touch Notice", screens[2]);
            Assert.True(BarAngle(screens[2]) > 2f);
            Assert.Equal(BarAngle(screens[2]), BarAngle(screens[3]));
            Assert.True(BarAngle(screens[4]) < 0f);
            // Seeing the notice is saved as 1, so a second run on the same folder must not show it
            // again.
            Assert.Contains("\"_3DTouchNotice\":1", Prefs(dir));
            Assert.DoesNotContain("3D Touch Notice Line 1", Run("wait 3;click ButtonPlay;wait 4;screen", dir, "game --force-touch"));
        }

        [Fact]
        public void PegsGoDownAndUpOnTheirTimers()
        {
            // Play opens the saved level, here 1. Its peg at (441, 433) must show PopDown after
            // 6.5 s and PopUp three seconds later.
            string output = Run("wait 3;click ButtonPlay;wait 6.5;screen;wait 3;screen", DirWithPrefs(new { SavedLevel = 1 }));

            string[] screens = output.Split("screen:");
            Assert.Contains("Peg Up (441, 433) {Peg Up 0} [PopDown]", screens[1]);
            Assert.Contains("Peg Up (441, 433) {Peg Up 0} [PopUp]", screens[2]);
            Assert.Contains("Play sound Peg", screens[1]);
        }

        [Fact]
        public void BallsOnTheHomeHolesWinUntilTheLastLevel()
        {
            string dir = FreshDir();
            // The second level adds a small ball at (2, -5.5) beside the ball that starts on the
            // home hole. Winning both levels plays the completion sound twice, ends on the levels
            // screen and saves SavedLevel 1.
            LevelEditorLevelInfo withSmallBall = Win();
            withSmallBall.smallBalls.Add(new SmallBallSerializableSettings { position = new UnityEngine.Vector3(2f, -5.5f, 0f) });
            string output = Run("wait 3;click ButtonPlay;wait 10;screen", dir, env: Data(Win(), withSmallBall));

            // Splitting on a phrase yields one more part than it has occurrences, so two
            // occurrences give three parts and a count of 2.
            Assert.Equal(2, output.Split("Play sound Level Complete").Length - 1);
            Assert.DoesNotContain("has no receiver", output);
            Assert.Contains("成功通过关卡:1", output);
            Assert.Contains("UnityHelper: leaderboard leaderboard_level score 1", output);
            Assert.Contains("stage LevelsScreen", LastScreen(output));
            Assert.Contains("\"SavedLevel\":1", Prefs(dir));
        }

        [Fact]
        public void ASkullHoleEndsTheGameAndReplayBringsTheBallBack()
        {
            // The skull stops time (scale 0) and shows 0% progress; Replay restores scale 1 and
            // the ball top at (174, 306).
            string output = Run("wait 3;click ButtonPlay;wait 5;screen;click Replay;wait 2;screen", env: Data(Lose()));

            string[] screens = output.Split("screen:");
            Assert.Contains("time scale 0", screens[1]);
            Assert.Contains("Game Over Text (375, 667) \"You have passed 0%\"", screens[1]);
            Assert.Contains("Play sound Game Over", screens[1]);
            Assert.Contains("time scale 1, stage Level", screens[2]);
            Assert.Contains("Top (174, 306) {Ball Top 0} [Show]", screens[2]);
        }

        [Fact]
        public void TheRatingPanelRecordsTheAnswer()
        {
            // With Comment saved as 14, this game over brings up the rating panel and opens the
            // ratings page. Thanking the player saves clickComment 1 and falls back to the game
            // over panel.
            string dir = DirWithPrefs(new { Comment = 14 });
            string output = Run("wait 3;click ButtonPlay;wait 5;screen;click ButtonThanksCommment;screen", dir, env: Data(Lose()));

            string[] screens = output.Split("screen:");
            Assert.Contains("panels: Comment Panel", screens[1]);
            Assert.Contains("OpenURL: https://store.example/ratings?app=teeter", screens[1]);
            Assert.Contains("panels: Game Over Panel", screens[2]);
            Assert.Contains("\"clickComment\":1", Prefs(dir));
        }

        [Fact]
        public void AShakeChangesTheColoursOnceInHalfASecond()
        {
            // Before the first dump the cycle achievement appears only once, so the second of two
            // quick shakes changes nothing. Shakes a second apart each flip the ball top between 1
            // and 0.
            string output = Run("wait 3;click ButtonPlay;wait 4;shake;shake;screen;wait 1;shake;screen;wait 1;shake;screen");

            string[] screens = output.Split("screen:");
            Assert.Equal(1, screens[0].Split("achievement achievement_cycle").Length - 1);
            Assert.Contains("{Ball Top 1}", screens[1]);
            Assert.Contains("achievement achievement_cycle 2", screens[1]);
            Assert.Contains("{Ball Top 0}", screens[2]);
            Assert.Contains("{Ball Top 1}", screens[3]);
        }

        [Fact]
        public void PausesAndTheExitPrompt()
        {
            // Escape on the home menu opens the exit prompt, the home event during a level pauses
            // time, and Escape during a level opens the back-key pause. Closing that pause
            // restores time and leaves no panel. Escape at home followed by YseExit quits, so the
            // last screen command prints nothing: four dumps make five parts.
            string output = Run("wait 3;key Escape;screen;click NoClose;click ButtonPlay;wait 4;home;screen;click CloseGameHomePause;"
                + "key Escape;screen;click CloseHomeEscapsPause;screen;click ButtonHome;wait 3;key Escape;click YseExit;screen");

            string[] screens = output.Split("screen:");
            Assert.Contains("panels: Exit Panel", screens[1]);
            Assert.Contains("time scale 0", screens[2]);
            Assert.Contains("panels: Home Pause Panel", screens[2]);
            Assert.Contains("panels: Back Key Pause Panel", screens[3]);
            Assert.Contains("time scale 1, stage Level", screens[4]);
            // An empty panel list prints as "panels: " followed directly by the newline.
            Assert.Contains("panels: \n", screens[4]);
            Assert.Contains("Application.Quit", output);
            Assert.Equal(5, screens.Length);
        }

        [Fact]
        public void SkipGoesToTheNextLevel()
        {
            // Skip on level 0 must open level 1.
            string output = Run("wait 3;click ButtonPlay;wait 4;click ButtonSkip;wait 4;screen");

            Assert.Contains("stage Level, level 1", LastScreen(output));
        }

        [Fact]
        public void GameOverOrTheRatingPanel()
        {
            // The three runs differ only in saved prefs; only Comment 14 without clickComment
            // brings up the rating panel.
            string fresh = Run("wait 3;click ButtonPlay;wait 5;screen", env: Data(Lose()));
            string fifteenth = Run("wait 3;click ButtonPlay;wait 5;screen", DirWithPrefs(new { Comment = 14 }), env: Data(Lose()));
            string answered = Run("wait 3;click ButtonPlay;wait 5;screen", DirWithPrefs(new { Comment = 14, clickComment = 1 }), env: Data(Lose()));

            Assert.Contains("panels: Game Over Panel", fresh);
            Assert.Contains("panels: Comment Panel", fifteenth);
            Assert.Contains("panels: Game Over Panel", answered);
        }

        [Fact]
        public void EveryFifthGameOverShowsAnInterstitial()
        {
            // With showPopAD at 3, the first death shows no interstitial, the Replay death shows
            // one, and the count is saved back as 0.
            string dir = DirWithPrefs(new { showPopAD = 3 });
            string output = Run("wait 3;click ButtonPlay;wait 5;screen;click Replay;wait 3;screen", dir, env: Data(Lose()));

            string[] screens = output.Split("screen:");
            Assert.DoesNotContain("interstitial", screens[0]);
            Assert.Contains("UnityHelper: interstitial ad shown", screens[1]);
            Assert.Contains("\"showPopAD\":0", Prefs(dir));
        }

        [Fact]
        public void Level120OpensTheCompletionPanel()
        {
            // 121 winning levels, numbered 0 to 120. With SavedLevel 120 the completion panel
            // appears, and the level-complete sound is never played.
            LevelEditorLevelInfo[] levels = new LevelEditorLevelInfo[121];
            for (int i = 0; i < levels.Length; i++)
            {
                levels[i] = Win();
            }
            string output = Run("wait 3;click ButtonPlay;wait 5;screen", DirWithPrefs(new { SavedLevel = 120 }), env: Data(levels));

            Assert.Contains("Completed Text (375, 667) \"Congratulations, every level is completed!\"", LastScreen(output));
            Assert.DoesNotContain("Play sound Level Complete", output);
        }

        [Fact]
        public void TheForceFollowsThePressureWithForceTouch()
        {
            // {0} is replaced by the pressure, 0 or 1. Without --force-touch the same touch must
            // give an angle between the light and the deep presses.
            const string input = "wait 3;click ButtonPlay;wait 4;touch 600 300 0.4 {0};screen";
            float light = BarAngle(Run(string.Format(input, 0), args: "game --force-touch"));
            float fixedForce = BarAngle(Run(string.Format(input, 0)));
            float deep = BarAngle(Run(string.Format(input, 1), args: "game --force-touch"));

            // The message lists all three angles if the ordering fails.
            Assert.True(light > 0f && light < fixedForce && fixedForce < deep, light + " " + fixedForce + " " + deep);
        }

        [Fact]
        public void TheBarRaisedTooHighEndsTheGameOnce()
        {
            string dir = FreshDir();
            // In a level whose home hole is at (3, -6), the strong touch must end the game once
            // and save showPopAD 1. With the bundled level the same touch gives no game over and
            // the bar must settle between 29 and 32 degrees.
            string high = Run("wait 3;click ButtonPlay;wait 4;touch 600 300 2;wait 1;screen", dir, env: Data(Level(-3f, 3f, -6f)));
            string limited = Run("wait 3;click ButtonPlay;wait 4;touch 600 300 2;wait 1;screen");

            Assert.Contains("panels: Game Over Panel", high);
            Assert.Contains("\"showPopAD\":1", Prefs(dir));
            Assert.DoesNotContain("Game Over Panel", limited);
            Assert.InRange(BarAngle(limited), 29f, 32f);
        }
    }
}
