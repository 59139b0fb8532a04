/*
 * Player character that turns joystick axes into a velocity each physics step, runs a three-step
 * attack combo and a special that costs mana, and tracks health against a starting value that
 * UIManager sets. The fighting and dead flags block new input; fighting is cleared through
 * FightingFalse (reached via PlayerAttack) or by EndSpecial. Damage and potions report the health
 * fraction to UIManager, which updates the bar and ends the game at zero.
 */
using UnityEngine;

public class Player : MonoBehaviour {
    float speed = 5;

    Vector2 mov;
    public Animator anim;
    public SpriteRenderer rndr;

    int startingHealth;
    int currentHealth;
    /// <summary>
    /// Seconds since the last attack, counted only while the player is free to act; it decides
    /// whether the combo continues.
    /// </summary>
    float timer;

    public GameObject[] objects;

    bool dead;
    bool moving;
    bool fighting;
    int activeSkill =1;

    public UIManager manager;

    Rigidbody2D rigid;

    void Start()
    {
        rigid = GetComponent<Rigidbody2D>();
    }

    void FixedUpdate () {

        if (!fighting && !dead) {

            timer += Time.deltaTime;

            mov = new Vector2 (ETCInput.GetAxis ("Horizontal"), ETCInput.GetAxis ("Vertical"));
            // Normalizing keeps diagonal input from moving faster than straight input.
            mov.Normalize ();
            moving = mov != Vector2.zero;

            if (mov.x > 0) {
                transform.localScale = new Vector2 (1, 1);
            }
            else if (mov.x < 0) {
                transform.localScale = new Vector2 (-1, 1);
            }

            anim.SetBool ("Moving", moving);

        }

        // Runs even while fighting or dead; Attack, Special and death zero mov beforehand, so the
        // body stops.
        rigid.velocity = mov * speed;
		// z follows y, so depth order tracks vertical position on screen.
		transform.position = new Vector3 (transform.position.x, transform.position.y, transform.position.y);

    }

    public void setHealth (int i) {
        currentHealth =  startingHealth = i;
    }

    public void Attack()
    {

        if (!fighting && !dead)
        {

            mov = Vector2.zero;
            fighting = true;

            // More than 0.3 s since the last attack restarts the combo; faster presses step
            // through 1, 2, 3 and then wrap back to 1.
            if (timer > 0.3f) { activeSkill = 1; }

            anim.SetInteger("Attack", activeSkill);

            timer = 0;
            activeSkill++;

            if (activeSkill == 4) { activeSkill = 1; }

        }
    }

    public void Special () {

        if (!fighting && !dead) {

            // A special costs 0.3 of the mana bar, which UIManager refills over time; without
            // enough mana, objects[1] shows for 1 second instead.
            if (manager.images[1].fillAmount >= 0.3f) {

                manager.images[1].fillAmount -= 0.3f;

                mov = Vector2.zero;
                fighting = true;

                anim.SetTrigger("Special");
                Invoke("EndSpecial", 1);

            } else {

                // The active check stops repeated presses from queuing extra DisableNoMana calls.
                if (!objects[1].activeInHierarchy) {
                    objects[1].SetActive(true);
                    Invoke("DisableNoMana", 1);
                }

            }

        }

    }

    void DisableNoMana () {
        objects[1].SetActive(false);
    }

    void EndSpecial () {
        anim.Play("Idle");
        objects[0].SetActive(false);
        fighting = false;
    }

    public void FightingFalse()
    {

        anim.SetInteger("Attack", 0);
        fighting = false;

    }

    public void TakeDamage (int amount) {

        if (dead) {
            return;
        }

        currentHealth -= amount;

        // Health goes to the bar as a fraction; for example, 7 of 10 gives 0.7, and UIManager
        // starts the lose sequence at 0 or below.
        manager.PlayerTakeDamage( (float)currentHealth / startingHealth);

        if (currentHealth <= 0) {
            dead = true;
            mov = Vector2.zero;
            anim.Play("Die");
        } rndr.color = Color.red; Invoke("SetColorBack", 0.15f);

    }

    public void TakePotion (int i) {
        currentHealth += i;
        // Potions clamp at the starting health, so healing never pushes the bar past full.
        if (currentHealth > startingHealth) {
            currentHealth = startingHealth;
        }
        manager.PlayerTakePotion( (float)currentHealth / startingHealth);
        rndr.color = Color.green;
        Invoke("SetColorBack", 0.15f);
    }

    void SetColorBack () {
        rndr.color = Color.white;
    }
}
