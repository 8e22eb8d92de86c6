using System;

/// <summary>
/// The studio video played at boot.
/// </summary>
public interface IMibenexAnimation_CS
{
    bool IsVideoPlayed { get; }

    void PlayVideo(Action videoReady);
}
