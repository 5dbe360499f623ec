/*
 * Plays named states on the Animator found in this object's children. Idle starts after a random
 * delay of 0 to 0.5 seconds per instance. Each public method looks the Animator up again if the
 * field is still null.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AnimController : MonoBehaviour {

    public Animator anim;
    bool isJumping;

    void Awake() {
        anim = GetComponentInChildren<Animator>();
    }

    IEnumerator Start() {
        yield return new WaitForSeconds(Random.Range(0f,.5f));
        if (anim == null)
            anim = GetComponentInChildren<Animator>();
        anim.PlayInFixedTime("Idle");
    }

    public void Jump() {
        if (anim == null)
            anim = GetComponentInChildren<Animator>();
        anim.PlayInFixedTime("Jump");
    }

    public void Win() {
        if (anim == null)
            anim = GetComponentInChildren<Animator>();
        anim.PlayInFixedTime("Win");
    }

    public void Idle() {
        if (anim == null)
            anim = GetComponentInChildren<Animator>();
        anim.PlayInFixedTime("Idle");
    }

}
