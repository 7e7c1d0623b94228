/*
 * Steps through an opening sequence of animator states named by number, such as 01_Anim and
 * 02_Anim. A tap first jumps the playing clip to its end, then the next tap starts the next clip.
 * EndClip marks a clip finished and advances the counter. End marks the whole sequence over, so
 * the next tap loads BattleScene, as Skip does at once.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class OpeningScript : MonoBehaviour
{
    [SerializeField]
    private Animator openingAnimator;

    [SerializeField]
    private VoiceOverController voController;

    private bool isEndedClip;

    private bool isEnded;

    private int currentClip = 1;

    public Animator OpeningAnimator
    {
        get
        {
            if (openingAnimator == null)
            {
                openingAnimator = GetComponent<Animator>();
            }

            return openingAnimator;
        }
    }
    
    public void OnPointerClick()
    {
        if (isEnded)
        {
            EndOpening();
        }
        else if (!isEndedClip)
        {
            // Replays the current layer-0 state at normalized time 1, which is its last frame.
            OpeningAnimator.Play(OpeningAnimator.GetCurrentAnimatorStateInfo(0).shortNameHash, -1, 1f);
            isEndedClip = true;
        }
        else
        {
            NextClip();
            isEndedClip = false;
        }
    }

    public void EndClip()
    {
        isEndedClip = true;
        currentClip++;
    }

    public void NextClip()
    {
        Debug.Log(currentClip.ToString("00") + "_Anim");

        // currentClip 2 formats as 02_Anim. A fade duration of 0 switches at once.
        OpeningAnimator.CrossFade(currentClip.ToString("00") + "_Anim", 0f);
    }

    public void End()
    {
        isEnded = true;
    }

    public void EndOpening()
    {
        SceneManager.LoadScene("BattleScene");
    }

    public void Skip()
    {
        EndOpening();
    }
}
