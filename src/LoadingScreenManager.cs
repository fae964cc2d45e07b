using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Scene changes go through here: 0 start, 1 map, 2 camera.
/// </summary>
public class LoadingScreenManager : MonoBehaviour
{
    public static void LoadScene(int levelNum)
    {
        SceneManager.LoadScene(levelNum);
    }
}
