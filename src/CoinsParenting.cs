/*
 * Coin behaviour. When enabled, the coin detaches from its parent and switches all its children
 * on. It destroys itself as soon as a collider tagged LuiColl or ClaColl, or named Lui or Clarie,
 * enters or leaves its trigger.
 */
using UnityEngine;

public class CoinsParenting : MonoBehaviour {
	private float timer;

	void OnEnable(){
		// Detaching keeps the coin at its world position, so it no longer follows its former
		// parent.
		transform.parent = null;
		foreach(Transform child in transform) {
			child.gameObject.SetActive(true);		
		}
	}

	void OnTriggerEnter(Collider coll)
	{
		if (coll.gameObject.tag == "LuiColl" || coll.gameObject.name =="Lui") {
			Destroy (this.gameObject);
			System.GC.Collect ();
		}
		if (coll.gameObject.tag == "ClaColl" || coll.gameObject.name =="Clarie") {
			Destroy (this.gameObject);
			System.GC.Collect ();
		}
	}

	void OnTriggerExit(Collider coll)
	{
		if (coll.gameObject.tag == "LuiColl" || coll.gameObject.name =="Lui") {
			Destroy (this.gameObject);
			System.GC.Collect ();
		}
		if (coll.gameObject.tag == "ClaColl" || coll.gameObject.name =="Clarie") {
			Destroy (this.gameObject);
			System.GC.Collect ();
		}
	}

}
