// The engine's part that its scene files would do: builds the game's scenes in code and sets the scripts' serialized
// fields, as the engine's serializer would. The art is blank placeholders: textures and materials with a name.
using System.Collections.Generic;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

namespace Play
{
    /// <summary>
    /// Builds each scene in code when Engine asks for it: Register gives Engine one builder per
    /// scene name. Each builder makes GameObjects, adds the scripts and fills their fields through
    /// Set, which writes fields of any access by reflection. Block and Prefab take their objects
    /// out of the scene with Engine.MakePrefab so that scripts can copy them. Levels and Mixer are
    /// made once, so every build of the menu gets the same level assets and every scene gets the
    /// same mixer.
    /// </summary>
    public static class Scenes
    {
        public static readonly AudioMixer Mixer = new AudioMixer { name = "Mixer" };
        /// <summary>
        /// Levels grow from a 5 to a 7 grid, with minimum path lengths of 7, 9 and 10, and with
        /// zero, one and two power-ups and enemies.
        /// </summary>
        public static readonly LevelSO[] Levels = { Level(1, 5, 7, 0, 0), Level(2, 6, 9, 1, 1), Level(3, 7, 10, 2, 2) };

        public static void Register()
        {
            // Host loads menu first; a name that isn't registered here makes Engine.Frame throw
            // KeyNotFoundException when it comes to build that scene.
            Engine.Register("menu", Menu);
            Engine.Register("wfc_path", Path);
            Engine.Register("dropdown", Dropdown);
        }

        static LevelSO Level(int number, int size, int minPathLength, int powerUps, int enemies)
        {
            var level = ScriptableObject.CreateInstance<LevelSO>();
            level.name = "Level" + number;
            level.levelNumber = number;
            level.gridEqualSize = size;
            level.minPathLength = minPathLength;
            level.powerUpsNumber = powerUps;
            level.enemyNumber = enemies;
            level.sunTimeModeDuration = 5;
            level.enemyTimeToReachPos = 1.5f;
            // The camera sits over the grid's centre looking straight down: a size of 5 gives (2,
            // 8, 2).
            level.cameraPos = new Vector3((size - 1) / 2f, size + 3, (size - 1) / 2f);
            level.cameraRot = new Vector3(90, 0, 0);
            level.deadPenal = 2;
            level.sunTimeUsesPenal = 1;
            return level;
        }

        static void Menu()
        {
            var manager = Make("GameManager").AddComponent<GameManager>();
            var title = Image("TitlePanel", "Title");
            var levelButtons = new List<GameObject>();
            Texture oneStar = Texture("OneStar"), twoStars = Texture("TwoStars"), threeStars = Texture("ThreeStars");
            for (int i = 0; i < Levels.Length; i++)
            {
                var go = Image("Level" + (i + 1), "NoStars");
                // Each level button starts with the NoStars texture and gets the three star
                // textures and its level asset.
                var selector = Set(go.AddComponent<LevelSelectorBtn>(), ("containedLevel", Levels[i]), ("oneTex", oneStar), ("twoTex", twoStars), ("threeTex", threeStars));
                var button = ButtonOn(go, selector.setLevelSettings, manager.changeScene);
                button.interactable = i == 0;
                levelButtons.Add(go);
            }
            var list = Make("LevelsList");
            Sound(list);
            Set(list.AddComponent<LevelsListUI>(), ("lvlBtnList", levelButtons), ("titlePanelUI", title));

            var audio = Make("AudioManager");
            // Both sound sources are children of the AudioManager object, and the script gets the
            // Mixer that every scene shares.
            Set(audio.AddComponent<AudioManager>(), ("musicSlider", VolumeSlider("MusicSlider")), ("SFXSlider", VolumeSlider("SFXSlider")), ("mixer", Mixer),
                ("testSound", Sound(Make("TestSound", audio))), ("musicSound", Sound(Make("Music", audio))));
            ButtonOn(Make("Exit"), GameManager.exitGame);
        }

        static void Path()
        {
            var manager = Make("GameManager").AddComponent<GameManager>();

            var softTile = Block("SoftTile", "Tile", true);
            // Host.Screen draws any object whose shared material is named Break as x, so this name
            // must stay Break.
            Set(softTile.GetComponent<Tile>(), ("breakMaterial", new Material { name = "Break" }));
            softTile.AddComponent<SoftTile>();
            Sound(softTile);
            var hardTile = Block("HardTile", "HardTile", true);
            var controlTile = Block("ControlTile", "Untagged", true);
            var enemy = Prefab(new GameObject("Enemy"));
            enemy.AddComponent<Enemy>();
            // The enemy prefab's trigger box is half a unit on each side.
            Box(enemy, true, new Vector3(0.5f, 0.5f, 0.5f));
            // The tile stays under the player once its power-up, a child half a unit above it, is taken.
            var powerUpTile = Block("PowerUpTile", "Untagged", false);
            var powerUp = Make("PowerUp", powerUpTile);
            powerUp.tag = "PowerUp";
            powerUp.transform.localPosition = new Vector3(0, 0.5f, 0);
            powerUp.AddComponent<PowerUp>();
            powerUp.AddComponent<Animator>();
            Box(powerUp, true, new Vector3(0.2f, 0.2f, 0.2f));
            // MakePrefab runs after the power-up child is added, because it removes only the
            // children present at that time; a child added later would stay in the scene.
            Engine.MakePrefab(powerUpTile);

            var camera = Make("Main Camera").AddComponent<Camera>();
            var finalPanel = Image("FinalPanel", "Panel");
            var pointsText = Text("PointsText", finalPanel);
            var fishes = new List<GameObject>();
            for (int i = 0; i < 4; i++) fishes.Add(Image("Fish" + i, "Fish" + i, finalPanel));
            ButtonOn(Make("Continue", finalPanel), GameManager.updateLevelScore, manager.returnMenu);
            // The panel is deactivated after its children are built, so it and everything under it
            // stay hidden, and out of Host.Screen, until a script activates it.
            finalPanel.SetActive(false);
            var indicator = Image("PowerUpIndicator", "Indicator");
            indicator.AddComponent<Animator>();
            var indicatorImages = new List<GameObject>();
            foreach (var effect in new[] { "SwitchedDirections", "SolarVision", "StartAgain", "Invincible" })
            {
                var image = Image(effect, effect, indicator);
                image.SetActive(false);
                indicatorImages.Add(image);
            }

            var world = Make("WorldController");
            world.tag = "WorldController";
            var spawner = world.AddComponent<EnemySpawner>();
            var powerUps = world.AddComponent<PowerUpSpawner>();
            powerUps.powerUpTilePrefab = powerUpTile;
            Set(world.AddComponent<WorldController>(), ("softTile", softTile), ("controlTile", controlTile), ("hardTile", hardTile), ("enemy", enemy),
                ("es", spawner), ("pus", powerUps), ("mainCamera", camera), ("finalPanel", finalPanel), ("pointsText", pointsText),
                ("powerUpIndicator", indicator), ("puIndicatorImages", indicatorImages), ("finalFishScoreUI", fishes), ("congratsSound", Sound(Make("CongratsSound", world))));

            // Off the grid: Player.Update puts it on the start tile. A thin box meets a tile or power-up late in a step.
            var player = Make("Player");
            player.transform.position = new Vector3(-3, 2, -3);
            // With a Rigidbody, Engine.Physics makes the player fall until its box overlaps a
            // solid box on another object, such as a tile. Its own box is a trigger, so no other
            // body stops on it.
            player.AddComponent<Rigidbody>();
            Box(player, true, new Vector3(0.2f, 1, 0.2f));
            Set(player.AddComponent<Player>(), ("diveClip", Sound(Make("DiveSound", player))), ("deathClip", Sound(Make("DeathSound", player))),
                ("powerupClip", Sound(Make("PowerupSound", player))));
            Set(player.AddComponent<PlayerMove>(), ("walkingClip", Sound(Make("WalkingSound", player))), ("errorSound", Sound(Make("ErrorSound", player))),
                ("timeToMove", 0.3f));

            var sunButton = Image("SunButton", "Sun");
            Text("SunText", sunButton);
            // freeIcon is the RawImage of a separate FreeIcon object, not of the sun button.
            Set(sunButton.AddComponent<SunTimeButton>(), ("emptyImage", Texture("Empty")), ("freeIcon", Image("FreeIcon", "Free").GetComponent<RawImage>()));
            ButtonOn(sunButton, () => GameManager.setSunTime(true));

            var pausePanel = Image("PausePanel", "Paused");
            var resumeClip = Sound(pausePanel);
            // The panel's one AudioSource is both the script's clip and the sound the Resume
            // button plays.
            Set(pausePanel.AddComponent<PausePanelBtns>(), ("clip", resumeClip), ("panel", pausePanel));
            ButtonOn(Make("Resume", pausePanel), resumeClip.Play, () => GameManager.setTimeScale(1));
            pausePanel.SetActive(false);
            // Pause shows the panel and sets the time scale to 0. Frames still run, but Engine
            // gives them a deltaTime of 0, so coroutines waiting on WaitForSeconds don't advance.
            ButtonOn(Make("Pause"), () => pausePanel.SetActive(true), () => GameManager.setTimeScale(0));
        }

        static void Dropdown()
        {
            var text = Text("Text", null);
            var without = Make("DropdownWithoutPlaceholder").AddComponent<TMP_Dropdown>();
            var with = Make("DropdownWithPlaceholder").AddComponent<TMP_Dropdown>();
            with.value = -1;
            var sample = Set(Make("DropdownSample").AddComponent<DropdownSample>(), ("text", text), ("dropdownWithoutPlaceholder", without), ("dropdownWithPlaceholder", with));
            ButtonOn(Make("Button"), sample.OnButtonClick);
        }

        static GameObject Make(string name, GameObject parent = null)
        {
            var go = new GameObject(name);
            // A null parent leaves the object at the root.
            go.transform.parent = parent?.transform;
            return go;
        }

        static GameObject Prefab(GameObject go)
        {
            Engine.MakePrefab(go);
            return go;
        }

        static T Set<T>(T component, params (string field, object value)[] fields)
        {
            // Fields are looked up on T, the static type of the argument, private ones included. A
            // misspelt name makes GetField return null and SetValue throw NullReferenceException,
            // and a value of the wrong type makes SetValue throw ArgumentException.
            foreach (var (field, value) in fields) typeof(T).GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(component, value);
            return component;
        }

        static Texture Texture(string name) => new Texture { name = name };

        static GameObject Image(string name, string texture, GameObject parent = null)
        {
            var go = Make(name, parent);
            go.AddComponent<RawImage>().texture = Texture(texture);
            return go;
        }

        static TextMeshProUGUI Text(string name, GameObject parent) => Make(name, parent).AddComponent<TextMeshProUGUI>();

        static Button ButtonOn(GameObject go, params UnityEngine.Events.UnityAction[] calls)
        {
            var button = go.AddComponent<Button>();
            foreach (var call in calls) button.onClick.AddListener(call);
            return button;
        }

        static Slider VolumeSlider(string name)
        {
            var slider = Make(name).AddComponent<Slider>();
            // A minimum above zero keeps every value the slider can take positive.
            slider.minValue = 0.0001f;
            return slider;
        }

        static AudioSource Sound(GameObject go)
        {
            var source = go.AddComponent<AudioSource>();
            // Each clip is named after its object and lasts half a second, so isPlaying is true
            // for 0.5 s of unscaled time after Play.
            source.clip = new AudioClip { name = go.name, length = 0.5f };
            return source;
        }

        static void Box(GameObject go, bool trigger, Vector3 size)
        {
            var box = go.AddComponent<Collider>();
            box.isTrigger = trigger;
            // The size is the box's full extent, so Vector3.one makes a unit cube centred on the
            // object.
            box.size = size;
        }

        static GameObject Block(string name, string tag, bool tileScript)
        {
            var go = Prefab(new GameObject(name) { tag = tag });
            // The material is named after the block and starts fully opaque, so Host.Screen draws
            // the block as # unless its tag marks a start or end tile.
            go.AddComponent<MeshRenderer>().sharedMaterial = new Material { name = name };
            Box(go, false, Vector3.one);
            if (tileScript) go.AddComponent<Tile>();
            return go;
        }
    }
}
