/*
 * Runs the title screen. It seeds saved progress on first launch, shows ads once more than one
 * level is unlocked, and handles the level-select, quit, store and mute buttons.
 */
using UnityEngine;

public class Main : MonoBehaviour 
{
    private AudioSource sounder;
    public GameObject soundX;

	// Use this for initialization
	private void Start () 
	{
		// Without this seed, the level screen would read an unlock count of 0 and lock every
		// level.
		if(!PlayerPrefs.HasKey("MonsterDogLock"))
        {
            PlayerPrefs.SetInt("MonsterDogLock", 1);
            PlayerPrefs.SetInt("MonsterDogLast", 0);
        }
        sounder = GetComponent<AudioSource>();
        SetSoundIcon();
        int level = PlayerPrefs.GetInt("MonsterDogLock");
        if(level > 1){
            GameObject.Find("Ads").GetComponent<Ads>().Show();
        }
	}

    public void GoLevels()
    {
        sounder.Play();
        Application.LoadLevel("1Levels");
    }
    // exit the game
    public void ExitGame()
    {
        Application.Quit();
    }
    // open more games
    public void MoreGames()
    {
        Application.OpenURL("market://search?q=pub:ixrono");
    }
    // +/- mute the sound
    public void ChangeSound()
    {
        // Any nonzero volume mutes. Only a volume of exactly 0 is restored to full.
        AudioListener.volume = AudioListener.volume == 0 ? 1 : 0;
        SetSoundIcon();
    }
    private void SetSoundIcon()
    {
        soundX.SetActive(AudioListener.volume == 0);
    }
}
