/*
 * Moves a Rigidbody-driven object one frame along a direction, drives its move animation and turns
 * it toward the movement. MoveParams carries the controllers, direction and speeds into Move,
 * which derives a MoveAnimationParams for the animation. Motion stores the last heading, so an
 * object keeps facing its way when the direction is zero.
 */
using UnityEngine;

namespace StandartPhysics
{
    public class MoveParams
    {
        public IStandartPhysics physicsController;
        public IAnimationController animationController;
        public Vector3 direction;
        public float basicSpeed;
        public float Speed;
        public MoveParams(
            IStandartPhysics physicsController, 
            Vector3 direction, 
            float basicSpeed, 
            float Speed,
            IAnimationController animationController)
        {
            this.physicsController = physicsController;
            this.animationController = animationController;
            this.direction = direction;
            this.basicSpeed = basicSpeed;
            this.Speed = Speed;
        }
    }
    public class MoveAnimationParams
    {
        public IAnimationController animatorController;
        public float Speed;
        public MoveAnimationParams(
            IAnimationController animatorController, 
            float animationSpeed)
        {
            this.animatorController = animatorController;
            this.Speed = animationSpeed;
        }
    }
    public class Motion
    {
        private float _oldTurnAngle;

        // Движение объекта
        public void Move(MoveParams moveParams)
        {
            // Step is direction × deltaTime × 0.4 × Speed. Unit direction, Speed 5 and deltaTime
            // 0.02 give 0.04 units. Without a Rigidbody the object does not move.
            Vector3 newPosition = moveParams.physicsController.GetTransform().position + moveParams.direction * Time.deltaTime * 0.4f * moveParams.Speed;
            if (moveParams.physicsController.GetRigidbody() != null)
            {
                moveParams.physicsController.GetRigidbody().MovePosition(newPosition);
            }
            
            // Animation speed is direction length × Speed/basicSpeed, so basicSpeed 5 and Speed 10
            // play at 2.
            MoveAnimationStatus(new MoveAnimationParams(moveParams.animationController, moveParams.direction.magnitude * (moveParams.Speed / moveParams.basicSpeed)));
            // Negating x makes the angle Atan2(z, -x) − 90. Direction (0,0,1) gives 0°, and
            // (1,0,0) gives 90°.
            TurnTowardsMove(moveParams.physicsController, moveParams.direction.x*-1, moveParams.direction.z, moveParams.Speed);
        }
        public void MoveAnimationStatus(MoveAnimationParams animParams)
        {
            if (animParams.animatorController == null) return;
            // Zero speed stops the move animation while resetting its rate to 1.
            if (animParams.Speed > 0) animParams.animatorController.Move(animParams.Speed, true);
            else animParams.animatorController.Move(1, false);
        }

        // Поворот объекта
        private void TurnTowardsMove(IStandartPhysics physicsController, float dirX, float dirZ, float speedMul)
        {
            float rotY = _oldTurnAngle;
            // A zero direction keeps the previous angle instead of Atan2's result for (0,0).
            if (dirX != 0 || dirZ != 0) rotY = Mathf.Atan2(dirZ, dirX)*Mathf.Rad2Deg - 90;
            else _oldTurnAngle = rotY;

            if (physicsController.GetRigidbody() != null)
                physicsController.GetRigidbody().MoveRotation(Quaternion.Lerp(physicsController.GetTransform().rotation, Quaternion.Euler(0,rotY,0), Time.deltaTime*4*speedMul));
            _oldTurnAngle = rotY;
        }
    }
}
