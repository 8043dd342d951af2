using UnityEngine;

/// <summary>
/// Sound helpers. Both play at the effect volume.
/// </summary>
public static class GameTools
{
    /// <summary>
    /// Plays clip on source unless it is already playing it, so it can be called every frame
    /// (walking sounds).
    /// </summary>
    public static void Play(AudioSource source, AudioClip clip)
    {
        if (source == null || clip == null)
            return;
        source.volume = GameRecordUtil.EffectVolumn;
        if (source.isPlaying && source.clip == clip)
            return;
        source.clip = clip;
        source.Play();
    }

    /// <summary>
    /// Plays clip once on source, on top of what it is playing.
    /// </summary>
    public static void PlayEff(AudioSource source, AudioClip clip)
    {
        if (source == null || clip == null)
            return;
        source.volume = GameRecordUtil.EffectVolumn;
        source.PlayOneShot(clip);
    }
}
