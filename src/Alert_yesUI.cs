using UnityEngine;


/// <summary>
/// Alert yes UI.
/// </summary>
public class Alert_yesUI : MonoBehaviour
{
    /// <summary>
    /// Holds the parts of a one-button alert: title, content, yes and close.
    /// </summary>
    public UIButton yesBt;

    public UILabel content;

    public UILabel title;

    public UIButton closeBt;
}
