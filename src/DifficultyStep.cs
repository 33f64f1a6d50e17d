using System;

/// <summary>
/// Upper level bound of a difficulty range.
/// </summary>
[Serializable]
public class DifficultyStep
{
    public int end;
}
