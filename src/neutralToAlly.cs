using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds the player's lovers; in the lair they can give a child, elsewhere they are let go.
/// </summary>
public class neutralToAlly : MonoBehaviour
{
    public List<GameObject> lovers = new List<GameObject>();

    public bool PossesAnyLover()
    {
        return lovers.Count > 0;
    }

    public void Unlove()
    {
        lovers.Clear();
    }
}
