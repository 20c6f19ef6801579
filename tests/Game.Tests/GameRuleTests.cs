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
            string dir = FreshDir();
            Run("wait 3;click ButtonSettings;wait 2;click ButtonAudio", dir);
            string off = Run("screen", dir);
            string on = Run("screen", DirWithPrefs(new { AudioIsClose = 1 }));
            string unset = Run("screen");

            Assert.Contains("Audio: False", off.Substring(0, off.IndexOf("> screen")));
            Assert.Contains("Audio: True", on.Substring(0, on.IndexOf("> screen")));
            Assert.DoesNotContain("Audio:", unset);
        }

        private static GameObject Find(string name) => Player.Objects.First(o => o.name == name && o.transform.root.name != "Prefabs");

        [Fact]
        public void PurchasePathsBehindTheStoreCheck()
        {
            Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", FreshDir());
            Player.LoadScene(GameScene.Build);
            Player.Run(3f);
            Control control = ControlStatic.getInstance();
            Purchaser purchaser = control.GetComponent<Purchaser>();
            GameObject loader = Find("Loader(Clone)");

            Assert.Equal(PurchaseProcessingResult.Complete, purchaser.ProcessPurchase(new PurchaseEventArgs(new Product("Other", "other", "$1", true))));
            Assert.False(loader.activeSelf);
            loader.SetActive(true);
            purchaser.ProcessPurchase(new PurchaseEventArgs(new Product("Unlock All Levels", "TFPC010", "$0.99", true)));
            Assert.True(loader.activeSelf);
            purchaser.OnPurchaseFailed(new Product("Unlock All Levels", "TFPC010", "$0.99", true), PurchaseFailureReason.UserCancelled);
            Assert.False(loader.activeSelf);

            control.CallBackBullingOrde("$0.99|USD");
            Assert.Equal("$0.99", Find("Unlock Price").GetComponent<TextMesh>().text);

            control.PurchaseComplete();
            Assert.True(control.levelsUnlocked);
            Assert.Equal(1, PlayerPrefs.GetInt("levelsUnlocked"));
            Assert.All(Player.Objects.Where(o => o.name == "Level Button(Clone)"), b => Assert.True(b.GetComponent<Button>().interactable));
            Assert.All(Player.Objects.Where(o => o.name == "Video(Clone)"), b =>
            {
                Assert.False(b.GetComponent<Button>().interactable);
                Assert.Equal(0f, b.GetComponent<Image>().color.a);
            });
            control.CallBackBullingOrde("$5|USD");
            Assert.Equal("$0.99", Find("Unlock Price").GetComponent<TextMesh>().text);
        }
    }
}
