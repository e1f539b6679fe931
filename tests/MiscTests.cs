/*
 * Checks many smaller components on the started scene: UI pulses, audio, the recommendation popup,
 * debug sliders, game constants, player motion, transform helpers, the health bar fill, the editor
 * start scene and Unix time. Each test reads state through Find and moves time with Program.Wait,
 * one frame at a time. Tests that read console output replace Console.Out and put it back in a
 * finally block, so later tests still write to the real output.
 */
using System;
using System.IO;
using System.Linq;
using Example;
using StandartPhysics;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class MiscTests : GameTest
    {
        static float Scale(string name)
        {
            // Only the x scale is read, and the pulse tests use it as the pulse size.
            return Find(name).transform.localScale.x;
        }

        [Fact]
        public void OfferWallButtonPulsesForever()
        {
            Program.Wait(2);
            // Samples 20 frames after the first 2 s; values both above 1.1 and below 1.05 within a
            // third of a second show that the pulse is still running.
            float[] seen = Enumerable.Range(0, 20).Select(i => { Program.Wait(1f / 60); return Scale("OfferWallButton"); }).ToArray();
            Assert.True(seen.Max() > 1.1f && seen.Min() < 1.05f);
        }

        [Fact]
        public void NamedPulsePlaysOnceAndIsNotRestarted()
        {
            Program.Wait(0.5f);
            Assert.Equal(1, Scale("DNAPulse"));
            // Raising the event with "DNA" pulses only the DNA element, and LVLPointsPulse stays
            // at 1.
            DelegatesManager.OnPulseUIElement("DNA");
            Program.Wait(0.1f);
            Assert.True(Scale("DNAPulse") > 1.1f);
            Assert.Equal(1, Scale("LVLPointsPulse"));
            Program.Wait(0.1f);
            // Sent again mid-pulse; if this restarted it, the scale would still change between the
            // next two reads.
            DelegatesManager.OnPulseUIElement("DNA");
            Program.Wait(0.1f);
            float end = Scale("DNAPulse");
            Program.Wait(0.2f);
            Assert.Equal(end, Scale("DNAPulse"));
        }

        [Fact]
        public void MusicIsNotRestartedAndMuteIsUndone()
        {
            AudioManager audio = Find("AudioManager").GetComponent<AudioManager>();
            AudioSource music = Find("Music").GetComponent<AudioSource>(), sound = Find("Sound").GetComponent<AudioSource>();
            StringWriter log = new StringWriter();
            TextWriter stdout = Console.Out;
            // The audio manager writes what it plays to the console, so the log is captured and
            // the "AudioSource " prefix is stripped before comparing.
            Console.SetOut(log);
            try
            {
                audio.playMenuMusic();
                // A repeated call for the same music logs nothing, but switching back and forth
                // does.
                audio.playMenuMusic();
                audio.playGameMusic();
                audio.playGameMusic();
                audio.playMenuMusic();
                audio.playEatSound();
                audio.offSound();
                // After offSound the click is still played but logged as muted, and both sources
                // stay muted until onSound.
                audio.playButtonClick();
            }
            finally
            {
                Console.SetOut(stdout);
            }
            Assert.Equal(new[] { "Music: plays BackMenu", "Music: plays BackGame", "Music: plays BackMenu", "Sound: plays Eat", "Sound: plays ButtonClick (muted)" },
                log.ToString().Split('\n', StringSplitOptions.RemoveEmptyEntries).Select(l => l.Trim().Replace("AudioSource ", "")));
            Assert.True(music.mute && sound.mute);
            audio.onSound();
            Assert.False(music.mute || sound.mute);
            Assert.Same(audio.BackMenu, music.clip);
        }

        [Fact]
        public void RecommendationShowsOnEverySixthCall()
        {
            RecommendationMenu menu = Find("Recommendation").GetComponent<RecommendationMenu>();
            CanvasGroup group = menu.GetComponent<CanvasGroup>();
            Assert.Equal(0, group.alpha);
            // Show returns true only on the 6th and 12th call, indexes 5 and 11.
            bool[] shown = Enumerable.Range(0, 12).Select(i => menu.Show()).ToArray();
            Assert.Equal(new[] { 5, 11 }, Enumerable.Range(0, 12).Where(i => shown[i]));
            Assert.Equal(1, group.alpha);
            Assert.False(Find("StoreMonster").activeSelf);
            Assert.Equal("Do you like this game?\nThen try our next one!", Find("RecommendationText").GetComponent<Text>().text);
            Assert.Equal(64, Find("RecommendationIcon").GetComponent<Image>().sprite.texture.width);
            // A remote sprite that is no image keeps the one loaded.
            string remote = Path.GetTempFileName();
            // Points the remote sprite at a text file, which cannot load as an image, so the
            // 64-pixel icon stays.
            File.WriteAllText(remote, "Recommendation_Sprite=README.md");
            EngineHost.LoadRemoteSettings(remote);
            File.Delete(remote);
            Program.Wait(1f / 60);
            Assert.Equal(64, Find("RecommendationIcon").GetComponent<Image>().sprite.texture.width);

            // Cancel hides the popup and shows StoreMonster again.
            Tap("RecommendationCancel");
            Assert.Equal(0, group.alpha);
            Assert.True(Find("StoreMonster").activeSelf);
            // Six more calls reach the 18th, which shows the popup again before Try is tapped.
            for (int i = 0; i < 6; i++) menu.Show();
            Tap("RecommendationTry");
            Assert.Equal(0, group.alpha);
            Assert.Equal(new[] { "https://example.com/next-game" }, Application.OpenedURLs);
        }

        [Fact]
        public void DebugSlidersSetSpeedAndDamage()
        {
            DebugImpro debug = Find("DebugImpro").GetComponent<DebugImpro>();
            debug.sliderSpeed.value = 3.7f;
            debug.ChangeSpeed();
            debug.sliderDamage.value = 4;
            debug.ChangeDamage();
            // The label is refreshed on the next frame and shows values derived from the sliders,
            // not the slider values themselves.
            Program.Wait(1f / 60);
            Assert.Equal("Speed: 0.3\nDamage: 2", Find("DebugSpeedDamage").GetComponent<Text>().text);
        }

        [Fact]
        public void GameConstantsPerModeAndKillExp()
        {
            Assert.Equal(new[] { 10, 15, 2, 4 }, new[] {
                GameConstants.GameMode_CountBot(GameMode.eGameMode.Deathmatch), GameConstants.GameMode_CountBot(GameMode.eGameMode.Survive),
                GameConstants.GameMode_CountWorms(GameMode.eGameMode.Deathmatch), GameConstants.GameMode_CountWorms(GameMode.eGameMode.Survive) });
            // Scaled by the level difference, or just the bot level at a player lead of 5 or more.
            Assert.Equal(new[] { 20, 24, 12, 4, 1 }, new[] {
                GameConstants.ExpForKillEnemy(10, 10), GameConstants.ExpForKillEnemy(10, 8), GameConstants.ExpForKillEnemy(8, 10),
                GameConstants.ExpForKillEnemy(4, 10), GameConstants.ExpForKillEnemy(1, 20) });
        }

        [Fact]
        public void MotionMovesTurnsAndAnimatesThePlayer()
        {
            Motion motion = new Motion();
            Animator animator = Player.GetComponent<Animator>();
            // A single move shifts x by 0.8/60 and only partly turns toward the +x heading,
            // staying between 1 and 89 degrees.
            motion.Move(new MoveParams(Player, new Vector3(1, 0, 0), 1, 2, Player));
            Assert.Equal(0.8f / 60, Player.transform.position.x, 4);
            float turned = Player.transform.eulerAngles.y;
            Assert.InRange(turned, 1, 89);
            Assert.True(animator.GetBool("IsMoving") && animator.speed == 2);
            // Standing still keeps turning towards the last heading.
            motion.Move(new MoveParams(Player, new Vector3(0, 0, 0), 1, 2, Player));
            // A zero direction keeps turning toward the last heading but clears IsMoving and sets
            // the animator speed back to 1.
            Assert.InRange(Player.transform.eulerAngles.y, turned + 1, 89);
            Assert.False(animator.GetBool("IsMoving") || animator.speed != 1);
            // Without a rigidbody it still animates.
            UnityEngine.Object.DestroyImmediate(Player.GetComponent<Rigidbody>());
            motion.Move(new MoveParams(Player, new Vector3(0, 0, 1), 1, 2, Player));
            Assert.True(animator.GetBool("IsMoving"));
        }

        [Fact]
        public void MainObjectPositionsRotationAndHits()
        {
            MainObject main = Player.GetComponent<MainObject>();
            GameObject parent = new GameObject("Parent");
            parent.transform.position = new Vector3(10, 20, 30);
            Player.transform.SetParent(parent.transform);
            // With the parent at (10, 20, 30), setting world x to 1 and z to 3 gives local -9 and
            // -27, and local y 2 gives world 22; the argument 1 switches to local values.
            main.setPosX(1);
            main.setPosY(2, 1);
            main.setPosZ(3);
            Assert.Equal(new[] { 1f, 22, 3, -9, 2, -27 }, new[] { main.getPosX(), main.getPosY(), main.getPosZ(), main.getPosX(1), main.getPosY(1), main.getPosZ(1) });
            main.SetRotY(45);
            Assert.Equal(45, Player.transform.eulerAngles.y, 3);

            // Queried from the parent, the call returns null; from the player with no other
            // collider near it, an empty result.
            Assert.Null(main.GetObjectHitObjects(parent.transform, Vector3.one));
            Assert.Empty(main.GetObjectHitObjects(Player.transform, Vector3.one));
            GameObject other = new GameObject("Other");
            other.AddComponent<BoxCollider>();
            // A box collider at (1, 22, 4) is one unit in z from the player's world position, and
            // it is the only hit returned.
            other.transform.position = new Vector3(1, 22, 4);
            Assert.Same(other.transform, main.GetObjectHitObjects(Player.transform, Vector3.one).Single());
        }

        [Fact]
        public void HealthBarFillIsClamped()
        {
            FillSpriteRenderer bar = Find("HealthBar").GetComponent<FillSpriteRenderer>();
            SpriteRenderer sprite = bar.GetComponent<SpriteRenderer>();
            Func<float, float[]> fill = a => { bar.Fill(a); return new[] { sprite.size.x, sprite.size.y, bar.transform.localPosition.x }; };
            // Full width is 2; a quarter gives width 0.5 and shifts x by amount minus 1, so -0.75,
            // keeping one edge fixed.
            Assert.Equal(new[] { 0.5f, 0.25f, -0.75f }, fill(0.25f));
            // Amounts above 1 and below 0 are clamped, so 2 gives the full bar and -1 an empty one
            // at x -1.
            Assert.Equal(new[] { 2f, 0.25f, 0 }, fill(2));
            Assert.Equal(new[] { 0f, 0.25f, -1 }, fill(-1));
        }

        [Fact]
        public void SceneZeroIsLoadedOnlyInTheEditorWithinFourSeconds()
        {
            Assert.Empty(SceneManager.LoadedScenes);
            // The controller loads scene 0 only when running in the editor, and it does so at once
            // when added.
            Application.isEditor = true;
            new GameObject("Start").AddComponent<EditorStartSceneController>();
            Assert.Equal(new[] { 0 }, SceneManager.LoadedScenes);
            Program.Wait(4);
            // Added after 4 s of play, a new controller loads no further scene.
            new GameObject("Late").AddComponent<EditorStartSceneController>();
            Assert.Single(SceneManager.LoadedScenes);
        }

        [Fact]
        public void UnixTimeIsUtcSeconds()
        {
            // The result must be within one second of the current UTC Unix time.
            Assert.InRange(TimeManager.GetUnixTime() - DateTimeOffset.UtcNow.ToUnixTimeSeconds(), -1, 1);
        }
    }
}
