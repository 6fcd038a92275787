/*
 * Shows the loading image, then loads the scene at the given build index; if no save file exists
 * under the persistent data path, the first call in a run loads scene 2 instead.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadOnClick : MonoBehaviour
{

    public GameObject loadingImage;
    /// <summary>
    /// Static, so it persists across scene loads for the rest of the run; after it is set, later
    /// calls without a save load the requested scene.
    /// </summary>
    public static bool introShown = false;

    public void LoadScene(int sceneIndex)
    {
        loadingImage.SetActive(true);
        string dataPath = Application.persistentDataPath;


        if (!System.IO.File.Exists(dataPath + "/Saves/save.binary"))
        {

            if (introShown == false)
            {
                introShown = true;
                SceneManager.LoadScene(2);
            }
            else
            {
                SceneManager.LoadScene(sceneIndex);
            }
        }
        else
        {
            SceneManager.LoadScene(sceneIndex);
        }
    }
}
