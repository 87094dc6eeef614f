using Com.Pax.Dal.Entity;


namespace MelveDex.Engine.Plugin.SytaRen.Droid.PAX
{
    /// <summary>
    /// Utility Definitions
    /// </summary>
    enum TextAlign
    {
        LEFT = 0,
        RIGHT = 1,
        CENTER = 2
    }

    /// <summary>
    /// Font Size Definitions
    /// </summary>
    enum FontSize
    {
        SMALL = 13,
        MEDIUM = 15,
        LARGE = 26,
        BIG = 36
    }
}
