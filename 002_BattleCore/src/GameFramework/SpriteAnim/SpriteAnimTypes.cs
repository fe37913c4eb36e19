using UnityEngine;

namespace GameFramework.SpriteAnim
{
    /// <summary>
    /// Actions of a frame sprite, parsed from the sprite names ("Walk", "Attack", "Idle"); NO_USE
    /// marks a path stage with no sprite action, UN_VISIBLE a stage that hides the sprite.
    /// </summary>
    public enum SPRITE_ACTION_ENUM
    {
        WALK,
        ATTACK,
        IDLE,
        NO_USE,
        UN_VISIBLE,
    }

    /// <summary>
    /// Eight facings. The first five index the drawn frame groups (MAX_SPRITE_DIRECTION); the three
    /// left facings are drawn as the mirror of their right twins (SpriteFrameController.GetFlipIndex).
    /// </summary>
    public enum DIRCTION_INDEX_ENUM
    {
        RIGHT_DOWN,
        DOWN,
        UP,
        RIGHT_UP,
        RIGHT,
        LEFT_DOWN,
        LEFT,
        LEFT_UP,
    }

    /// <summary>
    /// One facing of one action in the particle sheet: its length in seconds and the running total
    /// of lengths up to its end.
    /// </summary>
    public struct AnimInfoData
    {
        public float duration;
        public float labelLifeTime;
    }

    /// <summary>
    /// What the game supplies to the sprite particle system: facing from a move, the material and
    /// the billboard rotation.
    /// </summary>
    public interface Interface_AnimSpriteSupportTemplate
    {
        DIRCTION_INDEX_ENUM GetDirectionIndex(Vector3 moveVector);
        Material GetMaterial();
        Vector3 GetBillBoardRotation();
    }
}
