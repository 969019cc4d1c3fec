// Stand-in for the audio toolkit's AudioController: there is no sound device here, so it plays nothing.
public static class AudioController
{
    public static void Play(string audioID)
    {
    }
}
