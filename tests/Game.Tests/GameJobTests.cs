/*
 * End-to-end tests that each launch the example through Run with a script of waits, clicks and
 * screen dumps, then search the printed lines. A test starts from an empty data folder unless it
 * passes saved prefs through DirWithPrefs. Tests that keep their own folder read the prefs file
 * back once the run is over. DeathLevel swaps in a one-level resource folder through
 * RESOURCES_PATH so that play ends at once. The assertions match exact printed text, so they
 * depend on the game's log wording, screen coordinates and the bundled levels.
 */
using System.Collections.Generic;
using Xunit;
using static Game.Tests.ExampleRun;

namespace Game.Tests
{
    /// <summary>The game's jobs, each started from the example as a user does.</summary>
    public class GameJobTests
    {
        /// <summary>A level whose ball starts on a skull hole: it dies as soon as it begins.</summary>
        private static Dictionary<string, string> DeathLevel() => new Dictionary<string, string>
        {
            ["RESOURCES_PATH"] = Levels(Level(-3f, 3f, -1f, HexHoleSerializableSettings.HexHoleSize.Simple, -3f, -5.5f)),
        };

        /// <summary>
        /// LANG is overridden to French, so the settings labels must print in French. The
        /// background pattern only needs a quad size starting with 1 and 2 and at least one tile,
        /// while the canvas must be exactly 11.24 x 20.
        /// </summary>
        [Fact]
        public void StartShowsTheHomeMenuInTheSystemLanguage()
        {
            string output = Run("wait 3;click ButtonSettings;wait 2;screen", env: new Dictionary<string, string> { ["LANG"] = "fr_FR.UTF-8" });

            Assert.Contains("Loaded levels from Resources", output);
            Assert.Contains("GameCenter: signed in", output);
            Assert.Contains("Play sound Soundtrack", output);
            Assert.Contains("stage Settings", output);
            Assert.Contains("Audio Label (375, 800) \"SON\"", output);
            Assert.Contains("More Games Label (375, 667) \"PLUS DE JEUX\"", output);
            Assert.Matches("background: quad 1[0-9.]+ x 2[0-9.]+, [1-9][0-9]* tiles, canvas 11.24 x 20", output);
        }

        [Fact]
        public void PlayBuildsTheSavedLevelAndGivesControl()
        {
            // No RESOURCES_PATH is given, so level 0 and the asserted coordinates come from the
            // bundled levels.
            string output = Run("wait 3;click ButtonPlay;wait 4;screen");

            Assert.Contains("stage Level, level 0", output);
            Assert.Contains("Counter Text (375, 1200) \"0\" [Show]", output);
            Assert.Contains("Platform (375, 266) {Bar} [Show]", output);
            Assert.Contains("Hex Hole(Clone) (375, 733) {Hex Simple 0} [Show]", output);
            Assert.Contains("Skull(Clone) (375, 799) {Skull} [Show]", output);
            Assert.Contains("Tutorial Hands Sprite (375, 133) {Tutorial Hands} [Show]", output);
            Assert.Contains("Hole (575, 600) {Home Hole 0} [Show]", output);
        }

        [Fact]
        public void LevelsScreenOpensTheSavedLevelsOnly()
        {
            // The script opens the levels screen, tries button 2, goes back, reopens the screen
            // and clicks button 1; with SavedLevel 1, button 2 is refused and level 1 starts.
            string output = Run("wait 3;click ButtonLevelsScreen;wait 3;screen;click 2;click ButtonBack;wait 3;screen;"
                + "click ButtonLevelsScreen;wait 3;click 1;wait 4;screen", DirWithPrefs(new { SavedLevel = 1 }));

            Assert.Contains("billing order asked", output);
            // The trailing newline makes Video the last entry in the row, so no level after 1 is
            // offered.
            Assert.Contains(", 0, 1, Video\n", output);
            Assert.Contains("click 2: refused, not interactable", output);
            Assert.Contains("stage Home", output);
            Assert.Contains("stage Level, level 1", output);
        }

        [Fact]
        public void VideoUnlocksTheNextLevel()
        {
            // The folder is kept so the prefs file can be read after the process has ended.
            string dir = FreshDir();
            string output = Run("wait 3;click ButtonLevelsScreen;wait 3;click Video 1;wait 2;screen", dir);

            Assert.Contains("video ad played through", output);
            Assert.Contains("stage LevelsScreen, level 1", output);
            Assert.Contains(", 0, 1, Video\n", output);
            // Watching the video on button 1 must save SavedLevel 1.
            Assert.Contains("\"SavedLevel\":1", Prefs(dir));
        }

        [Fact]
        public void TheStoreAnswersUnpaid()
        {
            string dir = FreshDir();
            // Every store call fails here: unlock gets a not-paid reply, buy and restore report
            // that the store is not initialized, and the loader must be absent from the final
            // screen.
            string output = Run("wait 3;click ButtonLevelsScreen;wait 3;click ButtonUnlock;screen;click ButtonRemove;click ButtonRestoreIAP", dir);

            Assert.Contains("billing YOUR_IAP_PRODUCT_ID: not paid", output);
            Assert.Contains("Unlock Price (375, 133) \"UNLOCK ALL\" [Show]", output);
            Assert.DoesNotContain("Loader(Clone)", LastScreen(output));
            Assert.Contains("BuyProductID FAIL. Not initialized.", output);
            Assert.Contains("RestorePurchases FAIL. Not initialized.", output);
            // A failed purchase must not save levelsUnlocked.
            Assert.DoesNotContain("levelsUnlocked\":1", Prefs(dir));
        }

        [Fact]
        public void SettingsSwitchAudioAndOpenPages()
        {
            // Audio is toggled off from its default, then the three link buttons each open a page
            // before Back returns home.
            string output = Run("wait 3;click ButtonSettings;wait 2;click ButtonAudio;click ButtonMoreGames;click ButtonFacebook;click ButtonRate;click ButtonBack;wait 3;screen");

            Assert.Contains("Audio: False", output);
            Assert.Contains("OpenURL: https://moregames.example/developer", output);
            Assert.Contains("OpenURL: https://social.example/studio", output);
            Assert.Contains("OpenURL: https://social.example/publisher", output);
            Assert.Contains("stage Home", output);
        }

        [Fact]
        public void HomeTakesTheLevelDown()
        {
            // The last screen must list no Platform, showing that the level's objects were
            // removed, and the play sprite is back at the centre (375, 667).
            string output = Run("wait 3;click ButtonPlay;wait 4;click ButtonHome;wait 3;screen");

            string screen = LastScreen(output);
            Assert.Contains("stage Home", screen);
            Assert.DoesNotContain("Platform", screen);
            Assert.Contains("Play Sprite (375, 667) {Play} [Show]", screen);
        }

        [Fact]
        public void ShareSendsTheClearedLevel()
        {
            // With SavedLevel 2 the shared text names level 2.
            string output = Run("wait 3;click ButtonShare", DirWithPrefs(new { SavedLevel = 2 }));

            Assert.Contains("UnityHelper: share I cleared level-2", output);
        }

        [Fact]
        public void AchievementsLeaderboardAndTheScoreAtDeath()
        {
            // The death level ends play at once, so by the time Replay is clicked a score of 0 has
            // been reported.
            string output = Run("wait 3;click ButtonGamecenter;click ButtonLeaderboard;click ButtonPlay;wait 5;click Replay;wait 3", env: DeathLevel());

            Assert.Contains("UnityHelper: achievements shown", output);
            Assert.Contains("UnityHelper: leaderboard leaderboard_level shown", output);
            Assert.Contains("GameCenter: score 0 reported", output);
        }

        [Fact]
        public void ChineseButtonSwitchesTheTexts()
        {
            // The Chinese button changes both the share text and the game over text; level 0 and
            // 0% come from the death level.
            string output = Run("wait 3;click 中文;wait 1;click ButtonShare;click ButtonPlay;wait 5;screen", env: DeathLevel());

            Assert.Contains("UnityHelper: share 我通过了关卡-0", output);
            Assert.Contains("Game Over Text (375, 667) \"你已通关 0%\"", output);
        }

        [Fact]
        public void AdsOnTheHomeMenuAndTheIncentivizedAd()
        {
            // Only Watch is clicked: the promotion and the banner appear on the home menu without
            // any click, and the output must also report audio off and the incentivized ad.
            string output = Run("wait 3;click ButtonWatch");

            Assert.Contains("UnityHelper: promotion shown", output);
            Assert.Contains("UnityHelper: banner ad shown", output);
            Assert.Contains("Audio: False", output);
            Assert.Contains("ShowIncentivizedAd", output);
        }
    }
}
