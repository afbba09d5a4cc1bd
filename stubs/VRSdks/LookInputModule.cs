// Stand-in for the gaze input module (LookInputModule): the scene's one module, reachable through
// singleton once it has woken. It names the submit button and holds whether a gaze has selected.
using UnityEngine;
using UnityEngine.StandIn;

public class LookInputModule : MonoBehaviour
{
    public static LookInputModule singleton;

    public string submitButtonName = "Submit";

    static LookInputModule()
    {
        Engine.ResetRequested += () => singleton = null;
    }

    public bool IsLookSelected { get; set; }

    private void Awake()
    {
        singleton = this;
    }
}
