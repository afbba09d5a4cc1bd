/*
 * Registers the tree with the shared SpruceArray so its bone sways together with the others.
 */
using UnityEngine;

public class Spruce : MonoBehaviour
{
    public Transform Bone;

    /// <summary>
    /// Relies on SpruceArray setting Instance in Awake, which runs before any Start in the scene.
    /// </summary>
    void Start()
    {
        if( SpruceArray.Instance != null )
        {
            SpruceArray.Instance.AddSpruce( this );
        }
    }
}
