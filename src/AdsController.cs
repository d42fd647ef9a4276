/*
 * Empty component; its only content is the Advertisements namespace import.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class AdsController : MonoBehaviour {

}
