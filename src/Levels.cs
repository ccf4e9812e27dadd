/*
 * Drives the level-select screen. On start it reads the saved unlock count, disables and padlocks
 * the buttons of levels beyond it, and opens the page that holds the furthest unlocked level.
 * SetArea switches pages with a click sound. GoLevel records the chosen level and loads one of
 * three shared scenes.
 */
using UnityEngine;
using UnityEngine.UI;

public class Levels : MonoBehaviour 
{
    private int levelLock;
    public RectTransform border;
    private int activeArea;
    public GameObject[] areas;
	public Button[] levelButtons;
    public GameObject[] levelTexts;
    public GameObject[] locks;
    private AudioSource sounder;

    // Use this for initialization
    private void Start () 
	{
        Time.timeScale = 1;
        levelLock = PlayerPrefs.GetInt("MonsterDogLock");
        // With a saved count of 4, levels 1 to 4 show their text and levels 5 to 12 are locked.
        for(int i = 0; i < 12; i ++)
        {
            if(levelLock < i + 1)
            {
                levelButtons[i].interactable = false;
                locks[i].SetActive(true);
            }
            else
            {
                levelTexts[i].SetActive(true);
            }
        }

        if(levelLock > 6) SetAreaLast(1);
        else SetAreaLast(0);

        sounder = GetComponent<AudioSource>();
    }
		
	private void Update () 
	{
        if(Input.GetKeyDown(KeyCode.Escape))
        {
            Application.LoadLevel("0Main");
        }
	}

    // set active area
    public void SetArea(int i)
    {
        if(i == activeArea) return;
        sounder.Play();
        SetAreaLast(i);
    }

    private void SetAreaLast(int i)
    {
        // The frame marks the selected tab: x is -200 for page 0 and 200 for any other page.
        border.anchoredPosition = new Vector2(i == 0 ? -200 : 200, 75);
        // activeArea starts at 0, so the first call from Start hides page 0 before showing the
        // chosen page.
        areas[activeArea].SetActive(false);
        areas[i].SetActive(true);
        activeArea = i;
    }

    // go to a level
    public void GoLevel(int i)
    {
        sounder.Play();
        PlayerPrefs.SetInt("MonsterDogLast", i);
        int index = 1;

        // Scenes cycle in threes: 5 loads Level2, 9 loads Level3, and 7 or any unlisted number
        // loads Level1.
        if(i == 2 || i == 5 || i == 8 || i == 11) index = 2;
        else if(i == 3 || i == 6 || i == 9 || i == 12) index = 3;

        Application.LoadLevel("Level" + index);
    }
}
