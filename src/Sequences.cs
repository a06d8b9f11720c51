using UnityEngine;
using DG.Tweening;

public class Sequences : MonoBehaviour {

	public Transform target;

	void Start()
	{
		Sequence mySequence = DOTween.Sequence();
		
		// Add a movement tween at the beginning
		mySequence.Append(target.DOMoveY(2, 1));
		// Run a rotation tween together with the previous one
		mySequence.Join(target.DORotate(new Vector3(0, 135,0), 1));
		// Add a scale tween
		mySequence.Append(target.DOScaleY(0.2f, 1));
		// Insert a relative movement tween at the start that lasts the whole sequence
		mySequence.Insert(0, target.DOMoveX(4, mySequence.Duration()).SetRelative());

		// Four Yoyo loops play forward, back, forward and back: 4 × 2 s = 8 s in total.
		mySequence.SetLoops(4, LoopType.Yoyo);
	}
}
