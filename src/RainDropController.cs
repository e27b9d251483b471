/*
 * Spawns animated drops under this transform at random intervals between gap.x and gap.y seconds,
 * with at most maxNum alive at once. Each drop gets a random position within ±range and a uniform
 * random scale between size.x and size.y, then plays its SpriteAnimation once. When the animation
 * completes, the drop is hidden and queued for reuse instead of being destroyed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class RainDropController : MonoBehaviour {

    public GameObject prefab;
    public Vector2 size;
    public Vector2 gap;
    public int maxNum;
    public Vector3 range;
    Transform tf;
    float lastGenerateTime;
    Dictionary<GameObject, bool> bornAnis;
    Queue<GameObject> collectedAnis;

	// Use this for initialization
	void Start () {
        bornAnis = new Dictionary<GameObject, bool>();
        collectedAnis = new Queue<GameObject>();
        tf = transform;
        StartCoroutine(generate());
	}
	
	// Update is called once per frame
	void Update () {
	
	}
    IEnumerator generate(){
        lastGenerateTime = Time.realtimeSinceStartup;
        while (true)
        {
            yield return new WaitForSeconds(Random.Range(gap.x, gap.y));
            // At the cap, nothing spawns this round and the loop waits another random gap before
            // checking again.
            if(bornAnis.Count < maxNum) {
                GameObject obj;
                if (collectedAnis.Count > 0)
                {
                    // Pooled drops are already parented here, so only fresh instances need
                    // SetParent.
                    obj = collectedAnis.Dequeue();
                    obj.SetActive(true);
                }
                else
                {
                    obj = Instantiate(prefab);
                    obj.transform.SetParent(tf);
                }
                obj.transform.localPosition = new Vector3(Random.Range(-range.x, range.x), Random.Range(-range.y, range.y), Random.Range(-range.z, range.z));
                float s = Random.Range(size.x, size.y);
                obj.transform.localScale = new Vector2(s, s);
                bornAnis.Add(obj, true);
                obj.GetComponent<SpriteAnimation>().play(1, false, onAniComplete);
            }
        }
    }

    /// <summary>
    /// Called by the animation with the finished object. Removing it from bornAnis frees a slot
    /// under maxNum.
    /// </summary>
    void onAniComplete(GameObject ani){
        ani.SetActive(false);
        bornAnis.Remove(ani);
        collectedAnis.Enqueue(ani);
    }
}
