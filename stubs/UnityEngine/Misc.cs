// Stand-in for the Unity engine (not Unity's code): time, randomness, logging, textures and the renderer's calls.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();
        /// <summary>The maximum is excluded.</summary>
        public static int Range(int min, int max) => random.Next(min, max);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.Error.WriteLine(message);
    }

    public class Texture2D : Object
    {
        Color[] pixels;
        public int width { get; }
        public int height { get; }
        public Texture2D(int width, int height) { this.width = width; this.height = height; pixels = new Color[width * height]; }
        /// <summary>Row by row, from the bottom row up.</summary>
        public Color[] GetPixels() => (Color[])pixels.Clone();
        public void SetPixels(Color[] colors) => pixels = (Color[])colors.Clone();
    }

    public class Material : Object
    {
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        public void SetFloat(string name, float value) => floats[name] = value;
        public float GetFloat(string name) => floats.GetValueOrDefault(name);
    }

    public class RenderTexture : Object
    {
        public RenderTexture() { }
        /// <summary>A new texture of the same kind; the contents are not copied.</summary>
        public RenderTexture(RenderTexture textureToCopy) { }
    }

    /// <summary>The renderer draws nothing.</summary>
    public static class Graphics
    {
        public static void Blit(RenderTexture source, RenderTexture dest, Material mat) { }
        public static void Blit(RenderTexture source, RenderTexture dest) { }
    }

    public class WaitForEndOfFrame { }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }
}
