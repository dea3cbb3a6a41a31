/*
 * Holds a single public flag, with no logic of its own.
 */
using UnityEngine;

public class IfToBig : MonoBehaviour {

    public bool isToBig;
    
}
