/*
 * Runs an aiming-and-shooting turn. Once button() clears switches, each frame swings a power
 * slider between 40 and 140, counts down a 15-second turn timer that fires automatically at zero,
 * and applies the rotation queued by up/down/left/right. fireArrow spawns the prefab loaded from
 * Resources at this object's position and sends it along the main camera's forward axis at speed
 * kekuatan. A 2-second pause follows, after which the player rotation and timer reset. When
 * totalArrow reaches zero, a 2-second end countdown runs, then the game freezes and the result
 * panel is shown.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class arrowShooter : MonoBehaviour
{
    public AudioClip goArrow;
    private Soundefek1 efek2;
    public AudioClip newTrack;
    private audiomanajer theAM;
    public AudioSource bgmakhir;
    public GameObject sett;
    public GameObject hasilAkhir;
    public AudioClip shootsound;
    private AudioSource source;
    /// <summary>
    /// Degrees per second added to deltaRotation for each frame a direction handler is called.
    /// </summary>
    public float turnSpeed = 10f;
    /// <summary>
    /// Remaining arrows, reduced by one per shot and compared with exactly zero in Update.
    /// </summary>
    public float totalArrow = 7f;
    public Text countText;
    public float power = 3f;
    private GameObject arrowPrefab;
    private Rigidbody rb;
    private float waktuakhir;

    public Transform Player;

    public float currentBar { get; set; }

    public Slider powerBar;
    public float maxBar { get; set; }

    public float kekuatan { get; set; }

    public float waktu;
    public Text waktutext;

    public Text totalAr;
    public Text scoreText;

    public bool akhirwaktu;
    public bool waktubool;
    public bool powers;
    public bool move;
    public bool switches;
    public bool locks;

    public bool waktuje;
    public bool tembak;

    /// <summary>
    /// Seconds of pause after a shot before the next turn starts; restored to 2 each time it runs
    /// out.
    /// </summary>
    private float waktujeda = 2f;
    /// <summary>
    /// Per-frame step, not scaled by deltaTime. From 40, forty steps of 2.5 land exactly on 140, so
    /// the equality checks in updateBar are reached.
    /// </summary>
    private float speedBar = 2.5f;
    private float downBar = 1f;
    /// <summary>
    /// Rotation queued by the handlers. It is applied every frame and cleared only by stop() or by
    /// the limits in movement.
    /// </summary>
    private Vector3 deltaRotation = Vector3.zero;

    private void Awake()
    {
        source = GetComponent<AudioSource>();
    }

    private void Start()
    {
        tembak = true;
        waktuje = true;
        akhirwaktu = true;
        waktuakhir = 2f;
        locks = true;
        kekuatan = 0f;

        arrowPrefab = Resources.Load("anak panah") as GameObject;
        currentBar = 40f;
        maxBar = 140f;
        waktubool = true;
        move = true;
        powers = true;
        switches = true;

        waktu = 15f;
        powerBar.minValue = 40f;
        powerBar.maxValue = maxBar;

        theAM = FindObjectOfType<audiomanajer>();
        efek2 = FindObjectOfType<Soundefek1>();
    }

    private void Update()
    {
        if (!switches)
        {
            updateBar();

            // Starts the end countdown once the arrows are used up.
            if (!akhirwaktu)
            {
                waktuakhir -= Time.deltaTime;
            }

            if (waktubool)
            {
                waktu -= Time.deltaTime;
                waktutext.text = "Waktu : " + ((int) waktu).ToString();
                // Forces the shot when the turn timer runs out; fireArrow ignores it while tembak
                // is false.
                if (waktu < 0f)
                {
                    if (goArrow != null)
                    {
                        efek2.ChangeBGM(goArrow);
                    }
                    fireArrow();
                }
            }

            // waktuje is false only during the pause after a shot, and tembak is held false so no
            // second arrow can fire.
            if (!waktuje)
            {
                tembak = false;
                waktujeda -= Time.deltaTime;
                if (waktujeda < 0f)
                {
                    // Once the pause ends, the next turn starts: aim resets, waktubool is cleared
                    // so returnwaktu restores 15 seconds, and the bar resumes moving.
                    Player.rotation = Quaternion.identity;
                    waktubool = false;
                    returnwaktu();
                    move = true;
                    waktuje = true;
                    waktujeda = 2f;
                    totalAr.text = totalArrow.ToString();
                    tembak = true;
                }
            }

            if (totalArrow == 0f)
            {
                akhirwaktu = false;
            }

            movement();
        }

        // Checked even while paused. With timeScale at 0, deltaTime stops, so this block repeats
        // every frame after the end.
        if (waktuakhir < 0f)
        {
            if (newTrack != null)
            {
                theAM.ChangeBGM(newTrack);
            }

            Time.timeScale = 0f;
            sett.SetActive(false);
            hasilAkhir.SetActive(true);
            bgmakhir.Stop();
        }
    }

    public void shoot()
    {
        if (!switches)
        {
            if (goArrow != null)
            {
                efek2.ChangeBGM(goArrow);
            }
            fireArrow();
        }
    }

    private void movement()
    {
        // Unity reports Euler angles in 0–360, so any axis landing between 30 and 315 is outside
        // the allowed arc (30° one way, 45° the other). For example, x at 29 plus a delta of 2
        // gives 31, and the x delta is discarded.
        Vector3 newRotation = deltaRotation + transform.rotation.eulerAngles;

        if (newRotation.x > 30f && newRotation.x < 315f)
        {
            deltaRotation.x = 0;
        }

        if (newRotation.y > 30f && newRotation.y < 315)
        {
            deltaRotation.y = 0;
        }

        if (newRotation.z > 30f && newRotation.z < 315)
        {
            deltaRotation.z = 0;
        }

        transform.rotation = Quaternion.Euler(transform.rotation.eulerAngles + deltaRotation);
    }

    public void down()
    {
        if (!switches)
        {
            deltaRotation += Vector3.right * turnSpeed * Time.deltaTime;
        }
    }

    public void up()
    {
        if (!switches)
        {
            deltaRotation += Vector3.left * turnSpeed * Time.deltaTime;
        }
    }

    public void left()
    {
        if (!switches)
        {
            deltaRotation += Vector3.down * turnSpeed * Time.deltaTime;
        }
    }

    public void right()
    {
        if (!switches)
        {
            deltaRotation += Vector3.up * turnSpeed * Time.deltaTime;
        }
    }

    private void decreaseBar()
    {
        currentBar -= speedBar;
        powerBar.value = currentBar;
    }

    private void increaseBar()
    {
        currentBar += speedBar;
        powerBar.value = currentBar;
    }

    private void updateBar()
    {
        // Climbs by 2.5 per frame until exactly maxBar, then falls until exactly 40, repeating
        // while move is true.
        if (move)
        {
            if (powers)
            {
                increaseBar();
                if (currentBar == maxBar)
                {
                    powers = false;
                }
            }
            else if (!powers)
            {
                decreaseBar();
                if (currentBar == 40f)
                {
                    powers = true;
                }
            }
        }
    }

    private void powerValue()
    {
        // Above 90, the speed is the distance from the maximum, so 140 gives 0 and 100 gives 40.
        // At 90 or below, the speed equals the bar value, so the fastest shot is near the middle.
        // Either branch freezes the bar.
        if (powerBar.value > 90f)
        {
            powerBar.value = currentBar;
            kekuatan = Math.Abs(currentBar - maxBar);
            move = false;
        }
        else
        {
            powerBar.value = currentBar;
            kekuatan = currentBar;
            move = false;
        }
    }

    private void returnShoot()
    {
        if (!move)
        {
            currentBar = currentBar;
            powerBar.value = currentBar;
        }

        if (Input.GetKeyDown(KeyCode.LeftShift))
        {
            move = false;
            waktubool = true;
            locks = false;
        }
    }

    private void returnwaktu()
    {
        // Resets the timer only when waktubool is false, which Update ensures just before calling.
        if (!waktubool)
        {
            waktu = 15f;
            waktubool = true;
        }
    }

    private void fireArrow()
    {
        if (tembak)
        {
            if (totalArrow > 0f)
            {
                powerValue();
                totalArrow--;
                GameObject arrow = Instantiate(arrowPrefab);
                arrow.transform.position = transform.position;
                arrow.GetComponent<Rigidbody>().velocity = Camera.main.transform.forward * kekuatan;
                waktuje = false;
            }
            else
            {
                // With no arrows left, the bar is allowed to move again.
                move = true;
            }
        }
    }

    public void button()
    {
        // Enables all per-frame logic and input handlers; pause() disables them again.
        switches = false;
    }

    public void pause()
    {
        switches = true;
    }

    public void stop()
    {
        // Clears the queued rotation so movement stops turning the shooter.
        deltaRotation.x = 0f;
        deltaRotation.y = 0f;
        deltaRotation.z = 0f;
    }
}
