using UnityEngine;

/// <summary>
/// A horse that can join the player: an ally, the player's child, or the mother of its children.
/// </summary>
public class allyScript : MonoBehaviour
{
    public bool isAlly;
    public bool iAmYourChild;
    public bool iFuckedWithYou;
}
