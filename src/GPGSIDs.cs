using UnityEngine;

/**
 * Unity-friendly ID container for GPGS Ids.
 */
public static class GPGSIds
{
    // achievement_perfection
    public const string achievement_perfection = "YOUR_ACHIEVEMENT_PERFECTION_ID";

    // achievement_lover_of_thrill
    public const string achievement_lover_of_thrill = "YOUR_ACHIEVEMENT_LOVER_OF_THRILL_ID";

    // achievement_here_so_high
    public const string achievement_here_so_high = "YOUR_ACHIEVEMENT_HERE_SO_HIGH_ID";

    // achievement_outside_the_laws_of_physics
    public const string achievement_outside_the_laws_of_physics = "YOUR_ACHIEVEMENT_OUTSIDE_THE_LAWS_OF_PHYSICS_ID";

    // achievement_for_a_rainy_day
    public const string achievement_for_a_rainy_day = "YOUR_ACHIEVEMENT_FOR_A_RAINY_DAY_ID";

    // achievement_prosperous
    public const string achievement_prosperous = "YOUR_ACHIEVEMENT_PROSPEROUS_ID";

    // achievement_experienced
    public const string achievement_experienced = "YOUR_ACHIEVEMENT_EXPERIENCED_ID";

    // achievement_beginner
    public const string achievement_beginner = "YOUR_ACHIEVEMENT_BEGINNER_ID";

    // achievement_amateur
    public const string achievement_amateur = "YOUR_ACHIEVEMENT_AMATEUR_ID";

    // achievement_i_fall_but_i_rise
    public const string achievement_i_fall_but_i_rise = "YOUR_ACHIEVEMENT_I_FALL_BUT_I_RISE_ID";

    // leaderboard_total_scores
    public const string leaderboard_total_scores = "YOUR_LEADERBOARD_TOTAL_SCORES_ID";

    // achievement_madness
    public const string achievement_madness = "YOUR_ACHIEVEMENT_MADNESS_ID";

    // achievement_pocket_money
    public const string achievement_pocket_money = "YOUR_ACHIEVEMENT_POCKET_MONEY_ID";
    // New achievements should follow this line.
}
