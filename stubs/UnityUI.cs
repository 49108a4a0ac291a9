// Stand-in for Unity's UI (Image, Text), its standard image effect ColorCorrectionCurves and the
// DG.Tweening namespace, written for this project from what the game's scripts call. Nothing is
// drawn: each keeps the values the scripts set.
using System;

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        float fill = 1;
        public Sprite sprite;
        public Color color = Color.white;
        public bool raycastTarget = true;
        /// <summary>Kept within 0 to 1.</summary>
        public float fillAmount { get { return fill; } set { fill = Math.Clamp(value, 0f, 1f); } }
    }

    public class Text : Behaviour
    {
        public string text;
    }
}

namespace UnityStandardAssets.ImageEffects
{
    public class ColorCorrectionCurves : UnityEngine.Behaviour { }
}

namespace DG.Tweening { }
