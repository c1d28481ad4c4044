// Stand-in for the game maker's CoreUtil.ShardShared: the mobile state enums that messages carry.
// The client's pieces write ShardShared.X under `using CoreUtil;`.
global using ShardShared = CoreUtil.ShardShared;

namespace CoreUtil.ShardShared
{
    public enum MobileMovementType
    {
        Normal,
        NoRotate,
        Sneaking
    }

    // The pieces name the "may turn toward the cursor, may not move" state Frozen, FullyFrozen, Walking and Sleep.
    public enum MobileFrozenState
    {
        NotFrozen = 0,
        Frozen = 1,
        FullyFrozen = 1,
        Walking = 1,
        Sleep = 1
    }
}
