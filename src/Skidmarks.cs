using UnityEngine;

/// <summary>
/// Keeps the board's skid marks as a ring buffer of sections: position and the index of the section
/// it continues (-1 starts a new strip). When the buffer is full the oldest section is overwritten.
/// CharEffectsCtrl passes back the index it got last time, or -1 after a gap, so consecutive sections
/// join into strips.
/// </summary>
public class Skidmarks : MonoBehaviour
{
	public int maxMarks = 1024;
	// Set by CharEffectsCtrl for its straight marks.
	public float markWidth = 0.275f;
	// Marks are lifted this far along the ground normal so they sit on the surface.
	public float groundOffset = 0.02f;
	// A section closer than this to the one it continues is not added; that one's index is returned.
	public float minDistance = 0.1f;

	private class MarkSection
	{
		public Vector3 pos;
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
	/// A mark at pos, lifted along normal.
	/// </summary>
	public int AddSkidMark(Vector3 pos, Vector3 normal, Vector3 velocity, float intensity, int lastIndex)
	{
		return AddSection(pos, normal, intensity, lastIndex);
	}

	/// <summary>
	/// A mark at pos when the board skids sideways, lifted along the mean of the board's head and
	/// tail normals.
	/// </summary>
	public int AddSkidMark(Vector3 pos, Vector3 head, Vector3 tail, Vector3 headNormal, Vector3 tailNormal, Vector3 velocity, float intensity, int lastIndex)
	{
		Vector3 normal = (headNormal + tailNormal).normalized;
		return AddSection(pos, normal, intensity, lastIndex);
	}

	private int AddSection(Vector3 pos, Vector3 normal, float intensity, int lastIndex)
	{
		if (marks == null)
		{
			InitSkidmarks();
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
