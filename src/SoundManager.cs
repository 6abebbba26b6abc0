/*
 * Maps BGM and SE values to audio clips set in the inspector and plays them on one AudioSource.
 * PlayBGM assigns the looked-up clip as the source's clip and plays it. PlaySE uses PlayOneShot on
 * the same source, so effects overlap the music without replacing its clip. Lookups scan the
 * arrays in order and return the first match, so a later duplicate entry is never reached. A
 * missing entry yields null and a logged message.
 */
using UnityEngine;

/// <summary>
/// BGM
/// </summary>
[System.Serializable]
public class BGMSet
{
    public BGM bgm;
    public AudioClip clip;
}

/// <summary>
/// SE
/// </summary>
[System.Serializable]
public class SESet
{
    public SE se;
    public AudioClip clip;
}


[RequireComponent(typeof(AudioSource))]
public class SoundManager : BaseManager<SoundManager>
{
    [SerializeField]
    private BGMSet[] bgmset;
    [SerializeField]
    private SESet[] seset;

    private BGM bgm;
    private bool isPlaying;
    private AudioSource audioSource;


    private void Start()
    {
    	
        // PlayBGM, StopBGM and PlaySE all use this source, so they need Start to have run first.
        audioSource = GetComponent<AudioSource>();
        isPlaying = false;
    }



    /// <summary>
    /// BGMを再生
    /// </summary>
    /// <param name="bgm"></param>
    public void PlayBGM(BGM bgm)
    {
        this.bgm = bgm;
        AudioClip clip = getClip(bgm);
        if (clip != null)
        {
           
            // The clip is reassigned only when it differs; Play then restarts playback from the
            // beginning in either case.
            if (!clip.Equals(audioSource.clip))
            {
                audioSource.clip = clip;
            }
            audioSource.Play();
        }else
        {
            Debug.Log("BGM:" + bgm.ToString() + " is not setting AudioClip.");
        }

    }

    AudioClip getClip(BGM bgm)
    {
        foreach (var b in bgmset)
        {
            if (b.bgm == bgm)
            {
                return b.clip;
            }
        }
        return null;
    }

    AudioClip getClip(SE se)
    {
        foreach (var s in seset)
        {
            if (s.se == se)
            {
                return s.clip;
            }
        }
        return null;
    }

    public void StopBGM()
    {
        audioSource.Stop();
        isPlaying = false;
    }

    public void PlaySE(SE se)
    {
        AudioClip clip = getClip(se);
        if(clip != null) {
            audioSource.PlayOneShot(clip);
        }else
        {
            Debug.Log("SE:" + se.ToString() + " is not setting AudioClip.");
        }
        
    }
}
