/*
 * Reuse fires the configured animator trigger, if an Animator is attached. Unuse moves the object
 * to the world origin.
 */
using UnityEngine;

public class EffectScript : MonoBehaviour {

	private Animator mAnimator;
	private SpriteRenderer mSprite;

	public bool followPlayer = true;
	public bool destroyAfterPlayed = true;
	public string trigger = string.Empty;

	// Use this for initialization
	void Awake () {
		mAnimator = GetComponent<Animator>();
		mSprite = GetComponent<SpriteRenderer>();
	}
	
	// Update is called once per frame
	void Update () {
		if (destroyAfterPlayed && mSprite.sprite == null) {
			return;
		}
	}

	public void Reuse()
	{
		if (mAnimator != null) {
			mAnimator.SetTrigger(trigger);
		}
	}

	public void Unuse()
	{
		// Vector2.zero converts to a Vector3 with z set to 0.
		transform.position = Vector2.zero;
	}
}
