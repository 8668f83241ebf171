/// <summary>
/// Maps progress p from 0 to 1 through an easing curve. QuadraticEaseIn gives p squared. Any other
/// value uses a four-piece bounce-out curve ending at 1 for p = 1, since 7.5625·(1/22)² + 0.984375
/// = 1.
/// </summary>
public static class Easings
{
    public enum Functions
    {
        QuadraticEaseIn,
        BounceEaseOut
    }

    public static float Interpolate(float p, Functions function)
    {
        if (function == Functions.QuadraticEaseIn)
            return p * p;

        if (p < 1 / 2.75f)
            return 7.5625f * p * p;
        if (p < 2 / 2.75f)
            return 7.5625f * (p -= 1.5f / 2.75f) * p + 0.75f;
        if (p < 2.5f / 2.75f)
            return 7.5625f * (p -= 2.25f / 2.75f) * p + 0.9375f;
        return 7.5625f * (p -= 2.625f / 2.75f) * p + 0.984375f;
    }
}
