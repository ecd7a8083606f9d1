/// <summary>
/// Two read-write switches: music on and sound on.
/// </summary>
public interface ILocalSettings
{
    bool MusicOn { get; set; }

    bool SoundOn { get; set; }
}
