/*
 * Each frame, stretches and rotates the first child, a line, so that it runs from this object to
 * its parent's position.
 */
using UnityEngine;

public class Balloon : MonoBehaviour {

	public int GestureId { get; set; }

	private Transform lineTranf;
	// Use this for initialization
	void Start () {

		lineTranf = transform.GetChild (0);
		lineTranf.position = transform.position;
	}
	
	// Update is called once per frame
	void Update () {
		// Atan only gives -90 to 90 degrees, so 180 is subtracted when the parent is not to the
		// right. The line then points back toward the parent.
		float angle = Mathf.Rad2Deg*Mathf.Atan((transform.position.y-transform.parent.position.y)/(transform.position.x-transform.parent.position.x));

		lineTranf.eulerAngles = new Vector3(0,0, transform.position.x>=transform.parent.position.x ? angle-180 : angle);

		float dis = Vector2.Distance(transform.position, transform.parent.position);
		Vector3 scale = lineTranf.localScale;
		scale.x = dis;
		lineTranf.localScale = scale;
	}
}
