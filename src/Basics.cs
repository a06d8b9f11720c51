/*
 * Moves two cubes back and forth forever from startup, one with the DOMove shortcut and one with a
 * generic getter and setter tween.
 */
using UnityEngine;
using DG.Tweening;

public class Basics : MonoBehaviour {

	public Transform cubeA, cubeB;

	void Start()
	{
		DOTween.Init(false, true, LogBehaviour.ErrorsOnly);
		
		cubeA.DOMove(new Vector3(-2,2,0), 1).SetRelative().SetLoops(-1, LoopType.Yoyo);
		DOTween.To (()=> cubeB.position, x=> cubeB.position = x, new Vector3(-2,2,0), 1).SetRelative().SetLoops(-1 ,LoopType.Yoyo);
	}
}
