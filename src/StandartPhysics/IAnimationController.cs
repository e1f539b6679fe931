/*
 * Lets movement code drive an animation with a playback speed and a moving flag.
 */
namespace StandartPhysics
{
    public interface IAnimationController
    {
        void Move(float speed, bool isMoving);
    }
}
