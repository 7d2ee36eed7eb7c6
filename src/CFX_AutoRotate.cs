using UnityEngine;

public class CFX_AutoRotate : MonoBehaviour
{
	public Vector3 rotation;
	public Space space = Space.Self; // The space to use when rotating: self or world

	private void Update()
	{
		// Rotation is in degrees per second; scaling by deltaTime keeps the speed independent of
		// frame rate.
		transform.Rotate(rotation * Time.deltaTime, space);
	}
}
