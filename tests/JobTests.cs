/*
 * The tests press the game's public methods directly and step time with Program.Frames, then read
 * the result from the game's fields and from the scene's objects. xUnit makes a new JobTests for
 * each test, so the field initializer builds a fresh scene every time. Engine and Resources keep
 * their state in static fields, which is why the assembly attribute keeps the tests from running
 * in parallel.
 */
using UnityEngine;
using Xunit;

// The engine's state is static, so the tests run one at a time, each in a new scene.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class JobTests
{
    private readonly arrowShooter game = Program.Scene();

    /// <summary>
    /// The prefab was taken out of the scene by Resources.Add, so each Rigidbody found here is a
    /// fired arrow, in the order it was added.
    /// </summary>
    private static Rigidbody[] Arrows() => Object.FindObjectsOfType<Rigidbody>();

    /// <summary>
    /// Reads the AudioSource on the object that carries script T, to see which clip it was last
    /// given.
    /// </summary>
    private static AudioSource Source<T>() where T : Component => Object.FindObjectOfType<T>().GetComponent<AudioSource>();

    [Fact]
    public void Start_and_pause_halt_everything_until_button()
    {
        // Before button, shoot and down change nothing over 60 frames: no arrow, bar still 40, no
        // time text and no aim.
        game.shoot();
        game.down();
        Program.Frames(60);
        Assert.Empty(Arrows());
        Assert.Equal(40f, game.currentBar);
        Assert.Null(game.waktutext.text);
        Assert.Equal(Quaternion.identity, game.transform.rotation);

        game.button();
        Program.Frames(30);
        // The bar rises 2.5 a frame: 40 + 30 × 2.5 = 115.
        Assert.Equal(115f, game.currentBar);
        Assert.Equal("Waktu : 14", game.waktutext.text);

        game.pause();
        game.shoot();
        Program.Frames(60);
        Assert.Empty(Arrows());
        Assert.Equal(115f, game.currentBar);
        // Only the 30 running frames count, 0.5 s, and none of the 60 paused ones.
        Assert.Equal(14.5f, game.waktu, 3);

        game.button();
        Program.Frames(1);
        Assert.Equal(117.5f, game.currentBar);
    }

    [Fact]
    public void Power_bar_swings_between_40_and_140()
    {
        // Up for 40 frames to 140 (40 + 40 × 2.5), then down: 137.5, and 39 frames later 137.5 −
        // 39 × 2.5 = 40, where it turns up again.
        game.button();
        Program.Frames(40);
        Assert.Equal(140f, game.powerBar.value);
        Program.Frames(1);
        Assert.Equal(137.5f, game.powerBar.value);
        Program.Frames(39);
        Assert.Equal(40f, game.powerBar.value);
        Program.Frames(1);
        Assert.Equal(42.5f, game.powerBar.value);
    }

    [Fact]
    public void Aim_turns_until_stop_within_its_limits()
    {
        game.button();
        game.down();
        Program.Frames(60);
        game.stop();
        Program.Frames(60);
        // 60 frames of down give 10 degrees of pitch, and 60 frames after stop leave it unchanged.
        Assert.Equal(10f, game.transform.rotation.eulerAngles.x, 2);

        game.right();
        Program.Frames(600);
        game.stop();
        Assert.InRange(game.transform.rotation.eulerAngles.y, 29f, 30f);

        game.up();
        Program.Frames(120);
        // Two seconds of up take pitch from 10 to −10, which Quaternion.Euler wraps to 350.
        Assert.Equal(350f, game.transform.rotation.eulerAngles.x, 2);
        Program.Frames(600);
        Assert.InRange(game.transform.rotation.eulerAngles.x, 315f, 316f);
    }

    [Fact]
    public void Shoot_fires_one_arrow_at_the_bars_power_then_resets()
    {
        game.transform.position = new Vector3(1f, 2f, 3f);
        game.button();
        game.down();
        Program.Frames(20);
        game.stop();
        // 20 frames of the bar rising: 40 + 20 × 2.5 = 90.
        Assert.Equal(90f, game.currentBar);
        game.shoot();
        Program.Frames(1);
        // A second press one frame later adds no arrow.
        game.shoot();
        Program.Frames(1);

        Rigidbody arrow = Assert.Single(Arrows());
        Assert.Equal(new Vector3(1f, 2f, 3f), arrow.transform.position);
        Assert.Equal((game.transform.forward * 90f).ToString(), arrow.velocity.ToString());
        Assert.Equal(game.goArrow, Source<Soundefek1>().clip);

        Program.Frames(100);
        Assert.Equal(90f, game.powerBar.value);
        Program.Frames(20);
        Assert.Equal(Quaternion.identity, game.transform.rotation);
        Assert.InRange(game.waktu, 14.9f, 15f);
        Assert.Equal("6", game.totalAr.text);

        // With the aim back at identity, forward is (0, 0, 1), so the whole speed of the next
        // arrow is in z.
        Program.Frames(10);
        Assert.True(game.currentBar > 90f);
        float expected = 140f - game.currentBar;
        game.shoot();
        // No frame runs after this shoot, so the arrow exists as soon as the call returns.
        Assert.Equal(expected, Arrows()[1].velocity.z, 3);
    }

    [Fact]
    public void Time_out_fires_one_arrow()
    {
        game.button();
        // 16 seconds outlast the countdown, which fires exactly one arrow with its sound.
        Program.Frames(16 * 60);
        Assert.Single(Arrows());
        Assert.Equal(game.goArrow, Source<Soundefek1>().clip);
    }

    [Fact]
    public void Last_arrow_ends_the_round()
    {
        game.button();
        Shoot_seven();
        Program.Frames(90);
        Assert.False(game.hasilAkhir.activeSelf);
        Program.Frames(130);
        Assert.True(game.hasilAkhir.activeSelf);
        Assert.False(game.sett.activeSelf);
        Assert.Equal(game.newTrack, Source<audiomanajer>().clip);
        Assert.True(Source<audiomanajer>().isPlaying);
        Assert.False(game.bgmakhir.isPlaying);
        // With timeScale at 0, frames still run but deltaTime is 0, and the shoot below adds no
        // eighth arrow.
        Assert.Equal(0f, Time.timeScale);
        game.shoot();
        Assert.Equal(7, Arrows().Length);

        // The end track is left playing, not restarted by each frame's call.
        Assert.True(Source<audiomanajer>().time > 1f);
    }

    [Fact]
    public void Unset_clips_are_skipped()
    {
        // With no clips set, the round still ends and neither source is ever given one.
        game.goArrow = null;
        game.newTrack = null;
        game.button();
        Shoot_seven();
        Program.Frames(150);
        Assert.True(game.hasilAkhir.activeSelf);
        Assert.Null(Source<Soundefek1>().clip);
        Assert.Null(Source<audiomanajer>().clip);
    }

    private void Shoot_seven()
    {
        for (int i = 0; i < 7; i++)
        {
            // 150 frames, 2.5 s, pass before each of the seven shots.
            Program.Frames(150);
            game.shoot();
        }
    }
}
