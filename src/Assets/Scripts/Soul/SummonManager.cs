/*
 * Spawns skeleton and arrow prefabs at this object's position, one per delay step, through
 * coroutines started by SummonSkeleton and SummonArrow.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SummonManager : MonoBehaviour
{
    public GameObject skeleton;
    public GameObject arrow;
    private float skeletonDelay = 0.5f;
    private float arrowDelay = 0.1f;
    private float timer;
    private float spawnCount;

    void Start()
    {
        
    }

    void Update()
    {
        
    }

    public void SummonSkeleton(int count){
        Debug.Log(string.Format("Summoning {0} skeletons.", count));
        spawnCount = count;
        // The coroutine is started by name, so the string must match the coroutine method.
        StartCoroutine("SummonSkeletonsCooldown");
    }

    public void SummonArrow(int count){
        Debug.Log(string.Format("Summoning {0} arrows", count));
        spawnCount = count;
        StartCoroutine("SummonArrowsCooldown");
    }


    IEnumerator SummonArrowsCooldown(){
        // Both coroutines read the shared spawnCount on every loop check, so a new Summon call
        // while one is running changes how many the running one makes.
        for(int i = 0; i < spawnCount; i++){
            Instantiate(arrow, transform.position, Quaternion.identity);
            // Arrows come 0.1 s apart and skeletons 0.5 s apart; for example, 20 arrows take about
            // 2 s.
            yield return new WaitForSeconds(arrowDelay);
        }

        yield return null;
    }
    
        IEnumerator SummonSkeletonsCooldown(){
        for(int i = 0; i < spawnCount; i++){
            Instantiate(skeleton, transform.position, Quaternion.identity);
            yield return new WaitForSeconds(skeletonDelay);
        }
        yield return null;
    }
}
