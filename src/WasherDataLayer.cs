/*
 * Base for the puck that fetches its Rigidbody, starting local height and WasherDeath in Awake, so
 * subclasses can use them. The Rigidbody is woken in Start.
 */
using UnityEngine;

public class WasherDataLayer : MonoBehaviour
{
    public Ru.Mirefen.AirhockeyVR.Radius Radius;

    protected Rigidbody rb;
    protected float y;
    protected Ru.Mirefen.AirhockeyVR.WasherDeath washerDeath; 

    public Vector3 RbVelocity
    {
        get
        {
            return rb.velocity;
        }

        set
        {
            rb.velocity = value;
        }
    }

    public void RbCheckAndSleep()
    {
        // Puts the body to sleep only when it is awake.
        if (!rb.IsSleeping())
        {
            rb.Sleep();
        }
    }

    protected virtual void Awake()
    {
        rb = GetComponent<Rigidbody>();
		// Washer uses this as the fixed height when it moves the puck.
		y = transform.localPosition.y;
        washerDeath = GetComponent<Ru.Mirefen.AirhockeyVR.WasherDeath>();
    }

	protected virtual void Start()
	{
		rb.WakeUp();
	}
}
