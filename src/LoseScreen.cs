/*
 * Drives the lose screen. Show raises an interstitial, reveals the continue block only when a
 * rewarded ad is ready, enables the panel and both element groups, and enables buyout only when
 * collected coins cover the buyout price. Pressing buyout hides the timer and restart groups, has
 * GameManager take the buyout, waits one second and then resumes the game from the last started
 * point. Hide collapses both groups and disables the panel.
 */
using System.Collections;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

public class LoseScreen : MonoBehaviour
{
    [SerializeField] private Button _buyoutButton;
    [SerializeField] private Text _coinsCount;
    [SerializeField] private ElementsForHide _timerAndBuyoutElements;
    [SerializeField] private ElementsForHide _restartElement;
    [SerializeField] private Activatable _loseActivatable;
    [SerializeField] private RectTransform _continueDiv;

    private void Awake()
    {
        _buyoutButton.onClick.AddListener(Buyout);
        // The screen starts inactive, and the click listener stays registered until OnDestroy
        // removes it.
        gameObject.SetActive(false);
    }

    private IEnumerator StartBuyoutAnimation()
    {
        _timerAndBuyoutElements.Hide();
        _restartElement.Hide();

        SingletonMonobeh<GameManager>.Instance.Buyout();
        yield return new WaitForSeconds(1);
        SingletonMonobeh<GameManager>.Instance.ContinueGameFromLastStarted();
    }

    private void Buyout()
    {
        StartCoroutine(StartBuyoutAnimation());
    }

    private void OnDestroy()
    {
        _buyoutButton.onClick.RemoveAllListeners();
    }

    public void Hide()
    {
        _timerAndBuyoutElements.Hide();
        _restartElement.Hide();

        _loseActivatable.Disable();
    }

    public void Show()
    {
        SingletonMonobeh<IronSourceInterstitialManager>.Instance.Show();
        _continueDiv.gameObject.SetActive(SingletonMonobeh<IronSourceRewarded>.Instance.Available());
        _loseActivatable.Enable();
        _timerAndBuyoutElements.Show();
        _restartElement.Show();

        int coins = SingletonMonobeh<GameManager>.Instance.CoinsCollected;
        int buyoutValue = SingletonMonobeh<GameManager>.Instance.BuyoutPrice;
        _buyoutButton.interactable = coins >= buyoutValue;
        // Formats the price with Russian digit grouping and no decimals, so 12500 shows as 12 500.
        _coinsCount.text = buyoutValue.ToString("N0", CultureInfo.GetCultureInfo("ru-RU"));
    }

    private void OnEnable()
    {
    }
}
