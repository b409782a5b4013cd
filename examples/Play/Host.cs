// The host program: does the engine's part for the game's scripts. It loads the scenes, runs the frames, takes typed
// commands as the player's input and prints the screen (the stand-in renderer) after each one.
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Play
{
    /// <summary>
    /// Runs the game from a console. The constructor resets the static Engine state and builds the
    /// menu, then Main reads one command per line, echoes it and prints what Run returns. Run turns
    /// each command into engine input, such as a key release, a button's onClick, a slider or
    /// dropdown value or a scene load, and then calls Step so the effect has run before Screen
    /// draws. Screen reads the live objects, the mixer and Engine.Output, and it clears the output.
    /// All of this state is static, so a second Host resets the first.
    /// </summary>
    public class Host
    {
        /// <summary>
        /// Reset comes first because it clears the scene, the output and any pending load.
        /// LoadScene only records the name, and Step runs the frames that build the menu and give
        /// it Awake and Start.
        /// </summary>
        public Host(int seed)
        {
            Engine.Reset();
            UnityEngine.Random.InitState(seed);
            Scenes.Register();
            SceneManager.LoadScene("menu");
            Step();
        }

        public static void Main(string[] args)
        {
            // Without an argument the seed comes from the tick count, so each run differs; a
            // non-numeric argument makes int.Parse throw.
            var host = new Host(args.Length > 0 ? int.Parse(args[0]) : Environment.TickCount);
            Console.Write(host.Screen());
            string line;
            // The loop ends when a script has called Application.Quit, when input runs out, or on
            // the word quit.
            while (!Engine.QuitRequested && (line = Console.ReadLine()) != null && line.Trim() != "quit")
            {
                Console.WriteLine("> " + line);
                Console.Write(host.Run(line));
            }
        }

        /// <summary>Runs one typed command and returns the screen after it.</summary>
        public string Run(string line)
        {
            var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            string name = words.ElementAtOrDefault(1), value = words.ElementAtOrDefault(2), said = "";
            switch (words.FirstOrDefault())
            {
                case "key":
                    // The released key counts only in the next frame, which Step runs; an unknown
                    // or missing key name makes Enum.Parse throw.
                    Engine.Release(Enum.Parse<KeyCode>(name));
                    Step();
                    break;
                case "click":
                    // Engine.Find also returns inactive objects, so a hidden object, one without a
                    // Button, or a button that isn't interactable is refused rather than clicked.
                    var button = Engine.Find(name) is GameObject go && go.activeInHierarchy ? go.GetComponent<Button>() : null;
                    if (button is not null && button.interactable) button.onClick.Invoke();
                    else said = name + " can't be clicked\n";
                    Step();
                    break;
                case "slide":
                    // Invariant culture makes 0.5 parse the same in every locale; the named object
                    // must exist and carry a Slider.
                    Engine.Find(name).GetComponent<Slider>().value = float.Parse(value, CultureInfo.InvariantCulture);
                    Step();
                    break;
                case "pick":
                    Engine.Find(name).GetComponent<TMP_Dropdown>().value = int.Parse(value);
                    Step();
                    break;
                case "wait":
                    // Seconds become frames at 60 per second: wait 1.5 gives 1.5 / (1/60) = 90
                    // steps, and wait 0.005 rounds to none.
                    for (int i = (int)Math.Round(float.Parse(name, CultureInfo.InvariantCulture) / Engine.FrameTime); i > 0; i--) Step();
                    break;
                case "load":
                    SceneManager.LoadScene(name);
                    Step();
                    break;
                case "type":
                    // The characters are the rest of the line after the kind word, so type digits
                    // 12a feeds 12a. No frame runs, since the validator touches no scene object.
                    said = Type(name, line.Substring(line.IndexOf(name) + name.Length).Trim());
                    break;
                default:
                    said = "commands: key K, click NAME, slide NAME V, pick NAME N, wait S, load SCENE, type digits|phone CHARS, quit\n";
                    break;
            }
            return said + Screen();
        }

        // A frame that loads a scene is followed by one more, so the new scene has had its Awake and Start.
        static void Step()
        {
            while (Engine.Frame()) { }
        }

        // Feeds the characters one by one to a validator, as an input field does.
        static string Type(string kind, string chars)
        {
            TMP_InputValidator validator = kind == "phone" ? ScriptableObject.CreateInstance<TMP_PhoneNumberValidator>() : ScriptableObject.CreateInstance<TMP_DigitValidator>();
            var text = "";
            var pos = 0;
            var said = new StringBuilder();
            foreach (var ch in chars)
            {
                // Validate updates text and pos by reference and returns the character 0 when it
                // refuses one.
                var refused = validator.Validate(ref text, ref pos, ch) == 0;
                said.AppendLine($"'{ch}'{(refused ? " refused" : "")}: \"{text}\"");
            }
            return said.ToString();
        }

        /// <summary>The stand-in renderer: the level from above, the active UI, the mixer, and the sounds and log lines since the last screen.</summary>
        public string Screen()
        {
            var screen = new StringBuilder($"--- {Engine.SceneName}\n");
            var live = Engine.SceneObjects.Where(g => g.activeInHierarchy).ToList();
            if (live.Any(g => g.CompareTag("StartTile")))
            {
                int size = GameManager.gridEqualSize;
                // There is one row per grid line, each size + 2 wide, so a column on either side
                // shows x = -1 and x = size; a size of 5 gives five rows of seven spaces.
                var rows = Enumerable.Range(0, size).Select(_ => new StringBuilder(new string(' ', size + 2))).ToArray();
                void Put(GameObject g, char c)
                {
                    // x is shifted by one so that x = -1 lands in column 0; anything further off,
                    // such as the player's start at (-3, 2, -3), isn't drawn.
                    int x = (int)MathF.Round(g.transform.position.x) + 1, z = (int)MathF.Round(g.transform.position.z);
                    if (x >= 0 && x < size + 2 && z >= 0 && z < size) rows[z][x] = c;
                }
                // Renderers are split by whether their shared material is named Break, like the
                // breakMaterial Scenes gives to Tile.
                var tiles = live.Where(g => g.GetComponent<MeshRenderer>() is not null).ToLookup(g => g.GetComponent<MeshRenderer>().sharedMaterial.name == "Break");
                foreach (var g in tiles[false])
                {
                    // A tile whose material alpha is under 0.5 draws as a gap.
                    Put(g, g.CompareTag("StartTile") ? 'S' : g.CompareTag("EndTile") ? 'E' : g.GetComponent<MeshRenderer>().sharedMaterial.color.a < 0.5f ? ' ' : '#');
                }
                // Later Puts overwrite earlier ones, so a player covers an enemy, which covers a
                // power-up, which covers a tile.
                live.Where(g => g.CompareTag("PowerUp")).ToList().ForEach(g => Put(g, '*'));
                live.Where(g => g.GetComponent<Enemy>() is not null).ToList().ForEach(g => Put(g, 'e'));
                live.Where(g => g.GetComponent<Player>() is not null).ToList().ForEach(g => Put(g, 'P'));
                // A breaking tile shows over the player, who sinks through it.
                tiles[true].ToList().ForEach(g => Put(g, 'x'));
                // Rows print in reverse so z grows upward, with z = 0 at the bottom.
                foreach (var row in rows.Reverse()) screen.Append('|').Append(row).Append("|\n");
                screen.AppendLine($"Points: {GameManager.currentPoints}");
            }
            foreach (var g in live)
            {
                var parts = new StringBuilder();
                if (g.GetComponent<TextMeshProUGUI>() is TextMeshProUGUI text) parts.Append($" \"{text.text}\"");
                if (g.GetComponent<RawImage>() is RawImage image) parts.Append($" <{image.texture?.name}>");
                if (g.GetComponent<Button>() is Button button) parts.Append(button.interactable ? " [button]" : " [button, not interactable]");
                if (g.GetComponent<Slider>() is Slider slider) parts.Append($" slider {slider.value:0.####}");
                if (g.GetComponent<TMP_Dropdown>() is TMP_Dropdown dropdown) parts.Append($" dropdown {dropdown.value}");
                if (parts.Length > 0) screen.Append(g.name).Append(parts).AppendLine();
            }
            foreach (var level in new[] { "MusicLevel", "SFXLevel" })
            {
                // A level shows only once something has set it, since GetFloat is false for a name
                // never set.
                if (Scenes.Mixer.GetFloat(level, out var dB)) screen.AppendLine($"Mixer {level}: {dB:0.##} dB");
            }
            Engine.Output.ForEach(said => screen.AppendLine(said));
            Engine.Output.Clear();
            if (Engine.QuitRequested) screen.AppendLine("Application quit");
            return screen.ToString();
        }
    }
}
