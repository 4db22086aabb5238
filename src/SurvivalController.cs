/*
 * Tracks the player's survivals, which each find lowers, and survivalFind, which each find raises
 * and the UI shows. Each find also saves progress, and zero survivals ends the game and wipes
 * saved data.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class SurvivalController : MonoBehaviour
{

	public int survivals = 10;
    [HideInInspector]
	public int survivalFind = 0;
    public Text GameSavedUiText;
    public Text SurvivalUiText;
    public string GameSavedText = "Game Saved";
    public string SurvivalText = "Survivals Find:";

    // Update is called once per frame
    void Update()
    {

        // From 10, the tenth find brings survivals to 0, so the next frame ends the game and
        // erases the save that find just wrote.
        if (survivals <= 0)
        {
            GameOver();
            PlayerPrefs.DeleteAll();
        }
        SurvivalUiText.text = SurvivalText+" "+ survivalFind;
    }
    public void GameOver()
    {
        SceneManager.LoadScene(4);
    }

    public void TriggerCheck()
    {

        InstanceManager._instance.TriggerSpawn();

    }

    public void SurvivalFind()
    {
        survivals--;
        survivalFind++;
        SaveManager._instance.Save();
        GameSavedUiText.text = GameSavedText;
        // Only the latest find's timer blanks the message.
        StopAllCoroutines();
        StartCoroutine(DeleteText());
    }

    IEnumerator DeleteText()
    {
        yield return new WaitForSeconds(7f);
        GameSavedUiText.text = " ";
    }
    
}
