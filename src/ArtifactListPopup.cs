using CalviNor;

/// <summary>
/// The artifact popup: the list of artifacts and the detail page of the one selected.
/// </summary>
public class ArtifactListPopup : SimplePopup
{
    /// <summary>
    /// The artifact the detail page shows; -1 while none is selected.
    /// </summary>
    public static int SelectedArtifactId { get; set; } = -1;
}
