public static class VolumeConversion
{
    /// <summary>
    /// 20·log10 of the linear volume; silence (-80 dB) at 0 or below.
    /// </summary>
    public static float LinearToDecibel(float linear)
    {
        return linear <= 0f ? -80f : 20f * (float)System.Math.Log10(linear);
    }
}
