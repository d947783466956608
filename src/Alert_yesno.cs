using UnityEngine;


/// <summary>
/// Holds the parts of a two-button alert. Start and Update do nothing.
/// </summary>
public class Alert_yesno : MonoBehaviour
{
    /// <summary>
    /// The ye sbt.
    /// </summary>
    public UIButton yesBt;
    /// <summary>
    /// The no bt.
    /// </summary>
    public UIButton noBt;
    /// <summary>
    /// The content.
    /// </summary>
    public UILabel content;
    /// <summary>
    /// The title.
    /// </summary>
    public UILabel title;
    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }
}
