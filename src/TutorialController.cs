using UnityEngine;

/// <summary>
/// Runs the tutorial; the tutorial lasts while this controller is active in the scene.
/// </summary>
public class TutorialController : SceneInstance<TutorialController>
{
    private static SpriteReference sprites;

    public static bool IsTutorial { get; private set; }

    /// <summary>
    /// The tutorial's sprite set, loaded on first use.
    /// </summary>
    public static SpriteReference Sprites
    {
        get
        {
            if (sprites == null)
            {
                sprites = Resources.Load<SpriteReference>("ImageDic/TutorialImages");
            }
            return sprites;
        }
    }

    void OnEnable()
    {
        IsTutorial = true;
    }

    void OnDisable()
    {
        IsTutorial = false;
    }
}
