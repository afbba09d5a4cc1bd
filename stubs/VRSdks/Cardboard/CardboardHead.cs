// Stand-in for the Google Cardboard SDK's CardboardHead, which turns (and, with trackPosition,
// moves) its object with the viewer's head pose. No viewer here: it holds the setting only.
using UnityEngine;

public class CardboardHead : MonoBehaviour
{
    public bool trackPosition;
}
