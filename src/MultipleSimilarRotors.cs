/// <summary>
/// WallRotor form of the pool, so Unity can serialize it as a field.
/// </summary>
[System.Serializable]
public class MultipleSimilarRotors : MultipleSimilarObjects<WallRotor>
{
}
