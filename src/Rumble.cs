#region Using Statements
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
#endregion

namespace SyviVan
{
    /// <summary>
    /// Vibrates a gamepad for a short time. The options screen can turn rumble off through
    /// GameObject.EnableRumble, and Update stops the motors once the time is up.
    /// </summary>
    public class Rumble
    {
        private const float KILLED_RUMBLE_TIME = 0.5f;

        private GameObject currentGameObject;
        private PlayerIndex rumblePlayerIndex;

        public float RumbleTimer;

        public Rumble(GameObject gameObject)
        {
            currentGameObject = gameObject;
            RumbleTimer = 0f;
        }

        public void Rumble_Killed(PlayerIndex playerIndex)
        {
            if (!currentGameObject.EnableRumble)
                return;

            rumblePlayerIndex = playerIndex;
            RumbleTimer = KILLED_RUMBLE_TIME;
            GamePad.SetVibration(playerIndex, 1.0f, 1.0f);
        }

        public void Update()
        {
            if (RumbleTimer > 0)
            {
                RumbleTimer -= Program.ElapsedTime;
                if (RumbleTimer <= 0)
                {
                    GamePad.SetVibration(rumblePlayerIndex, 0f, 0f);
                }
            }
        }
    }
}
