/*
 * Tests for timed animation groups, localized text, text wrapping and stored level data. Test
 * parallelization is turned off for the whole assembly, so tests that create scene objects and
 * drive time never overlap. The timing tests advance time by passing elapsed seconds to
 * Player.Run, and read the results back from the animators and from a Recorder receiver.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    /// <summary>Receives the controller's messages in the tests.</summary>
    public class Recorder : MonoBehaviour
    {
        /// <summary>
        /// Typed as object so that Assert.Null can show no message arrived; once the message
        /// arrives it holds a boxed int.
        /// </summary>
        public object shown;
        public bool hidden;

        /// <summary>
        /// The controller reaches Shown and Hidden only by the names given to SetMethodNames, which
        /// is why nothing here calls them.
        /// </summary>
        void Shown(int value) { shown = value; }
        void Hidden() { hidden = true; }
    }

    public class AnimationRules
    {
        [Fact]
        public void ControllerTriggersEachGroupOnItsTimeThenMessagesTheReceiver()
        {
            Recorder recorder = new GameObject("Receiver").AddComponent<Recorder>();
            Animator early = new GameObject("Early").AddComponent<Animator>();
            Animator late = new GameObject("Late").AddComponent<Animator>();
            AnimationGroupController controller = new GameObject("Controller").AddComponent<AnimationGroupController>();
            controller.SetReceivers(recorder.gameObject, recorder.gameObject).SetMethodNames("Shown", "Hidden").SetValues(7, null)
                .AddAnimationGroup(new AnimationGroup(0.2f, 0.5f).AddAnimation(early))
                .AddAnimationGroup(new AnimationGroup(0.6f, -1f).AddAnimation(late));

            controller.StartTimer(AnimationType.In);
            // At 0.3s only the early group's in time of 0.2 has passed. The receiver waits for the
            // latest in time, 0.6, which is reached after the next 0.4s (0.7 in all).
            Player.Run(0.3f);
            Assert.Equal("Show", early.lastTrigger);
            Assert.Null(late.lastTrigger);
            Assert.Null(recorder.shown);
            Player.Run(0.4f);
            Assert.Equal("Show", late.lastTrigger);
            Assert.Equal(7, recorder.shown);

            // A negative time never hides its group; the message waits for the longest time.
            controller.StartTimer(AnimationType.Out);
            Player.Run(0.3f);
            Assert.False(recorder.hidden);
            // After 0.6s in all, the early group's out time of 0.5 has passed, so it hides. The
            // message goes out at that time because the late group's negative time adds no wait.
            Player.Run(0.3f);
            Assert.Equal("Hide", early.lastTrigger);
            Assert.Equal("Show", late.lastTrigger);
            Assert.True(recorder.hidden);
        }

        [Fact]
        public void ClearDestroysOnlyRemovableGroupsAndStopsTheTimer()
        {
            Animator removable = new GameObject("Removable").AddComponent<Animator>();
            Animator kept = new GameObject("Kept").AddComponent<Animator>();
            Recorder recorder = new GameObject("Receiver").AddComponent<Recorder>();
            AnimationGroupController controller = new GameObject("Controller").AddComponent<AnimationGroupController>();
            // The third AnimationGroup argument, false, keeps its group from removal, so Clear
            // must leave the kept animator alive.
            controller.SetReceivers(recorder.gameObject, null).SetMethodNames("Shown", null).SetValues(1, null)
                .AddAnimationGroup(new AnimationGroup(0.1f, 0f).AddAnimation(removable))
                .AddAnimationGroup(new AnimationGroup(0.1f, 0f, false).AddAnimation(kept));
            controller.StartTimer(AnimationType.In);
            controller.Clear();
            // Clear stops the timer before 0.1s has passed, so running 0.5s afterwards must
            // trigger nothing and send no message.
            Player.Run(0.5f);

            Assert.True(removable == null);
            Assert.False(kept == null);
            Assert.Null(kept.lastTrigger);
            Assert.Null(recorder.shown);
            // Clear also resets the controller's in time to zero.
            Assert.Equal(0f, controller.overTimeIn);
        }
    }

    public class TextRules
    {
        [Fact]
        public void LocalizationFallsBackToEnglishThenToTheKey()
        {
            // Init has to run before any Get call.
            LocalizationManager.Init();

            Assert.Equal("Son", LocalizationManager.Get("Audio", "French"));
            Assert.Equal("声音", LocalizationManager.Get("Audio", "Chinese"));
            // An unknown language falls back to the English text, which for this key is Audio
            // itself. An unknown key is returned unchanged.
            Assert.Equal("Audio", LocalizationManager.Get("Audio", "Klingon"));
            Assert.Equal("No such text", LocalizationManager.Get("No such text", "French"));
        }

        [Fact]
        public void WrapBreaksAtSpacesWithinTheWidth()
        {
            GameObject go = new GameObject("Text");
            TextMesh textMesh = go.AddComponent<TextMesh>();
            go.AddComponent<MeshRenderer>();
            textMesh.characterSize = 0.5f;
            textMesh.text = "PRESS DEEPER TO MAKE THE BAR MOVE FASTER. UNBREAKABLEWORDHERE";

            // With a character size of 0.5, each line must fit a width of 6. A word longer than
            // that stays whole on its own line.
            TextUtility.WrapTextMesh(textMesh, 6f);

            string[] lines = textMesh.text.Split('\n');
            Assert.Equal(new[] { "PRESS DEEPER", "TO MAKE THE", "BAR MOVE", "FASTER.", "UNBREAKABLEWORDHERE" }, lines);
        }
    }

    public class LevelDataRules
    {
        /// <summary>
        /// Reads the bytes as two-byte chars in the platform's byte order. An odd byte count makes
        /// BlockCopy throw, because the char array is one byte short.
        /// </summary>
        private static string Decode(byte[] bytes)
        {
            char[] chars = new char[bytes.Length / sizeof(char)];
            Buffer.BlockCopy(bytes, 0, chars, 0, bytes.Length);
            return new string(chars);
        }

        [Fact]
        public void Utf16LevelsRoundTripThroughJsonUtilityWithFieldsOnly()
        {
            LevelEditorLevels levels = JsonUtility.FromJson<LevelEditorLevels>(Decode(Resources.Load<TextAsset>("levels").bytes));
            Assert.Contains(levels.levels, l => l.balls.Count > 0 && l.homeHoles.Count > 0);
            Assert.Contains(levels.levels, l => l.pegs.Count > 0 && l.antogonistBalls.Count > 0);
            Assert.Contains(levels.levels, l => l.smallBalls.Count > 0);
            // Across all levels, the hex holes use exactly three distinct sizes.
            Assert.Equal(3, levels.levels.SelectMany(l => l.hexHoles).Select(h => h.size).Distinct().Count());

            // Encoded as LevelEditor.SaveLevels does, decoded as Control.GetLevels does.
            string json = JsonUtility.ToJson(levels);
            // Two bytes per char, the same layout that Decode reads back.
            byte[] bytes = new byte[json.Length * sizeof(char)];
            Buffer.BlockCopy(json.ToCharArray(), 0, bytes, 0, bytes.Length);
            LevelEditorLevels back = JsonUtility.FromJson<LevelEditorLevels>(Decode(bytes));

            // JsonUtility writes serialized fields only, so a computed property such as magnitude
            // never appears.
            Assert.DoesNotContain("magnitude", json);
            // A second serialization must match the first exactly.
            Assert.Equal(json, JsonUtility.ToJson(back));
            PegSerializableSettings peg = back.levels.SelectMany(l => l.pegs).First();
            Assert.True(peg.upFor > 0 && peg.downFor > 0);
        }
    }
}
