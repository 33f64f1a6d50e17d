/*
 * Sends the tutorial bonus event with the shot number, passed through IndexToHumanoindView, and
 * the coins earned.
 */
using UnityEngine;

public class TutorialBonusEvent : CustomEvent
{
    public void WriteAndSend(int shootNumber, int coinsResult)
    {
        IndexToHumanoindView(ref shootNumber);
        _eventParams.AddParam(CustomEventParamName.shoot_number, shootNumber);
        _eventParams.AddParam(CustomEventParamName.coins_get, coinsResult);
        Send();
    }
}
