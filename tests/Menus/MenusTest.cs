/*
 * Drives the Unity front end: Program.Start loads the game, Host.PressKey plus Host.RunFrame(s)
 * feeds keys to the per-frame code, and buttons are pressed by invoking their onClick listeners.
 * Results are read from GameObjects found by name. Clicks fire at once, but key presses only act
 * once frames run, which is why each PressKey is followed by RunFrame or RunFrames. The tests
 * cover menu frames and colours, sound and volume, window keys, the demo, the camera, visual
 * effects and text sizing.
 */
using System.Linq;
using Example;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using Xunit;

namespace Kivi.Tests.Menus
{
    /// <summary>Menus, help, settings, sound, application commands, demo, board view, effects and text fitting.</summary>
    public class MenusTest
    {
        /// <summary>
        /// Invokes the listeners directly, without pointer events. GameObject.Find sees only active
        /// objects, so the button must already be showing.
        /// </summary>
        private static void Click(string name) => GameObject.Find(name).GetComponent<Button>().onClick.Invoke();

        /// <summary>
        /// For objects that may be inactive, which GameObject.Find does not return.
        /// </summary>
        private static GameObject Inactive(string name) => FindInactiveHelper.get(name);

        /// <summary>
        /// Clip names recorded by the shared Audio object's source, in play order.
        /// </summary>
        private static string[] Played() => GameObject.Find("Audio").GetComponent<AudioSource>().played.Select(c => c.name).ToArray();

        [Fact]
        public void MenuKeysAndButtonsShowTheirFrameAndHelpAndSettingsOpenTheirParts()
        {
            // The board-game frame is shown first. Key 3 then switches to deep view, giving its
            // panel selectColor and the board-game panel normalColor.
            Program.Start();
            var menu = GameObject.Find("Menu").GetComponent<MenuMovement>();
            Assert.True(menu.boardgameFrame.activeSelf);
            Assert.False(menu.byoaiFrame.activeSelf);

            Host.PressKey(KeyCode.Alpha3);
            Host.RunFrame();
            Assert.True(menu.deepviewFrame.activeSelf);
            Assert.False(menu.boardgameFrame.activeSelf);
            Assert.Equal(menu.selectColor, menu.deepviewPanel.GetComponent<Image>().color);
            Assert.Equal(menu.normalColor, menu.boardgamePanel.GetComponent<Image>().color);

            // Each frame replaces the previous one. Help opens the help frame together with the
            // help part for the current frame, here byoaiHelp.
            Click("Build your own AI Button");
            Assert.True(menu.byoaiFrame.activeSelf);
            Assert.False(menu.deepviewFrame.activeSelf);
            Click("Help Button");
            Assert.True(menu.helpFrame.activeSelf);
            Assert.True(menu.byoaiHelp.activeSelf);
            menu.closeHelp();
            Assert.False(menu.helpFrame.activeSelf);

            // Two frames are run before the settings sub-frames are inspected. The imprint frame
            // is shown by default.
            Host.PressKey(KeyCode.Alpha4);
            Host.RunFrames(2);
            var settings = menu.settingsFrame.GetComponent<settings.SettingsInteraction>();
            Assert.True(settings.imprintFrame.activeSelf);
            Click("manualButton");
            Assert.True(settings.manualFrame.activeSelf);
            Assert.False(settings.imprintFrame.activeSelf);
            Click("presentationButton");
            Assert.True(settings.presentationFrame.activeSelf);
            Assert.False(settings.manualFrame.activeSelf);
            // A second press on presentation goes back to imprint, so the button toggles.
            Click("presentationButton");
            Assert.True(settings.imprintFrame.activeSelf);
            Assert.Contains("click", Played());
        }

        [Fact]
        public void ButtonsPlayTheirSoundAndTheSliderSetsTheVolume()
        {
            Program.Start();
            Click("Settings Button");
            Host.RunFrames(2);
            var slider = GameObject.Find("Volume").GetComponent<RangeSlider>();
            // The volume slider starts at 60. Setting its high value to 30 must put the mixer's
            // MasterVolume parameter at -50.
            Assert.Equal(60f, slider.HighValue);

            slider.HighValue = 30f;
            Assert.True(GameObject.Find("Volume").GetComponent<AudioSlider>().mixer.GetFloat("MasterVolume", out var volume));
            Assert.Equal(-50f, volume);

            // Compares counts rather than checking Contains, because earlier clicks have already
            // played the same clip.
            int clicks = Played().Count(n => n == "click");
            Click("Click Sound Button");
            Assert.Equal(clicks + 1, Played().Count(n => n == "click"));

            var assets = SoundAssets.Instance;
            Assert.NotNull(assets);
            // SoundAssets keeps its first instance: a second one is gone after one frame, and
            // Instance is unchanged.
            new GameObject("Second Sound Assets").AddComponent<SoundAssets>();
            Host.RunFrame();
            Assert.Same(assets, SoundAssets.Instance);
            Assert.Null(GameObject.Find("Second Sound Assets"));
            SoundManager.PlaySound(SoundManager.Sound.Win);
            SoundManager.PlaySound(SoundManager.Sound.Error);
            // FindObjectsOfTypeAll also counts inactive objects, so Single shows that both sounds
            // share one Sound player, which recorded Win then Error in that order.
            Assert.Single(Resources.FindObjectsOfTypeAll<GameObject>(), o => o.name == "Sound");
            Assert.Equal(new[] { "Win", "Error" }, GameObject.Find("Sound").GetComponent<AudioSource>().played.Select(c => c.name));
        }

        [Fact]
        public void EscapeQuitsF5ReloadsTheGameAndF11SwitchesTheWindow()
        {
            var gameController = Program.Start();
            gameController.takeTurn(new cathedral.Placement(4, 4, cathedral.Direction._0, cathedral.Building.GetBuilding(23)));
            // The window starts in full screen, and the label names the mode F11 switches to. Each
            // press flips both the mode and the label.
            Assert.Equal("Window", GameObject.Find("Fullscreen Text").GetComponent<TextMeshProUGUI>().text);

            Host.PressKey(KeyCode.F11);
            Host.RunFrame();
            Assert.False(Screen.fullScreen);
            Assert.Equal("Full screen", GameObject.Find("Fullscreen Text").GetComponent<TextMeshProUGUI>().text);
            Host.PressKey(KeyCode.F11);
            Host.RunFrame();
            Assert.True(Screen.fullScreen);
            Assert.Equal("Window", GameObject.Find("Fullscreen Text").GetComponent<TextMeshProUGUI>().text);

            // F5 reloads the scene. Unity's overloaded == reports a destroyed object as null,
            // hence Assert.True rather than Assert.Null. The new GameController on the main camera
            // starts with only the initial turn, its pieces still follow moves, scene 1 is active,
            // and Audio remains.
            Host.PressKey(KeyCode.F5);
            Host.RunFrames(3);
            Assert.True(gameController == null);
            var reloaded = Camera.main.GetComponent<GameController>();
            Assert.Single(reloaded.GetGame().turns);
            reloaded.takeTurn(new cathedral.Placement(4, 4, cathedral.Direction._0, cathedral.Building.GetBuilding(23)));
            Host.RunFrames(2);
            Assert.True(GameObject.Find("Buildings").transform.Find("Cathedral").GetComponent<BuildingManager>().IsPlaced());
            Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
            Assert.NotNull(GameObject.Find("Audio"));

            // Escape requests quit. Host records the request instead of closing.
            Host.PressKey(KeyCode.Escape);
            Host.RunFrame();
            Assert.True(Host.quitRequested);
        }

        [Fact]
        public void TheDemoWalksThroughTheFramesAndLetsTheAiPlayUntilItsOverlayIsClicked()
        {
            var gameController = Program.Start();
            var menu = GameObject.Find("Menu").GetComponent<MenuMovement>();
            Click("Settings Button");
            Host.RunFrames(2);
            Click("demoButton");
            Click("Start Demo Button");
            // The demo shows its overlay, moves to the build-your-own-AI frame and back to the
            // board game, and then the AI opens with the cathedral (id 23).
            var overlay = Inactive("Demo Overlay");
            Assert.True(overlay.activeSelf);

            Host.RunUntil(() => menu.byoaiFrame.activeSelf, 1000);
            Assert.True(menu.byoaiFrame.activeSelf);
            Host.RunUntil(() => menu.boardgameFrame.activeSelf, 1000);
            Host.RunUntil(() => gameController.GetGame().turns.Count > 1 && !KiTurn.isRunning, 100000);
            Assert.Equal(23, gameController.GetGame().lastTurn().action.building.id);

            // Clicking the overlay hides it. An AI turn already under way is left to finish, and
            // after that 600 more frames add no turns.
            overlay.GetComponent<Button>().onClick.Invoke();
            Assert.False(overlay.activeSelf);
            Host.RunFrames(300);
            Host.RunUntil(() => !KiTurn.isRunning, 100000);
            int turns = gameController.GetGame().turns.Count;
            Host.RunFrames(600);
            Assert.Equal(turns, gameController.GetGame().turns.Count);
        }

        [Fact]
        public void TheBoardViewZoomsMovesToAWaypointAndTurnsWhileDragged()
        {
            // For setZoom(0, 50) the camera sits at (4.5, -4.5, -7.5). The Top waypoint keeps x
            // and y and moves it to z = -20.
            Program.Start();
            var camera = Camera.main.transform;
            var zoom = GameObject.Find("Board View").GetComponent<Zoom>();
            zoom.setZoom(0f, 50f);
            Assert.Equal(new Vector3(4.5f, -4.5f, -7.5f), camera.position);
            zoom.toggleSlider();
            Assert.True(Inactive("Zoom Slider").activeSelf);

            GameObject.Find("Board View").GetComponent<CameraMovement>().moveCameraToWaypoint(GameObject.Find("Top"));
            Assert.Equal(new Vector3(4.5f, -4.5f, -20f), camera.position);

            // A horizontal mouse drag of 5 on the board view turns the Turner about y.
            Input.SetAxis("Mouse X", 5f);
            GameObject.Find("Board View").GetComponent<FullTurn>().OnDrag(new PointerEventData(EventSystem.current));
            Assert.NotEqual(0f, GameObject.Find("Turner").transform.eulerAngles.y);
        }

        [Fact]
        public void FogMovesPiecesExplosionsAndHighlightsAnimate()
        {
            // Loads scene 0 on its own first. Three samples 10 frames apart must all differ,
            // showing that the loading dots animate.
            Host.Reset();
            Scenes.Register();
            SceneManager.LoadScene(0);
            Host.RunFrame();
            var dots = GameObject.Find("Loading Dots").GetComponent<TextMeshProUGUI>();
            var seen = Enumerable.Range(0, 3).Select(_ => { Host.RunFrames(10); return dots.text; }).ToArray();
            Assert.Equal(3, seen.Distinct().Count());

            // After the cathedral move and 40 frames, White's tavern model takes whiteFog's colour
            // and Black's takes black's.
            var gameController = Program.Start();
            gameController.takeTurn(new cathedral.Placement(4, 4, cathedral.Direction._0, cathedral.Building.GetBuilding(23)));
            Host.RunFrames(40);
            var fog = GameObject.Find("Buildings").GetComponent<FogOfWar>();
            Assert.Equal(fog.whiteFog.color, GameObject.Find("Buildings").transform.Find("White/Tavern/Model").GetComponent<MeshRenderer>().material.color);
            Assert.Equal(fog.black.color, GameObject.Find("Buildings").transform.Find("Black/Tavern/Model").GetComponent<MeshRenderer>().material.color);

            var piece = GameObject.Find("Buildings").transform.Find("Black/Inn");
            float before = piece.localPosition.x;
            // Adding OnTouch to the Inn's model pushes the piece along +x within 30 frames.
            piece.Find("Model").gameObject.AddComponent<OnTouch>();
            Host.RunFrames(30);
            Assert.True(piece.localPosition.x > before);

            // The clone is frozen before BuildingExplode is added. After 100 frames, a further
            // copy exists that has no BuildingManager and has its constraints released.
            var exploding = Object.Instantiate(GameObject.Find("Buildings").transform.Find("Black/Square").gameObject, GameObject.Find("Buildings").transform);
            exploding.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeAll;
            Scenes.Set(exploding.AddComponent<BuildingExplode>(), "a", exploding.GetComponentInChildren<MeshRenderer>());
            Host.RunFrames(100);
            var copy = GameObject.Find("Buildings").transform.Find("Square(Clone)(Clone)");
            Assert.Null(copy.GetComponent<BuildingManager>());
            Assert.Equal(RigidbodyConstraints.None, copy.GetComponent<Rigidbody>().constraints);
            Host.RunFrames(200);
            Assert.Equal(2, Resources.FindObjectsOfTypeAll<BuildingExplode>().Length);

            // Once activated, the winner highlight shrinks its offsetMax by one per frame: 10
            // after ten frames, 5 after five more.
            var screen = Inactive("Winner Frame");
            screen.SetActive(true);
            var highlight = screen.transform.Find("Black Info/Winner").gameObject;
            highlight.SetActive(true);
            Host.RunFrames(10);
            Assert.Equal(new Vector2(10, 10), ((RectTransform)highlight.transform).offsetMax);
            Host.RunFrames(5);
            Assert.Equal(new Vector2(5, 5), ((RectTransform)highlight.transform).offsetMax);

            // With the ON_FREE_TILE filter run by the AI, the deep-view FreeTile mover advances 10
            // along x in one frame.
            Program.ChooseFilter("ON_FREE_TILE");
            Program.PressAiButton(gameController);
            Click("Deep View Menu Button");
            Host.RunFrames(5);
            var mover = Object.FindObjectOfType<DeepView.Filter.FreeTile>().transform.Find("connector/mover");
            float x = mover.localPosition.x;
            Host.RunFrame();
            Assert.Equal(x + 10, mover.localPosition.x);
        }

        [Fact]
        public void TextsGetTheSmallestSizeOfTheirGroupOrAShareOfTheReference()
        {
            Program.Start();
            Click("Settings Button");
            Host.RunFrames(2);
            var texts = GameObject.Find("Texts");
            // The equalizer gives every text in its list the same size, 24 here. The downsizer
            // caps each text's maximum size at 28, compared to three decimals.
            texts.GetComponent<TextSizeEqualizer>().equalizeTextSize();
            Host.RunFrame();
            Assert.All(texts.GetComponent<TextSizeEqualizer>().textlist, t => Assert.Equal(24f, t.GetComponent<TextMeshProUGUI>().fontSize));

            texts.GetComponent<TextDownsizer>().downsizeTextSize();
            Host.RunFrame();
            Assert.All(texts.GetComponent<TextDownsizer>().textlist, t => Assert.Equal(28f, t.GetComponent<TextMeshProUGUI>().fontSizeMax, 3));
        }
    }
}
