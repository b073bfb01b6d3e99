/*
 * Names integer animator stage values under the "stage" tag; the private constructor blocks
 * instantiation.
 */
using UnityEngine;

public sealed class AnimationUtil
{
    public const string STAGE_TAG = "stage";

    public const int STAGE_IDLE = 0;
    public const int STAGE_WALK = 1;
    public const int STAGE_SIT = 2;
    public const int STAGE_ENGRY = 3;
    public const int STAGE_HELLO = 5;
    public const int STAGE_DEAD = -1;

    private AnimationUtil() { }
}
