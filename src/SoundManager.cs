using UnityEngine;

/// <summary>
/// Persistent singleton that plays the interface sounds at LevelFactory.SoundVolume and the
/// failure jingles at LevelFactory.MusicVolume. The first instance survives scene loads; later
/// ones destroy their object.
/// </summary>
public class SoundManager : MonoBehaviour
{
	public static SoundManager current = null;

	public AudioClip ClickSound;
	public AudioClip SwishSound;
	public AudioClip LevelUnlockSound;
	public AudioClip PurchaseSound;
	public AudioClip ScoreSound;
	public AudioClip StarSound;
	public AudioClip SignDropSound;
	public AudioClip BoardDropSound;
	public AudioClip AchivementSound;
	public AudioClip HumanTimeUpSound;
	public AudioClip HumanOutOfMovesSound;
	public AudioClip HumanMissionFailedSound;
	public AudioClip TimeUpMusic;
	public AudioClip OutOfMovesMusic;

	/// <summary>
	/// Loops the score count sound while the level-complete board counts up.
	/// </summary>
	private AudioSource scoreSource;

	void Awake()
	{
		if (current == null) {
			current = this;
			DontDestroyOnLoad(gameObject);
			scoreSource = gameObject.AddComponent<AudioSource>();
			scoreSource.loop = true;
		} else {
			Destroy(gameObject);
		}
	}

	public void PlayClickSound()
	{
		PlaySound(ClickSound);
	}

	public void PlaySwishSound()
	{
		PlaySound(SwishSound);
	}

	public void PlayLevelUnlockSound()
	{
		PlaySound(LevelUnlockSound);
	}

	public void PlayPurchaseSound()
	{
		PlaySound(PurchaseSound);
	}

	public void PlayStarSound()
	{
		PlaySound(StarSound);
	}

	public void PlaySignDropSound()
	{
		PlaySound(SignDropSound);
	}

	public void PlayBoardDropSound()
	{
		PlaySound(BoardDropSound);
	}

	public void PlayAchivementSound()
	{
		PlaySound(AchivementSound);
	}

	public void PlayHumanTimeUpSound()
	{
		PlaySound(HumanTimeUpSound);
	}

	public void PlayHumanOutOfMovesSound()
	{
		PlaySound(HumanOutOfMovesSound);
	}

	public void PlayHumanMissionFailedSound()
	{
		PlaySound(HumanMissionFailedSound);
	}

	public void PlayTimeUpMusic()
	{
		PlayClip(TimeUpMusic, LevelFactory.MusicVolume / 100f);
	}

	public void PlayOutOfMovesMusic()
	{
		PlayClip(OutOfMovesMusic, LevelFactory.MusicVolume / 100f);
	}

	/// <summary>
	/// true starts the looping score sound at the sound volume, false stops it.
	/// </summary>
	public void PlayScoreSound(bool play)
	{
		if (play) {
			scoreSource.clip = ScoreSound;
			scoreSource.volume = LevelFactory.SoundVolume / 100f;
			if (!scoreSource.isPlaying) {
				scoreSource.Play();
			}
		} else {
			scoreSource.Stop();
		}
	}

	private void PlaySound(AudioClip clip)
	{
		PlayClip(clip, LevelFactory.SoundVolume / 100f);
	}

	private void PlayClip(AudioClip clip, float volume)
	{
		if (clip != null) {
			AudioSource.PlayClipAtPoint(clip, transform.position, volume);
		}
	}
}
