/*
 * Runs the level as a console demo. It runs one frame and prints the start placement and
 * objective, then runs two seconds of turret fire. It then deals 60-damage hits, first to the
 * barrel and then to the turret until the turret reads as null, printing counts after each hit.
 */
using System;
using UnityEngine;

public static class Program
{
    public static void Main()
    {
        var level = new Level(new Vector3(0, 0, 10));
        level.Run(Level.frame);
        Console.WriteLine($"Player at {level.player.transform.position}, robot at {level.robot.transform.position}, objective: {level.gui.objective_text.text}");
        level.Run(2);
        Console.WriteLine($"Turret fires: beam {level.turret.laser.GetComponent<LineRenderer>().GetPosition(1).z} long, bullets flying: {Level.Count("enemy_bullet")}");
        for (HealthManager target = level.barrel; level.turret != null; target = level.turret)
        {
            target.TakeDamage(Vector3.forward, Vector3.forward, 60);
            level.Run(Level.frame);
            Console.WriteLine($"Hit: barrels left {Level.Count("barrel")}, explosions {Level.Count("explosion_particles") + Level.Count("explosion")}, turret health {level.turret.health}, kills shown: {level.gui.soldier_killed_text.text}");
        }
    }
}
