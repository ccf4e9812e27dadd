/*
 * Holds per-level lookup tables of player spawn positions and headings, plus a helper that
 * switches on randomly chosen coin objects. Each level has a position method and a direction
 * method that take the same index, so a caller pairs CavePos(3) with CaveDir(3) to place and turn
 * the player at one spot. Indices 1 to 6 pick listed spots, and every other value falls to the
 * default entry. EnableCoins consumes its list, so any coin it shows is gone from the list
 * afterwards.
 */
using UnityEngine;
using System.Collections.Generic;

public class GamePositions : MonoBehaviour
{
    /// <summary>
    /// Pool of coins still hidden. EnableCoins removes each coin it shows, so the list shrinks over
    /// the object's life.
    /// </summary>
    public List<GameObject> coins;

    // enable random coins
    public void EnableCoins(int count)
    {
        for(int i = 0; i < count; i++)
        {
            // Unity's integer Random.Range excludes the upper bound, so r indexes the current,
            // already shrunk list.
            int r = Random.Range(0, coins.Count);
            coins[r].SetActive(true);
            // Removing the chosen coin stops later passes and later calls from picking it again.
            // With 5 coins and count 3, three distinct coins appear and 2 remain.
            coins.Remove(coins[r]);
        }
    }

    // position and direction of the player in Apocalypse Now level
    public Vector3 ApocalPos(int i)
    {
        // Index 0, 7 or any other unlisted value returns the default position, which pairs with
        // the default heading in ApocalDir.
        switch(i)
        {
            case 1:
                return new Vector3( 111.11f, 33.48f, 363.36f );
            case 2:
                return new Vector3( 96.09f, 31.58f, 241.83f );
            case 3:
                return new Vector3( 229.8f, 34.91f, 233.29f );
            case 4:
                return new Vector3( 384.83f, 33.61f, 266.93f );
            case 5:
                return new Vector3( 304.76f, 20.53f, 385.06f );
            case 6:
                return new Vector3( 215.19f, 30.46f, 397.36f );
            default:
                return new Vector3( 167.68f, 19.65f, 173.42f );
        }
    }
    public float ApocalDir(int i)
    {
        // Headings use the same indexing as ApocalPos, so both tables must change together when a
        // spot is added or moved.
        switch(i)
        {
            case 1:
                return 125;
            case 2:
                return 20;
            case 3:
                return 87;
            case 4:
                return 313;
            case 5:
                return 208;
            case 6:
                return 188;
            default:
                return 68;
        }
    }

    // position and direction of the player in Cave level
    public Vector3 CavePos(int i)
    {
        switch(i)
        {
            case 1:
                return new Vector3( 125.64f, 5.4f, 168.29f );
            case 2:
                return new Vector3( 61.49f, 4.96f, 104.29f );
            case 3:
                return new Vector3( -9.38f, -4.61f, 0.34f );
            case 4:
                return new Vector3( -90.53f, 1.95f, -0.77f );
            case 5:
                return new Vector3( 161.31f, 2.07f, 2.5f );
            case 6:
                return new Vector3( 139.17f, -2.05f, -75.85f );
            default:
                return new Vector3( 18.99f, 1.55f, -71.44f );
        }
    }
    public float CaveDir(int i)
    {
        switch(i)
        {
            case 1:
                return 180;
            case 2:
                return 122;
            case 3:
                return 205;
            case 4:
                return 95;
            case 5:
                return 147;
            case 6:
                return 329;
            default:
                return 187;
        }
    }

    // position and direction of the player in Snow level
    public Vector3 SnowPos(int i)
    {
        switch(i)
        {
            case 1:
                return new Vector3( 94.54f, 0.08f, 64.08f );
            case 2:
                return new Vector3( 152.57f, 1.3f, 117.41f );
            case 3:
                return new Vector3( 121.82f, 0.08f, 217.34f );
            case 4:
                return new Vector3( 49.53f, 0.57f, 163.02f );
            case 5:
                return new Vector3( 70.93f, 0.24f, 59.92f );
            case 6:
                return new Vector3( 164.64f, 0.41f, 59.64f );
            default:
                return new Vector3( 176.78f, 0.13f, 131.87f );
        }
    }
    public float SnowDir(int i)
    {
        switch(i)
        {
            case 1:
                return 62;
            case 2:
                return 67;
            case 3:
                return 224;
            case 4:
                return 151;
            case 5:
                return 43;
            case 6:
                return 37;
            default:
                return 149;
        }
    }
}
