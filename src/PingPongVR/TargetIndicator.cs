/*
 * A marker whose size and color both follow one value in [0,1]. It hides itself in Start, and is
 * then shown, moved and set by other code.
 */
using Ru.Mirefen.PingPongVR.Ball;
using UnityEngine;

namespace Ru.Mirefen.PingPongVR
{
  public class TargetIndicator : MonoBehaviour
  {
    /// <summary>
    /// Размер индикатора
    /// </summary>
    public Vector3 MaxSize = new Vector3( 1, 1, 1 );
    /// <summary>
    /// Цвет текстуры для сложного удара
    /// </summary>
    public Color MinColor = Color.green;
    /// <summary>
    /// Цвет текстуры для простого удара
    /// </summary>
    public Color MaxColor = Color.red;

    Material targetMaterial;
    Transform targetTransform;

    public bool Visibility
    {
      get { return gameObject.activeSelf; }
      set { gameObject.SetActive( value ); }
    }

    public Vector3 Position
    {
      get { return targetTransform.position; }
      set { targetTransform.position = value; }
    }

    public void SetValue( float value )
    {
      // Both Lerps clamp value to [0,1]. 0 gives a scale of 0.00001 and MinColor, 1 gives MaxSize
      // and MaxColor, and 0.5 gives half of MaxSize and the midpoint color.
      transform.localScale = Vector3.Lerp( Vector3.one * 0.00001f, MaxSize, value );
      SetColor( Color.Lerp( MinColor, MaxColor, value ) );
    }
    // Start is called before the first frame update
    void Start()
    {
      // SetValue and Position need Start to have run; before that, the cached material and
      // transform are null.
      targetMaterial = GetComponent<Renderer>().material;
      targetTransform = GetComponent<Transform>();
      Visibility = false;
    }

    void SetAlpha( float alpha )
    {
      targetMaterial.SetFloat( "_Alpha", alpha );
    }

    void SetColor( Color color )
    {
      // Writes the shader property _ColorA, which the material's shader must declare for the color
      // to show.
      targetMaterial.SetColor( "_ColorA", color );
    }
  }

}
