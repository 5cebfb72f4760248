using UnityEngine;

/// <summary>
/// Start has no body, so this component does nothing at run time.
/// </summary>
public class PlatformDependentScaling : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}


}
