using System.Collections.Generic;
using UnityEngine;

public static class Interpolate
{
	/// <summary>
	/// Points of a Catmull-Rom curve through the nodes, slices steps from one node to the next;
	/// with loop the curve also runs from the last node back to the first. Fewer than two nodes are
	/// given back as they are.
	/// </summary>
	public static IEnumerable<Vector3> NewCatmullRom(Vector3[] nodes, int slices, bool loop)
	{
		if (nodes.Length < 2)
		{
			foreach (Vector3 node in nodes)
			{
				yield return node;
			}
			yield break;
		}

		int last = nodes.Length - 1;
		int segments = loop ? nodes.Length : last;
		for (int i = 0; i < segments; i++)
		{
			Vector3 p0 = nodes[loop ? (i + last) % nodes.Length : System.Math.Max(i - 1, 0)];
			Vector3 p1 = nodes[i];
			Vector3 p2 = nodes[(i + 1) % nodes.Length];
			Vector3 p3 = nodes[loop ? (i + 2) % nodes.Length : System.Math.Min(i + 2, last)];
			for (int s = 0; s < slices; s++)
			{
				float t = (float)s / slices;
				yield return 0.5f * (2 * p1 + (p2 - p0) * t + (2 * p0 - 5 * p1 + 4 * p2 - p3) * (t * t) + (3 * p1 - p0 - 3 * p2 + p3) * (t * t * t));
			}
		}
		yield return loop ? nodes[0] : nodes[last];
	}
}
