using UnityEngine;

/// <summary>
/// Keeps the board's skid marks as a ring buffer of sections: position, normal, the two edge points,
/// intensity and the index of the section it continues (-1 starts a new strip). When the buffer is
/// full the oldest section is overwritten. CharEffectsCtrl passes back the index it got last time,
/// or -1 after a gap, so consecutive sections join into strips.
/// </summary>
public class Skidmarks : MonoBehaviour
{
	public int maxMarks = 1024;
	// Width of a mark built from its centre; the head/tail form takes its edges from the board.
	public float markWidth = 0.275f;
	// Marks are lifted this far along the ground normal so they sit on the surface.
	public float groundOffset = 0.02f;
	// A section closer than this to the one it continues is not added; that one's index is returned.
	public float minDistance = 0.1f;

	private class MarkSection
	{
		public Vector3 pos;
		public Vector3 normal;
		public Vector3 left;
		public Vector3 right;
		public float intensity;
		public int lastIndex;
	}

	private MarkSection[] marks;
	private int nextIndex;
	private int markCount;

	/// <summary>
	/// Empties the buffer; called on every race (re)start.
	/// </summary>
	public void InitSkidmarks()
	{
		if (maxMarks <= 0)
		{
			throw new System.InvalidOperationException("Skidmarks: maxMarks must be positive");
		}
		marks = new MarkSection[maxMarks];
		for (int i = 0; i < maxMarks; i++)
		{
			marks[i] = new MarkSection();
			marks[i].lastIndex = -1;
		}
		nextIndex = 0;
		markCount = 0;
	}

	/// <summary>
	/// A mark of markWidth centred on pos, its edges across the direction of travel.
	/// </summary>
	public int AddSkidMark(Vector3 pos, Vector3 normal, Vector3 velocity, float intensity, int lastIndex)
	{
		Vector3 side = Vector3.Cross(velocity, normal).normalized * (markWidth * 0.5f);
		return AddSection(pos, normal, pos + side, pos - side, intensity, lastIndex);
	}

	/// <summary>
	/// A mark whose edges are the board's head and tail contact points (used when the board skids
	/// sideways); its normal is the mean of theirs.
	/// </summary>
	public int AddSkidMark(Vector3 pos, Vector3 head, Vector3 tail, Vector3 headNormal, Vector3 tailNormal, Vector3 velocity, float intensity, int lastIndex)
	{
		Vector3 normal = (headNormal + tailNormal).normalized;
		return AddSection(pos, normal, head, tail, intensity, lastIndex);
	}

	private int AddSection(Vector3 pos, Vector3 normal, Vector3 left, Vector3 right, float intensity, int lastIndex)
	{
		if (marks == null)
		{
			InitSkidmarks();
		}
		if (intensity > 1f)
		{
			intensity = 1f;
		}
		if (intensity <= 0f)
		{
			return -1;
		}
		if (lastIndex >= markCount)
		{
			lastIndex = -1;
		}
		Vector3 lift = normal * groundOffset;
		if (lastIndex >= 0 && Vector3.Distance(pos + lift, marks[lastIndex].pos) < minDistance)
		{
			return lastIndex;
		}

		MarkSection section = marks[nextIndex];
		section.pos = pos + lift;
		section.normal = normal;
		section.left = left + lift;
		section.right = right + lift;
		section.intensity = intensity;
		section.lastIndex = lastIndex;

		int index = nextIndex;
		nextIndex = (nextIndex + 1) % marks.Length;
		if (markCount < marks.Length)
		{
			markCount++;
		}
		return index;
	}
}
