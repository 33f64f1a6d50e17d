/*
 * Sends a level-start analytics event with the level, converted by IndexToHumanoindView, and the
 * current coin count, after writing a log line.
 */
using UnityEngine;

public class LevelStartEvent : CustomEvent
{
    public void WriteAndSend(int level, int coinsCurrentCount)
    {
        IndexToHumanoindView(ref level);
        Debug.Log($"level {level.ToString()} ended with {coinsCurrentCount.ToString()} coins");
        _eventParams.AddParam(CustomEventParamName.level, level);
        _eventParams.AddParam(CustomEventParamName.coins_now, coinsCurrentCount);
        Send();
    }
}
