/*
 * Adds a spotlight that follows the camera in each loaded scene. F toggles it, and two
 * configurable keys brighten or dim it. At startup the mod creates its folder under the mods
 * directory if needed. It then reads a key=value text file into fields, or writes a defaults file
 * on first run; the config is read only this once. Each scene load destroys the previous light and
 * builds a new one from those fields, starting switched off at the default intensity, so
 * brightness changes do not carry across scenes.
 */
using MelonLoader;
using UnityEngine;
using System;
using System.IO;

[assembly: MelonInfo(typeof(Flashlizzy_Booster.Core), "Flashlizzy Booster", "1.0.0")]

namespace Flashlizzy_Booster
{
    public class Core : MelonMod
    {
        private GameObject spotlightObj;
        private Light spotlight;
        private bool spotlightEnabled = false;
        /// <summary>
        /// Working brightness: reset from defaultIntensity on every scene setup, then stepped by 1
        /// per key press and never allowed below 0.
        /// </summary>
        private float currentIntensity;

        private KeyCode intensityUpKey = KeyCode.RightBracket;
        private KeyCode intensityDownKey = KeyCode.LeftBracket;
        private float defaultIntensity = 12f;
        private float lightRange = 60f;
        private float lightAngle = 100f;
        private Color lightColor = Color.white;

        private string configFolder;
        private string configPath;

        public override void OnInitializeMelon()
        {
            configFolder = Path.Combine(MelonLoader.Utils.MelonEnvironment.ModsDirectory, "FlashLizzy");
            configPath = Path.Combine(configFolder, "config.txt");

            if (!Directory.Exists(configFolder))
            {
                Directory.CreateDirectory(configFolder);
            }

            // Must run after configPath is set and the folder exists, because on first run it
            // writes the defaults file there.
            LoadConfig();
        }

        public override void OnSceneWasLoaded(int buildIndex, string sceneName)
        {
            SetupFlashlight();
        }

        public override void OnUpdate()
        {
            // Keep flashlight aligned to camera even when off
            if (Camera.main != null && spotlightObj != null)
            {
                // This positioning runs before the spotlight null check, so the light tracks the
                // camera even while off. The origin sits 0.5 units ahead along the camera's
                // forward, and the matching rotation aims the cone where the camera looks.
                spotlightObj.transform.position = Camera.main.transform.position + (Camera.main.transform.forward * 0.5f);
                spotlightObj.transform.rotation = Camera.main.transform.rotation;
            }

            // Before the first scene load there is no light, so key presses are ignored.
            if (spotlight == null) return;

            if (Input.GetKeyDown(KeyCode.F))
            {
                spotlightEnabled = !spotlightEnabled;
                spotlight.enabled = spotlightEnabled;
            }

            if (spotlightEnabled)
            {
                // Intensity keys act only while the light is on, and up wins if both keys are
                // pressed in one frame. Example: 12 becomes 13; at 0.5, down gives 0 rather than
                // -0.5.
                if (Input.GetKeyDown(intensityUpKey))
                {
                    currentIntensity += 1f;
                    spotlight.intensity = currentIntensity;
                }
                else if (Input.GetKeyDown(intensityDownKey))
                {
                    currentIntensity = Mathf.Max(0f, currentIntensity - 1f);
                    spotlight.intensity = currentIntensity;
                }
            }
        }

        private void SetupFlashlight()
        {
            // Without this, every scene load would leave another light object behind.
            if (spotlightObj != null) GameObject.Destroy(spotlightObj);

            spotlightObj = new GameObject("FlashlizzyCustomLight");
            spotlight = spotlightObj.AddComponent<Light>();
            spotlight.type = LightType.Spot;
            spotlight.range = lightRange;
            spotlight.spotAngle = lightAngle;
            spotlight.color = lightColor;
            currentIntensity = defaultIntensity;

            spotlight.intensity = currentIntensity;
            spotlightEnabled = false;
            spotlight.enabled = false;
        }

        private void LoadConfig()
        {
            if (!File.Exists(configPath))
            {
                string defaultContent = "intensityUpKey=RightBracket\n" +
                                       "intensityDownKey=LeftBracket\n" +
                                       "defaultIntensity=12\n" +
                                       "lightColor=white\n" +
                                       "lightRange=60\n" +
                                       "lightAngle=100";
                File.WriteAllText(configPath, defaultContent);
                // The fields keep their initializers, which equal the values just written, so
                // nothing needs parsing on this run.
                return;
            }

            foreach (var line in File.ReadAllLines(configPath))
            {
                if (String.IsNullOrWhiteSpace(line) || !line.Contains("=")) continue;
                // Only the first two pieces are used, so a value containing '=' is cut: "a=b=c"
                // yields "b". A value that fails to parse leaves the field unchanged.
                var parts = line.Split('=');
                string key = parts[0].Trim();
                string val = parts[1].Trim();

                // Unknown keys are ignored, and later valid lines for a key override earlier
                // ones.
                switch (key)
                {
                    case "intensityUpKey": if (Enum.TryParse(val, out KeyCode upKey)) intensityUpKey = upKey; break;
                    case "intensityDownKey": if (Enum.TryParse(val, out KeyCode downKey)) intensityDownKey = downKey; break;
                    case "defaultIntensity": if (float.TryParse(val, out float intensity)) defaultIntensity = intensity; break;
                    case "lightRange": if (float.TryParse(val, out float range)) lightRange = range; break;
                    case "lightAngle": if (float.TryParse(val, out float angle)) lightAngle = angle; break;
                    case "lightColor": lightColor = ParseColor(val); break;
                }
            }
        }

        private Color ParseColor(string input)
        {
            // Any exception during parsing falls back to white.
            try
            {
                // Hex is tried first, with '#' added when missing ("ff0000" becomes "#ff0000").
                // Input that fails is lowercased and matched against the name table below, and
                // unknown names give white.
                if (ColorUtility.TryParseHtmlString(input.StartsWith("#") ? input : "#" + input, out Color color))
                    return color;

                input = input.ToLower();
                return input switch
                {
                    "red" => Color.red,
                    "green" => Color.green,
                    "blue" => Color.blue,
                    "white" => Color.white,
                    "black" => Color.black,
                    "yellow" => Color.yellow,
                    "cyan" => Color.cyan,
                    "magenta" => Color.magenta,
                    _ => Color.white
                };
            }
            catch { return Color.white; }
        }
    }
}
