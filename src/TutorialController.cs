/// <summary>
/// Runs the tutorial; the tutorial lasts while this controller is active in the scene.
/// </summary>
public class TutorialController : SceneInstance<TutorialController>
{
    public static bool IsTutorial { get; private set; }

    void OnEnable()
    {
        IsTutorial = true;
    }

    void OnDisable()
    {
        IsTutorial = false;
    }
}
