// Stand-in for the AudioController asset: no sound device, so it keeps what plays, with its
// volume, for a caller to read.
using System.Collections.Generic;
using System.Linq;

public class AudioObject
{
    public string audioID;
    public float volume, delay, startTime, fadeInTime;

    public void FadeIn(float fadeInTime) { this.fadeInTime = fadeInTime; }
}

public static class AudioController
{
    public static readonly List<AudioObject> playing = new List<AudioObject>();
    static readonly Dictionary<string, float> categoryVolumes = new Dictionary<string, float>();

    public static AudioObject Play(string audioID, float volume = 1, float delay = 0, float startTime = 0)
    {
        var audio = new AudioObject { audioID = audioID, volume = volume, delay = delay, startTime = startTime };
        playing.Add(audio);
        return audio;
    }

    public static bool IsPlaying(string audioID) { return playing.Any(a => a.audioID == audioID); }

    /// <summary>
    /// Here the fadeOut argument is ignored and the entries are removed at once, whereas
    /// AudioController fades the sound out over that time.
    /// </summary>
    public static void Stop(string audioID, float fadeOut) { playing.RemoveAll(a => a.audioID == audioID); }

    public static void SetCategoryVolume(string category, float volume) { categoryVolumes[category] = volume; }

    public static float GetCategoryVolume(string category)
    {
        float volume;
        return categoryVolumes.TryGetValue(category, out volume) ? volume : 1;
    }
}
