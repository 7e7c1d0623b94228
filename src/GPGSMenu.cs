/*
 * Button handlers that, when the game-service flag is set, ask GSController to log in if needed
 * and then open the leaderboard or achievements; the click sound plays either way.
 */
using UnityEngine;

public class GPGSMenu : MonoBehaviour
{
    public void ShowLeaderboard()
    {
        if (GameSave.GameServiceActive)
        {
            SceneInstance<GSController>.Instance.LoginInWithAction(GSAction.Leaderboard);
        }
        CalviNor.Singleton<CalviNor.SoundManager>.Instance.Play("UIButtonClick", false);
    }
    public void ShowAchievement()
    {
        if (GameSave.GameServiceActive)
        {
            SceneInstance<GSController>.Instance.LoginInWithAction(GSAction.Achievement);
        }
        CalviNor.Singleton<CalviNor.SoundManager>.Instance.Play("UIButtonClick", false);
    }
}
