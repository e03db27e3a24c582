/*
 * Drives an Animator from trigger contacts and from outside calls. OnTriggerEnter sorts the other
 * collider's world position into one of nine cells and writes that cell as "ShootDirection".
 * isCatch and Win set a float status, turn IK off and send a message to NotifyObject. Reset zeroes
 * both parameters. Each IK pass applies the weight fields while ikActive is true, and zeroes them
 * otherwise. The animator is fetched in Start, so the public methods rely on Start having run.
 */
using System;
using UnityEngine;

[Serializable]
public class AI_SMY : MonoBehaviour
{
    /// <summary>
    /// Read on every IK pass. isCatch and Win set it false; nothing in this class sets it true.
    /// </summary>
    public bool ikActive = false;
    /// <summary>
    /// Optional target. When it is null, the look-at weight is still applied but no look-at
    /// position is set.
    /// </summary>
    public Transform LookAtFootball;
    public float leftFootWeightPosition = 1;
    public float leftFootWeightRotation = 1;
    public float rightFootWeightPosition = 1;
    public float rightFootWeightRotation = 1;
    public float leftHandWeightPosition = 1;
    public float leftHandWeightRotation = 1;
    public float rightHandWeightPosition = 1;
    public float rightHandWeightRotation = 1;
    public float lookAtWeight = 1;
    /// <summary>
    /// Receives EventName through SendMessage. When it is null, Notify sends nothing.
    /// </summary>
    public GameObject NotifyObject;
    /// <summary>
    /// The method name called on NotifyObject. The event word ("isCatch" or "win") goes along as
    /// its argument.
    /// </summary>
    public string EventName = "OnShootingFinished";

    protected Animator animator;

    void Start()
    {
        this.animator = (Animator) this.GetComponent(typeof (Animator));
    }

    void FixedUpdate()
    {
    }

    public void isCatch()
    {
        // The status values written here are 2 for a catch, 1 for a win and 0 from Reset.
        this.animator.SetFloat("ShootS\u0008tatus", 2f);
        this.ikActive = false;
        this.Notify("isCatch");
    }

    public void Win()
    {
        this.animator.SetFloat("ShootS\u0008tatus", 1f);
        this.ikActive = false;
        this.Notify("win");
    }

    void OnTriggerEnter(Collider other)
    {
        // Rows are chosen by height: below 1.1, below 1.48, or above. Columns are chosen by x, and
        // cells are numbered left to right and bottom up, from 1 to 9. For example, y = 1.3 and x
        // = 0.7 gives 6.
        if (other.transform.position.y < 1.1f)
        {
            if (other.transform.position.x > 0.55f)
                animator.SetInteger("ShootDirection", 3);
            else if (other.transform.position.x < -0.55f)
                animator.SetInteger("ShootDirection", 1);
            else
                animator.SetInteger("ShootDirection", 2);
        }
        else if (other.transform.position.y < 1.48f)
        {
            // The right edge of this row is 0.6, not 0.55. So x = 0.58 gives 5 here but gives 3 in
            // the bottom row.
            if (other.transform.position.x > 0.6f)
                animator.SetInteger("ShootDirection", 6);
            else if (other.transform.position.x < -0.55f)
                animator.SetInteger("ShootDirection", 4);
            else
                animator.SetInteger("ShootDirection", 5);
        }
        else
        {
            if (other.transform.position.x > 0.55f)
                animator.SetInteger("ShootDirection", 9);
            else if (other.transform.position.x < -0.55f)
                animator.SetInteger("ShootDirection", 7);
            else
                animator.SetInteger("ShootDirection", 8);
        }
    }

    void Notify(String Event)
    {
        // An empty event word is dropped. DontRequireReceiver lets the send go through even when
        // no method matches.
        if (string.IsNullOrEmpty(Event)) return;
        if (null != this.NotifyObject)
            this.NotifyObject.SendMessage(this.EventName, Event, SendMessageOptions.DontRequireReceiver);
    }

    public void Reset()
    {
        // Zeroing both parameters returns the state-machine inputs to their idle values.
        this.animator.SetInteger("ShootDirection", 0);
        this.animator.SetFloat("ShootS\u0008tatus", 0f);
    }

    //a callback for calculating IK
    void OnAnimatorIK()
    {
        //if the IK is active, set the position and rotation directly to the goal. 
        if (this.animator)
        {
            //set the position and the rotation of the left hand where the left hand IK goal is 
            if (ikActive)
            {
                // The weights are reapplied on every IK pass, so changes made to the fields at
                // runtime take effect on the next frame.
                animator.SetIKPositionWeight(AvatarIKGoal.LeftFoot, leftFootWeightPosition);
                animator.SetIKRotationWeight(AvatarIKGoal.LeftFoot, leftFootWeightRotation);
                animator.SetIKPositionWeight(AvatarIKGoal.RightFoot, rightFootWeightPosition);
                animator.SetIKRotationWeight(AvatarIKGoal.RightFoot, rightFootWeightRotation);
                animator.SetIKPositionWeight(AvatarIKGoal.LeftHand, leftHandWeightPosition);
                animator.SetIKRotationWeight(AvatarIKGoal.LeftHand, leftHandWeightRotation);
                animator.SetIKPositionWeight(AvatarIKGoal.RightHand, rightHandWeightPosition);
                animator.SetIKRotationWeight(AvatarIKGoal.RightHand, rightHandWeightRotation);
                // After the overall weight, the arguments are body 0.3, head 0.6, eyes 1 and clamp
                // 1.
                animator.SetLookAtWeight(lookAtWeight, 0.3f, 0.6f, 1f, 1f);
                if (this.LookAtFootball != null)
                    animator.SetLookAtPosition(LookAtFootball.position);
            }
                //if the IK is not active, set the position and rotation of the hand and head back to the original position
            else
            {
                // Zero weights let the animation clip's own poses play unmodified.
                animator.SetIKPositionWeight(AvatarIKGoal.LeftFoot, 0);
                animator.SetIKRotationWeight(AvatarIKGoal.LeftFoot, 0);
                animator.SetIKPositionWeight(AvatarIKGoal.RightFoot, 0);
                animator.SetIKRotationWeight(AvatarIKGoal.RightFoot, 0);
                animator.SetIKPositionWeight(AvatarIKGoal.LeftHand, 0);
                animator.SetIKRotationWeight(AvatarIKGoal.LeftHand, 0);
                animator.SetIKPositionWeight(AvatarIKGoal.RightHand, 0);
                animator.SetIKRotationWeight(AvatarIKGoal.RightHand, 0);
                animator.SetLookAtWeight(0);
            }
        }
    }
}
