using UnityEngine;

/// <summary>
/// The level panel's swipe; LANRIDOR.MenuManager turns it on for long level lists and sets how
/// far left the panel may go.
/// </summary>
public class SwipePanelLevel : MonoBehaviour
{
    public float leftBorderX;
}
