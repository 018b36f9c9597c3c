/*
 * Picks a random level-part prefab from the slice of levelParts belonging to the current theme.
 */
using UnityEngine;

public class LevelPartsScript : MonoBehaviour
{
    public GameObject[] levelParts;
    public MainScript mainScript;

    public GameObject GetLevelPart()
    {
        switch (mainScript.currentTheme)
        {
            case GameTheme.Zombie:
                // Upper bounds are exclusive: Zombie uses 0 to 3, Infinite 4 to 8, Farm 9 to 11
                // and Sea 12 to 14, so at least 15 entries are needed; other themes fall back to
                // Infinite's slice.
                return levelParts[UnityEngine.Random.Range(0, 4)];
            case GameTheme.Infinite:
                return levelParts[UnityEngine.Random.Range(4, 9)];
            case GameTheme.Farm:
                return levelParts[UnityEngine.Random.Range(9, 12)];
            case GameTheme.Sea:
                return levelParts[UnityEngine.Random.Range(12, 15)];
            default:
                return levelParts[UnityEngine.Random.Range(4, 9)];
        }
    }
}
