/*
 * Lets an object be picked up. Interact marks it taken and makes its rigidbody kinematic so
 * physics stops moving it, and StopHolding reverses both. Prompt and SetTargeted only show or hide
 * the two marker objects.
 */
using UnityEngine;
using static Util;

public class GrabableObject : MonoBehaviour
{
    [SerializeField] public ItemType ObjectType;
    [SerializeField] public Transform LeftHandPosition;
    [SerializeField] public Transform RightHandPosition;
    [SerializeField] private GameObject _prompt;
    [SerializeField] private GameObject _highlight;

    public bool CanBeGrabbed { get; private set; } = true;

    public void Prompt(bool show)
    {
        _prompt.SetActive(show);
    }

    public void SetTargeted(bool targeted)
    {
        _highlight.SetActive(targeted);
    }

    public void Interact()
    {
        CanBeGrabbed = false;
        // Requires a Rigidbody on the same object.
        GetComponent<Rigidbody>().isKinematic = true;
    }

    public void StopHolding()
    {
        CanBeGrabbed = true;
        GetComponent<Rigidbody>().isKinematic = false;
    }
}
