/*
 * Static entry point for analytics: each public method forwards its arguments to one event object
 * of the matching type. The event objects live in static fields that are created when the class is
 * first used, so every send of a given kind reuses the same instance. None of the methods returns
 * a result.
 */
using System;
using UnityEngine;
using DevToDev;
using System.Globalization;

public class AnalyticsBroker
{
    private static TutorialStartEvent _tutorialStartEvent = new TutorialStartEvent();
    private static TutorialStepCompletedEvent _tutorialStepCompletedEvent = new TutorialStepCompletedEvent();
    private static TutorialBonusEvent _tutorialBonusEvent = new TutorialBonusEvent();
    private static TutorialEndEvent _tutorialEndEvent = new TutorialEndEvent();

    private static MiniLevelStartEvent _miniLevelStartEvent = new MiniLevelStartEvent();
    private static MiniLevelEndEvent _miniLevelEndEvent = new MiniLevelEndEvent();

    private static OutOfPaintActionEvent _outOfPaintActionEvent = new OutOfPaintActionEvent();

    private static OpenGameEvent _openGameEvent = new OpenGameEvent();
    private static LevelEndEvent _levelEndEvent = new LevelEndEvent();
    private static LevelStartEvent _levelStartEvent = new LevelStartEvent();
    private static GameOverEvent _gameOverEvent = new GameOverEvent();

    public static void OpenGame()
    {
        _openGameEvent.WriteAndSend();
    }

    public static void LevelEnd(int level, int coinsCurrentCount)
    {
        _levelEndEvent.WriteAndSend(level, coinsCurrentCount);
    }

    public static void LevelStart(int level, int coinsCurrentCount)
    {
        _levelStartEvent.WriteAndSend(level,coinsCurrentCount);
    }

    public static void GameOver(int level, int step, string scenario)
    {
        _gameOverEvent.WriteAndSend(level,step,scenario);
    }

    public static void MiniLevelEnd(int level,int step, string scenario)
    {
        _miniLevelEndEvent.WriteAndSend(level, step, scenario);
    }

    public static void MiniLevelStart(int level, int step, string scenario)
    {
        _miniLevelStartEvent.WriteAndSend(level,step,scenario);
    }

    /// <summary>
    /// cost defaults to 0 for actions sent without a price.
    /// </summary>
    public static void OutOfPaintAction(OutOfPaintAction action, int cost = 0)
    {
        _outOfPaintActionEvent.WriteAndSend(action, cost);
    }

    public static void TutorialStart()
    {
        _tutorialStartEvent.WriteAndSend();
    }

    public static void TutorialStepCompleted(int stepCounter)
    {
        _tutorialStepCompletedEvent.WriteAndSend(stepCounter);
    }

    public static void TutorialEnd()
    {
        _tutorialEndEvent.WriteAndSend();
    }

    public static void TutorialBonus(int shootNumber, int coinsResult)
    {
        _tutorialBonusEvent.WriteAndSend(shootNumber,coinsResult);
    }

    private static string GetCurrentTimeInFormat()
    {
        DateTime now = DateTime.UtcNow;
        // The invariant culture keeps separators and digits fixed whatever the device locale; the
        // result is day, month, two-digit year, hour, minute and second in UTC, joined by colons.
        return now.ToString("dd:MM:yy:HH:mm:ss", CultureInfo.InvariantCulture);
    }
}
