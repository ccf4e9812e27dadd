/*
 * Drives the game through Host one input line at a time and checks what the lines left behind: the
 * loaded scene, saved PlayerPrefs and the state the engine keeps, such as played clips, triggers,
 * positions and flags. xUnit builds a new instance for every test, so the constructor restarts the
 * host each time, and the helpers run lines, fetch a component from an active object by name, and
 * enter a level through the picker.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine's state is static, so the tests run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts the host afresh and plays line by line, as a user would.
public class GameTests
{
    public GameTests()
    {
        Host.Begin();
    }

    private static void Run(params string[] lines) => Array.ForEach(lines, line => Host.Run(line));

    /// <summary>
    /// GameObject.Find skips inactive objects, so this works only on active ones; a missing object
    /// throws NullReferenceException.
    /// </summary>
    private static T Get<T>(string name) where T : Component => GameObject.Find(name).GetComponent<T>();

    private static Animator Animator() => Get<Animator>("Player");

    /// <summary>
    /// Progress defaults to 12, so any level can be picked; the two lines open the picker and click
    /// that level's button.
    /// </summary>
    private static void Play(int level, int progress = 12)
    {
        PlayerPrefs.SetInt("MonsterDogLock", progress);
        Run("GoLevels", "GoLevel " + level);
    }

    [Fact]
    public void FirstRunUnlocksOnlyLevelOne()
    {
        Assert.Equal(1, PlayerPrefs.GetInt("MonsterDogLock"));
        Assert.Equal(0, PlayerPrefs.GetInt("MonsterDogLast"));
    }

    [Fact]
    public void SoundMutesAndUnmutesWithItsIconAlsoAtStart()
    {
        // The game is muted in the menu, and SoundX must show again once the menu has been left
        // and rebuilt.
        Run("ChangeSound", "GoLevels", "key Escape");
        Assert.NotNull(GameObject.Find("SoundX"));
        Run("ChangeSound");
        Assert.Equal(1, AudioListener.volume);
        Assert.Null(GameObject.Find("SoundX"));
    }

    [Fact]
    public void MenuShowsAnAdAtStartOncePastLevelOne()
    {
        PlayerPrefs.SetInt("MonsterDogLock", 2);
        Run("GoLevels", "key Escape");
        Assert.Equal(1, Ads.shown);
    }

    [Fact]
    public void PlayClicksAndOpensThePicker()
    {
        Run("GoLevels");
        Assert.Equal("1Levels", Host.scene);
        Assert.Equal("click", AudioSource.played.Single().name);
    }

    [Fact]
    public void ExitQuits()
    {
        Run("ExitGame");
        Assert.True(Application.quitRequested);
    }

    [Fact]
    public void MoreGamesOpensTheStoreSearch()
    {
        Run("MoreGames");
        Assert.Equal("market://search?q=pub:ixrono", Application.openedURL);
    }

    [Fact]
    public void PickerShowsLevelsOpenUpToProgressAtNormalSpeed()
    {
        Time.timeScale = 0;
        PlayerPrefs.SetInt("MonsterDogLock", 3);
        Run("GoLevels");
        Assert.Equal(1, Time.timeScale);
        for (int i = 1; i <= 12; i++)
        {
            Assert.Equal(i <= 3, Get<Button>("GoLevel " + i).interactable);
            // With progress 3, levels 1 to 3 are clickable and Lock 4 to Lock 12 are active.
            Assert.Equal(i > 3, GameObject.Find("Lock " + i) != null);
        }
    }

    [Fact]
    public void PastLevelSixPickerOpensOnAreaOneAndSetAreaSwitchesWithAClick()
    {
        PlayerPrefs.SetInt("MonsterDogLock", 7);
        Run("GoLevels", "SetArea 1");
        // Sounds are cleared for each line, so this checks SetArea 1 alone: asking for the area
        // already shown plays no click.
        Assert.Empty(AudioSource.played);
        Assert.Null(GameObject.Find("Area 0"));
        Run("SetArea 0");
        Assert.Single(AudioSource.played);
        Assert.Equal(-200, Get<RectTransform>("Border").anchoredPosition.x);
    }

    [Fact]
    public void GoLevelClicksSavesTheLevelAndLoadsItsMap()
    {
        Play(8);
        Assert.Equal(8, PlayerPrefs.GetInt("MonsterDogLast"));
        Assert.Equal("Level2", Host.scene);
        Assert.Single(AudioSource.played);
    }

    [Fact]
    public void EscapeInThePickerGoesBackToTheMenu()
    {
        Run("GoLevels", "key Escape");
        Assert.Equal("0Main", Host.scene);
    }

    [Theory]
    [InlineData(4, "Apocal")]
    [InlineData(5, "Cave")]
    [InlineData(12, "Snow")]
    public void PlayerSpawnsAtOneOfItsMapsSevenPointsTurnedToItsHeading(int level, string map)
    {
        Play(level);
        GamePositions positions = Get<GamePositions>("Manager");
        // Calls a method named by the map prefix, so "Cave" with "Pos" calls CavePos(i).
        object Call(string method, int i) => typeof(GamePositions).GetMethod(map + method).Invoke(positions, new object[] { i });
        Transform player = GameObject.Find("Player").transform;
        // Single requires exactly one of the seven points to equal the position exactly.
        int spawn = Enumerable.Range(0, 7).Single(i => player.position.Equals(Call("Pos", i)));
        Assert.Equal(Quaternion.Euler(0, (float)Call("Dir", spawn), 0), player.rotation);
    }

    [Fact]
    public void LevelShowsItsNumberPlusFourDifferentCoins()
    {
        Play(5);
        // Level 5 gives 5 + 4 = 9 enabled coins.
        Assert.Equal(9, GameObject.sceneObjects.Count(o => o.activeSelf && o.tag == "Collect"));
    }

    [Fact]
    public void InputMovesRelativeToTheCameraDiagonalAtFullSpeedSprintAddsHalfOffTheGroundFalls()
    {
        Play(1);
        Transform player = GameObject.Find("Player").transform;
        // At axis 1 the yaw turns 2 degrees a frame, so 45 frames give 90 and the camera's forward
        // becomes +x, which Vertical then follows.
        Run("axis Mouse X 1", "frames 45", "axis Mouse X 0", "axis Vertical 1", "frames 1");
        Assert.NotEqual(1, player.forward.x, 3);
        // 300 frames let the player turn to face +x before a single frame is measured, a step of 6
        // × 0.02 = 0.12 along x.
        Run("frames 300");
        Vector3 start = player.position;
        Run("frames 1");
        Assert.Equal(1, player.forward.x, 3);
        Assert.Equal(start.x + Get<Player>("Player").moveSpeed * Time.deltaTime, player.position.x, 3);
        Run("axis Horizontal 1", "frames 1");
        Assert.Equal(1, Animator().floats["Speed"]);
        Run("sprint on", "frames 1");
        Assert.Equal(1.5f, Animator().floats["Speed"]);
        Get<CharacterController>("Player").isGrounded = false;
        Run("frames 1");
        // Off the ground, one frame drops y by 9.81 × 0.02 ≈ 0.196.
        Assert.Equal(start.y + Physics.gravity.y * Time.deltaTime, player.position.y, 3);
    }

    [Fact]
    public void LookAxesTurnTheCameraWrappedAndClampedToItsLimits()
    {
        Play(1);
        TPCamera look = Get<TPCamera>("Camera");
        Run("axis Mouse X 1", "axis Mouse Y 1", "frames 10");
        // Ten frames at 2 degrees each give a yaw of 20 and a pitch of -20, with Mouse Y turning
        // the pitch down.
        Assert.Equal(Quaternion.Euler(-20, 20, 0), look.transform.rotation);
        Run("frames 175");
        // 185 frames in all: a yaw of 370 wraps to 10, and a pitch of -370 stops at the lower
        // limit of -40.
        Assert.Equal(10, look.mouseX);
        Assert.Equal(look.Y_MinLimit, look.mouseY);
    }

    [Fact]
    public void AttackPlaysOnceWhileAllowedAndItsEventsSwitchTheCollider()
    {
        Play(1);
        Run("Attack");
        Assert.Equal("Attack", Animator().triggers.Single());
        Assert.Equal("attack", AudioSource.played.Single().name);
        Run("Attack");
        Assert.Empty(AudioSource.played);
        // The number reaches the event as its int argument: 1 switches the attack collider on and
        // 0 switches it off.
        Run("EnableAttack 1");
        Assert.True(Get<Player>("Player").attack.enabled);
        Run("EnableAttack 0");
        Assert.False(Get<Player>("Player").attack.enabled);
    }

    [Theory]
    [InlineData(1, 1, 2)]
    [InlineData(1, 3, 3)]
    [InlineData(12, 12, 12)]
    public void CollectingAllCoinsWinsAndOnlyTheHighestLevelUnlocksTheNext(int level, int progress, int unlocked)
    {
        Play(level, progress);
        // level + 3 coins leave one of the level + 4 uncollected, so the player stays enabled; the
        // last coin then makes level 1 with progress 1 unlock 2, while progress 3 stays 3 and
        // level 12 stays 12.
        Run(Enumerable.Repeat("coin", level + 3).ToArray());
        Assert.True(Get<Player>("Player").enabled);
        Run("coin");
        Assert.False(Get<Player>("Player").enabled);
        Assert.Equal(unlocked, PlayerPrefs.GetInt("MonsterDogLock"));
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void EitherEndStopsMovementAndLookAndALossPlaysDie(bool win)
    {
        Play(1);
        // A loss waits out the limit, about 60 / 0.02 = 3000 frames, plus one so the clock passes
        // zero; a win at level 1 takes its 5 coins.
        Run(win ? "coin coin coin coin coin".Split() : ["frames " + (int)(Get<GameManager>("Manager").timeLimit / Time.deltaTime + 1)]);
        Assert.Equal(win ? [] : ["Die"], Animator().triggers);
        Assert.Equal(win ? [] : ["die"], AudioSource.played.Select(c => c.name));
        Vector3 at = GameObject.Find("Player").transform.position;
        Run("axis Vertical 1", "axis Mouse X 1", "frames 10");
        // Once the level has ended, movement input no longer moves the player and look input no
        // longer turns the camera.
        Assert.Equal(at, GameObject.Find("Player").transform.position);
        Assert.Equal(0, Get<TPCamera>("Camera").mouseX);
    }

    [Fact]
    public void EscapeInALevelGoesBackToThePicker()
    {
        Play(1);
        Run("key Escape");
        Assert.Equal("1Levels", Host.scene);
    }
}
