using System;
using System.IO;
using System.Reflection;
using MelonLoader;
using MelonLoader.Utils;
using UnityEngine;
using Xunit;

namespace Flashlizzy_Booster.Tests;

// One class: the stand-ins hold static state.
public class CoreTests
{
    /// <summary>
    /// Only Start sets this, so Frame and direct scene loads must come after a Start.
    /// </summary>
    private MelonMod mod;

    /// <summary>
    /// This follows ModsDirectory, so it names a different file after each Start.
    /// </summary>
    private static string ConfigPath => Path.Combine(MelonEnvironment.ModsDirectory, "FlashLizzy", "config.txt");

    // Starts the mod as MelonLoader and the game do: through its MelonInfo, in a fresh Mods folder,
    // with a main camera and one scene load.
    private Light Start(string config = null)
    {
        // Each start gets an empty folder, so the defaults test reads what the mod wrote rather
        // than a file left by an earlier test.
        MelonEnvironment.ModsDirectory = Directory.CreateTempSubdirectory().FullName;
        if (config != null)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(ConfigPath));
            File.WriteAllText(ConfigPath, config);
        }
        while (GameObject.Find("FlashlizzyCustomLight") is GameObject old) GameObject.Destroy(old);
        // Old lights are destroyed just before this, so Light() finds the one built by this start,
        // and the new camera replaces any earlier Camera.main.
        Camera.main = new GameObject("Main Camera").AddComponent<Camera>();
        mod = (MelonMod)Activator.CreateInstance(typeof(Core).Assembly.GetCustomAttribute<MelonInfoAttribute>().SystemType);
        mod.OnInitializeMelon();
        mod.OnSceneWasLoaded(0, "One");
        return Light();
    }

    private static Light Light() => GameObject.Find("FlashlizzyCustomLight").GetComponent<Light>();

    /// <summary>
    /// The key set is cleared first, so keys from an earlier frame never count again; in the stub,
    /// GetKeyDown stays true for as long as a key is in the set.
    /// </summary>
    private float Frame(params KeyCode[] keys)
    {
        Input.pressed.Clear();
        Input.pressed.UnionWith(keys);
        mod.OnUpdate();
        return Light().intensity;
    }

    [Fact]
    public void MelonInfoModStartsWritingDefaultsAndBuildsSpotLightOff()
    {
        var light = Start();
        Assert.Equal(new[] { "intensityUpKey=RightBracket", "intensityDownKey=LeftBracket", "defaultIntensity=12",
            "lightColor=white", "lightRange=60", "lightAngle=100" }, File.ReadAllLines(ConfigPath));
        Assert.Equal((LightType.Spot, false), (light.type, light.enabled));
        Assert.Equal((12f, 60f, 100f, Color.white), (light.intensity, light.range, light.spotAngle, light.color));
    }

    [Fact]
    public void SettingsFileIsRead()
    {
        // The assertions expect that a later line wins, that "7=1" still gives 7, that an unknown
        // key is ignored, and that an unusable value ("PgUp", or "3O" with a letter O) leaves the
        // earlier one in force.
        var light = Start("intensityUpKey=PageUp\nintensityDownKey=PageDown\ndefaultIntensity=5\ndefaultIntensity=7=1\n" +
            "lightColor=blue\nlightRange=30\nlightAngle=45\nbogus=1\nintensityUpKey=PgUp\nlightRange=3O");
        Assert.Equal((7f, 30f, 45f, Color.blue), (light.intensity, light.range, light.spotAngle, light.color));
        Frame(KeyCode.F);
        // F switches the light on first, because keys only change brightness while it is on;
        // PageUp then takes 7 to 8.
        Assert.Equal(8f, Frame(KeyCode.PageUp));
        // RightBracket is no longer bound after the remap, so only PageDown counts: 8 to 7.
        Assert.Equal(7f, Frame(KeyCode.PageDown, KeyCode.RightBracket));
    }

    [Theory]
    [InlineData("FF8800", 1f, 136 / 255f, 0f)]
    [InlineData("#FF8800", 1f, 136 / 255f, 0f)]
    [InlineData("ReD", 1f, 0f, 0f)]
    [InlineData("purple", 1f, 1f, 1f)]
    public void ColourIsParsed(string text, float r, float g, float b)
    {
        Assert.Equal(new Color(r, g, b), Start("lightColor=" + text).color);
    }

    [Fact]
    public void SceneLoadRebuildsLightOffAtStartBrightness()
    {
        var old = Start();
        Frame(KeyCode.F);
        Frame(KeyCode.RightBracket);
        // The light was on at 13 before this scene load; the new object is expected off and back
        // at 12.
        mod.OnSceneWasLoaded(1, "Two");
        Assert.NotSame(old.gameObject, GameObject.Find("FlashlizzyCustomLight"));
        Assert.Equal((false, 12f), (Light().enabled, Light().intensity));
    }

    [Fact]
    public void LightFollowsCameraWhileOff()
    {
        var light = Start();
        Camera.main.transform.position = new Vector3(1, 2, 3);
        // In the stub, the rotation (0,1,0,0) gives forward (0,0,-1), so the expected position
        // (1,2,2.5) is the camera's position plus half that vector.
        Camera.main.transform.rotation = new Quaternion(0, 1, 0, 0);
        Frame();
        Assert.Equal(new Vector3(1, 2, 2.5f), light.transform.position);
        Assert.Equal(Camera.main.transform.rotation, light.transform.rotation);
    }

    [Fact]
    public void FSwitchesLight()
    {
        var light = Start();
        Frame(KeyCode.F);
        Assert.True(light.enabled);
        Frame(KeyCode.F);
        Assert.False(light.enabled);
    }

    [Fact]
    public void BrightnessKeysStepWhileOnAndStopAtZero()
    {
        Start();
        // The light is still off, so the key has no effect and the brightness stays at 12.
        Assert.Equal(12f, Frame(KeyCode.RightBracket));
        Frame(KeyCode.F);
        Assert.Equal(13f, Frame(KeyCode.RightBracket));
        Assert.Equal(12f, Frame(KeyCode.LeftBracket));
        // With both keys held, the expected result is one step up, 12 to 13.
        Assert.Equal(13f, Frame(KeyCode.LeftBracket, KeyCode.RightBracket));
        Start("defaultIntensity=0.5");
        Frame(KeyCode.F);
        // 0.5 minus a step of 1 would be -0.5; the expected 0 shows that brightness is held at
        // zero.
        Assert.Equal(0f, Frame(KeyCode.LeftBracket));
    }
}
