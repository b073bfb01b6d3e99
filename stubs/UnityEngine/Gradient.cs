// Stand-in for Unity's Gradient: colour and alpha keys blended linearly by time, as Unity's Blend mode does.
using System;
using System.Linq;

namespace UnityEngine
{
    [Serializable]
    public struct GradientColorKey
    {
        public Color color;
        public float time;

        public GradientColorKey(Color col, float time)
        {
            color = col;
            this.time = time;
        }
    }

    [Serializable]
    public struct GradientAlphaKey
    {
        public float alpha;
        public float time;

        public GradientAlphaKey(float alpha, float time)
        {
            this.alpha = alpha;
            this.time = time;
        }
    }

    [Serializable]
    public class Gradient
    {
        GradientColorKey[] colors = { new GradientColorKey(Color.white, 0f), new GradientColorKey(Color.white, 1f) };
        GradientAlphaKey[] alphas = { new GradientAlphaKey(1f, 0f), new GradientAlphaKey(1f, 1f) };

        public void SetKeys(GradientColorKey[] colorKeys, GradientAlphaKey[] alphaKeys)
        {
            colors = colorKeys.OrderBy(k => k.time).ToArray();
            alphas = alphaKeys.OrderBy(k => k.time).ToArray();
        }

        /// <summary>
        /// This stub always blends between keys and has no mode to set, unlike Unity's Gradient,
        /// which can also be switched to a fixed mode that steps from key to key.
        /// </summary>
        public Color Evaluate(float time)
        {
            Color c = Blend(colors, k => k.time, k => k.color, time, Color.Lerp);
            c.a = Blend(alphas, k => k.time, k => k.alpha, time, Mathf.Lerp);
            return c;
        }

        // Before the first key its value, after the last its value, between two keys a linear blend.
        static V Blend<K, V>(K[] keys, Func<K, float> timeOf, Func<K, V> valueOf, float t, Func<V, V, float, V> lerp)
        {
            int i = 0;
            while (i < keys.Length && timeOf(keys[i]) < t)
            {
                i++;
            }
            if (i == 0 || i == keys.Length)
            {
                return valueOf(keys[i == 0 ? 0 : i - 1]);
            }
            K a = keys[i - 1], b = keys[i];
            return lerp(valueOf(a), valueOf(b), Mathf.InverseLerp(timeOf(a), timeOf(b), t));
        }
    }
}
