/*
 * Hands its transform back to an ObjectsContainer once its mesh is not visible to any camera. This
 * happens at once if it is already off-screen, and otherwise on the first Update after it becomes
 * invisible.
 */
using UnityEngine;

public class Crossroad : MonoBehaviour
{
	[SerializeField] private MeshRenderer mesh;

	private bool returnIfIsNotVisible;
	private ObjectsContainer container;

	void OnDisable()
	{
		// Cleared on disable, so a reused instance doesn't keep waiting to return.
		returnIfIsNotVisible = false;
	}

	public void ReturnIfIsNotVisible(ObjectsContainer container)
	{
		if (!mesh.isVisible)
		{
			container.EndUsing(transform);
		}
		else
		{
			// Parented to the container while it waits to go off-screen.
			transform.parent = container.transform;
			this.container = container;
			this.returnIfIsNotVisible = true;
		}
	}

	void Update()
	{
		if (returnIfIsNotVisible && !mesh.isVisible)
		{
			container.EndUsing(transform);
		}
	}
}
