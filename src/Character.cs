/*
 * Runs the player. It moves right at a fixed speed every physics step and keeps a jump level in
 * the animator. Each frame it measures height above the Ground layer to place a shadow and to turn
 * a platform collider back on while falling. Touching a LandCollider resets the jump level to 0
 * and leaving one sets it to 1. Touching a Monster bounces the player upward. DoJump and DoAttack
 * are called from outside, and current points at the last instance to wake.
 */
using UnityEngine;

public class Character : MonoBehaviour {
	public static Character current = null;

	private Animator mAnimator;
	private Transform mShadow;
	private Rigidbody2D mRigidbody2D;
	private BoxCollider2D mPlatformCollider;
	private float mDistToGround;

	public float speed = 10f;
	public float jumpForce = 14f;
	public float superJumpForce = 14f;
	public float blankJumpForce = 16f;
	public float stepForce = 10f;

	public int attack = 40;

	private const float minHeightForSuperJump = 2;

	void Awake()
	{
		mAnimator = GetComponent<Animator> ();
		mShadow = transform.Find ("Shadow");
		mRigidbody2D = GetComponent<Rigidbody2D> ();

		current = this;
		mPlatformCollider = transform.Find ("Platform").gameObject.GetComponent<BoxCollider2D> ();
	}

	// Use this for initialization
	void Start () {

	}

	void Update()
	{
		// Cached so that DoJump, called later from input, can read it. float.MaxValue means no
		// ground was found within 100 units below.
		mDistToGround = DistanceToGround ();

		// While the player overlaps a Monster and is not in the Attack state, this frame skips the
		// platform and shadow updates.
		if(!IsAttacking () && CheckHitMonster())
		{
			return;
		}

		if (mPlatformCollider != null) 
		{
			// Turns the platform collider back on only while moving down with ground found below.
			if (IsFalldown () && mDistToGround > 0 && mDistToGround != float.MaxValue)
			{
				mPlatformCollider.enabled = true;
			}
		}

		if (mShadow != null) 
		{
			mShadow.position = new Vector2 (transform.position.x, transform.position.y - mDistToGround);
			// The shadow shrinks with height and is clamped to 0.2..1. For example, 4 units up
			// gives 1 - 0.4 = 0.6.
			mShadow.localScale = Vector3.one * Mathf.Max (Mathf.Min (1f - mDistToGround / 10f, 1f), 0.2f);
		}
	}

	void FixedUpdate()
	{
		transform.Translate (speed * Time.fixedDeltaTime, 0, 0);
	}

	void OnCollisionEnter2D (Collision2D collision)
	{
		if (collision.gameObject.name.StartsWith ("LandCollider"))
		{
			mAnimator.SetInteger ("jumpLv", 0);
		}
		else if (collision.gameObject.CompareTag("Monster")) 
		{
			mRigidbody2D.velocity = Vector2.up * stepForce;
		}
	}

	void OnCollisionExit2D (Collision2D collision)
	{
		if (collision.gameObject.name.StartsWith ("LandCollider")) {
			mAnimator.SetInteger ("jumpLv", 1);
		}
	}

	void OnTriggerEnter2D(Collider2D collider)
	{
		if (collider.name.StartsWith ("LandCollider"))
		{
			if (collider.isTrigger) 
			{
				print ("Jump to blank");
				collider.enabled = false;
			} 
			else 
			{
				mPlatformCollider.enabled = false;
			}
		}
	}

	public void DoJump()
	{
		if(!GetComponent<Collider2D>().enabled)
		{
			return;
		}
		// Jump levels: 0 after touching land, 1 after the first jump or leaving land, 2 after a
		// super jump. A press at level 2 does nothing.
		int lv = mAnimator.GetInteger ("jumpLv");
		if (lv == 0) {
            
			mAnimator.SetInteger ("jumpLv", 1);
			mRigidbody2D.velocity = Vector2.up * jumpForce;
		}
		else if (lv == 1) 
		{
			// The second jump is refused while falling within 0.1 units of the ground.
			if (IsFalldown () && mDistToGround <= 0.1f) 
			{
				return;
			}

			mAnimator.SetInteger ("jumpLv", 2);
			mRigidbody2D.velocity = Vector2.up * superJumpForce;
		}
	}

	public void DoAttack()
	{
		mAnimator.SetTrigger ("doAttack");
	}

	private void Attack()
	{
		Collider2D[] enemies  = Physics2D.OverlapAreaAll(transform.position + new Vector3(-0.2f,0,0), transform.position + new Vector3(1.5f,1.5f,0), 1<<LayerMask.NameToLayer("Monster"));
		foreach (Collider2D i in enemies)
		{
			
		}
	}

	private bool CheckHitMonster()
	{
		Collider2D ret = Physics2D.OverlapCircle (transform.position + new Vector3 (0, 0.8f, 0), 0.3f, 1 << LayerMask.NameToLayer ("Monster"));
		return ret != null;
	}

	private bool IsAttacking()
	{
		AnimatorStateInfo asinfo = mAnimator.GetCurrentAnimatorStateInfo (1);
		return asinfo.IsName ("Attack");
	}

	private bool IsOnBlank()
	{
		RaycastHit2D rh = Physics2D.Raycast (transform.position, -Vector2.up, 100.0f, 1 << LayerMask.NameToLayer ("Ground"));
		return rh.collider == null;
	}

	private float DistanceToGround()
	{
		RaycastHit2D hit = Physics2D.Raycast(transform.position, -Vector2.up, 100.0f, 1<<LayerMask.NameToLayer("Ground"));
		if (hit.collider != null) 
		{
			return transform.position.y - hit.point.y;
		}

		return float.MaxValue;
	}

	private bool IsFalldown()
	{
		return mRigidbody2D.velocity.y < -0.001f;
	}
}
