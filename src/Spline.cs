/*
 * Draws a Catmull-Rom curve through the nodes added by callers plus the current mouse position,
 * rebuilt in a LineRenderer every frame.
 */
using UnityEngine;

public class Spline : MonoBehaviour
{
    private LineRenderer lineRenderer;

    private readonly System.Collections.Generic.List<Vector3> m_Path = new System.Collections.Generic.List<Vector3>();

    private void Start()
    {
        lineRenderer = GetComponent<LineRenderer>();
    }

    private void Update()
    {
        Vector3 mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        mousePos.z = 0;
        // The mouse point is added only for this interpolation and removed right after, so m_Path
        // keeps just the nodes from AddNode.
        m_Path.Add(mousePos);

        System.Collections.Generic.IEnumerable<Vector3> interPoints = Interpolate.NewCatmullRom(m_Path.ToArray(), 10, false);
        m_Path.RemoveAt(m_Path.Count - 1);

        // The points are counted first because positionCount must be set before SetPosition
        // indices are valid.
        int totalPoint = 0;
        foreach (Vector3 item in interPoints)
        {
            totalPoint++;
        }

        lineRenderer.positionCount = totalPoint;

        int index = 0;
        foreach (Vector3 item in interPoints)
        {
            lineRenderer.SetPosition(index++, item);
        }
    }

    public void Clear()
    {
        m_Path.Clear();
    }

    public void AddNode(Vector3 v)
    {
        m_Path.Add(v);
    }

    public void RemoveLastNode()
    {
        // On an empty path this throws ArgumentOutOfRangeException.
        m_Path.RemoveAt(m_Path.Count - 1);
    }
}
