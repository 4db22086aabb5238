/*
 * Persists level progress in PlayerPrefs and restores it: Save records which spawn and trigger
 * points are active, the player's position and rotation, both survival counters and the trigger
 * count, and Load writes those values back onto the same objects. Start calls Load only when
 * MenuController reports a saved game, so key names and array order must match between the two
 * methods.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
[DefaultExecutionOrder(1)]
public class SaveManager : MonoBehaviour
{
    /// <summary>
    /// Static handle that SurvivalController uses to reach Save; the first SaveManager to run Start
    /// claims it.
    /// </summary>
    public static SaveManager _instance;
    public InstanceManager instanceManager;
    /// <summary>
    /// Flag buffers rebuilt by each Save and replaced by each Load; index i matches spawnPoints[i]
    /// or triggerPoints[i].
    /// </summary>
    private bool[] activeSpawn;
    private bool[] activeTrigger;
    GameObject player;
    // Start, not Awake, and after the other scripts: the saved points must replace the ones that
    // InstanceManager.Start lays out.
    private void Start()
    {
        if (_instance == null)
        {
            _instance = this;
        }
        else
        {
            // The duplicate's object is destroyed, yet the rest of Start still runs on it,
            // including Load when a save exists.
            Destroy(gameObject);
        }
        player = GameObject.FindGameObjectWithTag("Player");
        if (GameObject.Find("MenuController").GetComponent<MenuController>()._isSaved)
        {
            Load();
        }
    }

    /// <summary>
    /// Reads points through InstanceManager._instance, while Load uses the assigned instanceManager
    /// field.
    /// </summary>
    public void Save()
    {

        activeSpawn = new bool[InstanceManager._instance.spawnPoints.Length];
        activeTrigger = new bool[InstanceManager._instance.triggerPoints.Length];
        for (int i = 0; i < InstanceManager._instance.spawnPoints.Length; i++)
        {
            activeSpawn[i] = InstanceManager._instance.spawnPoints[i].activeSelf;

        }
        for (int i = 0; i < InstanceManager._instance.triggerPoints.Length; i++)
        {
            // A destroyed point is kept as hidden.
            activeTrigger[i] = InstanceManager._instance.triggerPoints[i] != null && InstanceManager._instance.triggerPoints[i].activeSelf;

        }
       
        PlayerPrefsX.SetBoolArray("SpawnPoints", activeSpawn);
        PlayerPrefsX.SetBoolArray("TriggerPoints", activeTrigger);


        // The player is the object tagged Player that Start looks up, so Save only works after
        // Start has run.
        PlayerPrefsX.SetVector3("PlayerPosition",player.transform.position);
        PlayerPrefsX.SetQuaternion("PlayerRotation",player.transform.rotation);

        PlayerPrefs.SetInt("survival",player.GetComponent<SurvivalController>().survivals);
        PlayerPrefs.SetInt("survivalF", player.GetComponent<SurvivalController>().survivalFind);
        PlayerPrefs.SetInt("trigger",InstanceManager._instance.TriggerCount);

    }

    public void Load()
    {
        activeSpawn=PlayerPrefsX.GetBoolArray("SpawnPoints");
        activeTrigger = PlayerPrefsX.GetBoolArray("TriggerPoints");
        
        // Each saved array needs at least as many entries as there are points; with 5 spawn
        // points, a saved array of 4 throws at i = 4.
        for(int i = 0; i < instanceManager.spawnPoints.Length; i++)
        {
            instanceManager.spawnPoints[i].SetActive(activeSpawn[i]);
        }
        for (int i = 0; i < instanceManager.triggerPoints.Length; i++)
        {
            instanceManager.triggerPoints[i].SetActive(activeTrigger[i]);
        }

        player.transform.position=PlayerPrefsX.GetVector3("PlayerPosition");
        player.transform.rotation=PlayerPrefsX.GetQuaternion("PlayerRotation");
        player.GetComponent<SurvivalController>().survivals = PlayerPrefs.GetInt("survival");
        player.GetComponent<SurvivalController>().survivalFind = PlayerPrefs.GetInt("survivalF");
        instanceManager.TriggerCount =PlayerPrefs.GetInt("trigger");

    }
    public void Delete()
    {
        // Clears every PlayerPrefs key, not only the ones Save writes.
        PlayerPrefs.DeleteAll();
    }
}
