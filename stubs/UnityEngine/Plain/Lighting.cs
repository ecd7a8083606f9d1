// Stand-in for the Unity engine: Light, lightmaps, RenderSettings, QualitySettings (settings kept; nothing lit).
using System;
using UnityEngine.Rendering;

namespace UnityEngine
{
    public sealed class Light : Behaviour
    {
        public LightType type { get; set; } = LightType.Point;
        public Color color { get; set; } = Color.white;
        public float intensity { get; set; } = 1f;
    }

    public sealed class LightmapData
    {
    }

    public static class LightmapSettings
    {
    }

    public static class RenderSettings
    {
    }

    public enum QualityLevel
    {
        Fastest = 0,
        Fast = 1,
        Simple = 2,
        Good = 3,
        Beautiful = 4,
        Fantastic = 5
    }

    public static class QualitySettings
    {
        private static int s_Level = 2;

        /// <summary>
        /// Six fixed names in this stub, unlike Unity, which returns the quality levels set up in
        /// the project.
        /// </summary>
        public static string[] names { get; } = { "Very Low", "Low", "Medium", "High", "Very High", "Ultra" };

        public static int GetQualityLevel() => s_Level;

        public static void SetQualityLevel(int index) => SetQualityLevel(index, true);

        public static void SetQualityLevel(int index, bool applyExpensiveChanges) => s_Level = Mathf.Clamp(index, 0, names.Length - 1);

        public static QualityLevel currentLevel
        {
            get => (QualityLevel)s_Level;
            set => s_Level = (int)value;
        }
    }
}
