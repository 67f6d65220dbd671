using UnityEngine;

/// <summary>
/// GUI layout in design units scaled to the screen, and the random helpers the planners use.
/// </summary>
public static class Tools
{
    /// <summary>
    /// Design units across the screen's height: every rect is scaled by Screen.height / 320.
    /// </summary>
    private const float DesignScreenHeight = 320f;

    /// <summary>
    /// Design units across the screen's width, the width the menus' font sizes are tuned for.
    /// </summary>
    private const float DesignScreenWidth = 236f;

    public static float ScreenHeightCoefficient
    {
        get { return Screen.height / DesignScreenHeight; }
    }

    private static float ScreenWidthCoefficient
    {
        get { return Screen.width / DesignScreenWidth; }
    }

    public static float ScaleScalar(float value)
    {
        return value * ScreenHeightCoefficient;
    }

    /// <summary>
    /// x is the offset of the rect's centre from the screen's centre; y is from the top.
    /// </summary>
    public static Rect ScaledRect(float x, float y, float width, float height)
    {
        return ScaledRect(x, y, width, height, true, false);
    }

    /// <summary>
    /// centerX / centerY: that coordinate is the offset of the rect's centre from the screen's
    /// centre; otherwise it is the distance of the rect's left / top edge from the screen's.
    /// </summary>
    public static Rect ScaledRect(float x, float y, float width, float height, bool centerX, bool centerY)
    {
        return ScaledRect(x, y, width, height, centerX, centerY, false);
    }

    /// <summary>
    /// scaleXByWidth: x and width follow the screen's width (236 design units across) instead of
    /// its height, so a row of full-width pages keeps one page per screen on any aspect ratio.
    /// </summary>
    public static Rect ScaledRect(float x, float y, float width, float height, bool centerX, bool centerY, bool scaleXByWidth)
    {
        float kx = scaleXByWidth ? ScreenWidthCoefficient : ScreenHeightCoefficient;
        float ky = ScreenHeightCoefficient;
        float w = width * kx;
        float h = height * ky;
        float left = centerX ? Screen.width / 2f + x * kx - w / 2f : x * kx;
        float top = centerY ? Screen.height / 2f + y * ky - h / 2f : y * ky;
        return new Rect(left, top, w, h);
    }

    public static Rect ScaleRect(Rect rect)
    {
        return ScaledRect(rect.x, rect.y, rect.width, rect.height);
    }

    public static Rect ScaleRect(Rect rect, bool centerX, bool centerY)
    {
        return ScaledRect(rect.x, rect.y, rect.width, rect.height, centerX, centerY);
    }

    /// <summary>
    /// point is in screen coordinates (touches: y up); rect is a GUI rect (y down).
    /// </summary>
    public static bool IsInsideRect(Vector2 point, Rect rect)
    {
        float guiY = Screen.height - point.y;
        return point.x >= rect.x && point.x <= rect.x + rect.width
            && guiY >= rect.y && guiY <= rect.y + rect.height;
    }

    /// <summary>
    /// An index drawn with the given weights; all weights zero gives a uniform draw.
    /// </summary>
    public static int IntFromProbabilities(float[] probabilities)
    {
        float sum = 0;
        foreach (float p in probabilities)
        {
            sum += p;
        }

        if (sum <= 0)
        {
            return Random.Range(0, probabilities.Length);
        }

        float r = Random.value * sum;
        for (int i = 0; i != probabilities.Length; i++)
        {
            r -= probabilities[i];
            if (r < 0)
            {
                return i;
            }
        }

        return probabilities.Length - 1;
    }

    public static bool RandomBool
    {
        get { return Random.value < 0.5f; }
    }

    /// <summary>
    /// min plus an exponential sample with mean (expectation - min), cut off at max.
    /// </summary>
    public static float RandomExp(float min, float expectation, float max)
    {
        if (expectation <= min)
        {
            return min;
        }

        float sample = -(expectation - min) * Mathf.Log(1f - Random.value);
        return Mathf.Min(min + sample, max);
    }

    /// <summary>
    /// Sets the clip's speed so that it plays in the given number of seconds.
    /// </summary>
    public static void SetAnimationDuration(Animation animation, string clip, float seconds)
    {
        if (animation == null)
        {
            return;
        }

        AnimationState state = animation[clip];
        if (state == null)
        {
            return;
        }

        state.speed = state.length / seconds;
    }
}
