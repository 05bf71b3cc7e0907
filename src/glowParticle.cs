/*
 * Drives a tk2dSprite's glow: SetGlowColor replaces its RGB while keeping alpha, and
 * SetAlphaByIntensity maps an intensity onto one of six alpha and scale steps using three parallel
 * arrays. Both methods do nothing when no sprite is assigned. The last intensity applied is
 * cached, so repeated calls with the same value skip all work.
 */
using System;
using UnityEngine;

[Serializable]
public class glowParticle : MonoBehaviour
{
    public tk2dSprite sprite;

    /// <summary>
    /// Starts at 0, so a first call with intensity 0 counts as unchanged and leaves the sprite as
    /// it was.
    /// </summary>
    private float currIntensity;

    /// <summary>
    /// Ascending upper bounds for each step; all three arrays are read at indices 0 to 4, so each
    /// needs at least five entries.
    /// </summary>
    public float[] intensities = { 0.5f, 1, 2, 4, 8 };

    public float[] alphas = { 0.1f, 0.2f, 0.3f, 0.4f, 0.5f };

    public float[] scales = { 0.5f, 0.75f, 1f, 1.25f, 1.5f };

    public virtual void SetGlowColor(Color c)
    {
        if (sprite)
        {
            // Alpha is untouched, so transparency set by SetAlphaByIntensity survives a colour
            // change.
            var color = sprite.color;
            color.r = c.r;
            sprite.color = color;
            color = sprite.color;
            color.g = c.g;
            sprite.color = color;
            color = sprite.color;
            color.b = c.b;
            sprite.color = color;
        }
    }

    public virtual void SetAlphaByIntensity(float intensity)
    {
        if (sprite)
            if (currIntensity != intensity)
            {
                currIntensity = intensity;
                // Each branch tests intensity <= bound. With the default arrays, 3 fails 0.5, 1
                // and 2 and passes 4, giving alpha 0.4 and scale 1.25. A NaN intensity lands in
                // this first step because the negated comparison is true. Only x and y scale
                // change, and z keeps its value.
                if (!(intensity > intensities[0]))
                {
                    var color = sprite.color;
                    color.a = alphas[0];
                    sprite.color = color;
                    var scale = sprite.gameObject.transform.localScale;
                    scale.x = scales[0];
                    sprite.gameObject.transform.localScale = scale;
                    scale = sprite.gameObject.transform.localScale;
                    scale.y = scales[0];
                    sprite.gameObject.transform.localScale = scale;
                }
                else if (!(intensity > intensities[1]))
                {
                    var color = sprite.color;
                    color.a = alphas[1];
                    sprite.color = color;
                    var scale = sprite.gameObject.transform.localScale;
                    scale.x = scales[1];
                    sprite.gameObject.transform.localScale = scale;
                    scale = sprite.gameObject.transform.localScale;
                    scale.y = scales[1];
                    sprite.gameObject.transform.localScale = scale;
                }
                else if (!(intensity > intensities[2]))
                {
                    var color = sprite.color;
                    color.a = alphas[2];
                    sprite.color = color;
                    var scale = sprite.gameObject.transform.localScale;
                    scale.x = scales[2];
                    sprite.gameObject.transform.localScale = scale;
                    scale = sprite.gameObject.transform.localScale;
                    scale.y = scales[2];
                    sprite.gameObject.transform.localScale = scale;
                }
                else if (!(intensity > intensities[3]))
                {
                    var color = sprite.color;
                    color.a = alphas[3];
                    sprite.color = color;
                    var scale = sprite.gameObject.transform.localScale;
                    scale.x = scales[3];
                    sprite.gameObject.transform.localScale = scale;
                    scale = sprite.gameObject.transform.localScale;
                    scale.y = scales[3];
                    sprite.gameObject.transform.localScale = scale;
                }
                else if (!(intensity > intensities[4]))
                {
                    var color = sprite.color;
                    color.a = alphas[4];
                    sprite.color = color;
                    var scale = sprite.gameObject.transform.localScale;
                    scale.x = scales[4];
                    sprite.gameObject.transform.localScale = scale;
                    scale = sprite.gameObject.transform.localScale;
                    scale.y = scales[4];
                    sprite.gameObject.transform.localScale = scale;
                }
                else
                {
                    // Above the last bound (8 by default) the sprite shows at full alpha and unit
                    // scale, which is smaller than the top step's 1.5.
                    var color = sprite.color;
                    color.a = 1f;
                    sprite.color = color;
                    var scale = sprite.gameObject.transform.localScale;
                    scale.x = 1f;
                    sprite.gameObject.transform.localScale = scale;
                    scale = sprite.gameObject.transform.localScale;
                    scale.y = 1f;
                    sprite.gameObject.transform.localScale = scale;
                }
            }
    }
}
