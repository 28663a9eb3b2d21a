using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows a reward or penalty, its text and its gold amount, for a moment.
/// </summary>
public class PenaltyRewardHandler : MonoBehaviour
{
    [SerializeField]
    private Text popUpText;
    [SerializeField]
    private Text amountText;
    [SerializeField]
    private float timeShown = 2f;

    private float timeLeft;

    /// <summary>
    /// Shows the text with the amount, e.g. "Green Light!" and +50, replacing what was shown.
    /// </summary>
    public void ShowPopUpText(string text, int amount)
    {
        popUpText.text = text;
        amountText.text = amount > 0 ? "+" + amount : amount.ToString();
        popUpText.gameObject.SetActive(true);
        amountText.gameObject.SetActive(true);
        timeLeft = timeShown;
    }

    public void Reset()
    {
        timeLeft = 0f;
        popUpText.gameObject.SetActive(false);
        amountText.gameObject.SetActive(false);
    }

    void Update()
    {
        if (timeLeft > 0f)
        {
            timeLeft -= Time.deltaTime;
            if (timeLeft <= 0f)
            {
                Reset();
            }
        }
    }
}
