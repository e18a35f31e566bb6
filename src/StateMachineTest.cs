/*
 * Registers two enter callbacks on state S3 of "Base Layer" through the shared listener, the first
 * firing only once, and draws a button that plays state S1.
 */
using UnityEngine;
using Utility;

public class StateMachineTest : MonoBehaviour
{

    public Animator animator;
    void Awake()
    {
        // Get returns the same listener component on both calls, so both lambdas end up in one
        // list for S3.
        StateMachineListener.Get(animator).Add(StateMachineEvent.OnEnter, "Base Layer", "S3", () =>
        {
            Debug.Log("Update once");
        },true);
        StateMachineListener.Get(animator).Add(StateMachineEvent.OnEnter, "Base Layer", "S3", () =>
        {
            Debug.Log("Update --");
        });
    }
    void Call()
    {
        Debug.Log("Call-----------");
    }
    void OnGUI()
    {
        if (GUI.Button(new Rect(0, 0, 100, 30), "play"))
        {
            animator.Play("S1");
        }
    }
}
