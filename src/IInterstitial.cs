/// <summary>
/// One interstitial ad network that InterstitialSwitcher can show.
/// </summary>
public interface IInterstitial
{
    void Show();
}
