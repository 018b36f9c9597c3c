/*
 * Counts deaths, jumps, UFO kidnappings and teleports, and asks GoogleServiceScript to report an
 * achievement by its id string when a counter reaches its threshold. ReturnValues clears only the
 * jump and teleport counters. The die and kidnapped counters keep growing for the component's
 * lifetime. The opened-character check keeps no state and recounts the list it is given on each
 * call.
 */
using UnityEngine;
using System.Collections;

public class AchivementScript : MonoBehaviour {
    /// <summary>
    /// Value an entry's string must equal for CheckNumberOfOpenCharacter to count that character as
    /// opened.
    /// </summary>
    private const string numberOne = ".----";

    public string destructor;
    public string jumper;
    public string collector;
    public string kidnapped;
    public string teleportator;
    public int maxDie = 2;
    public int maxJumps = 5;
    public int maxOpenedCahracters = 2;
    public int maxTeleport = 3;
    public int maxUFOKidnapped = 2;
    public GoogleServiceScript googleServiceScript;

    private int jumpCounter = 0;
    private int dieCounter = 0;
    private int kidnappedCounter = 0;
    private int teleportCounter = 0;

    public void IncreaseDieCounter()
    {
        dieCounter++;
        // The test is equality, not >=, so the report fires only on the call that reaches maxDie.
        // With maxDie 2, the second death reports and later deaths do not.
        if (dieCounter == maxDie)
        {
            googleServiceScript.RevealAchievement(destructor);
        }
    }

    public void IncreaseJumpCounter()
    {
        jumpCounter++;
        if (jumpCounter == maxJumps)
        {
            googleServiceScript.RevealAchievement(jumper);
        }
    }

    /// <summary>
    /// Only jumps and teleports are reset, so those two achievements need maxJumps or maxTeleport
    /// events between resets.
    /// </summary>
    public void ReturnValues()
    {
        jumpCounter = 0;
        teleportCounter = 0;
    }

    /// <summary>
    /// Casts each value in the list to string and counts matches with numberOne. With
    /// maxOpenedCahracters 2, the report fires on the second match and the loop stops. Each later
    /// call with enough matches reports again.
    /// </summary>
    public void CheckNumberOfOpenCharacter(SortedList _characters)
    {
        int counter = 0;
        for(int i = 0; i < _characters.Count; i++)
        {
            string characterState = (string)_characters.GetByIndex(i);
            if (characterState == numberOne)
            {
                counter++;
                if (counter >= maxOpenedCahracters) {
                    googleServiceScript.RevealAchievement(collector);
                    break;
                }
            }
        }
    }

    public void IncreaseKidnappedCounter()
    {
        kidnappedCounter++;
        if (kidnappedCounter == maxUFOKidnapped)
        {
            googleServiceScript.RevealAchievement(kidnapped);
        }
    }

    public void IncreaseTeleportCounter()
    {
        teleportCounter++;
        if (teleportCounter == maxTeleport)
        {
            googleServiceScript.RevealAchievement(teleportator);
        }
    }
}
