// Stand-in for MelonLoader, which no registry serves: only what the mod and its host call.
using System;
using System.IO;

namespace MelonLoader
{
    public abstract class MelonMod
    {
        public virtual void OnInitializeMelon() { }
        public virtual void OnSceneWasLoaded(int buildIndex, string sceneName) { }
        public virtual void OnUpdate() { }
    }

    [AttributeUsage(AttributeTargets.Assembly)]
    public class MelonInfoAttribute : Attribute
    {
        public readonly Type SystemType;
        public MelonInfoAttribute(Type type, string name, string version) => SystemType = type;
    }
}

namespace MelonLoader.Utils
{
    public static class MelonEnvironment
    {
        // The game's folder is the current directory; a test may point this elsewhere.
        public static string ModsDirectory = Path.Combine(Directory.GetCurrentDirectory(), "Mods");
    }
}
