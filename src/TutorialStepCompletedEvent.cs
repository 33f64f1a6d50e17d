/*
 * Sends a tutorial step event with the step passed through IndexToHumanoindView.
 */
using UnityEngine;

public class TutorialStepCompletedEvent : CustomEvent
{
    public void WriteAndSend(int step)
    {
        IndexToHumanoindView(ref step);
        _eventParams.AddParam(CustomEventParamName.step, step);
        Send();
    }
}
