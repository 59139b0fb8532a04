/*
 * Moves an enemy toward the player. It closes in horizontally first, then lines up vertically
 * within a band set by stats, and stops to attack. Damage lowers its health until it dies and
 * reports to UIManager. OnEnable resets health and speed, so a re-enabled enemy starts over.
 */
using UnityEngine;

public class Enemy : MonoBehaviour {

	public int health;
	private int currentHealth;
	public float speed;
	private float currentSpeed;
	public Animator anim;
	
	public bool boss;
	/// <summary>
	/// stats[0] and stats[1] are the upper and lower limits of vertical offset from the player, and
	/// stats[2] is the horizontal distance beyond which the enemy keeps approaching.
	/// </summary>
	public float[] stats;
	
	private UIManager manager;
	private Transform player;
	private Rigidbody2D rigid;
	private float ySpeed;
	private Vector2 mov;
	
	private bool dead;
	
	void Start (){
		manager = GameObject.Find("UIManager").GetComponent<UIManager>();
		player = GameObject.Find("Player").transform;
		rigid = GetComponent<Rigidbody2D>();
	}
	void OnEnable (){
		dead = false;
		currentHealth = health;
		// For example, speed 2 with a random 0.5 gives 2.5: ySpeed is 1.75, and movement runs at 5
		// until SlowSpeed halves it after 1.5 s.
		currentSpeed = speed + Random.value;
		ySpeed = currentSpeed * 0.7f;
		currentSpeed *= 2f;
		
		Invoke("SlowSpeed",1.5f);
	}
	void SlowSpeed(){
		currentSpeed /= 2;
	}
	
	void FixedUpdate () {
		if (dead) return;
		// mov points from the player to the enemy, so -mov below heads toward the player.
		mov = transform.position - player.position;
		mov = mov.normalized * currentSpeed;
		if ( mov.x > 0){
			transform.localScale = new Vector3(1,1,1);
		}
		else if (mov.x < 0){
			transform.localScale = new Vector3(-1,1,1);
		}
		if (Mathf.Abs(transform.position.x - player.position.x) > stats[2]){
			rigid.velocity = -mov;
		}
		else if (transform.position.y - player.position.y > stats[0]){
			rigid.velocity = new Vector2(0, -ySpeed);
		}
		else if(transform.position.y - player.position.y < stats[1]){
			rigid.velocity = new Vector2(0, ySpeed);
		}
		else{
			rigid.velocity = Vector2.zero;
		}
		// The enemy counts as attacking whenever it stands still.
		anim.SetBool("Attacking",rigid.velocity == Vector2.zero);
		// Setting z to y ties depth to vertical position.
		transform.position = new Vector3(transform.position.x, transform.position.y,transform.position.y);
	}
	public void TakeDamage (int i){
		if (dead) return;
		currentHealth -= i;
		// Health of zero or below kills the enemy, and dead then blocks further movement and
		// damage.
		if (currentHealth < 1){
			dead = true;
			rigid.velocity = Vector2.zero;
			anim.SetTrigger("Dead");
			manager.EnemyDead();
		}
		else if (!boss){
    		anim.SetTrigger ("TakeDamage");
			// Knockback of a third of a unit away from the player, taken from the current facing.
			transform.Translate(new Vector3(transform.localScale.x / 3,0,0));
		}
		// The hit is reported even on the killing blow.
		manager.SendDamage(transform.position);
	}
}
