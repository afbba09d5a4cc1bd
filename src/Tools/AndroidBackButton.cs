/*
 * Quits the application on any frame while Escape, which Unity reports for Android's back button,
 * is held.
 */
using UnityEngine;

namespace Ru.Mirefen.Tools
{
    public class AndroidBackButton : MonoBehaviour
    {

        void Start()
        {

        }
        

        void Update()
        {
            if (Input.GetKey(KeyCode.Escape))
            {
                Application.Quit();
            }
         
        }
    }
}
