/*
 * Links a game object to its color group, orbit and solved pose. TestPoint adds the rotated bias
 * to the local position, and tracks test that point during a drag.
 */
using UnityEngine;

public class Piece
{
    public int colorId, orbitId;
    public GameObject gameObject;
    public (Vector3 pos, Quaternion rot) defaultPos;
    public Vector3 LocalPosition { get => gameObject.transform.localPosition; set => gameObject.transform.localPosition = value; }
    public Quaternion LocalRotation { get => gameObject.transform.localRotation; set => gameObject.transform.localRotation = value; }
    public Vector3 bias = Vector3.zero;
    public Vector3 TestPoint { get => LocalPosition + LocalRotation * bias; }
}
