/*
 * Deactivates its GameObject when the sibling BaseAnimation raises OnAnimationEnd, subscribing
 * once in Start.
 */
using UnityEngine;


[RequireComponent(typeof(BaseAnimation))]
public class DeactivateOnAnimatonEnd : MonoBehaviour {

	void Start() {
		BaseAnimation baseAnimation = GetComponent<BaseAnimation>();
		baseAnimation.OnAnimationEnd += Deactivate;
	}

	void Deactivate() {
		gameObject.SetActive(false);
	}

}
