// Stand-in for the first-person controller package: a pickup that heals the player.
using UnityEngine;

public class HealthPickup : MonoBehaviour
{
    public float healthToAdd = 25;

    public void PickUpItem()
    {
        FPSPlayer player = FindObjectOfType<FPSPlayer>();
        if (player)
            player.HealPlayer(healthToAdd);
        Destroy(gameObject);
    }
}
