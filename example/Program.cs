// The start: does Unity's part for the round. It builds the scene in code, runs its frames at 60 a
// second, and turns each typed line into a press of one of the UI's buttons.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using static UnityEngine.Object;

public static class Program
{
    /// <summary>
    /// Main looks each typed word up as a method name on arrowShooter by reflection, so each entry
    /// must match a public method there with no parameters; a word not in the list is reported as
    /// unknown instead.
    /// </summary>
    private static readonly string[] buttons = { "button", "pause", "shoot", "up", "down", "left", "right", "stop" };

    public static arrowShooter Scene()
    {
        // NewScene empties the object list and sets Time.timeScale back to 1, so a scene built
        // after a finished round runs its frames again.
        Engine.NewScene();
        var prefab = new GameObject("anak panah");
        prefab.AddComponent<Rigidbody>();
        // Resources.Add removes the prefab from the scene, so FindObjectsOfType<Rigidbody> in
        // Status sees only arrows fired from it.
        Resources.Add("anak panah", prefab);

        var shooter = new GameObject("Main Camera");
        shooter.AddComponent<Camera>();
        shooter.AddComponent<AudioSource>();
        var game = shooter.AddComponent<arrowShooter>();
        game.Player = shooter.transform;
        // Awake runs inside AddComponent, so each script caches the AudioSource that
        // Add<AudioSource> put on its object first; added the other way round, its source would be
        // null.
        Add<AudioSource>("audiomanajer").gameObject.AddComponent<audiomanajer>();
        Add<AudioSource>("Soundefek1").gameObject.AddComponent<Soundefek1>();
        game.bgmakhir = Add<AudioSource>("bgm");
        game.bgmakhir.clip = new AudioClip { name = "bgm" };
        game.bgmakhir.Play();
        game.sett = new GameObject("sett");
        game.hasilAkhir = new GameObject("hasilAkhir");
        game.hasilAkhir.SetActive(false);
        game.powerBar = Add<Slider>("powerBar");
        game.waktutext = Add<Text>("waktu");
        game.totalAr = Add<Text>("totalAr");
        game.totalAr.text = "7";
        game.goArrow = new AudioClip { name = "goArrow" };
        game.newTrack = new AudioClip { name = "newTrack" };
        // One frame runs each script's Start and its first Update before the game is handed back.
        Frames(1);
        return game;
    }

    /// <summary>
    /// Each frame is 1/60 s; Engine.Frame scales it by Time.timeScale into deltaTime, so at a scale
    /// of 0 frames still pass with a deltaTime of 0.
    /// </summary>
    public static void Frames(int count)
    {
        for (int i = 0; i < count; i++)
        {
            Engine.Frame(1f / 60f);
        }
    }

    private static T Add<T>(string name) where T : Component, new() => new GameObject(name).AddComponent<T>();

    public static void Main()
    {
        arrowShooter game = Scene();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            // "wait 0.5" runs Math.Round(30) = 30 frames; "wait 0.005" rounds 0.3 to 0 and runs
            // none.
            if (words.Length == 2 && words[0] == "wait" && float.TryParse(words[1], out float seconds))
            {
                Frames((int) Math.Round(seconds * 60f));
            }
            else if (words.Length == 1 && buttons.Contains(words[0]))
            {
                // A press happens inside a frame, as in Unity.
                typeof(arrowShooter).GetMethod(words[0]).Invoke(game, null);
                Frames(1);
            }
            else
            {
                Console.WriteLine("unknown: " + line);
            }

            // The status line is printed after every input line, unknown ones included.
            Console.WriteLine(Status(game));
        }
    }

    private static string Status(arrowShooter game)
    {
        var music = FindObjectOfType<audiomanajer>().GetComponent<AudioSource>();
        // Each arrow's velocity, joined with spaces in the order the arrows were added.
        var arrows = string.Join(" ", FindObjectsOfType<Rigidbody>().Select(r => r.velocity));
        return $"{game.waktutext.text} | arrows left {game.totalAr.text} | bar {game.powerBar.value} | " +
               $"aim {game.transform.rotation.eulerAngles} | fired {arrows} | " +
               $"effect {FindObjectOfType<Soundefek1>().GetComponent<AudioSource>().clip?.name} | " +
               $"{(game.hasilAkhir.activeSelf ? "results" : "sett")} | music {music.clip?.name} playing {music.isPlaying} | " +
               $"bgmakhir playing {game.bgmakhir.isPlaying}";
    }
}
