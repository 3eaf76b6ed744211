/*
 * Transform helpers reset local position, rotation and scale to zero, identity and one, or replace
 * one axis of world or local position while keeping the other two. GameObject helpers walk a
 * hierarchy depth-first, adding or destroying components on the root and every descendant. The
 * public AddComponentRecursively overloads create a list, pass it by ref to private recursive
 * workers that append to it, then return it as an array.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

public static class ExtensionMethods
{
	public static void ResetLocalPosition (this Transform trans)
	{
		trans.localPosition = Vector3.zero;
	}
	public static void ResetLocalRotation (this Transform trans)
	{
		trans.localRotation = Quaternion.identity;
	}
	public static void ResetLocalScale (this Transform trans)
	{
		trans.localScale = Vector3.one;
	}
	public static void ResetLocalAll (this Transform trans)
	{
		trans.ResetLocalPosition ();
		trans.ResetLocalRotation ();
		trans.ResetLocalScale ();
	}
	public static void SetPositionX (this Transform trans, float xVal)
	{
		// Vector3 is a struct returned by copy, so one axis cannot be assigned in place; a full
		// vector is rebuilt from the current other two axes.
		trans.position = new Vector3 (xVal, trans.position.y, trans.position.z);
	}
	public static void SetPositionY (this Transform trans, float yVal)
	{
		trans.position = new Vector3 (trans.position.x, yVal, trans.position.z);
	}
	public static void SetPositionZ (this Transform trans, float zVal)
	{
		trans.position = new Vector3 (trans.position.x, trans.position.y, zVal);
	}
	public static void SetLocalPositionX (this Transform trans, float xVal)
	{
		trans.localPosition = new Vector3 (xVal, trans.localPosition.y, trans.localPosition.z);
	}
	public static void SetLocalPositionY (this Transform trans, float yVal)
	{
		trans.localPosition = new Vector3 (trans.localPosition.x, yVal, trans.localPosition.z);
	}
	public static void SetLocalPositionZ (this Transform trans, float zVal)
	{
		trans.localPosition = new Vector3 (trans.localPosition.x, trans.localPosition.y, zVal);
	}

	/// <summary>
	/// Adds a new T to go and to every descendant, parent before children; a null result from
	/// AddComponent is not listed.
	/// </summary>
	private static void AddComponentRecursively<T> (GameObject go, ref List<T> components) where T : Component
	{
		if (components == null) {
			components = new List<T> ();
		}
		// Unity's bool conversion treats null and destroyed objects as false, which ends recursion
		// on that branch.
		if (go) {
			T t = go.AddComponent<T> ();
			if (t) {
				components.Add (t);
			}
			
			for (int i=0; i<go.transform.childCount; i++) {
				AddComponentRecursively (go.transform.GetChild (i).gameObject, ref components); 
			}
		}
	}

	/// <summary>
	/// Only objects that already have T_required are changed; an existing T_add is reused and
	/// listed rather than doubled. Children are visited whether or not the parent matched.
	/// </summary>
	private static void AddComponentRecursively<T_add,T_required> (GameObject go, ref List<T_add> components) 
		where T_add : Component
		where T_required : Component
	{
		if (components == null) {
			components = new List<T_add> ();
		}
		if (go) {
			if (go.GetComponent<T_required> ()) {
				T_add t = go.GetComponent<T_add> ();
				if (!t) {
					t = go.AddComponent<T_add> ();
					if (t) {
						components.Add (t);
					}
				} else {
					components.Add (t);
				}
			}
			for (int i=0; i<go.transform.childCount; i++) {
				AddComponentRecursively<T_add,T_required> (go.transform.GetChild (i).gameObject, ref components); 
			}
		}
	}

	public static T[] AddComponentRecursively<T> (this GameObject go) where T : Component
	{
		List<T> components = new List<T> ();
		AddComponentRecursively<T> (go, ref components);
		return components.ToArray ();
	}

	public static T_add[] AddComponentRecursively<T_add,T_required> (this GameObject go) 
		where T_add : Component 
		where T_required : Component
	{
		List<T_add> components = new List<T_add> ();
		AddComponentRecursively<T_add,T_required> (go, ref components);
		return components.ToArray ();
	}

	public static void RemoveComponentRecursively<T> (this GameObject go) where T : Component
	{
		if (go) {
			T t = go.GetComponent<T> ();
			if (t) {
				// Destroy is deferred to the end of the frame, and only the first T per object is
				// removed.
				GameObject.Destroy (t);
			}
			for (int i=0; i<go.transform.childCount; i++) {
				RemoveComponentRecursively<T> (go.transform.GetChild (i).gameObject); 
			}
		}
	}
}
