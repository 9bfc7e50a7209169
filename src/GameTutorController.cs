/*
 * Steps through tutorial screens, each a scene object paired with a canvas at the same index, and
 * starts gameplay after the last one.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameTutorController : MonoBehaviour {

    public AudioSource buttonClickSound;
    public List<GameObject> screensCanvases;
    public List<GameObject> screensObjects;
    public int currScreenIndex;
    // Use this for initialization
    void Start () {
        float targetAspect = 16f / 9f;
		
		// determine the game window's current aspect ratio
		float windowaspect = (float)Screen.width / Screen.height;
		
		// current viewport height should be scaled by this amount
		float scalewidth = (targetAspect / windowaspect);
		
		// Keeps the visible width of a 16:9 layout. On a 4:3 window, scalewidth is 1.78/1.33 ≈
		// 1.33, so the view grows a third taller.
		Camera.main.orthographicSize = Camera.main.orthographicSize * scalewidth;
        
	}

    public void GoToNextScreen()
    {

        // The count comes from screensCanvases, so screensObjects needs at least as many entries.
        if (currScreenIndex < screensCanvases.Count - 1)
        {
            currScreenIndex++;
            ActivateAt(currScreenIndex, screensObjects);
            ActivateAt(currScreenIndex, screensCanvases);
        }
        else
        {
            SceneManager.LoadScene("GamePlay");
        }
        
        
        
        
        
    }

    private void ActivateAt(int index,List<GameObject> list)
    {
        foreach (GameObject obj in list)
        {
            obj.SetActive(false);
        }
        list[index].SetActive(true);
    }
}
