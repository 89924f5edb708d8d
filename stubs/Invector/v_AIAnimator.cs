// Part of the stand-in for the Invector character-controller asset: the AI's locomotion values (nothing is animated).
namespace Invector
{
    public class v_AIAnimator : v_AIMotor
    {
        protected float direction;

        /// <summary>Keeps the sideways direction the AI moves with.</summary>
        protected void UpdateAnimator(float newSpeed, float newDirection)
        {
            direction = newDirection;
        }
    }
}
