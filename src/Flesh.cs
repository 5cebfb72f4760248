// Meat that a bite eats away; once none is left it is useless and cannot be picked up.
using UnityEngine;

public class Flesh : MonoBehaviour
{
    public bool Useless;
    public float MeatLeft = 100;

    public void ConsumeFlesh(Damage damage)
    {
        MeatLeft -= damage.damageValue;
        if (MeatLeft <= 0)
        {
            MeatLeft = 0;
            Useless = true;
        }
    }
}
