/*
 * Reports which out-of-paint action was taken, as its enum name, together with its coin cost.
 */
using UnityEngine;

public class OutOfPaintActionEvent : CustomEvent
{
    public void WriteAndSend(OutOfPaintAction action, int cost)
    {
        _eventParams.AddParam(CustomEventParamName.out_of_paint_action, action.ToString());
        _eventParams.AddParam(CustomEventParamName.coins_cost, cost);
        Send();
    }
}
