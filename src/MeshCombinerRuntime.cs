using UnityEngine;
using System.Collections.Generic;
using System.Linq;


/// <summary>
/// Combines the meshes under each entry of objects that use toCombineMaterial into child holder
/// objects, starting a new holder whenever the vertex count passes vertexLimit.
/// </summary>
public class MeshCombinerRuntime : MonoBehaviour {
    private List<GameObject> combinedmeshesList = new List<GameObject>();
    public Material toCombineMaterial;
    public List<GameObject> objects = new List<GameObject>();
    public bool AtStart = true;
    public int meshListCounter;
    public bool exploreHierarchy;
    public int verticesSoFar;
    public int vertexLimit = 30000; //max 65000, but save some room for other meshes. make sure that multiple of 3  

    // Use this for initialization
    void Start () {
        if (AtStart) {
            CombineMesh();
        }
    }

    public void CombineMesh () {
        //remove pre-existing combined meshes
        if (combinedmeshesList.Count > 0) {
            foreach(GameObject m in combinedmeshesList) {
                Destroy(m);
            }
        }
        List<CombineInstance> meshDataList = new List<CombineInstance>();
        // CombineInstance is a struct, so each Add stores a copy and reusing ci for every mesh is
        // fine.
        CombineInstance ci = new CombineInstance();
        verticesSoFar = 0;
        meshListCounter = 0;

        for (int q = 0; q < objects.Count; q++) {

            //Add a script to keep track of what mesh it was added to
            objects[q].AddComponent<MeshCombinerRuntimeHelper>();
            // Records which combined holder this object went into, counting from 0.
            objects[q].GetComponent<MeshCombinerRuntimeHelper>().listPos = meshListCounter;

            //disable all renderers
            foreach (MeshRenderer mr in objects[q].GetComponentsInChildren<MeshRenderer>()) {
                mr.enabled = false;
            }

            //cycle through all meshfilters we want to include
            int firstOfObject = meshDataList.Count;
            foreach (MeshFilter mf in objects[q].GetComponentsInChildren<MeshFilter>(true)) {
                // Reading .material gives a per-renderer instance named with " (Instance)", so
                // that suffix is stripped before comparing with the shared material's name.
                string lastMatName = mf.GetComponent<MeshRenderer>().material.name.Replace(" (Instance)", string.Empty);

                //if material is the same as the material we want to combine
                if (lastMatName == toCombineMaterial.name) {
                    ci.mesh = mf.mesh;
                    ci.transform = mf.gameObject.transform.localToWorldMatrix;
                    verticesSoFar += mf.mesh.vertexCount;
                    meshDataList.Add(ci);
                }
                else {
                    Debug.Log ("Out Of material Mesh found at " + gameObject.name + mf.name);
                }
            }

            //get around the 65k vertices limit by splitting it into multiple meshes; an object
            //that passes the limit alone keeps its own batch
            if (verticesSoFar > vertexLimit && firstOfObject > 0)   {
                q--; //redo the run if we reached meshlimit
                meshDataList.RemoveRange(firstOfObject, meshDataList.Count - firstOfObject);
                CreateCombinedMesh(meshDataList, toCombineMaterial, combinedmeshesList);
                meshDataList.Clear();
 
                verticesSoFar = 0;
                meshListCounter++;
            }
        }
 
        //when done, create mesh holders...
        CreateCombinedMesh(meshDataList, toCombineMaterial, combinedmeshesList);
    }
 
    private void CreateCombinedMesh(List<CombineInstance>  meshDataList , Material BaseMaterial, List<GameObject> combinedHolderList ) {
        //create combined mesh
        Mesh cMesh = new Mesh();
        cMesh.name = BaseMaterial.name;
        // Each instance's localToWorldMatrix is baked into the vertices, so the result is already
        // in world space.
        cMesh.CombineMeshes(meshDataList.ToArray());
 
        //create mesh holder
        GameObject CombinedHolder = new GameObject();
        // The vertices are in world space, so the holder sits at the origin with no rotation;
        // setting parent afterwards keeps that world pose.
        CombinedHolder.transform.position = Vector3.zero;
        CombinedHolder.transform.rotation = Quaternion.identity;
        CombinedHolder.name = BaseMaterial.name;
        CombinedHolder.AddComponent<MeshFilter>();
        CombinedHolder.GetComponent<MeshFilter>().mesh = cMesh;
        CombinedHolder.AddComponent<MeshRenderer>();
        CombinedHolder.GetComponent<MeshRenderer>().material = BaseMaterial;
        CombinedHolder.transform.parent = gameObject.transform;
 
        combinedHolderList.Add(CombinedHolder);
    }
}
