/*
 * Sets the Animator's Bark flag on start and clears it 0.071 s later by coroutine, giving one
 * short bark; PlayAudio plays the AudioSource only when Utility.ins.PlayMusic is on.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DogControler : MonoBehaviour {

    AudioSource audio;
    Animator anim;
	void Start () {
        audio = GetComponent<AudioSource>();
        anim = GetComponent<Animator>();
        anim.SetBool("Bark", true);
        StartCoroutine("makeFalse");
	}

    public void PlayAudio()
    {
        if (Utility.ins.PlayMusic == true)
        {
            audio.Play();
        }
    }
    IEnumerator makeFalse()
    {
        yield return new WaitForSeconds(0.071f);
        anim.SetBool("Bark", false);
    }
}
