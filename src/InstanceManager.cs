/*
 * Chooses which tagged spawn and trigger points are active in a scene. Awake collects the points,
 * and Start turns all of them off and then turns on exactly ten spawn points. It picks them at
 * random when there are more than ten. TriggerSpawn later turns on TriggerCount random inactive
 * trigger points, taking into account points that have since been destroyed.
 */
using System.Collections.Generic;
using UnityEngine;

public class InstanceManager : MonoBehaviour
{
    /// <summary>
    /// Holds the first instance that ran Awake; later instances destroy their own GameObject.
    /// </summary>
    public static InstanceManager _instance;
    [HideInInspector]
    public GameObject[] spawnPoints;
    [HideInInspector]
    public GameObject[] triggerPoints;
    public int TriggerCount;

    List<GameObject> spawnActive;

    private void Awake()
    {
        if(_instance == null)
        {
            _instance = this;
        }
        else
        {
            Destroy(gameObject);
        }
        // Points are gathered while they are still active, because FindGameObjectsWithTag does not
        // return inactive objects.
        spawnPoints = GameObject.FindGameObjectsWithTag("SpawnPoint");
        triggerPoints = GameObject.FindGameObjectsWithTag("TriggerPoint");
    }

    public void Start()
    {
        for(int i = 0; i < spawnPoints.Length; i++)
        {
            spawnPoints[i].SetActive(false);
        }
        for (int i = 0; i < triggerPoints.Length; i++)
        {
            triggerPoints[i].SetActive(false);
        }

        // With fewer than ten points, an error is logged and every spawn point stays off.
        if(spawnPoints.Length < 10)
        {
            Debug.LogError("Need much more");
        }
        else if(spawnPoints.Length == 10)
        {
            for (int i = 0; i < spawnPoints.Length; i++)
            {
                spawnPoints[i].SetActive(true);
            }
        }
        else
        {
            // Random indices are drawn until ten distinct points are on. An index that is already
            // active is simply drawn again, so no point is counted twice.
            int num = 0;
            while (num < 10)
            {
                int spawnIndex = Random.Range(0, spawnPoints.Length);
                if (!spawnPoints[spawnIndex].activeSelf)
                {
                    spawnPoints[spawnIndex].SetActive(true);
                    num++;
                    Debug.Log(num);
                }
            }
        }
        
    }

    public void TriggerSpawn()
    {
        // n counts only the points this call turned on.
        int n = 0;
        while(n < TriggerCount)
        {
            // Random.Range with integers excludes the upper bound, so every index in the array can
            // be drawn.
            int spawnIndex = Random.Range(0, triggerPoints.Length);
            if (triggerPoints[spawnIndex] != null && !triggerPoints[spawnIndex].activeSelf)
            {
                triggerPoints[spawnIndex].SetActive(true);
                n++;
                Debug.Log(n);
            }
            else
            {
                // After hitting an active or destroyed point, this checks whether any entry has been destroyed.
                bool isDestroyed = false;
                for (int i = 0; i < triggerPoints.Length; i++)
                {
                    // Unity's overloaded == reports a destroyed object as null, so this catches
                    // points removed after Awake.
                    if (triggerPoints[i] == null)                                                         
                    {
                        isDestroyed = true;
                        break;
                    }
                    else
                    {
                        isDestroyed = false;
                    }                  
                }
                if (isDestroyed == false || System.Array.TrueForAll(triggerPoints, point => point == null || point.activeSelf))
                {
                    // If no entry has been destroyed, or no point is left to turn on, the loop ends
                    // early, possibly with fewer than TriggerCount points on.
                    n = TriggerCount;
                }
            }
        }
    }
}
