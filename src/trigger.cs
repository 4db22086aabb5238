/*
 * A fuel pickup. When the player enters, it refills their fuelcontroller to MaxFuel, and when the
 * player leaves, it destroys its own GameObject.
 */
using UnityEngine;

public class trigger : MonoBehaviour
{
    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Player")
        {
            // The player object must have a fuelcontroller component.
            other.gameObject.GetComponent<fuelcontroller>().Fuel = other.gameObject.GetComponent<fuelcontroller>().MaxFuel;
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if(other.gameObject.tag == "Player")
        {
            Destroy(gameObject);
        }
    }
}
