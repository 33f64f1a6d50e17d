/*
 * Records a game-over analytics event: level and step pass through IndexToHumanoindView, then both
 * are sent with the scenario name.
 */
using UnityEngine;

public class GameOverEvent : CustomEvent
{
    public void WriteAndSend(int level, int step, string scenario)
    {
        IndexToHumanoindView(ref level);
        IndexToHumanoindView(ref step);
        _eventParams.AddParam(CustomEventParamName.level, level);
        _eventParams.AddParam(CustomEventParamName.step, step);
        _eventParams.AddParam(CustomEventParamName.scenario, scenario);
        Send();
    }
}
