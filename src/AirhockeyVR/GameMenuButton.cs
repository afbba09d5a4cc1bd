/*
 * Toggles a drop list together with the game's pause state. A fully closed list opens and pauses.
 * Any other state, including a list still opening, closes and resumes.
 */
using Ru.Mirefen.AirhockeyVR.UI;
using Ru.Mirefen.PingPongVR;
using UnityEngine;

namespace Ru.Mirefen.AirhockeyVR
{
    public class GameMenuButton : MonoBehaviour
    {
        public AnimatedVerticalLayout DropList;
        public GameController GameController;

        public void OnClick()
        {
            if (DropList.IsClosed)
            {
                DropList.Open();
                GameController.PauseGame();
            }
            else
            {
                DropList.Close();
                GameController.ResumeGame();
            }
            
        }
        
    }
}
