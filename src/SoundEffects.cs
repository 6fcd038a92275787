/*
 * Plays one-shot sound effects through a single AudioSource on this object. Start loads each clip
 * from Resources/SoundEffects into static fields, so the static Play methods work from anywhere
 * only after an instance has started. Each Play method stays silent while
 * OptionsScript.SoundEffectsOn is false.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class SoundEffects : MonoBehaviour
{
	private static AudioClip newTreasure;
	private static AudioClip getItem;
	private static AudioClip levelUp;
	private static AudioClip notification;
	private static AudioClip openThing;
    private static AudioClip buzz;
    private static AudioClip chime;
    private static AudioClip saw;
    private static AudioClip jingle;

    /// <summary>
    /// Static, so if several instances start, the last one's AudioSource is the one used.
    /// </summary>
    private static AudioSource audio;

	void Start()
	{
		audio = gameObject.transform.GetComponent<AudioSource>();
		openThing = Resources.Load<AudioClip>("SoundEffects/Click");
		levelUp = Resources.Load<AudioClip>("SoundEffects/LevelUp");
		notification = Resources.Load<AudioClip>("SoundEffects/Notification");
		getItem = Resources.Load<AudioClip>("SoundEffects/GetItem");
		newTreasure = Resources.Load<AudioClip>("SoundEffects/NewTreasure");
        buzz = Resources.Load<AudioClip>("SoundEffects/Buzz");
        chime = Resources.Load<AudioClip>("SoundEffects/Chime");
        saw = Resources.Load<AudioClip>("SoundEffects/Saw");
        jingle = Resources.Load<AudioClip>("SoundEffects/Jingle");
    }

	// Update is called once per frame
	void Update()
	{
	}

    /// <summary>
    /// PlayOneShot lets effects overlap instead of replacing whatever the source is already
    /// playing.
    /// </summary>
    public static void PlaySaw()
    {
        if (OptionsScript.SoundEffectsOn)
        {
            audio.PlayOneShot(saw);
        }
    }

    public static void PlayJingle()
    {
        if (OptionsScript.SoundEffectsOn)
        {
            audio.PlayOneShot(jingle);
        }
    }

    public static void PlayBuzz()
    {
        if (OptionsScript.SoundEffectsOn)
        {
            audio.PlayOneShot(buzz);
        }
    }

    public static void PlayChime()
    {
        if (OptionsScript.SoundEffectsOn)
        {
            audio.PlayOneShot(chime);
        }
    }

    public static void PlayNewTreasure()
    {
        if (OptionsScript.SoundEffectsOn)
        {
            audio.PlayOneShot(newTreasure);
        }
    }

    public static void PlayGetItem()
    {
        if (OptionsScript.SoundEffectsOn)
        {
            audio.PlayOneShot(getItem);
        }
    }

    public static void PlayLevelUp()
    {
        if (OptionsScript.SoundEffectsOn)
        {
            audio.PlayOneShot(levelUp);
        }
    }

    public static void PlayNotification()
    {
        if (OptionsScript.SoundEffectsOn)
        {
            audio.PlayOneShot(notification);
        }
    }

    public static void PlayOpenThing()
    {
        if (OptionsScript.SoundEffectsOn)
        {
            audio.PlayOneShot(openThing);
        }
    }
}
