/*
 * Keeps a Unity scene stocked with a Bigfoot, wandering animals and pickups. A Bigfoot spawns
 * after a delay at a random point inside the NavMesh bounds, which are computed once and cached,
 * once the NavMeshAgent on this object can reach that point. Update adds at most one animal near
 * the player per frame until the target count is met, and animalDied lowers that target. When the
 * player enters this object's trigger, each pickup list is pruned of destroyed entries and gets
 * one new instance if it is under its cap.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;

public class AmmorRegenration : MonoBehaviour
{
    // Start is called before the first frame update
    public GameObject ParentPickables;
    /// <summary>
    /// Update deactivates ParentPickables every frame while the hiding flag is on and this renderer
    /// is not visible to any camera.
    /// </summary>
    public Renderer RefrenceToHidePickAblesObjects;
    public bool AllowoutofscreenpickablesHiding;
    public GameObject rainingPrefab;
    public GameObject FlateGunAmmo;
    public GameObject ShotGunAmo;
    public GameObject  healthPickupPrefab;
    public GameObject  camPickup;
    public GameObject  trappickup;
    public GameObject  meatpickup;
    
    /// <summary>
    /// Float caps compared against the matching list's Count; each trigger entry adds at most one
    /// instance per pickup type.
    /// </summary>
    public float HealthpickupCount;
    public float ShotGunAmmoCount;
    public float flateGunAmmoCount;
    public float camcount;
    public float trapcount;
    public float meatcount;

    public Transform heathPickupRegenrationPosition;
    public Transform FlareGunPosition;
    public Transform ShotGunammoposition;
    public Transform camposition;
    public Transform meatposition;
    public Transform trapposition;
   
    /// <summary>
    /// Holds spawned pickup instances; destroyed ones compare equal to null and are removed in
    /// ReInstantiate before counting.
    /// </summary>
    public List<Transform> ActiveShotGunAmmo;
    public List<Transform> ActiveflareGunAmo;
    public List<Transform> ActivehealthPickup;
    public List<Transform> ActiveCamPickup;
    public List<Transform> ActiveTrapPickup;
    public List<Transform> ActivemeatPickup;
    /// <summary>
    /// Update spawns animals while CurrentAnimals.Count is below this target.
    /// </summary>
    public float TotalNumberOfAnimals;
     public List<GameObject> Animals;
   public List<Transform> CurrentAnimals;
    public Transform player;
    public GameObject Bigfoot;
    private Vector3 minBoundsPoint;
    private Vector3 maxBoundsPoint;
    /// <summary>
    /// Negative infinity marks the bounds as not yet computed; the first FindGenrationPoint call
    /// fills them.
    /// </summary>
    private float boundsSize = Mathf.NegativeInfinity;
    public int animalDiedCount;
    void Start()
    {
        // Increments the stored "Rainy" counter; with no stored key the default 1 makes it 2.
        PlayerPrefs.SetInt("Rainy",PlayerPrefs.GetInt("Rainy",1)+1);
        
        StartCoroutine(waitBefreregenration(3));
}
    private Vector3 FindGenrationPoint()
    {
        // Bounds come from the NavMesh triangulation only once; later calls reuse the cached min,
        // max and size.
        if (boundsSize < 0)
        {
            // Starting min at +infinity and max at -infinity lets the first vertex set both
            // corners.
            minBoundsPoint = Vector3.one * Mathf.Infinity;
            maxBoundsPoint = -minBoundsPoint;

            Vector3[] vertices = NavMesh.CalculateTriangulation().vertices;
            foreach (var v in vertices)
            {
                if (minBoundsPoint.x > v.x)
                {
                    minBoundsPoint = new Vector3(v.x, minBoundsPoint.y, minBoundsPoint.z);
                }
                if (minBoundsPoint.y > v.y)
                {
                    minBoundsPoint = new Vector3(minBoundsPoint.x, v.y, minBoundsPoint.z);
                }
                if (minBoundsPoint.z > v.z)
                {
                    minBoundsPoint = new Vector3(minBoundsPoint.x, minBoundsPoint.y, v.z);
                }

                if (maxBoundsPoint.x < v.x)
                {
                    maxBoundsPoint = new Vector3(v.x, maxBoundsPoint.y, maxBoundsPoint.z);
                }
                if (maxBoundsPoint.y < v.y)
                {
                    maxBoundsPoint = new Vector3(maxBoundsPoint.x, v.y, maxBoundsPoint.z);
                }
                if (maxBoundsPoint.z < v.z)
                {
                    maxBoundsPoint = new Vector3(maxBoundsPoint.x, maxBoundsPoint.y, v.z);
                }
            }
            // The diagonal length scales the sampling radius below.
            boundsSize = Vector3.Distance(minBoundsPoint, maxBoundsPoint);
        }
        Vector3 randomPoint = new Vector3(Random.Range(minBoundsPoint.x, maxBoundsPoint.x), Random.Range(minBoundsPoint.y, maxBoundsPoint.y), Random.Range(minBoundsPoint.z, maxBoundsPoint.z));
        NavMeshHit hit;
        // Draws random points inside the box until one lies within boundsSize/100 of the mesh on
        // area mask 1; for example, a diagonal of 500 gives a radius of 5.
        while (!NavMesh.SamplePosition(randomPoint, out hit, boundsSize / 100, 1))
        {
            randomPoint = new Vector3(Random.Range(minBoundsPoint.x, maxBoundsPoint.x), Random.Range(minBoundsPoint.y, maxBoundsPoint.y), Random.Range(minBoundsPoint.z, maxBoundsPoint.z));
        }
        return hit.position;
    }
    public  bool CanReachTarget(Vector3 pos)
    
    {  NavMeshHit navHit;
       // Snaps the point onto the mesh within 2 units and fails when nothing is that close.
       if( !NavMesh.SamplePosition(pos, out navHit, 2, 1)){
           
            return false;
        }
         NavMeshPath path = new NavMeshPath();
         // Uses this object's own agent, so only a complete path from here counts; a partial or
         // invalid path returns false.
         GetComponent<NavMeshAgent>().CalculatePath(navHit.position, path);
        if ( path.status == NavMeshPathStatus.PathComplete ){
            // navigation success
            return true;

        }
        else{
            
           return false;
        }
    }
    public void RegenrateBigfoot(){

         OnScreenWarningObj a = new OnScreenWarningObj("Great.. You have done it! \nNow, search the forest to kill any remaining bigfoot"   , false, 5);
        FindObjectOfType<OnScreenWarning>().WarnUser(a);
        // Schedules the next Bigfoot spawn 5 seconds after showing the message.
        StartCoroutine(waitBefreregenration(5));
       
    }
   IEnumerator waitBefreregenration(float wait){
        yield return new WaitForSeconds(wait);
            Vector3 pos = FindGenrationPoint();
           
            // Tries one candidate per frame, so an unreachable run of points spreads over frames
            // instead of blocking one.
            while(!CanReachTarget(pos)){
                yield return null;
                
               
                pos = FindGenrationPoint();
                 }
            
            GameObject go = Instantiate(Bigfoot, pos, Quaternion.identity );
            // The agent is switched on only after the object exists at the chosen point.
            go.GetComponent<NavMeshAgent>().enabled = true;
    }
    // Update is called once per frame
    void Update()
    {
        if(AllowoutofscreenpickablesHiding==true &&  RefrenceToHidePickAblesObjects.isVisible==false){

        
            ParentPickables.gameObject.SetActive(false);
            print("Working");

        }
        
        // At most one animal is added per frame; if sampling misses, the spawn is retried on the
        // next frame.
        if(CurrentAnimals.Count<TotalNumberOfAnimals){
        
        Transform t2 = FindNextRandomPointOnWayPoint();
        if(t2)
        {

     // The integer Random.Range excludes its upper bound, so any index from 0 to Count-1 can be
     // picked.
     GameObject go= Instantiate(Animals[Random.Range(0,Animals.Count)], t2.position,  Quaternion.identity);
     
     go.GetComponent<NavMeshAgent>().enabled = true;
     CurrentAnimals.Add(go.transform);
        }
        }
        
    }
     Transform FindNextRandomPointOnWayPoint()
    {
        // Picks a point up to 100 units from the player; with a snap radius of 1, many samples
        // miss and null is returned.
        Vector3 randomDirection = Random.insideUnitSphere * 100f;
        randomDirection += player.transform.position;
        NavMeshHit navHit2;
        // A temporary object carries the position; Destroy only takes effect after the current
        // frame's update, so the caller reads the position in the same frame.
        GameObject empty = new GameObject ();
        Transform EmptryTransform =  empty.transform ;
        if (NavMesh.SamplePosition(randomDirection, out navHit2, 1, 1))
        {
  
        EmptryTransform.position =  navHit2.position;
        Destroy(empty);

    
      
        
        return EmptryTransform;
      }
      Destroy(empty);
      return null;
    }

    void  ReInstantiate(){
     // Pruning destroyed entries first makes each Count reflect only live pickups.
     ActiveShotGunAmmo.RemoveAll(s => s == null);
     ActiveflareGunAmo.RemoveAll(s => s == null);
    ActivehealthPickup.RemoveAll(s => s == null);
    ActivemeatPickup.RemoveAll(s => s == null);
    ActiveTrapPickup.RemoveAll(s => s == null);
    ActiveCamPickup.RemoveAll(s => s == null);
    // For example, a cap of 3 with 1 live pickup leaves 2 after one entry, so filling the cap
    // takes repeated entries.
    if(ActivehealthPickup.Count < HealthpickupCount ){

            GameObject go = GameObject.Instantiate(healthPickupPrefab, heathPickupRegenrationPosition.position, Quaternion.identity);
            ActivehealthPickup.Add(go.transform);
    
    }
     if(ActiveShotGunAmmo.Count < ShotGunAmmoCount ){

            GameObject go = GameObject.Instantiate(ShotGunAmo, ShotGunammoposition.position, Quaternion.identity);
            ActiveShotGunAmmo.Add(go.transform);
    
    }
    
      if(ActiveflareGunAmo.Count < flateGunAmmoCount ){

            GameObject go = GameObject.Instantiate(FlateGunAmmo, FlareGunPosition.position, Quaternion.identity);
            ActiveflareGunAmo.Add(go.transform);
    
    }
       if(ActiveCamPickup.Count < camcount ){

            GameObject go = GameObject.Instantiate(camPickup, camposition.position, Quaternion.identity);
            ActiveCamPickup.Add(go.transform);
    
    }
     if(ActivemeatPickup.Count < meatcount ){

            GameObject go = GameObject.Instantiate(meatpickup, meatposition.position, Quaternion.identity);
            ActivemeatPickup.Add(go.transform);
    
    }
     if(ActiveTrapPickup.Count < trapcount ){

            GameObject go = GameObject.Instantiate(trappickup, trapposition.position, Quaternion.identity);
            ActiveTrapPickup.Add(go.transform);
    
    }
        
    }
     /// <summary>
     /// On player entry: turns on off-screen hiding, refills pickups, shows them again and, if a
     /// Tutorial exists, hides its hand and sets its step to 10.
     /// </summary>
     private void OnTriggerEnter(Collider col){
        if(col.CompareTag("Player")){
            AllowoutofscreenpickablesHiding = true;
            ReInstantiate();
            
            ParentPickables.gameObject.SetActive(true);
            if (FindObjectOfType<Tutorial>()){
            FindObjectOfType<Tutorial>().hand.gameObject.SetActive(false);
            FindObjectOfType<Tutorial>().StepNumber = 10;
            }
            
            
        
            
        }
    }
    /// <summary>
    /// The target drops by one on every second death and never goes below 1 this way; for example,
    /// from 4 it becomes 3 at the 2nd death, 2 at the 4th and 1 at the 6th, then stays.
    /// </summary>
    public void animalDied(){
        animalDiedCount++;
        if(TotalNumberOfAnimals==1){
            return;
        }
        if(animalDiedCount%2==0){
TotalNumberOfAnimals--;
        }
        
    }
}
