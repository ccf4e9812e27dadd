using UnityEngine;

public class GameManager : MonoBehaviour
{
    public Player player;
    // Seconds to collect the level's coins before it is lost.
    public float timeLimit = 60;

    private int level;
    private int coins;
    private int collected;

    private void Start()
    {
        level = PlayerPrefs.GetInt("MonsterDogLast");
        GamePositions positions = GetComponent<GamePositions>();
        // One of the map's seven spawn points, with its heading; the scene that GoLevel loaded
        // tells the map.
        int spawn = Random.Range(0, 7);
        (Vector3 position, float direction) = Application.loadedLevelName switch
        {
            "Level2" => (positions.CavePos(spawn), positions.CaveDir(spawn)),
            "Level3" => (positions.SnowPos(spawn), positions.SnowDir(spawn)),
            _ => (positions.ApocalPos(spawn), positions.ApocalDir(spawn))
        };
        player.transform.position = position;
        player.transform.rotation = Quaternion.Euler(0, direction, 0);

        coins = level + 4;
        positions.EnableCoins(coins);
    }

    private void Update()
    {
        if(Input.GetKeyDown(KeyCode.Escape))
        {
            Application.LoadLevel("1Levels");
        }
        // The clock stops once the level has ended.
        if(!player.enabled) return;
        timeLimit -= Time.deltaTime;
        if(timeLimit <= 0)
        {
            player.GameFinished(false);
        }
    }

    // count a collected coin; all of them win the level
    public void CollectCoin()
    {
        collected++;
        if(collected < coins) return;
        player.GameFinished(true);
        // Winning the highest unlocked level unlocks the next one, up to level 12.
        if(level == PlayerPrefs.GetInt("MonsterDogLock") && level < 12)
        {
            PlayerPrefs.SetInt("MonsterDogLock", level + 1);
        }
    }
}
