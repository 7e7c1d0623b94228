/*
 * Plays a comic as a sequence of images that fade in one after another, with manual advance and
 * skip. StartComic resets state and sets startComic. Update then shows the image at index each
 * frame, while a ShowComic coroutine advances index after each image's interval. NextComic
 * advances it at once on the right arrow or a touch. A skip, from Escape, the skip button or
 * StartGame, fades every image out and the blocker in for two seconds, then either starts the game
 * or hides this object. index, DisplayedImageList and coroutine are shared by Update, the
 * coroutine and Reset.
 */
using System.Collections;
using System.Collections.Generic;
using CalviNor;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ComicController : MonoBehaviour
{

    /// <summary>
    /// Duration in seconds of each image's fade-in in Update.
    /// </summary>
    [SerializeField]
    private float rate = 0.5f;
    [SerializeField]
    private List<ComicComponent> ImageList;
    [SerializeField]
    private Image blocker;
    [SerializeField]
    private GameObject skipButton;
    [SerializeField]
    private GameObject startButton;

    /// <summary>
    /// Images already passed by index, in order; a new page hides them and a skip fades them out.
    /// Created on the first Reset.
    /// </summary>
    private List<ComicComponent> DisplayedImageList;
    /// <summary>
    /// Position of the image being shown; ShowComic and NextComic both move it forward by one.
    /// </summary>
    private int index;
    private bool startComic;
    private bool skipComic;
    private bool isStartGame;
    /// <summary>
    /// Running ShowComic; null means none is running, so Update starts one.
    /// </summary>
    private IEnumerator coroutine;

    private void Start()
    {
        // Keeps the device screen from dimming while the comic plays.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.RightArrow) || (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began))
        {
            NextComic();
        }

        if (Input.GetKeyDown(KeyCode.Escape))
        {
            SkipComic();
        }

        // Runs every frame of the two-second skip wait; startComic is cleared so no new image is
        // shown, and the blocker covers the screen as the images fade out.
        if (skipComic)
        {
            startComic = false;
            foreach (ComicComponent comic in DisplayedImageList)
            {
                comic.image.CrossFadeAlpha(0f, 1.5f, false);
            }

            foreach (ComicComponent comic in ImageList)
            {
                comic.image.CrossFadeAlpha(0f, 1.5f, false);
            }

            blocker.CrossFadeAlpha(1f, 0.8f, false);
        }

        if (startComic && index < ImageList.Count)
        {
            ImageList[index].gameObject.SetActive(true);
            ImageList[index].image.CrossFadeAlpha(1, rate, false);

            // An image marked as a new page hides every earlier image so the page starts clean.
            if (ImageList[index].isNextPage)
            {
                foreach (ComicComponent comic in DisplayedImageList)
                {
                    if (comic.gameObject.activeSelf)
                        comic.gameObject.SetActive(false);
                }
            }
            // The start button replaces the skip button once the second-to-last image is reached;
            // with 5 images that is index 3.
            if (index == ImageList.Count - 2)
            {
                skipButton.SetActive(false);
                startButton.SetActive(true);
                startButton.GetComponent<Button>().interactable = true;
            }
            if (coroutine == null)
            {
                coroutine = ShowComic();
                StartCoroutine(coroutine);
            }
        }
    }

    public void StartComic(bool _isStartGame = true)
    {
        if (!_isStartGame)
        {
            GameAnalyticsManager.Instance.LogDesignEvent("GameFlow:Comic:Rewatch", -1f);
        }

        isStartGame = _isStartGame;
        // The same button reads start game on first play and back on a rewatch.
        startButton.GetComponentInChildren<TMProLocalize>(true).Key = _isStartGame ? "txt_start_game" : "txt_back";
        Reset();
        index = 0;
        // The first image starts transparent so Update's fade brings it in; the blocker is cleared
        // at once.
        ImageList[index].image.CrossFadeAlpha(0, 0f, false);
        blocker.CrossFadeAlpha(0, 0f, false);
        startButton.GetComponent<Image>().CrossFadeAlpha(1f, 0f, false);
        skipButton.GetComponent<Image>().CrossFadeAlpha(1f, 0f, false);
        startComic = true;
    }


    /// <summary>
    /// This is reached from the Escape key, the skip button and StartGame. A skip already running
    /// is not started again.
    /// </summary>
    public void SkipComic()
    {
        if (skipComic) return;
        skipButton.GetComponent<Button>().interactable = false;

        if (GameSave.IsNewGame)
        {
            GameAnalyticsManager.Instance.LogDesignEvent("GameFlow:Comic:Skip", -1f);
        }

        skipComic = true;
        StartCoroutine(SkipComicIE());
    }

    private IEnumerator SkipComicIE()
    {
        // Two seconds outlasts the 1.5 s image fades and the 0.8 s blocker fade started in Update.
        yield return new WaitForSeconds(2f);
        skipComic = false;

        if (isStartGame)
        {
            SceneInstance<InitGame>.Instance.StartGameImmediately();
        }
        else
        {
            gameObject.SetActive(false);
        }
    }

    public void StartGame()
    {
        startButton.GetComponent<Button>().interactable = false;
        SkipComic();
    }

    private IEnumerator ShowComic()
    {
        while (index < ImageList.Count)
        {
            // Waits the interval of the image now on screen before moving on.
            yield return new WaitForSeconds(ImageList[index].interval);

            if (index < ImageList.Count)
            {
                DisplayedImageList.Add(ImageList[index]);
                index++;

                if (index < ImageList.Count)
                {
                    // The next image is set transparent at once so Update's fade starts it from
                    // zero.
                    ImageList[index].image.CrossFadeAlpha(0f, 0f, false);
                }
            }
        }

        if (index >= ImageList.Count)
        {
            // The coroutine stops itself and clears the handle once every image has been reached;
            // Update does not start another because index is no longer below the count.
            StopCoroutine(coroutine);
            coroutine = null;
        }
    }

    private void NextComic()
    {
        // Shows the current image at full alpha with no fade and advances, ahead of the
        // coroutine's timer.
        if (index < ImageList.Count)
        {
            ImageList[index].gameObject.SetActive(true);
            ImageList[index].image.CrossFadeAlpha(1, 0f, false);
            DisplayedImageList.Add(ImageList[index]);
            index++;
        }
    }

    private void Reset()
    {
        index = 0;
        startComic = false;
        skipComic = false;
        // A ShowComic cut short by a skip or by deactivation is stopped and forgotten, so the next
        // comic starts its own.
        if (coroutine != null) StopCoroutine(coroutine);
        coroutine = null;
        foreach (ComicComponent comic in ImageList)
        {
            comic.gameObject.SetActive(false);
        }

        if (DisplayedImageList == null)
        {
            DisplayedImageList = new List<ComicComponent>();
        }
        else
        {
            DisplayedImageList.Clear();
        }

        // The skip button is on and clickable, and the start button stays hidden until Update
        // reaches the second-to-last image.
        skipButton.SetActive(true);
        skipButton.GetComponent<Button>().interactable = true;
        startButton.SetActive(false);
    }
}
