/*
 * Rolls its transform about local X in proportion to how far it moved along the parent's Z, like a
 * wheel of radius R. Optionally, it tilts the holder sideways according to lateral speed.
 */
using UnityEngine;

public class DonutRotateAndTilt : MonoBehaviour 
{
	[SerializeField] private float R = 5.5f;
	[SerializeField] private bool tilt = true;

	[SerializeField] private Transform holder;
	private Rigidbody rigBody;
	private float rotationX;
	private Vector3 lastPosition;

	private void Awake()
	{
		rigBody = this.GetComponentInParent<Rigidbody>();
	}

	void FixedUpdate()
	{
		Vector3 dif = transform.position - lastPosition;
		dif = transform.parent.InverseTransformVector(dif);

		// Distance divided by circumference gives turns; with R 5.5 the circumference is about
		// 34.56, so moving 1 unit adds about 10.4°.
		rotationX += dif.z / (2 * Mathf.PI * R) * 360;
		// Keeps the angle within ±360.
		rotationX %= 360;

		transform.localRotation =
			Quaternion.Euler(new Vector3(rotationX, 0, 0));

		if (tilt)
		{
			// dif.x over deltaTime is lateral speed; for example, 0.1 units in 0.02 s is 5
			// units/s, which gives a 10° tilt.
			holder.localRotation =
				Quaternion.Euler(new Vector3(0, 0, dif.x * 2 / Time.deltaTime));

		}
		lastPosition = transform.position;
	}
}
