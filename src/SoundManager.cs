/*
 * Plays one-shot sound effects through one shared AudioSource. Each public method maps a game
 * event to its clip, and jumps and hits pick a random clip from their arrays. PlayOneShot lets
 * overlapping sounds mix instead of cutting each other off. Start reads the current character from
 * a CharactersScript, which must be on the same object.
 */
using System;
using UnityEngine;

public class SoundManager : MonoBehaviour
{

    public AudioSource clipAudioSource;
    public AudioClip boing;

    /*--------------- DEFAULT GAME JUMPS -------------------*/
    public AudioClip[] defaultJumps;
    /*-------------- WHILE JUMP ON CARS OR FLY HIT BY CAR -------------*/
    public AudioClip[] defaultHits;

    public AudioClip shootSound;
    public AudioClip missileHit;
    public AudioClip fireMissile;
    public AudioClip levelUp;
    public AudioClip resultShow;
    public AudioClip bossDead;
    public AudioClip missileAssist;
    public AudioClip callMissileAssist;
    public AudioClip gameOver;
    public AudioClip eggBreak;
    public AudioClip getGacha;
    public AudioClip getCoin;
    public AudioClip ufo;

    private string currentCharacterTag;

    void Start()
    {
        currentCharacterTag = GetComponent<CharactersScript>().CurrentCharacter;
    }

    public void PlayJumpSound()
    {
        // The int Random.Range excludes the upper bound, so any index from 0 to Length-1 can be
        // picked, and an empty array throws. The clip plays at 0.6 volume scale.
        clipAudioSource.PlayOneShot(defaultJumps[UnityEngine.Random.Range(0, defaultJumps.Length)], 0.6f); 
    }

    public void PlayHitSound()
    {
        // Picks a random hit clip at full volume, with the same index rules as jumps.
        clipAudioSource.PlayOneShot(defaultHits[UnityEngine.Random.Range(0, defaultHits.Length)]);
    }

    public void PlayMissileHitSound()
    {
        clipAudioSource.PlayOneShot(missileHit);
    }

    /// <summary>
    /// Bullet hits reuse the missileHit clip.
    /// </summary>
    public void PlayBulletHitSound()
    {
        clipAudioSource.PlayOneShot(missileHit);
    }

    /// <summary>
    /// The 0.6 volume scale makes this quieter than the full-volume effects.
    /// </summary>
    public void PlayFireMissileSound()
    {
        clipAudioSource.PlayOneShot(fireMissile, 0.6f);
    }

    public void PlayLevelUpSound()
    {
        clipAudioSource.PlayOneShot(levelUp);
    }

    public void PlayResultShowSound()
    {
        clipAudioSource.PlayOneShot(resultShow);
    }

    public void PlayBossDeadSound()
    {
        // Played at 0.7 volume scale.
        clipAudioSource.PlayOneShot(bossDead, 0.7f);
    }

    public void PlayCallMissileAssistSound()
    {
        clipAudioSource.PlayOneShot(callMissileAssist);
    }
    public void PlayGameOverSound()
    {
        clipAudioSource.PlayOneShot(gameOver);
    }

    public void PlayEggBreakSound()
    {
        clipAudioSource.PlayOneShot(eggBreak);
    }

    public void PlayGetGachaSound()
    {
        clipAudioSource.PlayOneShot(getGacha);
    }

    public void PlayMissileAssistSound()
    {
        clipAudioSource.PlayOneShot(missileAssist);
    }

    public void PlayGetCoinSound()
    {
        clipAudioSource.PlayOneShot(getCoin);
    }
    public void PlayUfoSound()
    {
        clipAudioSource.PlayOneShot(ufo);
    }

    public void PlayBoingSound()
    {
        clipAudioSource.PlayOneShot(boing);
    }

}
