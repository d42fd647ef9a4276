/*
 * Obstacle behaviour. The object destroys itself when a collider tagged LuiColl or ClaColl, or
 * named Lui or Clarie, enters or leaves its trigger. Unlike the coin and pickup versions, it does
 * not leave its parent when enabled.
 */
using UnityEngine;

public class ObstaclesParenting : MonoBehaviour {
	private float timer;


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
