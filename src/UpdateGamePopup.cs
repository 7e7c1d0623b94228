/*
 * Forwards the update-game button click to ParseController's scene instance.
 */
using UnityEngine;

public class UpdateGamePopup : MonoBehaviour
{
    public void OnUpdateGameClicked()
    {
        SceneInstance<ParseController>.Instance.OnUpdateGameClicked();
    }
}
