/*
 * Plays a one-shot UI effect started from Start: grows the element, waits SecondsDelayMove, slides
 * it right until x passes 1500, then destroys its GameObject.
 */
using UnityEngine;
using System.Collections;

public class AnimateUi : MonoBehaviour
{
	public float SecondsDelayMove;
	public float ScaleAnimation = 1.3f;
	public float SecondsScale = 1;

	void Start()
	{
		StartCoroutine(Animate());
	}

	IEnumerator Animate()
	{
		var rect = GetComponent<RectTransform>();
		Vector3 startScale = transform.localScale;

		while (rect.localScale.x < startScale.x * ScaleAnimation)
		{
			// Each step adds a share of the current scale, so growth compounds; a ratio of 1.3
			// takes about 0.26 × SecondsScale seconds.
			rect.localScale += rect.localScale * Time.deltaTime / SecondsScale;
			yield return 0;
		}

		var timer = new Timer(SecondsDelayMove);

		while (!timer.IsExpired())
		{
			yield return 0;
		}

		while (transform.position.x < 1500)
		{
			rect.position += Vector3.right * Time.deltaTime * 1000;
			yield return 0;
		}

		Destroy(gameObject);
	}
}
