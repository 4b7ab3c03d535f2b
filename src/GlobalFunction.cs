/*
 * Holds global settings and a helper that starts a DOTween movement for a found target according
 * to its TargetTweenStyle.
 */
using VelleNix.Controller;

using DG.Tweening;

using UnityEngine;

public static class GlobalFunction{
    public static bool UnlockLevels{get;set;} = false;

	public static int sceneId = 0;

    public static int ChapterId() {
        // Scene 3 gives chapter 2.
        return sceneId - 1;
    }

	public static float soundBgVolume = 1f;
	public static float soundItemVolume = 1f;

	public static void PlayTween(Transform target, GameEnum.TargetTweenStyle style){
		// The collider is disabled first so the target cannot be clicked again while it moves.
		if(target.GetComponent<BoxCollider2D>())
			target.GetComponent<BoxCollider2D>().enabled = false;
		Vector3 to;
		switch(style){
			case GameEnum.TargetTweenStyle.none:
				break;
			case GameEnum.TargetTweenStyle.birdFly1:
				to = new Vector3 (9f, 0f, 0f);
	          	// Destroyed once the tween has brought it to the end point.
	          	target.DOMove(to, 5f).OnComplete(() => DestroyTarget(target, to));
	          	SoundController._instance.StopSound(target.gameObject);
			break;
			case GameEnum.TargetTweenStyle.car:
				Vector3 end = new Vector3 (10f, 0f, 0f);
				// Loops forever, jumping back to the start each cycle.
				target.DOMove(end, 2f).SetLoops(-1);
			break;
		}
	}

	public static void DestroyTarget(Transform trans, Vector3 vector){
		// Unity's Vector3 equality allows a tiny tolerance, so the object is destroyed only if it
		// sits at the end point.
		if(trans.position == vector)
			Object.Destroy(trans.gameObject);
	}
}
