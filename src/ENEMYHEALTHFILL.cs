using UnityEngine;

/// <summary>
/// Empty component: Start and Update hold no logic, so attaching it changes nothing.
/// </summary>
public class ENEMYHEALTHFILL : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
