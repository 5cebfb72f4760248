/*
 * Records which combined-mesh batch an object went into; -1 means none yet.
 */
using UnityEngine;

public class MeshCombinerRuntimeHelper : MonoBehaviour {

    public int listPos = -1;

}
