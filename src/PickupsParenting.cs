/*
 * Pickup behaviour, matching the coin one. On enable it leaves its parent, staying at its world
 * position, and reactivates each child. Any contact by Lui or Clarie, matched by tag or name, on
 * entering or leaving the trigger destroys it.
 */
using UnityEngine;

public class PickupsParenting : MonoBehaviour {
	void OnEnable(){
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
