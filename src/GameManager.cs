/*
 * Runs the game-wide presentation and world state. Update fades out the title and help sprites
 * after the first key press, fades in the end screen and fills in its tallies, and drives three
 * timed five-second transitions: into the underworld, back to the overworld, and resurrection.
 * PlayerController starts these transitions through goToUnderWorld, goToOverWorld and resurrect.
 * It reads pause and worldMode, and it raises the cont_ counters. Each transition is driven by a
 * pair of flags, one for its kind and changing, timed from the shared startTime. When the
 * transition ends it clears its flags, unpauses, and sets worldMode.
 */
using System;
using UnityEngine;

[System.Serializable]
public class GameManager : MonoBehaviour
{
    #region Field declarations

    private AudioSource sfx;
    /// <summary>
    /// While true, PlayerController skips movement, combat and death checks. PlayerController.death
    /// and resurrect set it, and the end of every transition clears it.
    /// </summary>
    public bool pause;
    /// <summary>
    /// Only "overworld" and "underworld" are assigned here. PlayerController compares against these
    /// exact strings to pick the next death stage and the colour of the footprints.
    /// </summary>
    public string worldMode = "overworld";
    private bool changingToUnderWorld;
    private bool changingToOverWorld;
    private bool resurrecting;
    /// <summary>
    /// Set together with one of the three kind flags. It triggers the lookup of the light and the
    /// player sprite, which the transition branches dereference.
    /// </summary>
    private bool changing;
    /// <summary>
    /// One timestamp shared by all transitions, so starting a new one restarts the clock for any
    /// transition already running.
    /// </summary>
    private float startTime;
    private GameObject[]sleepingBones;
    private GameObject[]sleepingSpirits;
    public GameObject player_object;
    /// <summary>
    /// Latched true by the first key press and never cleared, so the help fade runs once and stays
    /// finished.
    /// </summary>
    private Boolean helpOff;
    public GameObject portal;
    public GameObject endScreen;
    /// <summary>
    /// Tallies raised by PlayerController on kills and revivals. They are appended to the
    /// end-screen texts once the screen is fully opaque.
    /// </summary>
    public int cont_lives;
    public int cont_undead;
    public int cont_souls;
    /// <summary>
    /// Guards the one-time append to the end-screen texts. Without it the numbers would be
    /// concatenated again every frame.
    /// </summary>
    private bool end;

    #endregion

    public virtual void Start()
    {
        // playSfx uses this source, so an object named "Sfx" with an AudioSource must exist before
        // any sound is requested.
        this.sfx = GameObject.Find("Sfx").GetComponent<AudioSource>();
    }

    public virtual void Update()
    {
        if (Input.anyKeyDown)
        {
            this.helpOff = true;
        }
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Application.Quit();
        }
        if (this.helpOff)
        {
            var tutorial = GameObject.Find("help").GetComponent<SpriteRenderer>();
            var logo = GameObject.Find("logo").GetComponent<SpriteRenderer>();
            // Only the help sprite's alpha is tested, so the logo fades at the same 0.01 per frame
            // and stops when the help sprite reaches zero. From full opacity this takes about 100
            // frames.
            if (tutorial.color.a > 0)
            {
                Color c = tutorial.color;
                c.a -= 0.01f;
                tutorial.color = c;
                Color c2 = logo.color;
                c2.a -= 0.01f;
                logo.color = c2;
            }
        }
        // showEndScreen activates this object. From then on its material alpha rises 0.01 per
        // frame until it reaches 1.
        if (this.endScreen.activeSelf)
        {
            if (this.endScreen.renderer.material.color.a < 1)
            {
                Color c = this.endScreen.renderer.material.color;
                c.a += 0.01f;
                this.endScreen.renderer.material.color = c;
            }
            else
            {
                // Input is accepted only after the fade completes, so a key pressed during the
                // fade does not skip the end screen.
                if (Input.anyKeyDown)
                {
                    Application.LoadLevel("map1");
                }
                this.endScreen.transform.Find("Texts").gameObject.SetActive(true);
                if (!this.end)
                {
                    this.endScreen.transform.Find("Texts").Find("Text_lives").GetComponent<TextMesh>().text += this.cont_lives;
                    this.endScreen.transform.Find("Texts").Find("Text_undead").GetComponent<TextMesh>().text += this.cont_undead;
                    this.endScreen.transform.Find("Texts").Find("Text_souls").GetComponent<TextMesh>().text += this.cont_souls;
                    this.end = true;
                }
            }
        }
        // These stay null unless changing is set. The transition branches below use l and player_s
        // without checks, so every kind flag must be raised together with changing.
        Light l = null;
        float t = 0.0f;
        SpriteRenderer player_s = null;
        SpriteRenderer enemy_s = null;
        if (this.changing)
        {
            this.portal.SetActive(false);
            l = GameObject.Find("light").GetComponent<Light>();
            // The sprite is chosen from the mode at the moment of the transition. death sets the
            // mode before starting the move to the overworld, so the bone sprite is used for that
            // transition.
            if (this.player_object.GetComponent<PlayerController>().playerMode == "bone")
            {
                player_s = this.player_object.transform.Find("sprite_group").Find("Player1_sprite_bone").GetComponent<SpriteRenderer>();
            }
            else
            {
                player_s = this.player_object.transform.Find("sprite_group").Find("Player1_sprite").GetComponent<SpriteRenderer>();
            }
        }
        if (this.changingToUnderWorld)
        {
            // t grows with elapsed time divided by 320. At 2 s t is 0.00625, and at the 5 s cutoff
            // it is about 0.0156. Because each frame lerps from the current colour, the colour
            // moves a small fraction of the remaining gap every frame instead of reaching the
            // target linearly.
            t = ((Time.time - this.startTime) / 4.0f) / 80;
            l.color = Color.Lerp(l.color, new Color(0.060f, 0.3400f, 0.3200f, 1), t);
            // The light is turned a little each frame, in the opposite direction to the overworld
            // and resurrect branches.
            l.transform.RotateAround(new Vector3(0, 1, 0), 0.6f * Time.deltaTime);
            player_s.color = Color.Lerp(player_s.color, new Color(0.060f, 0.3400f, 0.3200f, 0.5f), t);
            // FindGameObjectsWithTag returns only active objects, so skeletons switched off
            // earlier are not faded or counted again.
            sleepingBones = GameObject.FindGameObjectsWithTag("enemy");
            {
                int index = 0, count = sleepingBones.Length;
                for (; index < count; ++index)
                {
                    GameObject o = sleepingBones[index];
                    Debug.Log(o.name);
                    if (o.name == "esqueletus")
                    {
                        enemy_s = o.transform.Find("sprite").GetComponent<SpriteRenderer>();
                        enemy_s.color = Color.Lerp(enemy_s.color, new Color(0.060f, 0.3400f, 0.3200f, 0), t);
                    }
                }
            }
            // After 5 s the transition ends: health is refilled, play resumes, and every active
            // "esqueletus" found this frame is deactivated.
            if (Time.time - this.startTime >= 5)
            {
                changingToUnderWorld = false;
                changing = false;
                this.player_object.GetComponent<PlayerController>().health = 100;
                pause = false;
                worldMode = "underworld";
                {
                    int index = 0, count = sleepingBones.Length;
                    for (; index < count; ++index)
                    {
                        GameObject o = sleepingBones[index];
                        if (o.name == "esqueletus")
                        {
                            o.SetActive(false);
                        }
                    }
                }
            }
        }
        if (this.changingToOverWorld)
        {
            t = ((Time.time - this.startTime) / 4.0f) / 80;
            l.color = Color.Lerp(l.color, new Color(1, 1, 1, 1), t);
            l.transform.RotateAround(new Vector3(0, 1, 0), -0.6f * Time.deltaTime);
            // The player fades toward transparent white during the transition and is then made
            // fully opaque when the transition finishes.
            player_s.color = Color.Lerp(player_s.color, new Color(1, 1, 1, 0), t);
            sleepingSpirits = GameObject.FindGameObjectsWithTag("enemy");
            {
                int index = 0, count = sleepingSpirits.Length;
                for (; index < count; ++index)
                {
                    GameObject o = sleepingSpirits[index];
                    Debug.Log(o.name);
                    // The overworld transition fades and then removes "spiritus" enemies,
                    // mirroring how the underworld transition handles "esqueletus".
                    if (o.name == "spiritus")
                    {
                        enemy_s = o.transform.Find("sprite").GetComponent<SpriteRenderer>();
                        enemy_s.color = Color.Lerp(enemy_s.color, new Color(1, 1, 1, 0), t);
                    }
                }
            }
            if (Time.time - this.startTime >= 5)
            {
                changingToOverWorld = false;
                changing = false;
                this.player_object.GetComponent<PlayerController>().health = 100;
                player_s.color = new Color(1, 1, 1, 1);
                pause = false;
                worldMode = "overworld";
                {
                    int index = 0, count = sleepingSpirits.Length;
                    for (; index < count; ++index)
                    {
                        GameObject o = sleepingSpirits[index];
                        if (o.name == "spiritus")
                        {
                            o.SetActive(false);
                        }
                    }
                }
            }
        }
        // Resurrection uses the same light and spirit handling as the overworld transition. It
        // differs in fading the player toward opaque white and in ending with the mode set to
        // "human".
        if (this.resurrecting)
        {
            t = ((Time.time - this.startTime) / 4.0f) / 80;
            l.color = Color.Lerp(l.color, new Color(1, 1, 1, 1), t);
            l.transform.RotateAround(new Vector3(0, 1, 0), -0.6f * Time.deltaTime);
            player_s.color = Color.Lerp(player_s.color, new Color(1, 1, 1, 1), t);
            sleepingSpirits = GameObject.FindGameObjectsWithTag("enemy");
            {
                int index = 0, count = sleepingSpirits.Length;
                for (; index < count; ++index)
                {
                    GameObject o = sleepingSpirits[index];
                    Debug.Log(o.name);
                    if (o.name == "spiritus")
                    {
                        enemy_s = o.transform.Find("sprite").GetComponent<SpriteRenderer>();
                        enemy_s.color = Color.Lerp(enemy_s.color, new Color(1, 1, 1, 0), t);
                    }
                }
            }
            if (Time.time - this.startTime >= 5)
            {
                resurrecting = false;
                changing = false;
                // Health is not refilled here; it is refilled in PlayerController when the "hero"
                // is killed.
                this.player_object.GetComponent<PlayerController>().playerMode = "human";
                player_s.color = new Color(1, 1, 1, 1);
                pause = false;
                worldMode = "overworld";
                {
                    int index = 0, count = sleepingSpirits.Length;
                    for (; index < count; ++index)
                    {
                        GameObject o = sleepingSpirits[index];
                        if (o.name == "spiritus")
                        {
                            o.SetActive(false);
                        }
                    }
                }
            }
        }
    }

    public virtual void playSfx(string name)
    {
        // The clip is loaded by name from a Resources folder under "Sounds/" on every call and
        // played over any sound already playing on the source.
        this.sfx.PlayOneShot((AudioClip)Resources.Load("Sounds/" + name, typeof(AudioClip)));
    }

    public virtual void showPortal()
    {
        // Update hides the portal again every frame while a transition is running.
        this.portal.SetActive(true);
    }

    public virtual void showEndScreen()
    {
        // Activating the object is enough, because Update watches activeSelf and handles the fade,
        // the texts and the restart.
        this.endScreen.SetActive(true);
    }

    public virtual void resurrect()
    {
        // Unlike the two world changes, this method pauses play itself. For the world changes,
        // PlayerController.death sets pause before calling them.
        this.pause = true;
        Debug.Log("whoaaa");
        this.resurrecting = true;
        this.changing = true;
        this.startTime = Time.time;
    }

    public virtual void goToUnderWorld()
    {
        // goToUnderWorld and goToOverWorld do not pause play, so callers must set pause first if
        // the player should freeze.
        Debug.Log("whoaaa");
        this.changingToUnderWorld = true;
        this.changing = true;
        this.startTime = Time.time;
    }

    public virtual void goToOverWorld()
    {
        Debug.Log("whoaaa");
        this.changingToOverWorld = true;
        this.changing = true;
        this.startTime = Time.time;
    }
}
