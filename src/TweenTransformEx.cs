/*
 * Holds two scene objects, set in the Inspector, beside a required TweenTransform.
 */
using DG.Tweening;
using UnityEngine;

[RequireComponent(typeof(TweenTransform))]
public class TweenTransformEx: MonoBehaviour
{
	public GameObject FromAnchor;	//自己选择
	public GameObject ToAnchor;		//自己选择
};
