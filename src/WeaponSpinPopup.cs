/*
 * A weapon draw screen built on SpinPopup. StartSpin, which is ignored while a spin is playing,
 * draws the results at once, restarts the result and lighting timers, and hides the back button
 * and description. The timer callbacks forward the lighting cue and the saved results to
 * WeaponSpinResultHandler. The handler's show event is passed on as the static
 * OnSetInitAnimComplete, and its close event clears isPlaying so another spin can start.
 */
using System.Collections.Generic;
using UnityEngine;
using SampleClassLibrary;
using CalviNor;
using Evmevan;

public class WeaponSpinPopup : SpinPopup {

    [SerializeField] GameObject weaponPrefab;

    private const string weaponKey = "weapon_";

    /// <summary>
    /// Per instance, loaded once on that instance's first enable.
    /// </summary>
    private SpriteReference sprites;

    /// <summary>
    /// Holds the drawn weapons from StartSpin until the ShowResult timer fires.
    /// </summary>
    private List<WeaponData> weaponSpinResults = new List<WeaponData>();

    protected override void OnEnable()
    {
        base.OnEnable();

        if(sprites == null)
        {
            sprites = Resources.Load<SpriteReference>("ImageDic/WeaponImages");
        }

        WeaponSpinResultHandler.OnShowResultPopup += OnShowResultPopup;
        WeaponSpinResultHandler.OnCloseResultPopup += OnCloseResultPopup;
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        WeaponSpinResultHandler.OnShowResultPopup -= OnShowResultPopup;
        WeaponSpinResultHandler.OnCloseResultPopup -= OnCloseResultPopup;
    }

    protected override void InitPopup()
    {
        base.InitPopup();
    }

    public override void PopupDidShow()
    {
        base.PopupDidShow();
        description.GetComponent<TMPro.TextMeshProUGUI>().text = Language.Get("txt_spin_weapon");
    }

    public override void StartSpin()
    {
        // isPlaying is set here and cleared only when the result popup closes, so spins can't
        // overlap.
        if (!isPlaying)
        {
            isPlaying = true;

            SoundManager.Instance.Play("ArtifactDraw");

            weaponSpinResults = WeaponListHandler.Instance.DrawWeapon(); // 必須在抽取時事先決定出抽取結果。

            spinResultTimer.Reset();
            spinResultTimer.StartTimer();

            lightingTimer.Reset();
            lightingTimer.StartTimer();
            backButton.SetActive(false);
            description.SetActive(false);
        }

    }

    /// <summary>
    /// The timer id is not used; any timer that reaches here triggers the effect.
    /// </summary>
    protected override void ShowLighting(int timerId)
    {
        WeaponSpinResultHandler.Instance.ShowLighting();
    }

    protected override void ShowResult(int timerId)
    {
        WeaponSpinResultHandler.Instance.ShowResult(weaponSpinResults);
    }


    /// <summary>
    /// A static event, so its subscribers are shared by all instances and stay until removed.
    /// </summary>
    public static event MethodVoid OnSetInitAnimComplete;
    public void OnShowResultPopup()
    {
        if (OnSetInitAnimComplete != null)
        {
            OnSetInitAnimComplete();
        }
    }

    public void OnCloseResultPopup()
    {
        isPlaying = false;
    }
}
