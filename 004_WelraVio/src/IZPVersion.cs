namespace WelraVio
{
    /// <summary>
    /// InkzonePerfect versions as Config.Version holds them (7 or 8).
    /// </summary>
    static class IZPVersion
    {
        public const int InkzonePerfect8 = 8;
    }
}
