/*
 * Shows a simulated loading bar for about one second and then loads "MenuScene" asynchronously.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LoadManager : MonoBehaviour
{
    [SerializeField]
    private Image _loadingImage;

    private IEnumerator Start()
    {
        float time = 0;
        while (time < 1f)
        {
            // Each step adds 0.01–0.1 to the fill and waits that many seconds, so the total wait
            // is about one second. At a steady 0.05, that is twenty steps.
            float delta = Random.Range(0.01f, 0.1f);
            time += delta;
            _loadingImage.fillAmount = time;
            yield return new WaitForSeconds(delta);
        }
        SceneManager.LoadSceneAsync("MenuScene");
    }
}
