/*
 * When this AI dies, subtracts moneyPenalty coins through MoneyController and, if the trimmed
 * penaltyMessage is not empty, shows it with the amount for three seconds.
 */
using Invector;
using UnityEngine;

public class PenaltyKill : MonoBehaviour
{
    private v_AIMotor aiController;

    [Range(0, 100)]
    public int moneyPenalty;

    public string penaltyMessage = string.Empty;

    void Awake()
    {
        penaltyMessage = penaltyMessage.Trim();

        aiController = GetComponent<v_AIMotor>();

        if (aiController)
        {
            aiController.onDead.AddListener(Penalty);
        }
    }

    private void Penalty(GameObject obj)
    {
        // The listener removes itself, so a character charges the penalty only once.
        aiController.onDead.RemoveListener(Penalty);

        // A zero penalty skips both the charge and the message.
        if (MoneyController.Instance && moneyPenalty > 0)
        {
            MoneyController.Instance.AddMoney(-moneyPenalty);

            if (GameIntreface.Instance && penaltyMessage.Length > 0)
            {
                // Example: the message "Oops" with a penalty of 5 shows "Oops -5 coins".
                GameIntreface.Instance.SetEventText(penaltyMessage + " -" + moneyPenalty + " coins", 3);
            }
        }
    }
}
