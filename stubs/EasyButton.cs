// Stand-in for the EasyTouch plugin's EasyButton component (a touch button). Not the plugin: a
// plain component with the flag the callers set.
using UnityEngine;

public class EasyButton : MonoBehaviour
{
    /// <summary>Whether the button is shown and takes touches.</summary>
    public bool enable = true;
}
