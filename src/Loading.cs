using UnityEngine;

/// <summary>
/// Loading overlay that covers a scene while it sets itself up. The scene shows it and hands it
/// to GameSceneManager.SceneReady, which hides it (SetActive(false)) once the scene is ready; in
/// the stage map it is StageMapManager.moveFieldLoading. It has no behaviour of its own.
/// </summary>
public class Loading : MonoBehaviour
{
}
