/*
 * Awake resets listPos to -1, discarding any serialized value.
 */
using UnityEngine;


public class TreeData : MonoBehaviour
{
    public int listPos;

    private void Awake()
    {
        listPos = -1;
    }

}
