using System.Collections.Generic;
using UnityEngine;
using System;




/// <summary>
/// Merges tree meshes into batches: one leaf-style batch and one wood-style batch per batch of
/// trees. Each batch starts a new batch once the counted vertices pass vertexLimit, to stay under
/// the 16-bit index limit of 65535.
/// </summary>
public class TutorialCreateForest : MonoBehaviour
{

    
    public Transform combinedMeshParent;
    public GameObject combinedWoodObj;
    public GameObject combinedLeafObj;
    [System.NonSerialized]
    public List<GameObject> combinedWoodList = new List<GameObject>();
    [System.NonSerialized]
    public List<GameObject> combinedLeafList = new List<GameObject>();
    public int meshListCounter = 0;
    public List<GameObject> allTrees = new List<GameObject>();

    public int verticesSoFar;
    public int vertexLimit = 30000; //max is 65535

    
    void Start()
    {
        CombineTrees();
    }
    void CombineTrees()
    {
        List<CombineInstance> combineIWood = new List<CombineInstance>(); //initialize the first combine list
        List<CombineInstance> combineILeaf = new List<CombineInstance>();


        CombineInstance ci, ci2; //initialise temporary combine instances
        ci = new CombineInstance();
        ci2 = new CombineInstance();

        verticesSoFar = 0;
        meshListCounter = 0;

        for (int i = 0; i < allTrees.Count; i++) //loop through all existing tree instances
        {
            // Only the root renderer is disabled. Child renderers, including LOD children, stay as
            // they are.
            allTrees[i].GetComponent<MeshRenderer>().enabled = false; //disable all original tree renderers
            // Records which combined batch this tree ends up in, so it can be matched to
            // combinedWoodList/combinedLeafList entries by index.
            allTrees[i].GetComponent<TreeData>().listPos = meshListCounter;

            int firstOfTree = combineILeaf.Count;
            foreach (MeshFilter meshFilter in allTrees[i].GetComponentsInChildren<MeshFilter>(true))
            { //loop through all meshes in each tree, including LOD
                // Reading .material creates a per-renderer instance whose name carries the "
                // (Instance)" suffix, so the suffix is stripped before the name is compared.
                var currentMat = meshFilter.GetComponent<MeshRenderer>().material.name.Replace(" (Instance)", string.Empty);
                if (currentMat == "Cedar_branch" || currentMat == "Pine_branch" || currentMat == "barkpinwhlw")
                { //only get wood and leaf meshes
                    ci.mesh = meshFilter.mesh; //the current tree's mesh
                    ci.transform = meshFilter.transform.localToWorldMatrix; //the current tree's transform
                    if (currentMat == "barkpinwhlw")
                    {
                        // The bark and branch meshes store wood and foliage in opposite submesh
                        // slots. That is why ci and ci2 pick mirrored indices for the same mesh.
                        ci.subMeshIndex = 1;
                    }
                    else
                    {
                        ci.subMeshIndex = 0;
                    }
                    combineILeaf.Add(ci); //add the CombineInstance to the combine list
                    // Only the leaf-side vertex count is added, even though each mesh goes into
                    // both lists.
                    verticesSoFar += meshFilter.mesh.vertexCount;
                    if (currentMat == "barkpinwhlw")
                    {
                        ci2.subMeshIndex = 0;
                    }
                    else
                    {
                        ci2.subMeshIndex = 1;
                    }
                    ci2.mesh = meshFilter.mesh; //the current tree's mesh
                    ci2.transform = meshFilter.transform.localToWorldMatrix; //the current tree's transform
                    combineIWood.Add(ci2); //add the CombineInstance to the combine list
                }
            }

            // The check runs per tree. A tree that passes the limit on its own keeps its own batch
            // instead of being retried.
            if (verticesSoFar > vertexLimit && firstOfTree > 0) { //see if the combined mesh has reached our limit

                // Re-processes this tree in the next batch, so all of its combine instances are
                // removed from this one.
                i--; //go back a step to fix initial tree combining
                combineIWood.RemoveRange(firstOfTree, combineIWood.Count - firstOfTree); //remove this tree's combine instances to make space for the combinedMesh
                combineILeaf.RemoveRange(firstOfTree, combineILeaf.Count - firstOfTree); //remove this tree's combine instances to make space for the combinedMesh

                CreateCombinedMesh(combineIWood, combinedWoodObj, combinedWoodList); //create the combinedMesh from the combine instance list
                CreateCombinedMesh(combineILeaf, combinedLeafObj, combinedLeafList); //create the combinedMesh from the combine instance list
                combineIWood.Clear(); //clear the list to get ready for the next combined mesh start
                combineILeaf.Clear(); //clear the list to get ready for the next combined mesh start
                verticesSoFar = 0;
                meshListCounter++;
            }


        }
        //create the combinedMesh for the REMAINING combine instance list, that didn't meet the vertexLimit
        CreateCombinedMesh(combineIWood, combinedWoodObj, combinedWoodList);
        CreateCombinedMesh(combineILeaf, combinedLeafObj, combinedLeafList);
    }

    void CreateCombinedMesh(List<CombineInstance> meshDataList, GameObject meshHolderObj, List<GameObject> combinedHolderList)
    { //Creates a combined mesh from a combine instance list. Takes MeshHolderObj, to which the combined mesh will be assigned and also the list to which it will be appended
        Mesh cMesh = new Mesh(); //the combined mesh
        cMesh.name = meshHolderObj.name;
        // With the default mergeSubMeshes the instances collapse into one submesh, and the world
        // matrices bake in the placement, which is why the holder is spawned at the origin.
        cMesh.CombineMeshes(meshDataList.ToArray());
        GameObject combinedTree = Instantiate(meshHolderObj, Vector3.zero, Quaternion.identity); //initialise treeholder gameobject
        combinedTree.transform.parent = combinedMeshParent; //since this is runtime parent it to a GO
        combinedTree.GetComponent<MeshFilter>().mesh = cMesh; //assign the mesh
        combinedHolderList.Add(combinedTree); //add the mesh to the combinedlist
    }
}
