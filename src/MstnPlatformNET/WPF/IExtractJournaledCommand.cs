namespace Bentley.MstnPlatformNET.WPF
{
    /// <summary>
    /// A command that is, or wraps, a JournaledCommand, so that playback can reach the command that it journals.
    /// </summary>
    public interface IExtractJournaledCommand
    {
        JournaledCommand ExtractJournaledCommand();
    }
}
