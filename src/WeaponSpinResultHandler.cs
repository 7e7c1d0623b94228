using System;
using System.Collections;
using System.Collections.Generic;
using CalviNor;
using SampleClassLibrary;
using UnityEngine;

/// <summary>
/// Shows a weapon spin's lighting, then its result popup; the events tell when that popup has
/// shown and closed.
/// </summary>
public class WeaponSpinResultHandler : SceneInstance<WeaponSpinResultHandler>
{
    [SerializeField] protected GameObject lighting;
    [SerializeField] protected SimplePopup resultPopup;

    public static event Action OnShowResultPopup;
    public static event Action OnCloseResultPopup;

    private void Awake()
    {
        instance = this;
        resultPopup.PopupDidShowEvent += () => { if (OnShowResultPopup != null) OnShowResultPopup(); };
        resultPopup.PopupDidCloseEvent += () => { if (OnCloseResultPopup != null) OnCloseResultPopup(); };
    }

    public void ShowLighting()
    {
        lighting.SetActive(true);
    }

    /// <summary>
    /// The result popup gets the weapons drawn as its "Weapons" parameter.
    /// </summary>
    public void ShowResult(List<WeaponData> results)
    {
        lighting.SetActive(false);
        resultPopup.SetParameters(new Hashtable { { "Weapons", results } });
        resultPopup.Show();
    }
}
