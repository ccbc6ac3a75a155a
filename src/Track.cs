using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary> Abstract class for tracking whether a piece deviates from its puzzle solution rotation, translation. </summary>
public abstract class Track
{
    /// <summary>
    /// Used to detect when the track should no longer be refreshed.
    /// </summary>
    public System.Func<bool> isWellInteracting;

	/// <summary>
	/// Degree(s) to rotate from initial checking position.
	/// </summary>
	public float state;
	/// <summary>
	/// Backup copies that SwitchState swaps with the live values.
	/// </summary>
	private float state2;

	/// <summary>
	/// Refresh and reset track's state.
	/// </summary>
	public void Reset() { state = 0; onRightPosition = true; }
	/// <summary>
	/// Whether this track is in a right position. Subclassical methods should pay attention to this field under other operations.
	/// </summary>
	public bool onRightPosition = true;
	private bool onRightPosition2 = true;

	/// <summary>
	/// Switch `state` and `onRightPosition` with the backup value.
	/// </summary>
	public virtual void SwitchState() { float f = state; state = state2; state2 = f; bool boo = onRightPosition; onRightPosition = onRightPosition2; onRightPosition2 = boo; }

	/// <summary>
	/// Detect whether `point` is in the track.
	/// </summary>
	public abstract bool Test(Vector3 point);
	/// <summary>
	/// Move the sequence of transforms `ts` by distance `from` to `to` in this track.
	/// </summary>
	public abstract void Move(IEnumerable<Transform> ts, Vector3 from, Vector3 to);
	/// <summary>
	/// Move the sequence of transforms `ts` to the rightest position.
	/// Work like Round(state).
	/// </summary>
	/// <returns> Whether this piece have done moving to the well-posed position. </returns>
	public abstract bool MoveEnd(IEnumerable<Transform> ts);
	/// <summary>
	/// Get the distance between `from` and the boundary of track in the direction of `towards`.
	/// </summary>
	public abstract float GetDistance(Vector3 from, Vector3 towards);

	/// <summary>
	/// A piece resting in a solved spot moves only while isWellInteracting allows it. A piece out
	/// of place can always move.
	/// </summary>
	public bool IsMoveable()
	{
		return !onRightPosition || isWellInteracting();
	}
}

/// <summary> For pieces that can be rotated with all positions right </summary>
public class Circle : Track
{
	public readonly Vector3 center;
	public readonly float r;
	public readonly float unit;
	/// <summary> n-fold symmetry </summary>
	public readonly int sym;

    /// <summary>
    /// Gets the current state of the piece corresponding to the set of symmetry transformations.
    /// </summary>
    /// <returns> Returns `-1` if the state is not compatible with any of the symmetries. </returns>
    public int GetCanonicalIndex()
    {
        if (!onRightPosition)
            return -1;
        // The modulo of a negative value stays negative in C#, so -1 of 4 is lifted to 3 on the
        // next line.
        int index = Mathf.RoundToInt(state / 360f * sym) % sym;
        return index + (index < 0 ? sym : 0);
    }

	/// <summary>
	/// sym must be non-zero, since MoveEnd divides 360 by it.
	/// </summary>
	public Circle(Vector3 center, float r, int sym, System.Func<bool> isWellInteracting)
	{
		this.center = center;
		this.r = r;
		this.sym = sym;
        this.isWellInteracting = isWellInteracting;
	}
	public override bool Test(Vector3 point) { return (point - center).magnitude < r; }
	public override void Move(IEnumerable<Transform> ts, Vector3 from, Vector3 to)
	{
		// Rotating about Vector3.down with a positive DeltaAngle turns the piece the same way the
		// pointer moved.
		float delta = Tools.DeltaAngle(from - center, to - center);
		foreach (Transform t in ts)
			t.RotateAround(t.parent.TransformPoint(center), Vector3.down, delta);
		state += delta; onRightPosition = false;
	}
	public override bool MoveEnd(IEnumerable<Transform> ts)
	{
		float p = 360.0f / sym;
		float delta = Mathf.Round(state / p) * p - state;
		// Snaps only within 15 degrees of a symmetry step. Otherwise the piece stays off position
		// and false is returned.
		if (Mathf.Abs(delta) < 15)
		{
			foreach (Transform t in ts)
				t.RotateAround(t.parent.TransformPoint(center), Vector3.down, delta);
			state = Mathf.Round(state / p) * p;
			onRightPosition = true; return true;
		}
		else
			return false;
	}
	public override float GetDistance(Vector3 from, Vector3 towards)
	{
		if (!Test(from))
			return -1;
		Vector3 tmp = center - from;
		// Ray against circle: pc is the projection of the centre onto the direction. The result is
		// the distance forward to the boundary, and -1 means the start point is outside.
		float pc = Vector3.Dot(tmp, towards) / towards.magnitude;
		return Mathf.Sqrt(r * r - tmp.sqrMagnitude + pc * pc) + pc;
	}
}
public class Ring : Track
{
	public readonly Vector3 center;
	public readonly float r1, r2;
	public readonly float unit;
	/// <summary> n-fold symmetry </summary>
	public readonly int sym;

	public Ring(Vector3 center, float r1, float r2, int sym, System.Func<bool> isWellInteracting)
	{
		this.center = center;
		this.r1 = r1;
		this.r2 = r2;
		this.sym = sym;
        this.isWellInteracting = isWellInteracting;
	}
	public override bool Test(Vector3 point) { float ms = (point - center).magnitude; return ms > r1 && ms < r2; }
	public override void Move(IEnumerable<Transform> ts, Vector3 from, Vector3 to)
	{
		float delta = Tools.DeltaAngle(from - center, to - center);
		foreach (Transform t in ts)
			t.RotateAround(t.parent.TransformPoint(center), Vector3.down, delta);
		state += delta; onRightPosition = false;
	}
	public override bool MoveEnd(IEnumerable<Transform> ts)
	{
		float p = 360.0f / sym;
		float delta = Mathf.Round(state / p) * p - state;
		if (Mathf.Abs(delta) < 15)
		{
			foreach (Transform t in ts)
				t.RotateAround(t.parent.TransformPoint(center), Vector3.down, delta);
			state = Mathf.Round(state / p) * p;
			onRightPosition = true;
			return true;
		}
		else
			return false;
	}
	public override float GetDistance(Vector3 from, Vector3 towards)
	{
		if (!Test(from))
			return -1;
		Vector3 tmp = center - from;
		float pc = Vector3.Dot(tmp, towards) / towards.magnitude;
		// Measures only to the outer radius r2. The inner edge r1 is not taken into account.
		return Mathf.Sqrt(r2 * r2 - tmp.sqrMagnitude + pc * pc) + pc;
	}
}
public class Slide : Track
{
	public readonly Vector3 start;
	public readonly Vector3 direction;
	public readonly float xPadding;
	public readonly float yPadding;
	public readonly float unit;
	public readonly int minState;
	public readonly int maxState;

	public Slide(Vector3 start, Vector3 direction, int minState, int maxState, float xPadding, float yPadding, float unit, System.Func<bool> isWellInteracting)
	{
		this.start = start;
		this.direction = direction.normalized;
		this.minState = minState;
		this.maxState = maxState;
		this.xPadding = xPadding;
		this.yPadding = yPadding;
		this.unit = unit;
        this.isWellInteracting = isWellInteracting;
	}
	public override float GetDistance(Vector3 from, Vector3 towards)
	{
		if (!Test(from))
			return -1;
		return xPadding * 4 * Mathf.Abs(Vector3.Dot(direction, towards.normalized));
	}
	public override void Move(IEnumerable<Transform> ts, Vector3 from, Vector3 to)
	{
		// The change is in units of unit. It is clamped so that state stays within [minState,
		// maxState].
		float delta = Vector3.Dot(to - from, direction) / unit;
		delta = Mathf.Clamp(delta, minState - state, maxState - state);
		foreach (Transform t in ts)
			t.localPosition += delta * unit * direction;
		state += delta; onRightPosition = false;
	}
	public override bool MoveEnd(IEnumerable<Transform> ts)
	{
		float delta = Mathf.Round(state) - state;
		// Snaps to the nearest whole step only within 0.2 of a unit.
		if (Mathf.Abs(delta) < 0.2f)
		{
			foreach (Transform t in ts)
				t.localPosition += delta * unit * direction;
			state = Mathf.Round(state);
			onRightPosition = true; return true;
		}
		else
			return false;
	}
	public override bool Test(Vector3 point)
	{
		// Perpendicular distance from the line through start along direction, measured in the XZ
		// plane.
		return Mathf.Abs(Vector3.Dot(Vector3.down, Vector3.Cross(point - start, direction))) < yPadding;
	}
}
public class Curve : Track
{
	public readonly Vector3 center;
	public readonly float r;
	public readonly float ratio;
    public readonly int period;
	public struct Segment
	{
		public int start, end;
		public System.Func<float, Vector3> at;
		public System.Func<Vector3, float> invAt;
	}
	public readonly Vector3[] poss;
	public readonly Segment[] ss;
	private readonly float[] states;
	private readonly float[] states2;

	/// <summary> Create a segment of a curve using a arc of circle </summary>
	public static Segment FromArc(Vector3 center, float R, float r, float startAngle, float deltaAngle, int startSep, int endSep
		)
	{ return new Segment { start = startSep, end = endSep, at = (f) => center + R * Tools.FromAngle((f - startSep) / (endSep - startSep) * deltaAngle + startAngle),
			invAt = (v) => {
				if (Mathf.Abs(Vector3.Distance(v, center) - R) >= r) return -1;
                float tmp = Tools.CounterClockwiseAngle(Tools.FromAngle(startAngle), v - center);
                // For a clockwise arc (negative deltaAngle), the counterclockwise angle is shifted
                // into [-360, 0) so that the ratio comes out positive.
                float f = (deltaAngle > 0 ? tmp : tmp - 360) / deltaAngle * (endSep - startSep) + startSep;
                if (f > endSep)
                    return -1;
                return f;
			} }; }

	/// <summary> Create a segment of a curve using a line </summary>
	public static Segment FromLine(Vector3 start, Vector3 direction, float r, int startSep, int endSep)
	{
		return new Segment
		{
			start = startSep,
			end = endSep,
			at = (float f) => start + (f - startSep) * r * direction,
			invAt = (Vector3 v) =>
			{
				// Along-line parameter in steps of r. tbias is the sideways offset in steps of r
				// and must stay under half a step.
				float temp = Vector3.Dot(v - start, direction) / r + startSep;
				float tbias = Vector3.Dot(v - start, Vector3.Cross(direction, Vector3.down)) / r;
				if (temp < startSep || temp > endSep || Mathf.Abs(tbias) >= 0.5f)
					return -1;
				return temp;
			}
		};
	}

	public Curve(Segment[] ss, float r, int period, Vector3 center, float ratio, System.Func<bool> isWellInteracting)
	{
		this.ss = ss;
		this.r = r;
		this.period = period;
		this.center = center;
		this.ratio = ratio;
        this.isWellInteracting = isWellInteracting;
		states = new float[period];
		states2 = new float[period];
	}


	/// <summary> Mapping from denser parameter space to obviouser position space </summary>
	public Vector3 At(float f)
	{
		// Segment ranges are half-open [start, end). A parameter in no segment gives Vector3.zero.
		foreach (Segment s in ss)
			if (f >= s.start && f < s.end)
				return s.at(f);

		return default;
	}
	/// <summary>
	///  Inverse mapping from position space to parameter space. 
	///  Return `-1` if invalid.
	/// </summary>
	float InvAt(Vector3 v)
	{
		float temp;
		foreach (Segment s in ss)
			if ((temp = s.invAt(v)) >= 0)
				return temp;

		return -1;
	}

	public override bool Test(Vector3 point) { return InvAt(point) >= 0; }
	public override float GetDistance(Vector3 from, Vector3 towards) { return Test(from) ? float.PositiveInfinity : -1; }
	public override void Move(IEnumerable<Transform> ts, Vector3 from, Vector3 to)
	{
		if (onRightPosition)
		{
			// Parameters are read from positions only at the start of a drag, and later frames
			// carry them on. The order of ts must stay the same between calls and count no more
			// than period.
			int i = -1;
			foreach (Transform t in ts)
				states[++i] = InvAt(t.localPosition);
			onRightPosition = false;
		}

		// The z offset is scaled by ratio, so an elliptical track reads as a circle. One full turn
		// advances the parameter by period.
		float delta = Tools.DeltaAngle(new Vector3(from.x - center.x, 0, (from.z - center.z) * ratio), new Vector3(to.x - center.x, 0, (to.z - center.z) * ratio)) / 360 * period;

		int j = -1;
		foreach (Transform t in ts)
		{
			states[++j] += delta;
			if (states[j] < 0)
				states[j] += period;
			else if (states[j] > period)
				states[j] -= period;
			t.localPosition = At(states[j]);
		}
	}
    /// <summary>
    /// Requires period = 2.
    /// </summary>
    public override bool MoveEnd(IEnumerable<Transform> ts)
    {
        // Snaps to half-integer parameters (0.5, 1.5) using the first piece. The same delta is
        // applied to every piece so they keep their spacing.
        float delta = Mathf.Round(states[0] - 0.5f) - (states[0]-0.5f);
        if (Mathf.Abs(delta) < 0.2f) // Assume period is 2
        {
            int i = -1;
            foreach (Transform t in ts)
            {
                ref float state = ref states[++i];
                // No wrap is applied here. A parameter pushed to exactly period finds no segment
                // in At.
                t.localPosition = At(state += delta);
            }
            onRightPosition = true; return true;
        }
        else
            return false;
    }

	public override void SwitchState()
	{
		base.SwitchState();
		for (int i = 0; i < states.Length; i++)
		{
			float temp = states[i];
			states[i] = states2[i];
			states2[i] = temp;
		}
	}
}
