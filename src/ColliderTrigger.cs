/*
 * Forwards each trigger entry to the listeners of OnEnter, passing the other collider.
 */
using UnityEngine;
using UnityEngine.Events;

public class ColliderTrigger : MonoBehaviour
{
    public UnityEvent<Collider> OnEnter = new UnityEvent<Collider>();

    private void OnTriggerEnter(Collider other)
    {
        OnEnter.Invoke(other);
    }
}
