/*
 * While the player-tagged car sits in this trigger and crowdController.collectedAll is set, it
 * checks facing: the car must face the spot's way for forward parking or against it for reverse.
 * When it does, stars are recorded from the time left, keeping the best, the player is stopped,
 * and this component disables itself so a level finishes only once.
 */
using System;
using UnityEngine;

public class ParkingChecker : ALRORIOSingleton<ParkingChecker>
{
    public enum TypeOfParking
    {
        Forward,
        Reverse
    }

    // The car counts as facing the spot's way when its facing is within about 25 degrees of it.
    private const float ALIGNED = 0.9f;

    private void OnTriggerStay(Collider other)
    {
        if (!enabled || !crowdController.collectedAll || other.tag != "Player")
        {
            return;
        }

        var levels = ALRORIOSingleton<P_Levels>.I;
        var level = levels.CurrentLevelGui;
        float facing = Vector3.Dot(other.transform.forward, transform.forward);
        if (level.ParkingType == TypeOfParking.Forward ? facing < ALIGNED : facing > -ALIGNED)
        {
            return;
        }

        float timeLeft = ALRORIOSingleton<MinuteCounter>.I.timer;
        // Level 1 (Star3Time 40, Star2Time 20): 25 s left gives 2 stars, 45 s gives 3, 10 s gives
        // 1.
        int stars = timeLeft >= level.Star3Time ? 3 : timeLeft >= level.Star2Time ? 2 : 1;
        level.Stars = Math.Max(level.Stars, stars);

        ALRORIOSingleton<GameManager>.I.DisablePlayer();
        enabled = false;
        levels.OnLevelComplete();
        levels.SendMessage("RateApp");
    }
}
