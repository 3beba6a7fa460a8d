/*
 * When an object with an ObjectGrabber enters and that grabber holds food, reports the food's type
 * through OnCleanedFood and then calls TryEat on the grabber.
 */
using UnityEngine;
using UnityEngine.Events;
using static Util;

public class InteractableWater : MonoBehaviour
{
    public UnityEvent<ItemType> OnCleanedFood = new UnityEvent<ItemType>();

    private void OnTriggerEnter(Collider other)
    {
        ObjectGrabber grabber = other.GetComponent<ObjectGrabber>();
        if (grabber && grabber.CurrentlyGrabbing is GrabableFood food)
        {
            OnCleanedFood.Invoke(food.ObjectType);
            grabber.TryEat();
        }
    }
}
