/*
 * Loads the scene whose name is stored under the ScenesName preference asynchronously, updating
 * the slider and percentage text each frame until loading finishes.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LoadingScreen : MonoBehaviour
{
    public Slider LoadingSlider;
    public Text LoadingText;

    private int pRounded; 

    // Use this for initialization
    void Start()
    {
        StartCoroutine("LoadLevel");
    }

    IEnumerator LoadLevel()
    {
        AsyncOperation async = SceneManager.LoadSceneAsync(PlayerPrefs.GetString("ScenesName"));
        while (!async.isDone)
        {
            float p = async.progress * 100f;
            // Progress runs from 0 to 1, so 0.456 shows as 46 and sets the slider to 0.46.
            pRounded = Mathf.RoundToInt(p);
            UpdateUI();
            yield return true;
        }
    }

    void UpdateUI()
    {
        LoadingSlider.value = pRounded / 100f;
        LoadingText.text = pRounded.ToString();
    }
}
