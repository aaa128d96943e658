namespace Ninja360
{
    /// <summary>
    /// ボイス名
    /// </summary>
    public enum VoiceID : byte
    {
    }
}
