using System;
using System.Runtime.CompilerServices;
using UnityEngine;

/// <summary>
/// Maps a glow intensity to one of five alpha and scale steps on a tk2dSprite; above the last
/// threshold it uses full alpha and scale 1.
/// </summary>
[Serializable]
public class glowParticle : MonoBehaviour
{
    public tk2dSprite sprite;

    private float currIntensity;

    /// <summary>
    /// The thresholds must ascend, because the first one the intensity does not exceed is picked;
    /// all three arrays need at least five entries.
    /// </summary>
    public float[] intensities = { 0.5f, 1, 2, 4, 8 };

    public float[] alphas = { 0.1f, 0.2f, 0.3f, 0.4f, 0.5f };

    public float[] scales = { 0.5f, 0.75f, 1f, 1.25f, 1.5f };

    /// <summary>
    /// Only RGB are copied, so the alpha chosen from the intensity survives a color change.
    /// </summary>
    public virtual void SetGlowColor(Color c)
    {
        if ((bool)sprite)
        {
            var num = c.r;
            var color = sprite.color;
            float num2;
            color.r = num2 = num;
            sprite.color = color;
            var num3 = c.g;
            var color2 = sprite.color;
            float num4;
            color2.g = num4 = num3;
            sprite.color = color2;
            var num5 = c.b;
            var color3 = sprite.color;
            float num6;
            color3.b = num6 = num5;
            sprite.color = color3;
        }
    }

    public virtual void SetAlphaByIntensity(float intensity)
    {
        if ((bool)sprite)
            if (currIntensity != intensity)
            {
                currIntensity = intensity;
                // Example: intensity 3 exceeds 0.5, 1 and 2 but not 4, so it takes alpha 0.4 and
                // scale 1.25.
                if (!(intensity > intensities[0]))
                {
                    var num = alphas[0];
                    var color = sprite.color;
                    float num2;
                    color.a = num2 = num;
                    sprite.color = color;
                    var num3 = scales[0];
                    var vector = sprite.gameObject.transform.localScale;
                    float num4;
                    vector.x = num4 = num3;
                    sprite.gameObject.transform.localScale = vector;
                    var num5 = scales[0];
                    var vector2 = sprite.gameObject.transform.localScale;
                    float num6;
                    vector2.y = num6 = num5;
                    sprite.gameObject.transform.localScale = vector2;
                }
                else if (!(intensity > intensities[1]))
                {
                    var num7 = alphas[1];
                    var color2 = sprite.color;
                    float num8;
                    color2.a = num8 = num7;
                    sprite.color = color2;
                    var num9 = scales[1];
                    var vector3 = sprite.gameObject.transform.localScale;
                    float num10;
                    vector3.x = num10 = num9;
                    sprite.gameObject.transform.localScale = vector3;
                    var num11 = scales[1];
                    var vector4 = sprite.gameObject.transform.localScale;
                    float num12;
                    vector4.y = num12 = num11;
                    sprite.gameObject.transform.localScale = vector4;
                }
                else if (!(intensity > intensities[2]))
                {
                    var num13 = alphas[2];
                    var color3 = sprite.color;
                    float num14;
                    color3.a = num14 = num13;
                    sprite.color = color3;
                    var num15 = scales[2];
                    var vector5 = sprite.gameObject.transform.localScale;
                    float num16;
                    vector5.x = num16 = num15;
                    sprite.gameObject.transform.localScale = vector5;
                    var num17 = scales[2];
                    var vector6 = sprite.gameObject.transform.localScale;
                    float num18;
                    vector6.y = num18 = num17;
                    sprite.gameObject.transform.localScale = vector6;
                }
                else if (!(intensity > intensities[3]))
                {
                    var num19 = alphas[3];
                    var color4 = sprite.color;
                    float num20;
                    color4.a = num20 = num19;
                    sprite.color = color4;
                    var num21 = scales[3];
                    var vector7 = sprite.gameObject.transform.localScale;
                    float num22;
                    vector7.x = num22 = num21;
                    sprite.gameObject.transform.localScale = vector7;
                    var num23 = scales[3];
                    var vector8 = sprite.gameObject.transform.localScale;
                    float num24;
                    vector8.y = num24 = num23;
                    sprite.gameObject.transform.localScale = vector8;
                }
                else if (!(intensity > intensities[4]))
                {
                    var num25 = alphas[4];
                    var color5 = sprite.color;
                    float num26;
                    color5.a = num26 = num25;
                    sprite.color = color5;
                    var num27 = scales[4];
                    var vector9 = sprite.gameObject.transform.localScale;
                    float num28;
                    vector9.x = num28 = num27;
                    sprite.gameObject.transform.localScale = vector9;
                    var num29 = scales[4];
                    var vector10 = sprite.gameObject.transform.localScale;
                    float num30;
                    vector10.y = num30 = num29;
                    sprite.gameObject.transform.localScale = vector10;
                }
                else
                {
                    const float num31 = 1f;
                    var color6 = sprite.color;
                    float num32;
                    color6.a = num32 = num31;
                    sprite.color = color6;
                    const float num33 = 1f;
                    var vector11 = sprite.gameObject.transform.localScale;
                    float num34;
                    vector11.x = num34 = num33;
                    sprite.gameObject.transform.localScale = vector11;
                    const float num35 = 1f;
                    var vector12 = sprite.gameObject.transform.localScale;
                    float num36;
                    vector12.y = num36 = num35;
                    sprite.gameObject.transform.localScale = vector12;
                }
            }
    }
}
