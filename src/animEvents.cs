/*
 * Small helpers that act on the object's own hierarchy: they hide or show a sibling "hitDetector",
 * deactivate the object itself, start a skeleton attack on the parent and grandparent, and clear
 * the attacking flag on the object named "Player1".
 */
using System;
using UnityEngine;

[System.Serializable]
public class animEvents : MonoBehaviour
{
    public virtual void deactivateObject()
    {
        this.gameObject.SetActive(false);
    }

    public virtual void hideDetector()
    {
        Debug.Log("hey");
        // Looks up hitDetector as a child of this object's parent, so it must share that parent.
        this.transform.parent.Find("hitDetector").gameObject.SetActive(false);
    }

    public virtual void showDetector()
    {
        this.transform.parent.Find("hitDetector").gameObject.SetActive(true);
    }

    public virtual void boneAttack()
    {
        Animator anim = this.transform.parent.gameObject.GetComponent<Animator>();
        anim.Play("bone_attack");
        // The enemyController is expected two levels up. Setting attackTime together with
        // attacking gives that controller the start time of the attack.
        this.transform.parent.parent.GetComponent<enemyController>().attacking = true;
        this.transform.parent.parent.GetComponent<enemyController>().attackTime = Time.time;
    }

    public virtual void playerStopAttacking()
    {
        GameObject.Find("Player1").GetComponent<PlayerController>().attacking = false;
    }
}
