/*
 * Draws editor gizmos, only while the object is selected, for the combined bounds of this
 * transform and its children: a wire box, an enclosing wire sphere and three center axis lines,
 * each toggled by its own field and drawn in Color.
 */
using UnityEngine;

public class RenderBounds : MonoBehaviour
{
	public bool ShowCenter;

	public bool DrawSphere;

	public Color Color = Color.white;

	public bool DrawCube = true;

	private void OnDrawGizmosSelected()
	{
		Gizmos.color = Color;
		Bounds bounds = default(Bounds);
		bool firstEncounter = false;

		if (GameManager.GetBoundWithChildren(transform, ref bounds, ref firstEncounter))
		{
			if (DrawCube)
			{
				Gizmos.DrawWireCube(bounds.center, bounds.size);
			}
			if (DrawSphere)
			{
				// Radius is the largest half-extent, so extents (1, 3, 2) give radius 3.
				Gizmos.DrawWireSphere(bounds.center, Mathf.Max(Mathf.Max(bounds.extents.x, bounds.extents.y), bounds.extents.z));
			}
		}

		if (ShowCenter)
		{
			Gizmos.DrawLine(new Vector3(bounds.min.x, bounds.center.y, bounds.center.z), new Vector3(bounds.max.x, bounds.center.y, bounds.center.z));
			Gizmos.DrawLine(new Vector3(bounds.center.x, bounds.min.y, bounds.center.z), new Vector3(bounds.center.x, bounds.max.y, bounds.center.z));
			Gizmos.DrawLine(new Vector3(bounds.center.x, bounds.center.y, bounds.min.z), new Vector3(bounds.center.x, bounds.center.y, bounds.max.z));
		}
	}
}
