// Example host: does MelonLoader's and the game's part. It starts the mod that the assembly's MelonInfo names,
// then reads a frame a line: the KeyCode names pressed, or "scene NAME".
using System;
using System.Reflection;
using MelonLoader;
using UnityEngine;

var mod = (MelonMod)Activator.CreateInstance(Assembly.Load("Flashlizzy_Booster").GetCustomAttribute<MelonInfoAttribute>().SystemType);
mod.OnInitializeMelon();
Camera.main = new GameObject("Main Camera").AddComponent<Camera>();
Camera.main.transform.position = new Vector3(0, 2, 0);
Camera.main.transform.rotation = new Quaternion(0, 1, 0, 0);
int scene = 0;
mod.OnSceneWasLoaded(scene, "One");
string line;
while ((line = Console.ReadLine()) != null)
{
    var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    Input.pressed.Clear();
    if (words.Length == 2 && words[0] == "scene")
        mod.OnSceneWasLoaded(++scene, words[1]);
    else
        foreach (var word in words)
            if (Enum.TryParse(word, out KeyCode key) && Enum.IsDefined(key))
                Input.pressed.Add(key);
    mod.OnUpdate();
    var light = GameObject.Find("FlashlizzyCustomLight").GetComponent<Light>();
    Console.WriteLine($"{(light.enabled ? "on" : "off")} intensity {light.intensity} {light.color} range {light.range} " +
        $"angle {light.spotAngle} at {light.transform.position}");
}
