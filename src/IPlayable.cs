/// <summary>
/// An object that starts moving on Play and returns to its placement on Reset.
/// </summary>
public interface IPlayable
{
    void Play();
    void Reset();
}
