/*
 * Runs the game from typed command lines. Start sets the product name, builds the car prefabs,
 * registers the garage and town scenes by build index, adds each store's rewarded ad zone, then
 * loads the garage and steps one frame. Execute splits a line into words and runs one command:
 * reading the UI, clicking, sliding, dragging, giving gas, teleporting, pressing a key, setting
 * focus or waiting. It then always steps one more frame, so a command's effects show up in the
 * next call. Find and Show only see active objects, and Show prints each control with its current
 * state.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Host
{
    /// <summary>
    /// Unity's part: the scenes and prefabs, the frames, and a player's typed input.
    /// </summary>
    public static class Game
    {
        /// <summary>
        /// Each step advances 0.02 s, so one simulated second is 50 frames.
        /// </summary>
        public const float Frame = 0.02f;

        /// <summary>The product name, as the player settings of a Unity project give it.</summary>
        public static string ProductName = Environment.GetEnvironmentVariable("PRODUCT_NAME") ?? "Car Town";

        public static void Start()
        {
            Application.productName = ProductName;
            // Prefabs and their catalogue speeds are ready before any scene builder runs.
            CarPrefab.RegisterAll();
            SceneManager.RegisterScene(0, "Garage", GarageScene.Build);
            SceneManager.RegisterScene(1, "Town", TownScene.Build);
            // The rewarded zones, as the ad network's dashboard sets them up.
            var ads = AdsSettingsV2.Instance;
            // Adds one rewarded zone from each of the three store configs.
            foreach (var config in new[] { ads.googlePlayConfig, ads.amazonConfig, ads.appStoreConfig })
            {
                AdColony.Ads.RewardedZones.Add(config.zoneV4VC);
            }
            // Build index 0 is the garage. The frame after loading lets its objects start.
            SceneManager.LoadScene(0);
            EngineLoop.Step(Frame);
        }

        /// <summary>Runs one typed command, then a frame; returns what `show` prints.</summary>
        public static string Execute(string line)
        {
            // Splitting on spaces with empty entries removed makes "click   start" still give two
            // words. A blank line returns "" without stepping a frame.
            var words = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
            {
                return "";
            }
            string output = "";
            // Invariant culture makes "0.5" parse the same on any locale. A missing word throws
            // IndexOutOfRangeException and a bad number FormatException, and either one leaves
            // Execute before the trailing frame.
            float Number(int i) => float.Parse(words[i], CultureInfo.InvariantCulture);
            switch (words[0])
            {
                case "show":
                    output = Show();
                    break;
                case "click":
                    Click(Find(words[1]));
                    break;
                case "slide":
                    // Setting Slider.value raises onValueChanged, as a player's drag would.
                    Find(words[1]).GetComponent<Slider>().value = Number(2);
                    break;
                case "drag":
                    // Only delta is set. Example: "drag garage_drag 10 0" passes (10, 0) to every
                    // Drag entry of that EventTrigger.
                    var data = new PointerEventData { delta = new Vector2(Number(2), Number(3)) };
                    Find(words[1]).GetComponent<EventTrigger>().OnDrag(data);
                    break;
                case "gas":
                    var car = PlayersCar() ?? throw new ArgumentException("not in a car");
                    // Clamp01 turns "gas 2" into 1 and "gas -1" into 0.
                    car.gasInput = Mathf.Clamp01(Number(1));
                    break;
                case "goto":
                    // Moves the car when the player sits in one, otherwise the walking
                    // CharacterMotor, to the named object's world position.
                    var mover = PlayersCar() ? PlayersCar().transform : UnityEngine.Object.FindObjectOfType<CharacterMotor>().transform;
                    mover.position = Find(words[1]).transform.position;
                    break;
                case "key":
                    // Parsing ignores case, so "key escape" gives KeyCode.Escape. The key is held
                    // for exactly one frame, and the trailing step then runs with it released.
                    var key = (KeyCode)Enum.Parse(typeof(KeyCode), words[1], true);
                    Input.SetKey(key, true);
                    EngineLoop.Step(Frame);
                    Input.SetKey(key, false);
                    break;
                case "focus":
                    // bool.Parse accepts "true" or "false" in any case and throws on anything
                    // else.
                    EngineLoop.SetFocus(bool.Parse(words[1]));
                    break;
                case "wait":
                    EngineLoop.Run(Number(1), Frame);
                    break;
                default:
                    throw new ArgumentException("unknown command " + words[0]);
            }
            EngineLoop.Step(Frame);
            return output;
        }

        static RCC_CarControllerV3 PlayersCar()
        {
            // Picks the first enter/exit component reporting the player inside, or null when there
            // is none.
            var car = UnityEngine.Object.FindObjectsOfType<RCC_EnterExitCar>().FirstOrDefault(c => c.isPlayerIn);
            return car ? car.GetComponent<RCC_CarControllerV3>() : null;
        }

        /// <summary>The active object of that name.</summary>
        public static GameObject Find(string name)
        {
            // FindObjectsOfType skips inactive objects. With duplicate names, whichever match
            // comes first in the search wins.
            var found = UnityEngine.Object.FindObjectsOfType<Transform>().FirstOrDefault(t => t.name == name);
            if (!found)
            {
                throw new ArgumentException("no active object named " + name);
            }
            return found.gameObject;
        }

        static void Click(GameObject target)
        {
            // A toggle takes precedence over a button on the same object. Flipping isOn raises its
            // onValueChanged. A non-interactable button is ignored without error.
            var toggle = target.GetComponent<Toggle>();
            var button = target.GetComponent<Button>();
            if (toggle)
            {
                toggle.isOn = !toggle.isOn;
            }
            else if (!button)
            {
                throw new ArgumentException(target.name + " is not a button or toggle");
            }
            else if (button.interactable)
            {
                button.onClick.Invoke();
            }
        }

        /// <summary>The active UI: texts, buttons, toggles, sliders and images, in hierarchy order.</summary>
        public static string Show()
        {
            var text = new StringBuilder("scene " + SceneManager.GetActiveScene().name + "\n");
            // Roots are the parentless transforms. Each one's subtree is then printed in sibling
            // order.
            var roots = UnityEngine.Object.FindObjectsOfType<Transform>().Where(t => t.parent == null);
            foreach (var root in roots)
            {
                Describe(root, text);
            }
            return text.ToString();
        }

        static void Describe(Transform t, StringBuilder text)
        {
            var go = t.gameObject;
            // An inactive object hides its whole subtree, children included.
            if (!go.activeInHierarchy)
            {
                return;
            }
            // Prints at most one control line per object, in the order toggle, button, slider,
            // image. Example: "slider fps_look: 0.50".
            if (go.GetComponent<Toggle>())
            {
                text.AppendLine($"toggle {go.name}: {(go.GetComponent<Toggle>().isOn ? "on" : "off")}");
            }
            else if (go.GetComponent<Button>())
            {
                text.AppendLine($"button {go.name}");
            }
            else if (go.GetComponent<Slider>())
            {
                text.AppendLine($"slider {go.name}: {go.GetComponent<Slider>().value.ToString("0.00", CultureInfo.InvariantCulture)}");
            }
            else if (go.GetComponent<Image>())
            {
                var image = go.GetComponent<Image>();
                text.AppendLine($"image {go.name}: fill {image.fillAmount.ToString("0.00", CultureInfo.InvariantCulture)} color {image.color}{(image.sprite ? " sprite " + image.sprite.name : "")}");
            }
            // A Text is listed in addition to any control line, unless its component is disabled.
            if (go.GetComponent<Text>() && go.GetComponent<Text>().enabled)
            {
                text.AppendLine($"text {go.name}: {go.GetComponent<Text>().text}");
            }
            for (int i = 0; i < t.childCount; i++)
            {
                Describe(t.GetChild(i), text);
            }
        }
    }
}
