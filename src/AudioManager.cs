/*
 * Plays the game's sound effects from one scene-wide instance, gated by a sound flag that is
 * persisted as the presence of a PlayerPrefs key. Clips go out through the object's own source, a
 * shared generic source whose volume each caller sets, a collectible source, and an ambient source
 * that the sound toggle starts and stops. RefreshHitSounds picks one of three fixed note orders,
 * and PlayHit steps through hitSounds one clip per hit, wrapping at the end.
 */
using UnityEngine;

public class AudioManager : MonoBehaviour
{
    public static AudioManager instance;

    /// <summary>
    /// True only while the isSoundOn key exists in PlayerPrefs; the stored value itself is never
    /// read.
    /// </summary>
    bool isSoundOn;
    AudioSource aSource;
    public AudioClip intro;
    public AudioClip start;
    public AudioClip[] hitSoundsLibrary;
    public AudioClip[] hitSounds;
    public AudioClip[] xMas_jinglebell;
    public AudioClip[] xMas_ochristmas;
    public AudioClip[] xMas_silentnight;
    public AudioClip fail;
    public AudioClip uiSelect;
    public AudioSource cllcAudioSource;
    public AudioSource genericAudioSource;
    public AudioClip gemDing;
    public AudioSource ambiAudioSource;
    public AudioClip screenCapture;
    public AudioClip getSomething;

    /// <summary>
    /// Position in hitSounds of the clip the next PlayHit will play.
    /// </summary>
    int step;
    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }

        aSource = GetComponent<AudioSource>();
        step = 0;
    }

    void Start()
    {
        // Only the key's presence counts, so on a first run with no key the sound starts off.
        isSoundOn = PlayerPrefs.HasKey("isSoundOn");
    }

    public void OnSoundToggle(bool soundOn)
    {
        isSoundOn = soundOn;

        // Setting or deleting the key is what carries this choice over to the next Start.
        if (soundOn)
        {
            PlayerPrefs.SetInt("isSoundOn",  1);
            ambiAudioSource.Play();
        }
        else
        {
            PlayerPrefs.DeleteKey("isSoundOn");
            ambiAudioSource.Stop();
        }
    }

    public void PlayIntro()
    {
        if (isSoundOn)
        {
            aSource.PlayOneShot(intro);
        }
    }

    public void PlayRuntime()
    {
        if (isSoundOn)
        {
            // The generic source is shared by clips of different loudness, so every call sets its
            // volume before playing.
            genericAudioSource.volume = 1;
            genericAudioSource.PlayOneShot(start);
        }
    }

    public void RefreshHitSounds(int skinIdx)
    {
        if (isSoundOn)
        {
            // Restarting at zero makes the new sequence begin with its first note rather than at a
            // leftover position.
            step = 0;
            // Random.Range with ints excludes the upper bound, so this yields 0, 1 or 2 and
            // selects one of the three sequences below.
            int randomIdx = Random.Range(0, 3); // 3: 디폴트 곡이랑, GameManager의 skin그룹이랑 같아야함

            switch (randomIdx)
            {
                case 0:
                    // Each case lists indices into one song's clip array in playing order, so
                    // xMas_jinglebell needs at least 15 clips, xMas_ochristmas 10 and
                    // xMas_silentnight 13; the resulting sequences are 20, 13 and 14 clips long.
                    hitSounds = new AudioClip[]{
                        xMas_jinglebell[8], xMas_jinglebell[3], xMas_jinglebell[0],xMas_jinglebell[14],
                        xMas_jinglebell[8], xMas_jinglebell[8], xMas_jinglebell[3],xMas_jinglebell[0],
                        xMas_jinglebell[14], xMas_jinglebell[12], xMas_jinglebell[12],xMas_jinglebell[6],
                        xMas_jinglebell[4] , xMas_jinglebell[9],xMas_jinglebell[10],xMas_jinglebell[13],
                        xMas_jinglebell[11] , xMas_jinglebell[7],xMas_jinglebell[2],xMas_jinglebell[5]
                    };
                    break;
                case 1:
                    hitSounds = new AudioClip[]{
                        xMas_ochristmas[6], xMas_ochristmas[7], xMas_ochristmas[7],xMas_ochristmas[3],
                        xMas_ochristmas[8],  xMas_ochristmas[8],xMas_ochristmas[5] ,xMas_ochristmas[2],
                        xMas_ochristmas[1], xMas_ochristmas[0],xMas_ochristmas[4], xMas_ochristmas[9],
                        xMas_ochristmas[8]
                    };
                    break;
                case 2:
                    hitSounds = new AudioClip[]{
                        xMas_silentnight[10], xMas_silentnight[0], xMas_silentnight[2],xMas_silentnight[11],
                        xMas_silentnight[1], xMas_silentnight[3], xMas_silentnight[8],xMas_silentnight[6],
                        xMas_silentnight[6], xMas_silentnight[7], xMas_silentnight[4],xMas_silentnight[5],
                        xMas_silentnight[9],xMas_silentnight[12]
                    };
                    break;
                default:
                    randomIdx = Random.Range(0, hitSoundsLibrary.Length);
                    hitSounds = new AudioClip[4];
                    for (int i = 0; i < hitSounds.Length; ++i)
                    {
                        hitSounds[i] = hitSoundsLibrary[(int)Mathf.Repeat(randomIdx + i, hitSoundsLibrary.Length)];
                    }
                    break;
            }
        }
    }

    public void PlayHit(bool isCleanHit = false)
    {
        if (isSoundOn)
        {
            aSource.PlayOneShot(hitSounds[step]);
            // Mathf.Repeat wraps the step: in the 13-clip sequence, step 12 becomes 13 and wraps
            // to 0, so the song loops.
            step = (int)Mathf.Repeat(++step, hitSounds.Length);
        }
    }

    public void PlayFail()
    {
        if (isSoundOn)
        {
            aSource.PlayOneShot(fail);
        }
    }

    public void PlayCollectible()
    {
        if (isSoundOn)
        {
            // Plays whatever clip is assigned on the collectible source itself, not a field of
            // this class.
            cllcAudioSource.PlayOneShot(cllcAudioSource.clip);
        }
    }

    public void PlayGetGem()
    {
        if (isSoundOn)
        {
            genericAudioSource.volume = 0.3f;
            genericAudioSource.PlayOneShot(gemDing);
        }
    }

    public void PlayUI()
    {
        if (isSoundOn)
        {
            genericAudioSource.volume = 1;
            genericAudioSource.PlayOneShot(uiSelect);
        }
    } 

    public void PlayScreenCapture()
    {
        if (isSoundOn)
        {
            genericAudioSource.volume = 1.2f;
            genericAudioSource.PlayOneShot(screenCapture);
        }
    }

    public void PlayGetSomething()
    {
        if (isSoundOn)
        {
            aSource.PlayOneShot(getSomething);
        }
    }
}
