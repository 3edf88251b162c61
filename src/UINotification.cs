/*
 * A pooled notification that returns itself to the pool 2.5 seconds after being enabled, or after
 * a delay the caller sets with CloseNotificationAfterSeconds.
 */
using UnityEngine;
using System.Collections;

public class UINotification : MonoBehaviour {
	private float defLifeTime = 2.5f;

	void OnEnable(){
		StartCoroutine(AutoCloseNotification(defLifeTime));
	}

	void OnDisable(){
		StopAllCoroutines();
	}

	IEnumerator AutoCloseNotification(float sec){
		yield return new WaitForSeconds(sec);
		ObjectPool.Instance.ReturnItemToPool(this.gameObject);
	}
	
	public void CloseNotificationAfterSeconds(float seconds){
		// Cancels the pending default timer, so only the new delay closes the notification.
		StopAllCoroutines();
		StartCoroutine(AutoCloseNotification(seconds));
	}
}
