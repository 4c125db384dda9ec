/*
 * Destroys its own GameObject whenever EffectPlayed is invoked.
 */
using UnityEngine;

public class Effect : MonoBehaviour {

	public void EffectPlayed()
	{
		Destroy (gameObject);
	}
}
