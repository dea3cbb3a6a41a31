using UnityEngine;

/// <summary>
/// A bot's animation helper; BotController keeps a reference to it and calls nothing of it.
/// </summary>
public class AnimationsHelper : MonoBehaviour
{
}
