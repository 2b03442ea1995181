// The host's part: the menus, help, settings, sound and view controls of the game scene, wired as the
// scene wires them.
using TMPro;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.Localization.Components;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

namespace Example
{
    public static class MenusScene
    {
        /// <summary>
        /// Every object gets a RectTransform so UI layout can place it. SetParent with false keeps
        /// the object's local values rather than its world position. With no parent, the object
        /// stays at the root of the scene.
        /// </summary>
        private static GameObject Make(string name, Transform parent = null, bool active = true)
        {
            var go = new GameObject(name, typeof(RectTransform));
            go.transform.SetParent(parent, false);
            go.SetActive(active);
            return go;
        }

        /// <summary>
        /// The panels further down are built with this helper too, so they also carry an Image and
        /// a Button.
        /// </summary>
        private static GameObject Button(string name, Transform parent, bool active = true)
        {
            var go = Make(name, parent, active);
            go.AddComponent<Image>();
            go.AddComponent<Button>();
            return go;
        }

        /// <summary>
        /// Each text gets auto sizing and a starting fontSize of the given size. The heading and
        /// body texts at the end of Create are built with it.
        /// </summary>
        private static TextMeshProUGUI Text(string name, Transform parent, float size)
        {
            var text = Make(name, parent).AddComponent<TextMeshProUGUI>();
            text.enableAutoSizing = true;
            text.fontSize = size;
            return text;
        }

        /// <summary>
        /// Builds the whole menu tree around four objects from the caller. deepViewFrame becomes
        /// the menu's deep view frame, aiButton goes to the demo agent, buildings receives the fog
        /// of war, and camera is what the zoom moves. Order matters wherever one step reads a field
        /// that an earlier step filled.
        /// </summary>
        public static void Create(GameObject deepViewFrame, GameObject aiButton, GameObject buildings, Transform camera)
        {
            var menu = Make("Menu");
            var movement = menu.AddComponent<MenuMovement>();
            // The select colour (1, 0.8, 0) is the same one later given as selectedColor to the
            // three settings buttons.
            movement.normalColor = new Color(0.5f, 0.5f, 0.5f);
            movement.selectColor = new Color(1f, 0.8f, 0f);
            movement.byoaiButton = Button("Build your own AI Button", menu.transform);
            movement.boardgameButton = Button("Boardgame Button", menu.transform);
            movement.deepviewButton = Button("Deep View Menu Button", menu.transform);
            movement.settingsButton = Button("Settings Button", menu.transform);
            movement.helpButton = Button("Help Button", menu.transform);
            // The four panels are made with Button as well, so each has an Image and a Button
            // component.
            movement.byoaiPanel = Button("Build your own AI Panel", menu.transform);
            movement.boardgamePanel = Button("Boardgame Panel", menu.transform);
            movement.deepviewPanel = Button("Deep View Panel", menu.transform);
            movement.settingsPanel = Button("Settings Panel", menu.transform);
            // Of the frames made here, only byoaiFrame starts active. The boardgame, settings and
            // help frames start hidden, all of them are root objects, and deepviewFrame keeps
            // whatever state the caller gave it.
            movement.byoaiFrame = Make("Build your own AI Frame");
            movement.boardgameFrame = Make("Boardgame Frame", null, false);
            movement.deepviewFrame = deepViewFrame;
            movement.settingsFrame = Make("Settings Frame", null, false);
            movement.helpFrame = Make("Help Frame", null, false);
            // The four help pages are children of helpFrame and start hidden, so showing helpFrame
            // alone shows none of them.
            movement.byoaiHelp = Make("Build your own AI Help", movement.helpFrame.transform, false);
            movement.boardgameHelp = Make("Boardgame Help", movement.helpFrame.transform, false);
            movement.deepviewHelp = Make("Deep View Help", movement.helpFrame.transform, false);
            movement.settingsHelp = Make("Settings Help", movement.helpFrame.transform, false);
            // byoaiFrame is passed to Scenes.Set a second time under the name "gameview", so the
            // same object serves in both places.
            Scenes.Set(movement, "gameview", movement.byoaiFrame);

            // SettingsInteraction sits on the settings frame, which starts inactive, so the
            // component only becomes active once that frame is shown.
            var settings = movement.settingsFrame.AddComponent<settings.SettingsInteraction>();
            // For each part, e.g. "demo", this makes "demoButton" and a hidden "demoFrame" under
            // the settings frame. Both are passed to Scenes.Set under those same names.
            foreach (var part in new[] { "manual", "demo", "presentation" })
            {
                var button = Button(part + "Button", movement.settingsFrame.transform);
                // Button.colors is a ColorBlock struct, so a copy is changed and then assigned
                // back. Changing the copy alone would leave the button's colours as they were.
                var colors = button.GetComponent<Button>().colors;
                colors.selectedColor = new Color(1f, 0.8f, 0f);
                button.GetComponent<Button>().colors = colors;
                Scenes.Set(settings, part + "Button", button);
                Scenes.Set(settings, part + "Frame", Make(part + "Frame", movement.settingsFrame.transform, false));
            }
            settings.imprintFrame = Make("imprintFrame", movement.settingsFrame.transform, false);

            var demo = menu.AddComponent<DemoAgent>();
            demo.demoOverlay = Button("Demo Overlay", null, false);
            // This reads settings.demoFrame, the object the loop above passed to Scenes.Set as
            // "demoFrame", so this line has to stay after that loop.
            demo.startDemoButton = Button("Start Demo Button", settings.demoFrame.transform);
            // The demo agent gets the very same button objects as the menu, so both act on one set
            // of buttons.
            demo.byoaiButton = movement.byoaiButton;
            demo.boardgameButton = movement.boardgameButton;
            demo.deepViewButton = movement.deepviewButton;
            demo.aiButton = aiButton;
            demo.statusButton = Button("Status Button", menu.transform);

            var commands = Make("Application Commands");
            commands.AddComponent<ApplicationCommands>();
            var fullscreen = Make("Fullscreen Text", commands.transform);
            var fullscreenText = fullscreen.AddComponent<TextMeshProUGUI>();
            var fullscreenLocalized = fullscreen.AddComponent<LocalizeStringEvent>();
            // Each localized string for the entry "BUTTON_WINDOW" is passed on to the text through
            // SetText.
            fullscreenLocalized.OnUpdateString.AddListener(fullscreenText.SetText);
            fullscreenLocalized.StringReference.TableEntryReference = "BUTTON_WINDOW";

            var volume = Make("Volume", movement.settingsFrame.transform);
            var audioSlider = volume.AddComponent<AudioSlider>();
            // The mixer's "MasterVolume" is set to -20, and group then holds that same name
            // "MasterVolume".
            audioSlider.mixer = new AudioMixer { name = "Mixer" };
            audioSlider.mixer.SetFloat("MasterVolume", -20f);
            audioSlider.group = "MasterVolume";
            var slider = volume.AddComponent<RangeSlider>();
            Scenes.Set(audioSlider, "slider", slider);
            // Moving the range slider calls the audio slider's changeVolume.
            slider.OnValueChanged.AddListener(audioSlider.changeVolume);
            var clickSound = Button("Click Sound Button", movement.settingsFrame.transform);
            var buttonSound = clickSound.AddComponent<ButtonSound>();
            // Each click on this button plays the sound named "click" through its ButtonSound.
            clickSound.GetComponent<Button>().onClick.AddListener(() => buttonSound.play("click"));

            // The board view: zoom, camera waypoints and turning.
            var view = Make("Board View");
            var zoom = view.AddComponent<Zoom>();
            var zoomStart = Make("Zoom Start", view.transform).transform;
            // Start and end share x 4.5 and y -4.5, halfway between cells 4 and 5 in the (x, -y,
            // 0) mapping Program.Drag uses for board cells. The end is 5 units nearer (z -5
            // against -10) and tilted -30 degrees about x.
            zoomStart.localPosition = new Vector3(4.5f, -4.5f, -10f);
            var zoomEnd = Make("Zoom End", view.transform).transform;
            zoomEnd.localPosition = new Vector3(4.5f, -4.5f, -5f);
            zoomEnd.localEulerAngles = new Vector3(-30f, 0f, 0f);
            Scenes.Set(zoom, "start", zoomStart);
            Scenes.Set(zoom, "end", zoomEnd);
            Scenes.Set(zoom, "target", camera);
            Scenes.Set(zoom, "slider", Make("Zoom Slider", view.transform, false));
            var waypoints = Make("Waypoints", view.transform);
            // Top is set in world space, but view is a root object left at the origin, so this
            // equals a local position. It sits at z -20, 10 units further back than the zoom
            // start.
            Make("Top", waypoints.transform).transform.position = new Vector3(4.5f, -4.5f, -20f);
            view.AddComponent<CameraMovement>().waypoints = waypoints;
            var turn = view.AddComponent<FullTurn>();
            Scenes.Set(turn, "turner", Make("Turner", view.transform));
            Scenes.Set(turn, "speed", 10f);

            var fog = buildings.AddComponent<FogOfWar>();
            // The fog is added to the buildings object itself and also pointed back at that object
            // through fog.buildings.
            fog.buildings = buildings;
            fog.black = new Material { name = "Black", color = Color.black };
            // Both fog materials are grey, so fogged black and fogged white look alike and differ
            // only in name.
            fog.blackFog = new Material { name = "Black Fog", color = Color.grey };
            fog.white = new Material { name = "White", color = Color.white };
            fog.whiteFog = new Material { name = "White Fog", color = Color.grey };
            fog.blue = new Material { name = "Blue", color = new Color(0f, 0f, 1f) };

            // The texts sit under the settings frame, so they start hidden along with it.
            var texts = Make("Texts", movement.settingsFrame.transform);
            var equalizer = texts.AddComponent<TextSizeEqualizer>();
            var downsizer = texts.AddComponent<TextDownsizer>();
            // The 40-point heading is the downsizer's reference and is kept out of both lists.
            downsizer.referenceText = Text("Heading", texts.transform, 40).gameObject;
            // Sizes 30, 24 and 36 give texts named "Text 30", "Text 24" and "Text 36". Each is
            // added, in that order, to both the equalizer's and the downsizer's lists.
            foreach (var size in new[] { 30f, 24f, 36f })
            {
                var text = Text("Text " + size, texts.transform, size).gameObject;
                equalizer.textlist.Add(text);
                downsizer.textlist.Add(text);
            }
        }
    }
}
