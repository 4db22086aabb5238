/*
 * Manages the player's fuel. Awake randomly enables fuel spawn points, Start fills the tank and
 * starts a repeating countdown, and Update keeps the slider in sync and shows the game-over panel
 * when fuel runs out.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class fuelcontroller : MonoBehaviour
{
    [HideInInspector]
    public GameObject[] spawnPoints;
    public int Fuel;
    public Slider fuelslider;
    public GameObject Panel;
    public GameObject HUD;
    public int MaxFuel = 100;
    public float time = 5f;

    private void Awake()
    {
        spawnPoints = GameObject.FindGameObjectsWithTag("SpawnPointFuel");
        for (int i = 0; i < spawnPoints.Length; i++) {
            spawnPoints[i].SetActive(false);
        }

        for (int i = 0; i < spawnPoints.Length; i++)
        {
            // Random.Range(-1, 2) returns -1, 0 or 1, so each point is enabled with a two-in-three
            // chance.
            int roll = Random.Range(-1, 2);
            if (roll != 0)
            {
                spawnPoints[i].SetActive(true);
            }
        }
    }

    private void Start()
    {       
        Fuel = MaxFuel;
        StartCoroutine(FuelChange());
        // The slider's maximum is the full tank, since Fuel was just set to MaxFuel.
        fuelslider.maxValue = Fuel;
    }

    private void Update()
    {
        SpriteController();
        // GameOver is called on every frame that fuel is zero or below, not just once.
        if (Fuel <= 0)
        {
            GameOver();
        }
        if (Fuel < 0)
        {
            Fuel = 0;
        }
    }

    private void SpriteController()
    {
        fuelslider.value = Fuel;
    }

    private void GameOver()
    {
        Panel.SetActive(true);
        HUD.SetActive(false);
    }

    /// <summary>
    /// One unit is lost every time seconds. With the defaults of 100 fuel and 5 s, the tank lasts
    /// 500 seconds. The coroutine then starts a fresh copy of itself to continue.
    /// </summary>
    private IEnumerator FuelChange()
    {

        yield return new WaitForSeconds(time);
        Debug.Log("Fuel");
        Fuel--;
        StartCoroutine(FuelChange());
    }
}
