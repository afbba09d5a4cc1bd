/*
 * Each frame, turns the bone of every registered Spruce to one shared sway rotation.
 */
using System.Collections.Generic;
using UnityEngine;

public class SpruceArray : MonoBehaviour
{
    public float RotationSpeed = 0.02f;
    public Vector2 AngleRange = new Vector2( -10, 10);
    public Vector2 WindDirection = new Vector2( 0, 1 );

    public static SpruceArray Instance { get; private set; }

    List<Spruce> spruces = new List<Spruce>();

    public void AddSpruce( Spruce spruce )
    {
        spruces.Add( spruce );
    }
    
    // Update is called once per frame
    void Update()
    {
      // Lerp clamps its factor to [0,1], so while the sine is negative the angle holds at
      // AngleRange.x. On the positive half of the sine it rises toward AngleRange.y and back.
      var angle = Mathf.Lerp( AngleRange.x, AngleRange.y, Mathf.Sin( Time.time * RotationSpeed * Mathf.Rad2Deg ) );
      // The direction scales the angle per axis: with (0, 1), only the X rotation receives it.
      var angles = WindDirection * angle;
      var rotation = Quaternion.Euler( angles.y, 0, angles.x );
      Debug.Log( angle );
      foreach (var spruce in spruces)
      {
        // Sets world rotation, so every bone gets the same orientation whatever its own tree's
        // rotation.
        spruce.Bone.rotation = rotation;
      }
    }

    private void Awake()
    {
        Instance = this;
    }
}
