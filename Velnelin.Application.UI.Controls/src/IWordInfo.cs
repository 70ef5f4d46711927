namespace Velnelin.Application.UI.Controls
{
    /// <summary>
    /// One entry of a <see cref="WordEdit"/>: its text, its span (end exclusive) and whether a
    /// WordRecognize handler accepted it.
    /// </summary>
    public interface IWordInfo
    {
        string Word { get; }
        int StartPos { get; }
        int EndPos { get; }
        bool Recognized { get; set; }
    }
}
