/*
 * Controls the player character. It handles movement relative to the player's own axes, aiming at
 * the mouse on the ground plane, shielding, sword swings, and applying sword hits to enemies. It
 * also manages health, knockback, and a three-stage death cycle (human, spirit, bone) driven
 * together with GameManager. Every frame Update first shows the sprite set for the current mode.
 * When GameManager is not paused, it then moves the player, handles input, resolves a pending
 * hitObject, decays knockback, refreshes the life bar, and calls death once health reaches zero.
 * Other objects set swordHit and hitObject, and call hurt, suck and AddImpact.
 */
using System;
using UnityEngine;

[System.Serializable]
public class PlayerController : MonoBehaviour
{
    #region Field declarations

    /// <summary>
    /// Overwritten every frame by Update from the mode: 2 for bone, 1 while sucking, 5 otherwise.
    /// The inspector value has no lasting effect.
    /// </summary>
    public float speed = 6.0f;
    public float jumpSpeed = 8.0f;
    public float gravity = 20.0f;
    public float health = 100.0f;
    public GameObject gm;
    /// <summary>
    /// Read together with hitObject. A hit is processed only when hitObject is also set and tagged
    /// "enemy".
    /// </summary>
    public bool swordHit;
    public GameObject hitObject;
    private bool shielding;
    public bool attacking;
    /// <summary>
    /// Time of the last swing. attacking is cleared 0.3 s after it.
    /// </summary>
    private float attackTime;
    private Boolean ready;
    /// <summary>
    /// Time of the last damage. The health bar group is hidden 2 s after it.
    /// </summary>
    public float ui_life_time;
    private Vector3 moveDirection = Vector3.zero;
    private float impactMass = 3;
    /// <summary>
    /// Knockback velocity added by AddImpact and decayed toward zero in Update.
    /// </summary>
    private Vector3 impact = Vector3.zero;
    private CharacterController character;
    /// <summary>
    /// Holds "human", "spirit" or "bone". Only "bone" changes the sprite set, the speed and the
    /// damage multiplier; "spirit" matters only to death.
    /// </summary>
    public string playerMode = "human";
    public bool sucking;

    #endregion

    public virtual void Start()
    {
        this.character = this.GetComponent<CharacterController>();
    }

    public virtual void Update()
    {
        string limb = null;
        string suffix = null;
        // Bone mode swaps in the bone sprite and limb names. The suffix is used to build child
        // paths such as "Player1_sprite_bone".
        if (this.playerMode == "bone")
        {
            this.transform.Find("sprite_group").Find("Player1_sprite").gameObject.SetActive(false);
            this.transform.Find("sprite_group").Find("Player1_sprite_bone").gameObject.SetActive(true);
            limb = "bonefeet";
            suffix = "_bone";
            this.speed = 2;
        }
        else
        {
            this.transform.Find("sprite_group").Find("Player1_sprite").gameObject.SetActive(true);
            this.transform.Find("sprite_group").Find("Player1_sprite_bone").gameObject.SetActive(false);
            limb = "feet";
            suffix = string.Empty;
            if (this.sucking)
            {
                this.speed = 1;
            }
            else
            {
                this.speed = 5;
            }
            // The evil eyes shown after a revival fade 0.01 alpha per frame until invisible. They
            // stay active but transparent.
            if (this.transform.Find("sprite_group").Find("Player1_sprite").Find("evileyes").gameObject.activeSelf)
            {
                if (this.transform.Find("sprite_group").Find("Player1_sprite").Find("evileyes").gameObject.GetComponent<SpriteRenderer>().color.a > 0)
                {
                    Color c = this.transform.Find("sprite_group").Find("Player1_sprite").Find("evileyes").gameObject.GetComponent<SpriteRenderer>().color;
                    c.a -= 0.01f;
                    this.transform.Find("sprite_group").Find("Player1_sprite").Find("evileyes").gameObject.GetComponent<SpriteRenderer>().color = c;
                }
            }
        }
        if (!this.gm.GetComponent<GameManager>().pause)
        {
            // Keeps the player from sinking below a height of 0.3.
            if (this.transform.position.y < 0.3f)
            {
                Vector3 v = this.transform.position;
                v.y = 0.3f;
                this.transform.position = v;
            }
            CharacterController controller = this.GetComponent<CharacterController>();
            if (controller.isGrounded)
            {
                // Input is read only while grounded, so in the air the player keeps the horizontal
                // velocity from the last grounded frame.
                this.moveDirection = new Vector3(Input.GetAxis("Horizontal"), 0, Input.GetAxis("Vertical"));
                // Converts stick input from the player's local axes into world space, then scales
                // it by the mode speed.
                this.moveDirection = this.transform.TransformDirection(this.moveDirection);
                this.moveDirection *= this.speed;
                if (this.moveDirection.magnitude > 0)
                {
                    // Shows the footprint object for the active mode and hides the other one.
                    this.transform.Find("sprite_group").Find("Player1_sprite" + suffix).Find(limb).gameObject.SetActive(true);
                    if (this.playerMode == "bone")
                    {
                        this.transform.Find("sprite_group").Find("Player1_sprite" + suffix).Find("feet").gameObject.SetActive(false);
                    }
                    else
                    {
                        this.transform.Find("sprite_group").Find("Player1_sprite" + suffix).Find("bonefeet").gameObject.SetActive(false);
                    }
                    // Points the feet along the move direction, then rebuilds the rotation as a
                    // 90° tilt plus only the resulting yaw, so the sprite lies flat.
                    this.transform.Find("sprite_group").Find("Player1_sprite" + suffix).Find(limb).LookAt(this.moveDirection * 100);
                    this.transform.Find("sprite_group").Find("Player1_sprite" + suffix).Find(limb).rotation = Quaternion.Euler(new Vector3(90, this.transform.Find("sprite_group").Find("Player1_sprite" + suffix).Find(limb).rotation.eulerAngles.y, 0));
                    if (this.gm.GetComponent<GameManager>().worldMode == "overworld")
                    {
                        this.transform.Find("sprite_group").Find("Player1_sprite" + suffix).Find(limb).GetComponent<SpriteRenderer>().color = new Color(0.9000f, 0.9300f, 0.9200f, 1);
                    }
                    else
                    {
                        this.transform.Find("sprite_group").Find("Player1_sprite" + suffix).Find(limb).GetComponent<SpriteRenderer>().color = new Color(0.060f, 0.3400f, 0.3200f, 0.5f);
                    }
                }
                else
                {
                    this.transform.Find("sprite_group").Find("Player1_sprite" + suffix).Find("feet").gameObject.SetActive(false);
                    this.transform.Find("sprite_group").Find("Player1_sprite" + suffix).Find("bonefeet").gameObject.SetActive(false);
                }
                // The mouse ray is intersected with a horizontal plane at the player's height to
                // get a ground point for aiming. If the ray misses the plane, the aim is left
                // unchanged.
                Plane playerPlane = new Plane(Vector3.up, this.transform.position);
                Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                float hitdist = 0;
                Vector3 targetPoint = default(Vector3);
                if (playerPlane.Raycast(ray, out hitdist))
                {
                    targetPoint = ray.GetPoint(hitdist);
                    this.transform.Find("sprite_group").LookAt(targetPoint);
                    if (this.shielding)
                    {
                        // While shielding, the sprite group is turned 40° further around the
                        // vertical axis. Pitch and roll are dropped in both cases.
                        this.transform.Find("sprite_group").rotation = Quaternion.Euler(new Vector3(0, this.transform.Find("sprite_group").rotation.eulerAngles.y + 40, 0));
                    }
                    else
                    {
                        this.transform.Find("sprite_group").rotation = Quaternion.Euler(new Vector3(0, this.transform.Find("sprite_group").rotation.eulerAngles.y, 0));
                    }
                }
            }
            // Gravity is added to the vertical speed every frame. Because moveDirection is rebuilt
            // with y = 0 only while grounded, the fall speed grows each frame in the air.
            this.moveDirection.y -= this.gravity * Time.deltaTime;
            controller.Move(this.moveDirection * Time.deltaTime);
            if ((Time.time - this.attackTime) > 0.3f)
            {
                this.attacking = false;
            }
            // Holding any shield key blocks only when not mid-swing. If the key is still held
            // after a swing's 0.3 s, shielding resumes.
            if (Input.GetKey(KeyCode.LeftControl) || Input.GetKey(KeyCode.LeftAlt) || Input.GetKey(KeyCode.Space) || Input.GetMouseButton(1))
            {
                if (!this.attacking)
                {
                    this.shield();
                }
            }
            if (Input.GetKeyUp(KeyCode.LeftControl) || Input.GetKeyUp(KeyCode.LeftAlt) || Input.GetKeyUp(KeyCode.Space) || Input.GetMouseButtonUp(1))
            {
                this.unShield();
            }
            if (Input.GetMouseButtonDown(0))
            {
                if (!this.attacking)
                {
                    // A swing drops the shield straight away, so the player cannot attack and
                    // block at the same time.
                    this.swingSword();
                    this.unShield();
                }
            }
            if (this.swordHit && this.hitObject && this.hitObject.tag == "enemy")
            {
                Debug.Log("dabababa: " + this.hitObject.name);
                if (this.hitObject.name == "hero")
                {
                    // Each hit on the "hero" removes 20 health from it. The kill triggers a
                    // revival: every skeleton is zeroed, a life is counted, and the player returns
                    // to full health as a human with evil eyes at full opacity.
                    this.hitObject.GetComponent<enemyHeroController>().health -= 20;
                    if (this.hitObject.GetComponent<enemyHeroController>().health <= 0)
                    {
                        {
                            GameObject[] enemies = GameObject.FindGameObjectsWithTag("enemy");
                            int index = 0, count = enemies.Length;
                            for (; index < count; ++index)
                            {
                                GameObject enemy = enemies[index];
                                if (enemy.name == "esqueletus")
                                {
                                    enemy.GetComponent<enemyController>().health = 0;
                                }
                            }
                        }
                        this.gm.GetComponent<GameManager>().cont_lives += 1;
                        this.health = 100;
                        this.playerMode = "human";
                        this.sucking = false;
                        SpriteRenderer player_s = this.transform.Find("sprite_group").Find("Player1_sprite").GetComponent<SpriteRenderer>();
                        player_s.color = new Color(1, 1, 1, 1);
                        this.transform.Find("sprite_group").Find("Player1_sprite").Find("evileyes").gameObject.SetActive(true);
                        SpriteRenderer player_eye = this.transform.Find("sprite_group").Find("Player1_sprite").Find("evileyes").gameObject.GetComponent<SpriteRenderer>();
                        player_eye.color = new Color(player_eye.color.r, player_eye.color.g, player_eye.color.b, 1);
                    }
                }
                else
                {
                    if (this.hitObject.name == "spiritus")
                    {
                        this.gm.GetComponent<GameManager>().cont_souls += 1;
                        // Killing a spirit counts a soul, ends the slowing effect of sucking, and
                        // reveals the portal.
                        this.hitObject.GetComponent<enemy2Controller>().health = 0;
                        this.sucking = false;
                        this.gm.GetComponent<GameManager>().showPortal();
                    }
                    else
                    {
                        // Any other enemy is treated as an enemyController skeleton and counted as
                        // undead.
                        this.gm.GetComponent<GameManager>().cont_undead += 1;
                        this.hitObject.GetComponent<enemyController>().health = 0;
                    }
                }
                // hitObject is cleared so the same contact is not processed on later frames unless
                // it is set again.
                this.hitObject = null;
            }
            if (this.impact.magnitude > 0.2f)
            {
                character.Move(this.impact * Time.deltaTime);
            }
            // Each frame the impact keeps about 1 − 5·deltaTime of itself. At 60 fps that is about
            // 92%. Below a magnitude of 0.2 it no longer moves the player.
            this.impact = Vector3.Lerp(this.impact, Vector3.zero, 5 * Time.deltaTime);
            // The bar width is health/100. For example, health 35 gives 0.35, and negative health
            // gives a width of 0.
            if ((this.health / 100) >= 0)
            {
                Vector3 scale = this.transform.Find("ui_group").Find("life").localScale;
                scale.x = this.health / 100;
                this.transform.Find("ui_group").Find("life").localScale = scale;
            }
            else
            {
                Vector3 scale = this.transform.Find("ui_group").Find("life").localScale;
                scale.x = 0;
                this.transform.Find("ui_group").Find("life").localScale = scale;
            }
            if ((Time.time - this.ui_life_time) > 2)
            {
                this.transform.Find("ui_group").gameObject.SetActive(false);
            }
            // death sets pause, so on the next frame this block is skipped and death is not called
            // again.
            if (this.health <= 0)
            {
                this.death();
            }
        }
        else
        {
            // While paused, both footprint sets are hidden.
            this.transform.Find("sprite_group").Find("Player1_sprite" + suffix).Find("feet").gameObject.SetActive(false);
            this.transform.Find("sprite_group").Find("Player1_sprite" + suffix).Find("bonefeet").gameObject.SetActive(false);
        }
    }

    public virtual void AddImpact(Vector3 dir, float force)
    {
        // Normalising before and after zeroing y gives a flat unit direction. Force 20 with mass 3
        // adds about 6.67 units/s. A purely vertical direction gives no push.
        dir.Normalize();
        dir.y = 0;
        this.impact += dir.normalized * force / this.impactMass;
    }

    public virtual void hurt(Vector3 from)
    {
        float damage = 0.0f;
        this.transform.Find("ui_group").gameObject.SetActive(true);
        this.ui_life_time = Time.time;
        // A shielded hit costs 5 health and knocks the player back. An unshielded hit costs 20.
        // Bone mode multiplies both by 5, so at 100 health a bone dies from one open hit or four
        // shielded hits.
        if (this.shielding)
        {
            this.AddImpact(this.transform.position - from, 20);
            this.gm.GetComponent<GameManager>().playSfx("clang");
            damage = 5;
            if (this.playerMode == "bone")
            {
                damage *= 5;
            }
            this.health -= damage;
        }
        else
        {
            damage = 20;
            if (this.playerMode == "bone")
            {
                damage *= 5;
            }
            this.health -= damage;
            this.gm.GetComponent<GameManager>().playSfx("ow");
        }
    }

    public virtual void suck()
    {
        float damage = 0.0f;
        this.transform.Find("ui_group").gameObject.SetActive(true);
        this.ui_life_time = Time.time;
        damage = 15;
        this.health -= damage;
        this.gm.GetComponent<GameManager>().playSfx("ow");
        // sucking drops the human speed to 1 until a spirit is killed or a revival clears it.
        this.sucking = true;
    }

    public virtual void death()
    {
        // Pauses play before any world change starts. GameManager clears pause when its transition
        // finishes.
        this.gm.GetComponent<GameManager>().pause = true;
        // Stages run human/overworld → spirit plus underworld, then spirit/underworld → bone plus
        // overworld, then bone/overworld → end screen. Any other pairing only pauses.
        if (this.playerMode == "human" && this.gm.GetComponent<GameManager>().worldMode == "overworld")
        {
            this.playerMode = "spirit";
            this.gm.GetComponent<GameManager>().goToUnderWorld();
        }
        else
        {
            if (this.playerMode == "spirit" && this.gm.GetComponent<GameManager>().worldMode == "underworld")
            {
                this.playerMode = "bone";
                this.gm.GetComponent<GameManager>().goToOverWorld();
            }
            else
            {
                if (this.playerMode == "bone" && this.gm.GetComponent<GameManager>().worldMode == "overworld")
                {
                    this.gm.GetComponent<GameManager>().playSfx("croc_cracka");
                    Debug.Log("GAME OVER");
                    this.gm.GetComponent<GameManager>().showEndScreen();
                }
            }
        }
    }

    public virtual void shield()
    {
        this.shielding = true;
    }

    public virtual void unShield()
    {
        this.shielding = false;
    }

    public virtual void swingSword()
    {
        // Timestamps the swing so Update can clear attacking 0.3 s later.
        this.attackTime = Time.time;
        this.attacking = true;
        if (this.playerMode == "bone")
        {
            // Plays the attack animation on the active sprite set and enables that set's attack
            // effect and hit detector.
            this.transform.Find("sprite_group").Find("Player1_sprite_bone").gameObject.GetComponent<Animator>().Play("ely_bone_attack");
            this.transform.Find("sprite_group").Find("Player1_sprite_bone").Find("attack_fx").gameObject.SetActive(true);
            this.transform.Find("sprite_group").Find("Player1_sprite_bone").Find("hitDetector").gameObject.SetActive(true);
        }
        else
        {
            this.transform.Find("sprite_group").Find("Player1_sprite").gameObject.GetComponent<Animator>().Play("ely_attack");
            this.transform.Find("sprite_group").Find("Player1_sprite").Find("attack_fx").gameObject.SetActive(true);
            this.transform.Find("sprite_group").Find("Player1_sprite").Find("hitDetector").gameObject.SetActive(true);
        }
        this.gm.GetComponent<GameManager>().playSfx("blow");
    }
}
