/*
 * Tests the rules behind the jobs, partly through the example process and partly inside this
 * process by driving the game scene with Player. Game builds the scene once from a two-level
 * resource folder and caches its Control. All in-process tests therefore share one scene and one
 * PlayerPrefs, and each test resets only what it depends on; Play, for example, leaves any running
 * level first. Touches are injected with Player.SetTouches, and time advances through Player.Frame
 * and Player.Run.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;
using static Game.Tests.ExampleRun;

namespace Game.Tests
{
    /// <summary>The rules that the game's jobs rest on.</summary>
    public class GameRuleTests
    {
        /// <summary>
        /// Two separate processes: with SavedLevel 1 the row ends in a Video button after level 1,
        /// while with levelsUnlocked 1 levels 0 to 2 are all buttons.
        /// </summary>
        [Fact]
        public void LevelButtonsOpenUpToTheSavedLevelOrAllOnceUnlocked()
        {
            string saved = Run("wait 3;click ButtonLevelsScreen;wait 3;screen", DirWithPrefs(new { SavedLevel = 1 }));
            string unlocked = Run("wait 3;click ButtonLevelsScreen;wait 3;screen", DirWithPrefs(new { levelsUnlocked = 1 }));

            Assert.Contains(", 0, 1, Video\n", saved);
            Assert.Contains(", 0, 1, 2\n", unlocked);
        }

        [Fact]
        public void TheAudioSettingIsRestoredAtTheNextStart()
        {
            // The first run switches audio off and saves the setting in dir, so the next start on
            // the same dir must restore it.
            string dir = FreshDir();
            Run("wait 3;click ButtonSettings;wait 2;click ButtonAudio", dir);
            string off = Run("screen", dir);
            string on = Run("screen", DirWithPrefs(new { AudioIsClose = 1 }));
            string unset = Run("screen");

            // Only the text before "> screen" is searched, so the audio line must come from
            // start-up rather than from the dump. AudioIsClose 1 is expected to print Audio: True,
            // and with no saved value nothing about audio is printed.
            Assert.Contains("Audio: False", off.Substring(0, off.IndexOf("> screen")));
            Assert.Contains("Audio: True", on.Substring(0, on.IndexOf("> screen")));
            Assert.DoesNotContain("Audio:", unset);
        }

        /// <summary>
        /// The Control shared by every in-process test in this class, set on the first call to
        /// Game.
        /// </summary>
        private static Control game;

        /// <summary>
        /// The game scene in this process, built once (the statics keep the first Control): level 0
        /// has a peg on the bar and a raised peg touching its left half.
        /// </summary>
        private static Control Game()
        {
            // The variables are set in this process because the scene loads here. Level 0 gets a
            // peg at (2.5, -6) that stays up 1 s and down 1 s, and a peg at (-4.5, -5.3) with 3 s
            // up and 100 s down; level 1 has no pegs. RESOURCES_PATH is cleared once the scene has
            // run for three seconds.
            if (game == null)
            {
                Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", FreshDir());
                Environment.SetEnvironmentVariable("RESOURCES_PATH", Levels(Level(-3f, 3f, -1f).WithPeg(2.5f, -6f, 1f, 1f).WithPeg(-4.5f, -5.3f, 3f, 100f), Level(-3f, 3f, -1f)));
                Player.LoadScene(GameScene.Build);
                Player.Run(3f);
                Environment.SetEnvironmentVariable("RESOURCES_PATH", null);
                game = ControlStatic.getInstance();
            }
            return game;
        }

        /// <summary>
        /// If a level is still showing, Home is pressed and three seconds run first, so ButtonPlay
        /// always starts from the home stage; the chosen level then plays for three seconds.
        /// </summary>
        private static void Play(int level)
        {
            Control control = Game();
            if (control.stage == Stages.Level)
            {
                control.ButtonHome();
                Player.Run(3f);
            }
            control.level = level;
            control.ButtonPlay();
            Player.Run(3f);
        }

        /// <summary>
        /// Objects under the root named Prefabs are skipped, so only objects in the scene match;
        /// First throws if nothing matches.
        /// </summary>
        private static GameObject Find(string name) => Player.Objects.First(o => o.name == name && o.transform.root.name != "Prefabs");

        /// <summary>
        /// A full-pressure press at (600, 300) is Began for one frame and then Stationary for the
        /// given seconds; it stays held until SetTouches is called with no touches.
        /// </summary>
        private static void HoldRight(float seconds)
        {
            Player.SetTouches(new Touch { position = new Vector2(600f, 300f), phase = TouchPhase.Began, pressure = 1f, maximumPossiblePressure = 1f });
            Player.Frame();
            Player.SetTouches(new Touch { position = new Vector2(600f, 300f), phase = TouchPhase.Stationary, pressure = 1f, maximumPossiblePressure = 1f });
            Player.Run(seconds);
        }

        [Fact]
        public void APegUnderTheBarStaysDownAndARaisedPegFreesTheBarsOtherEnd()
        {
            Play(0);
            // Only initialised pegs are kept, sorted left to right, so pegs[0] is the leftmost.
            PegBehaviour[] pegs = Player.Objects.Select(o => o.GetComponent<PegBehaviour>()).Where(p => p != null && p.isInit).OrderBy(p => p.transform.position.x).ToArray();
            PlatformBehaviour platform = Game().platform;

            // While the left peg is up, holding the right side leaves the bar's left body free.
            // After a release, four seconds with that peg down and the same hold, its Y position
            // is frozen instead.
            HoldRight(0.1f);
            Assert.Equal(RigidbodyConstraints2D.None, platform.leftBody.constraints);
            Player.SetTouches();
            Player.Run(4f);
            Assert.False(pegs[0].isUp);
            HoldRight(0.1f);
            Assert.Equal(RigidbodyConstraints2D.FreezePositionY, platform.leftBody.constraints);
            Player.SetTouches();

            // The right peg must have last been sent PopDown and stay down with every collider
            // disabled.
            Assert.Equal("PopDown", pegs[1].GetComponent<Animator>().lastTrigger);
            Assert.False(pegs[1].isUp);
            Assert.All(pegs[1].cols, c => Assert.False(c.enabled));
        }

        [Fact]
        public void NativeCallbacksRecordTheAlertAndTheVideo()
        {
            Control control = Game();
            // The call with 1 as its second argument is expected to set Rated, and the call with 0
            // to set NoAlert; both land in the shared PlayerPrefs.
            control.AlertDismissed(0, 1, "", "");
            control.AlertDismissed(0, 0, "", "");
            Assert.Equal(1, PlayerPrefs.GetInt("Rated"));
            Assert.Equal(1, PlayerPrefs.GetInt("NoAlert"));

            // A finished video saves the current level only when it is above the saved one. For
            // example, with saved 0, level 1 stores 1, and a later level 0 leaves it at 1.
            int saved = PlayerPrefs.GetInt("SavedLevel");
            control.level = saved + 1;
            control.ShowVideoComplete();
            Assert.Equal(saved + 1, PlayerPrefs.GetInt("SavedLevel"));
            control.level = 0;
            control.ShowVideoComplete();
            Assert.Equal(saved + 1, PlayerPrefs.GetInt("SavedLevel"));
        }

        [Fact]
        public void PurchasePathsBehindTheStoreCheck()
        {
            Control control = Game();
            // A product with another id completes without showing the loader. The unlock product
            // shows it, and a failed purchase hides it again.
            Purchaser purchaser = control.GetComponent<Purchaser>();
            GameObject loader = Find("Loader(Clone)");

            Assert.Equal(PurchaseProcessingResult.Complete, purchaser.ProcessPurchase(new PurchaseEventArgs(new Product("Other", "other", "$1", true))));
            Assert.False(loader.activeSelf);
            loader.SetActive(true);
            purchaser.ProcessPurchase(new PurchaseEventArgs(new Product("Unlock All Levels", "TFPC010", "$0.99", true)));
            Assert.True(loader.activeSelf);
            purchaser.OnPurchaseFailed(new Product("Unlock All Levels", "TFPC010", "$0.99", true), PurchaseFailureReason.UserCancelled);
            Assert.False(loader.activeSelf);

            // The reply is split at '|' and the first part becomes the Unlock Price label, so
            // "$0.99|USD" shows "$0.99".
            control.CallBackBullingOrde("$0.99|USD");
            Assert.Equal("$0.99", Find("Unlock Price").GetComponent<TextMesh>().text);

            // Completing the purchase saves levelsUnlocked 1, makes every level button
            // interactable and hides every video button, which becomes non-interactable with alpha
            // 0.
            control.PurchaseComplete();
            Assert.True(control.levelsUnlocked);
            Assert.Equal(1, PlayerPrefs.GetInt("levelsUnlocked"));
            Assert.All(Player.Objects.Where(o => o.name == "Level Button(Clone)"), b => Assert.True(b.GetComponent<Button>().interactable));
            Assert.All(Player.Objects.Where(o => o.name == "Video(Clone)"), b =>
            {
                Assert.False(b.GetComponent<Button>().interactable);
                Assert.Equal(0f, b.GetComponent<Image>().color.a);
            });
            // Once levels are unlocked, a later price reply no longer changes the label.
            control.CallBackBullingOrde("$5|USD");
            Assert.Equal("$0.99", Find("Unlock Price").GetComponent<TextMesh>().text);
        }
    }
}
