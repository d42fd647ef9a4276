/*
 * Sets the Run animation flag in Start and clears it whenever the object is disabled; PlayAudio
 * plays the attached AudioSource only while Utility.ins.PlayMusic is true.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DogControlerScene2 : MonoBehaviour {

    Animator anim;
    void OnDisable()
    {
        anim.SetBool("Run", false);
    }
    void Start () {
        anim = GetComponent<Animator>();
        anim.SetBool("Run", true);
	}
    public void PlayAudio()
    {
        if (Utility.ins.PlayMusic == true)
        {
            GetComponent<AudioSource>().Play();
        }
    }
    IEnumerator makeFalse()
    {
        yield return new WaitForSeconds(3.071f);
        anim.SetBool("Run", false);
    }
}
